/*
 * Describes a query parameter for database mappings. Every constructor chains to the nine-argument
 * one, which registers the field with the base as MappableFieldType.QueryParameter. That
 * constructor then sets the type, order, delimiter and comparison strings through CopyMembers.
 * Direction and DbMetadataType are outside that chain, and only the copy constructor, which Clone
 * uses, carries them over together with Path. Equality and hashing combine FieldType, OrderIndex
 * and Delimiter with the base class's own checks; this class's checks leave out direction, the
 * comparison strings and DbMetadataType. IsTypeChanged reports whether DbMetadataType differs from
 * FieldType.
 */
using System;
using System.Data;
using System.Text;
using System.Reflection;

using log4net;

using IxvaTro.SystemMappings.Fields.Interfaces;

using Common.Types;

namespace IxvaTro.SystemMappings.Fields
{
    [Serializable()]
    public class DatabaseParameterField : MappableField, Interfaces.IDatabaseParameterField
    {


        [NonSerialized()]
        private readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// There is no range check: any int, negative values included, is accepted and used as is
        /// in equality, hashing and ToString.
        /// </summary>
        private int orderIndex = 0;
        public int OrderIndex
        {
            get
            {
                return orderIndex;

            }
            set
            {
                orderIndex = value;
            }
        }
        /// <summary>
        /// Defaults to Input, and no constructor parameter sets it, so only the setter or the copy
        /// constructor changes it.
        /// </summary>
        private ParameterDirection parameterDirection = ParameterDirection.Input;

        public ParameterDirection Direction
        {
            get
            {
                return parameterDirection;
            }
            set
            {
                parameterDirection = value;
            }
        }
        private string delimeter = String.Empty;
        public string Delimiter
        {
            get
            {
                return delimeter;
            }
            set
            {
                delimeter = value;
            }
        }

 

        /// <summary>
        /// The null initializers of the three comparison fields never survive construction: every
        /// constructor reaches CopyMembers, which overwrites them, with String.Empty unless values
        /// are passed.
        /// </summary>
        private string compareOperator = null;
        public string CompareOperator
        {
            get
            {
                return compareOperator;
            }
            set
            {
                compareOperator = value;
            }
        }


        private String comparedField = null;
        public String ComparedField
        {
            get
            {
                return comparedField;
            }
            set
            {
                comparedField = value;
            }
        }

        private String comparedObject = null;
        public String ComparedObject
        {
            get
            {
                return comparedObject;
            }
            set
            {
                comparedObject = value;
            }
        }

        private BasicType fieldType;
        public BasicType FieldType
        {
            get
            {
                return fieldType;
            }
            set
            {
                fieldType = value;
            }
        }
        /// <summary>
        /// Produces a nullable field with a null name and relative path, the default BasicType,
        /// order 0, and an empty delimiter and comparison strings.
        /// </summary>
        public DatabaseParameterField()
            : this(null, default(BasicType), true, null, 0, String.Empty, String.Empty, String.Empty, String.Empty)
        {
        }
        public DatabaseParameterField(string aFieldName, BasicType aFieldType, bool isNullable)
            : this(aFieldName, aFieldType, isNullable, string.Empty, 0, String.Empty, String.Empty, String.Empty, String.Empty)
        {
            FieldType = aFieldType;
        }
        public DatabaseParameterField(string aFieldName, BasicType aFieldType, bool isNullable, int orderIndex, string aDelimiter)
            : this(aFieldName, aFieldType, isNullable, String.Empty, orderIndex, aDelimiter, String.Empty, String.Empty, String.Empty)
        {
        }
        public DatabaseParameterField(string aFieldName, BasicType aFieldType, bool isNullable,string relativePath, int orderIndex)
            : this(aFieldName, aFieldType, isNullable, relativePath, orderIndex, String.Empty, String.Empty, String.Empty, String.Empty)
        {
        }
        /// <summary>
        /// This is the only constructor that calls the base, and it fixes the field kind to
        /// QueryParameter, so no constructor here can make any other kind.
        /// </summary>
        public DatabaseParameterField(string aFieldName, BasicType aFieldType, bool isNullable, string relativePath, int orderIndex, string aDelimeter, string compareOperator, string comparedField, string comparedObject)
            : base(aFieldName, MappableFieldType.QueryParameter, isNullable, relativePath)
        {
            CopyMembers(aFieldType, orderIndex, aDelimeter, compareOperator, comparedField, comparedObject);
        }
        /// <summary>
        /// Copy constructor. A null name or relative path is replaced with an empty string; the
        /// rest, direction and metadata type included, is copied as it stands.
        /// </summary>
        protected DatabaseParameterField(DatabaseParameterField aDbParameterField)
            : this(aDbParameterField.FieldName != null ? aDbParameterField.FieldName : String.Empty, aDbParameterField.FieldType, aDbParameterField.IsNullable, (aDbParameterField.RelativePathName != null ? aDbParameterField.RelativePathName : ""), aDbParameterField.OrderIndex, aDbParameterField.Delimiter, aDbParameterField.CompareOperator, aDbParameterField.ComparedField, aDbParameterField.ComparedObject)
        {
            // Path, Direction and DbMetadataType are not parameters of the chained constructor, so
            // they are copied here; without these lines a copy would revert to Input direction and
            // the default metadata type.
            Path = aDbParameterField.Path;
            Direction = aDbParameterField.Direction;
            DbMetadataType = aDbParameterField.DbMetadataType;
        }

 

