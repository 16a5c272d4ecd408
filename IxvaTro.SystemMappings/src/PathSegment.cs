using System;
using Common.Interfaces;

namespace IxvaTro.SystemMappings
{
    /// <summary>
    /// One segment of a field's path, linked to the segment of its parent. Segments are equal when
    /// their values, root flags and parent chains are. KeyField is left out: field ids are not
    /// saved, so a reloaded type has new ones.
    /// </summary>
    [Serializable()]
    public class PathSegment : IPathSegment
    {
        private readonly IFieldID keyField;
        private readonly string value;
        private readonly IPathSegment parent;
        private readonly bool isRoot;

        /// <summary>
        /// A segment without a parent is a root.
        /// </summary>
        public PathSegment(IFieldID aKeyField, string aValue, IPathSegment aParent)
            : this(aKeyField, aValue, aParent, aParent == null)
        {
        }

        public PathSegment(IFieldID aKeyField, string aValue, IPathSegment aParent, bool isRootSegment)
        {
            keyField = aKeyField;
            value = aValue;
            parent = aParent;
            isRoot = isRootSegment;
        }

        public IFieldID KeyField
        {
            get { return keyField; }
        }

        public IPathSegment Parent
        {
            get { return parent; }
        }

        public bool IsRoot
        {
            get { return isRoot; }
        }

        public string Value
        {
            get { return value; }
        }

        public bool Equals(IPathSegment other)
        {
            return other != null && string.Equals(Value, other.Value) && IsRoot == other.IsRoot && Equals(Parent, other.Parent);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IPathSegment);
        }

        public override int GetHashCode()
        {
            int hashCode = IsRoot.GetHashCode();
            if (Value != null)
                hashCode += Value.GetHashCode();
            if (Parent != null)
                hashCode += 31 * Parent.GetHashCode();
            return hashCode;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
