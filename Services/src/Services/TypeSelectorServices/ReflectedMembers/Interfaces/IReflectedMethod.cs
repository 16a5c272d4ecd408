/*
 * A reflected method adds a read-only parameter list and a settable return type name.
 */
using System.Collections.Generic;

namespace Services.TypeSelectorServices.ReflectedMembers.Interfaces
{
    public interface IReflectedMethod : IReflectedMember
    {
        IList<IReflectedParameter> Parameters { get; }
        string ReturnType { get; set; }
    }
}
