/*
 * Represents a mappable field of kind QueryColumn that also carries a BasicType value, which it
 * adds to the base field's text, hash code and equality. Construction always ends in CopyMembers,
 * which stores the type through the FieldType property. Clone goes through the protected copy
 * constructor, which copies name, type, nullability, relative path and then Path. Two column
 * fields are equal when the other object is an IColumnField with the same FieldType and the same
 * hash code, where the hash is the base hash plus the type's hash.
 */
using System;
using System.Linq;
using System.Text;
using log4net;
using Common.Types;
using IxvaTro.SystemMappings.Fields.Interfaces;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace IxvaTro.SystemMappings.Fields
{
    [Serializable]
    public class ColumnField : MappableField, IColumnField
    {
        #region Private Fields
        private BasicType fieldType;
        /// <summary>
        /// Keeps the logger out of serialized state.
        /// </summary>
        [NonSerializedAttribute]
        private readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        #endregion

        #region Constructors
        public ColumnField(string aFieldName, BasicType aFieldType, bool isNullable, string aRelativePathName)
            : base(aFieldName, MappableFieldType.QueryColumn, isNullable, aRelativePathName)
        {
            // Sets the type through the FieldType property rather than the backing field.
            CopyMembers(aFieldType);
        }
        /// <summary>
        /// Same as the full constructor with an empty relative path.
        /// </summary>
        public ColumnField(string aFieldName, BasicType aFieldType, bool isNullable)
            : this(aFieldName, aFieldType, isNullable, string.Empty)
        {
        }
        /// <summary>
        /// Produces a field with null name and path, type Boolean and not nullable.
        /// </summary>
        public ColumnField()
            : this(null, BasicType.Boolean, false, null)
        {
        }
        /// <summary>
        /// Null name or relative path on the source becomes an empty string in the copy.
        /// </summary>
        protected ColumnField(ColumnField aColumnField)
            : this(aColumnField.FieldName != null ? aColumnField.FieldName : string.Empty, aColumnField.FieldType, aColumnField.IsNullable, aColumnField.RelativePathName != null ? aColumnField.RelativePathName : string.Empty)
        {
            // Path is not among the base constructor's arguments, so it is copied separately after
            // construction.
            Path = aColumnField.Path;
        }
        #endregion

        #region Private Helper Methods
        protected void CopyMembers(BasicType aFieldType)
        {
            FieldType = aFieldType;
        }
        #endregion

        #region Public Properties
        
        public BasicType FieldType
        {
            get { return fieldType; }
            set { fieldType = value; }
        }
        #endregion
        #region Public Methods
        public override object Clone()
        {
            // Always yields a ColumnField, so a subclass needs its own override to clone as its
            // own type.
            return new ColumnField(this);
        }
        public override string ToString()
        {
            // For a Boolean field the result is the base text followed by ",Type=Boolean".
            StringBuilder fieldInfo = new StringBuilder(base.ToString());
            fieldInfo.Append(",");
            fieldInfo.Append("Type=" + FieldType.ToString());
            return fieldInfo.ToString();
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            IColumnField cObj = obj as IColumnField;
            if (cObj == null)
                return false;
            else
                return Equals(cObj);
        }
        public override int GetHashCode()
        {
            int hashcode = 0;
            hashcode = this.FieldType.GetHashCode();
            // The base hash and the type hash are added, so the type contributes to both hashing
            // and the hash check in Equals.
            return base.GetHashCode() + hashcode;
        }
        #endregion
        #region IEquatable<IColumnField> Members
        public bool Equals(IColumnField other)
        {
            if (other == null)
                return false;
            // Two fields count as equal when their types and hash codes match, whatever
            // IColumnField implementation the other one is.
            if (other.FieldType != this.FieldType)
                return false;
            // Past the type check, equality rests only on matching hash codes, which include the
            // base field's hash.
            return GetHashCode().Equals(other.GetHashCode());
        }
        #endregion
    }
}
