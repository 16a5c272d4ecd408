/*
 * Describes one method parameter by name, display text, type name and an untyped value.
 */
namespace Services.TypeSelectorServices.ReflectedMembers.Interfaces
{
    public interface IReflectedParameter
    {
        string Name { get; set; }
        string Text { get; set; }
        string TypeName { get; set; }
        object Value { get; set; }
    }
}
