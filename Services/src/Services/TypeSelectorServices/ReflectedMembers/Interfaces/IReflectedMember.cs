/*
 * Describes the shape shared by every reflected item: read-only names and namespace, editable
 * display text and summary, its member kind, its visibility, a type index and a settable dirty
 * flag.
 */
using Common.Types;

namespace Services.TypeSelectorServices.ReflectedMembers.Interfaces
{
    public interface IReflectedMember
    {
        string Name { get; }
        string FullName { get; }
        string Namespace { get; }
        string Text { get; set; }
        string Summary { get; set; }
        string ToString( );
        ReflectedMemberType ReflectedMemberType { get; set; }
        Visibility Visibility { get; }
        int TypeIndex { get; }
        bool IsDirty { get; set; }
    }
}
