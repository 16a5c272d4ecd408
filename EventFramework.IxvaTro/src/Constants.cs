/*
 * Defines one shared wildcard string, a single asterisk, which C# inlines into callers at compile
 * time.
 */
namespace EventFramework.IxvaTro
{
    public class Constants
    {
    public const string WILDCARD = "*";
    }
}
