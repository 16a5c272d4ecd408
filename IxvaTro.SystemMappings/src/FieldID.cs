using System;
using Common.Interfaces;

namespace IxvaTro.SystemMappings
{
    /// <summary>
    /// Key of a field: a new instance carries a unique string Value. Two ids are equal when their
    /// values are, so an id read back from a project file finds its mapping again.
    /// </summary>
    [Serializable()]
    public class FieldID : IFieldID
    {
        public FieldID()
        {
            Value = Guid.NewGuid().ToString();
        }

        public string Value { get; set; }

        public object Clone()
        {
            FieldID copy = new FieldID();
            copy.Value = Value;
            return copy;
        }

        public bool Equals(IFieldID other)
        {
            return other != null && string.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IFieldID);
        }

        public override int GetHashCode()
        {
            return Value != null ? Value.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
