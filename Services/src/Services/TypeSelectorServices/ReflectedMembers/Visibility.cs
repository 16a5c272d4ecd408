/*
 * Serializable visibility levels for reflected members.
 */
using System;

namespace Services.TypeSelectorServices.ReflectedMembers
{
    [Serializable]
    public enum Visibility
    {
        /// <summary>
        /// The values are not single bits; every one of them has bit 1 set, which is the value of
        /// None.
        /// </summary>
        None = 1,
        Private = 3,
        Protected = 9,
        Internal = 0x1b,
        Public = 0x51
    }
}
