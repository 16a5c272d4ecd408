/*
 * Names the source languages C# and VB, with NotDefined for neither.
 */
namespace Common.Types
{
    public enum LanguageType
    {
        CSharp,
        VB,
        NotDefined
    }
}
