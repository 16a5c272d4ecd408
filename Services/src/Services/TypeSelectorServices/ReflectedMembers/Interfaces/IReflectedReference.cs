/*
 * A reflected reference adds the System.Reflection.AssemblyName it points to.
 */
using System.Reflection;

namespace Services.TypeSelectorServices.ReflectedMembers.Interfaces
{
    public interface IReflectedReference : IReflectedMember
    {
        AssemblyName AssemblyName { get; set; }
    }
}
