/*
 * Describes a reflected assembly by its names, display text and summary. It also holds its types
 * grouped by namespace in a dictionary, a flat list of all its types, and its references.
 */
using System.Collections.Generic;

namespace Services.TypeSelectorServices.ReflectedMembers.Interfaces
{
    public interface IReflectedAssembly
    {
        string Name { get; set; }
        string FullName { get; set; }
        string Text { get; set; }
        string Summary { get; set; }
        IDictionary<string, IList<IReflectedType>> NamespaceDictionary { get; set; }
        IList<IReflectedType> AllTypes { get; }
        IList<IReflectedType> GetNamespaceTypes( string ns );
        IList<IReflectedReference> References { get; set; }
    }
}
