using System;
using System.Collections.Generic;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.TypeSelectorServices.ReflectedMembers
{
    /// <summary>
    /// Marked Serializable so instances can be serialized; the members field is part of the
    /// serialized state.
    /// </summary>
    [Serializable]
    public class ReflectedInterface : ReflectedMember
    {
        /// <summary>
        /// Holds the interface's members; empty rather than null when no members are supplied.
        /// </summary>
        private IList<IReflectedMember> members;

        /// <summary>
        /// Class Constructor:  Creates a new instance of ReflectedInterface
        /// </summary>
        /// <param name="text">the displayText of the node Type</param>
        /// <param name="name">the String name of the Type</param>
        /// <param name="fullname">the String fullname of the Type</param>
        /// <param name="ns">the String namespace of the Type</param>
        /// <param name="members">the IList collection of members of this Type</param>
        /// <param name="type">the node type ReflectedMemberType</param>
        /// <param name="vis">the Visibility of this Type</param> 
        public ReflectedInterface(string text, string name, string fullname, string ns, IList<IReflectedMember> members, ReflectedMemberType type, Visibility vis) 
            : base(text, name, fullname, ns, type, vis)
        {
            // A null members list is replaced by an empty list, so the field is never null once
            // construction has finished.
            if (members == null)
                this.members = new List<IReflectedMember>();
            else
                this.members = members;
        }
    }
}
