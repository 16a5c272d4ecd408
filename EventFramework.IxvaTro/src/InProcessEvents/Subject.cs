/*
 * Defines event subjects whose identity rests on a Value. The abstract Subject bases hashing and
 * ISubject equality on Value alone. StringSubject wraps a string and narrows equality to
 * IStringSubject. StringDotDelimetedSubject only adds a marker interface.
 */
using System;
using EventFramework.IxvaTro.Interfaces;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
    #region Subject Implementation

    /// <summary>
    /// Derived classes decide what Value returns, and that value alone drives hashing, equality and
    /// the wildcard test.
    /// </summary>
    internal abstract class Subject : ISubject
    {
        protected Subject()
        {
        }

        public abstract object Value { get; }

        public abstract bool IsSubjectValid();
        public abstract object Clone();

        #region Interface Implementation IEquatable

        public override int GetHashCode()
        {
            var returnValue = 0;
            // A null Value hashes to 0. Otherwise the hash is the Value's own hash, so subjects
            // with equal Values get equal hashes.
            if (Value != null) return Value.GetHashCode();
            return returnValue;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            var me = obj as ISubject;

            // Objects that do not implement ISubject compare unequal, even if they expose a
            // matching value.
            if (me != null) return Equals(me);
            return false;
        }

        public bool Equals(ISubject other)
        {
            // Two subjects count as equal when their Values are equal.
            if (other != null)
                return object.Equals(Value, other.Value);
            return false;
        }

        public bool IsWildCard()
        {
            // Only a Value exactly equal to the string "*" counts. A partial pattern such as
            // "Project*" does not, and Value must be non-null before this call.
            if (Value.Equals("*")) return true;
            return false;
        }

        #endregion
    }

    #region StringSubject Implementation

    internal class StringSubject : Subject, IStringSubject
    {
        private string stringValue;


        public StringSubject(string aSubject)
        {
            StringValue = aSubject;
        }

        public override int GetHashCode()
        {
            // Kept consistent with the narrower Equals below: the result is the string's hash, or
            // 0 when StringValue is null.
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Unlike the base class, this accepts only IStringSubject. Another ISubject with the
            // same Value compares unequal here.
            var me = obj as IStringSubject;

            if (me != null) return Equals(me);
            return false;
        }

        public override bool IsSubjectValid()
        {
            // Null is the only invalid case. An empty string still counts as a valid subject.
            if (StringValue == null) return false;

            return true;
        }

        public override object Value
        {
            get { return StringValue; }
        }

        /// <summary>
        /// Returns the value of the subject
        /// </summary>
        /// <returns>String - subject name</returns>
        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// The string value the subject represents.
        /// </summary>
        public string StringValue
        {
            get { return stringValue; }
            set { stringValue = value; }
        }

        public bool Equals(IStringSubject other)
        {
            if (other == null) return false;

            // The static string.Equals compares ordinally and is case-sensitive, so "Tree" and
            // "tree" differ. Two null values are equal.
            return string.Equals(StringValue, other.StringValue);
        }

        public override object Clone()
        {
            // The copy holds the same string. Strings are immutable, so sharing it cannot leak
            // changes between the copies.
            IStringSubject cloneMe = new StringSubject(StringValue);

            return cloneMe;
        }
    }

    #endregion

    #region StringDotDelimetedSubject

    /// <summary>
    /// Adds no members. Clone is inherited, so cloning one of these returns a plain StringSubject.
    /// </summary>
    internal class StringDotDelimetedSubject : StringSubject, IStringDotDelimetedSubject
    {
        public StringDotDelimetedSubject(string aSubject) : base(aSubject)
        {
        }
    }

    #endregion

    #endregion
}
