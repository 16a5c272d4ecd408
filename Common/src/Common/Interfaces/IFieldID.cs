/*
 * Contract for a cloneable, equatable field identifier holding one string value.
 */
#region using

using System;

#endregion

namespace Common.Interfaces
{
    public interface IFieldID : IEquatable<IFieldID>, ICloneable
    {
        string Value { get; set; }
    }
}
