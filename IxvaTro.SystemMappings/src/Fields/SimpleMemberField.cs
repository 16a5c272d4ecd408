/*
 * A mappable field for a simple-typed member: every public constructor fixes the kind to
 * SimpleTypeMemberfield and adds a BasicType that joins equality, hashing and text. Its mapping
 * name is the full path of its Path rather than its name, and MemberName reads and writes
 * FieldName. Cloning copies name, type, nullable flag, relative path and Path through the
 * four-argument constructor.
 */
using Common.Types;
using log4net;
using IxvaTro.SystemMappings.Fields.Interfaces;
using System;
using System.Reflection;
using System.Text;

namespace IxvaTro.SystemMappings.Fields
{
	[Serializable()]
	public class SimpleMemberField : MappableField, ISimpleMemberField
	{
		#region Loggers
		[NonSerialized]
		private readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public SimpleMemberField()
			: this(null, BasicType.Undefined, true, null)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public SimpleMemberField(string aFieldName, BasicType aFieldType, bool isNullable)
			: this(aFieldName, aFieldType, isNullable, string.Empty)
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		public SimpleMemberField(string aFieldName, BasicType aFieldType, bool isNullable, string aRelativePath)
			: base(aFieldName, MappableFieldType.SimpleTypeMemberfield, isNullable, aRelativePath)
		{
			// With the parameterless constructor this stores BasicType.Undefined; the null name
			// and null relative path passed along that chain have already become empty strings.
			CopyMembers(aFieldType);
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		protected SimpleMemberField(SimpleMemberField aSimpleMemberField)
			: this((aSimpleMemberField.FieldName != null) ? aSimpleMemberField.FieldName : null
				 , aSimpleMemberField.FieldType
				 , aSimpleMemberField.IsNullable
				 , (aSimpleMemberField.RelativePathName != null) ? aSimpleMemberField.RelativePathName : string.Empty)
		{
			// Path is the one member the chained constructor does not set; the clone gets the same
			// Path reference.
			Path = aSimpleMemberField.Path;
		}
		#endregion

		protected void CopyMembers(BasicType aFieldType)
		{
			this.FieldType = aFieldType;
		}

		#region ICloneable Members

		public override object Clone()
		{
			return new SimpleMemberField(this);
		}
		#endregion

		/// <summary>
		/// Appends ,Type= and the BasicType name to the MappableField text, so a default instance
		/// ends in ,FullPath=,Type=Undefined.
		/// </summary>
		public override string ToString()
		{
			StringBuilder tempString = new StringBuilder(base.ToString());
			tempString.Append(",");
			tempString.Append("Type=" + FieldType.ToString());
			return tempString.ToString();
		}

		/// <summary>
		/// Overload resolution sends other to the ISimpleMemberField overload, not back to this
		/// method.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			ISimpleMemberField other = obj as ISimpleMemberField;
			if (other == null)
				return false;
			else
				return Equals(other);
		}

		/// <summary>
		/// The type's hash is added on top of the MappableField sum of kind, nullable flag,
		/// relative path, name and path.
		/// </summary>
		public override int GetHashCode()
		{
			int Result = 0;
			Result = (FieldType).GetHashCode();
			return base.GetHashCode() + Result;
		}

		// Operators defined for null comparison
		public static bool operator ==(SimpleMemberField op1, ISimpleMemberField op2)
		{
			if (ReferenceEquals(op1, op2))
			{
				return true;
			}

			if ((object)op1 == null || op2 == null)
			{
				return false;
			}

			return op1.Equals(op2);
		}
		public static bool operator !=(SimpleMemberField op1, ISimpleMemberField op2)
		{
			return !(op1 == op2);
		}

		public override string MappingName
		{
			get
			{
				// Path and its PathExpression must be set, or this throws. Only the copy constructor
				// of this class sets Path; AddMemberField of the owning type sets it otherwise.
				return this.Path.PathExpression.FullPath;
			}
		}
		#region Properties
		/// <summary>
		/// Gets or sets the basic type.
		/// </summary>
		/// <value>The basic type.</value>
		public BasicType FieldType
		{
			get { return fieldType; }
			set { fieldType = value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// basicType
		/// </summary>
		private BasicType fieldType;
		#endregion

		#region IEquatable<ISimpleMemberField> Members

		/// <summary>
		/// A SimpleMemberField with a different FieldType is rejected at once; other
		/// implementations are compared by hash code alone, and a null other throws when its hash
		/// code is read.
		/// </summary>
		public bool Equals(ISimpleMemberField other)
		{
			SimpleMemberField otherField = other as SimpleMemberField;
			if (otherField != null && otherField.FieldType != this.FieldType)
				return false;
			return (this.GetHashCode().Equals(other.GetHashCode()));
		}
		#endregion

		#region ISimpleMemberField Members

		public string MemberName
		{
			get
			{
				return this.FieldName;
			}
			set
			{
				this.FieldName = value;
			}
		}
		#endregion
	}
}
