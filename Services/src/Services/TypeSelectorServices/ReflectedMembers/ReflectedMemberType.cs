/*
 * Serializable kinds of nodes in a reflected tree.
 */
using System;

namespace Services.TypeSelectorServices.ReflectedMembers
{
    [Serializable]
    public enum ReflectedMemberType
    {
        /// <summary>
        /// Each value is a single distinct bit, from 2 through 0x2000, although the enum carries no
        /// Flags attribute.
        /// </summary>
        Assembly = 2,
        Class = 4,
        Enum = 8,
        Folder = 0x10,
        Interface = 0x20,
        Member = 0x40,
        Method = 0x80,
        Namespace = 0x100,
        Field = 0x200,
        Property = 0x400,
        Warning = 0x800,
        MissingReference = 0x1000,
        Reference = 0x2000
    }
}
