/*
 * Defines five string constants, each equal to its own field name, for naming event arguments by
 * key instead of repeating string literals.
 */
namespace EventFramework.IxvaTro.Events.ArgumentNames
{
    public class TypeSelectorArguments
    {
    public const string Filter = "Filter";
    public const string AssemblyPath = "AssemblyPath";
    public const string SearchText = "SearchText";
    public const string NodeToSort = "NodeToSort";
    public const string TypeSelected = "TypeSelected";
    }
}