        protected void CopyMembers(BasicType aBasicType, int anOrderIndex, string aDelimeter, string aCompareOperator, string aComparedField, string aComparedObject)
        {
            this.FieldType = aBasicType;
            this.OrderIndex = anOrderIndex;
            this.Delimiter = aDelimeter;
            this.ComparedField = aComparedField;
            this.ComparedObject = aComparedObject;
            this.CompareOperator = aCompareOperator;
        }

        #region ICloneable Members

        /// <summary>
        /// Goes through the copy constructor, so the result is always a plain
        /// DatabaseParameterField, even when Clone is called on a subclass instance.
        /// </summary>
        public override object Clone()
        {
            DatabaseParameterField aNew = new DatabaseParameterField(this);

            return aNew;
        }

        #endregion

        #region Objec Overrides

        /// <summary>
        /// Any object implementing IDatabaseParameterField can compare equal, not only this class;
        /// null and every other object give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            Interfaces.IDatabaseParameterField theField = obj as Interfaces.IDatabaseParameterField;

            if (theField == null)
                return false;

            return Equals(theField);
        }
        /// <summary>
        /// Sums the hashes of the members the typed Equals compares, on top of the base hash, so
        /// fields that compare equal also hash alike; a null Delimiter contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
            hashCode += this.FieldType.GetHashCode();
            hashCode += this.OrderIndex.GetHashCode();
            if(this.Delimiter != null)
               hashCode += this.Delimiter.GetHashCode();

            return base.GetHashCode() + hashCode;
        }


        /// <summary>
        /// Extends the base text: with order 2 and delimiter ";" it ends in ",Type=&lt;member
        /// name&gt;,Order=2,Delimiter=;". A BasicType value without a named member prints an empty
        /// "Type=".
        /// </summary>
        public override string ToString()
        {
            StringBuilder retVal = new StringBuilder(base.ToString());
            retVal.Append(",");
            retVal.Append("Type=" + Enum.GetName(typeof(BasicType), this.FieldType));
            retVal.Append(",");
            retVal.Append("Order=" + this.OrderIndex);
            retVal.Append(",");
            retVal.Append("Delimiter=" + this.Delimiter);

            return retVal.ToString();


        }

        #endregion
        #region IEquatable<DbTableParameterField> Members

        /// <summary>
        /// The members summed in GetHashCode must match one by one as well as in the sum, as sums
        /// can collide. MappableField's Equals checks its own members and then the hash codes.
        /// </summary>
        public bool Equals(IxvaTro.SystemMappings.Fields.Interfaces.IDatabaseParameterField other)
        {
            // string.Equals treats two null delimiters as equal but null and "" as different. A
            // null other skips these checks and is handed to the base Equals as it is.
            if (other != null && (other.FieldType != this.FieldType || other.OrderIndex != this.OrderIndex
                || !string.Equals(other.Delimiter, this.Delimiter)))
                return false;
            return base.Equals((IMappableField)other);
        }



        #endregion

        #region IDbTableParameterField Members

        /// <summary>
        /// Set only through this setter or the copy constructor; every other constructor leaves it
        /// at default(BasicType).
        /// </summary>
        public BasicType DbMetadataType { get; set; }
        /// <summary>
        /// Worked case: a field built with a FieldType other than default(BasicType) reports true
        /// until DbMetadataType is set to that same type.
        /// </summary>
        public bool IsTypeChanged
        {
            get
            {
                if (this.DbMetadataType == this.FieldType)
                    return false;
                else
                    return true;
                
            }
        }

        #endregion
    }
}
