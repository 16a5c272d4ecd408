using System;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
    /// <summary>
    /// Default Implementation of the IValueNamePair interface
    ///
    /// Date Modified:  23 March 2005
    /// </summary>
    [Serializable]
    public class ValueNamePair : IValueNamePair, ICloneable, IComparable<IValueNamePair>
    {
        /// <summary>
        ///  Default Constructor
        /// </summary>
        public ValueNamePair()
        {
        }

        /// <summary>
        /// Default value name pair constructor
        /// </summary>
        /// <param name="name">The name of the object.  Named as is.</param>
        /// <param name="value">The value as is</param>
        public ValueNamePair(string name, object value)
        {
            Value = value;
            // A null value leaves ValueType null in this constructor.
            if (Value != null) ValueType = Value.GetType();
            Name = name;
        }

        public object RawValue
        {
            get { return rawValue; }
            set { rawValue = value; }
        }

        public ValueNamePair(string name, object aValue, object aRawValue)
        {
            Value = aValue;
            if (Value != null) ValueType = Value.GetType();
            Name = name;
            // Only this constructor and the RawValue setter ever give RawValue a value.
            RawValue = aRawValue;
        }


        /// <summary>
        /// The type of the object that is stored
        /// </summary>
        public Type ValueType
        {
            get { return valueType; }
            set { valueType = value; }
        }

        /// <summary>
        /// The value that was encapsulated in the object
        /// </summary>
        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                // Assigning null keeps the previous ValueType, so ValueType can name a type the
                // current value no longer has.
                if (this.value != null) ValueType = this.value.GetType();
            }
        }

        /// <summary>
        /// The name of the object.  Please note that you must pass the proper name as it exists
        /// or your coercion will fail.  The name of this class is exactly spelled.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }


        /// <summary>
        /// Operator overloading that allows the access of the object's value by name.
        /// </summary>
        public object this[string aName]
        {
            // The getter ignores aName and always returns Value. The setter also renames the pair
            // to aName.
            get { return Value; }
            set
            {
                Value = value;
                Name = aName;
            }
        }


        private object value;
        private object rawValue;

        private string name;

        private Type valueType;

        #region Interface Implementation IComparable

        public static bool operator ==(ValueNamePair op1, IValueNamePair op2)
        {
            // Two nulls count as equal here. Exactly one null counts as unequal.
            if (ReferenceEquals(op1, op2))
            {
                return true;
            }

            if ((object)op1 == null || op2 == null)
            {
                return false;
            }

            // Equality here follows CompareTo, not Equals. Two pairs with equal Value, Name and
            // RawValue compare equal even as separate instances.
            return op1.CompareTo(op2) == 0;
        }

        public static bool operator !=(ValueNamePair op1, IValueNamePair op2)
        {
            return !(op1 == op2);
        }

        /// <summary>
        ///  This implementation of the MemberwiseClone function.  This is a shallow copy implementation that
        ///  will duplicate the reference type fields.
        /// </summary>
        /// <returns>Clone</returns>
        public virtual object Clone()
        {
            var myClone = new ValueNamePair(Name, Value, RawValue);

            return myClone;
        }

        /// <summary>
        /// This implementation of the CompareTo method used by the default implementation will first base the compare on
        /// the Value data type.  The default algorithm is to convert the values to a string representation and use the 
        /// String.CompareTo to get the return value.
        /// </summary>
        /// <param name="other">An IValueNamePair</param>
        /// <returns>0 if it is the same, otherwise a non-zero value</returns>
        public int CompareTo(IValueNamePair other)
        {
            // A null other sorts this pair after it.
            if (other == null) return 1;


            var same = true;
            // Values are checked first, then names, then raw values. If either Value is null, only
            // the names decide.
            if (Value != null && other.Value != null)
            {
                same = Value.Equals(other.Value);
                if (same)
                {
                    var sameName = string.Equals(other.Name, Name);
                    if (sameName)
                    {
                        if (RawValue != null && other.RawValue != null)
                        {
                            if (RawValue.Equals(other.RawValue)) return 0;

                            // When raw values differ, they are ordered by their ToString text.
                            return RawValue.ToString().CompareTo(other.RawValue.ToString());
                        }
                        return 0;
                    }

                    // The names are compared as other.Name against this Name. Names "A" here and
                    // "B" there give a positive result.
                    return string.Compare(other.Name, Name);
                }
                // Differing values are compared as text, so 10 against 9 compares "10" with "9"
                // and comes out negative.
                return Value.ToString().CompareTo(other.Value.ToString());
            }
            return string.Compare(other.Name, Name);
        }


        public override bool Equals(object obj)
        {
            // object.Equals is reference equality, so this returns true only for the same
            // instance.
            return base.Equals(obj) && CompareTo((IValueNamePair)obj) == 0;
        }

        public override int GetHashCode()
        {
            var returnValue = 0;
            if (Value != null) returnValue += Value.GetHashCode();
            if (Name != null) returnValue += Name.GetHashCode();
            if (RawValue != null) returnValue += RawValue.GetHashCode();

            // object.GetHashCode is per instance, so two separate pairs with the same contents
            // normally hash differently.
            return base.GetHashCode() + returnValue;
        }

        #endregion
    }
}
