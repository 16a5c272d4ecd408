/*
 * A reflected member that also carries a string value, a type name and children of the same kind,
 * so results nest as a tree.
 */
using System.Collections.Generic;

namespace Services.TypeSelectorServices.ReflectedMembers.Interfaces
{
    public interface IReflectedMappingResult : IReflectedMember
    {
        string Value { get; set; }
        string Type { get; set; }
        IList<IReflectedMappingResult> Children { get; set; }
    }
}
