/*
 * Extends the base field with a field kind, a nullable flag, a relative path string and an untyped
 * Value, and widens equality, hashing and text to cover them. Its constructors chain down to the
 * base name constructor and then set the three extra members through CopyMembers, so derived
 * classes can pass their own kind. Equality first rejects another MappableField whose kind,
 * nullable flag or relative path differ, then compares summed hash codes, which also take in the
 * base name and path. Value takes no part in equality, hashing or ToString.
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
	public class MappableField : Field, Interfaces.IMappableField
	{
		#region Loggers
		[NonSerialized]
		private readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		#endregion

		protected MappableField()
		{}

		protected MappableField(Field aField)
			:base(aField)
		{ }

		protected MappableField(string aFieldName)
			:base(aFieldName)
		{}
		
		/// <summary>
		/// Goes through Field(string), so the copy gets a new IdField instead of sharing one. Value
		/// is not copied.
		/// </summary>
		protected MappableField(MappableField aMappableField)
			: this((aMappableField.FieldName != null) ? aMappableField.FieldName : null
				 , aMappableField.MappableFieldType
				 , aMappableField.isNullable
				 , (aMappableField.RelativePathName != null) ? aMappableField.RelativePathName : string.Empty)
		{
			Path = aMappableField.Path;
		}

		/// <summary>
		/// Runs the name constructor first, so FieldName and IdField are set before the kind,
		/// nullable flag and relative path are copied in.
		/// </summary>
		protected MappableField(string aFieldName, MappableFieldType aFieldType, bool isNullable, string aRelativePath)
			: this(aFieldName)
		{
			CopyMembers(aFieldType, isNullable, aRelativePath);
		}

		/// <summary>
		/// A null relative path is stored as an empty string, so RelativePathName starts non-null;
		/// only its setter can later make it null.
		/// </summary>
		protected void CopyMembers(MappableFieldType aFieldType, bool isNullable, string aRelativePath)
		{
			MappableFieldType = aFieldType;
			IsNullable = isNullable;
			RelativePathName = (aRelativePath != null) ? aRelativePath : string.Empty;
		}

		/// <summary>
		/// Enum.GetName gives null for a value that is not a named member of the enum, and ToString
		/// then prints an empty FieldType entry.
		/// </summary>
		public string GetEnumTypeString()
		{
			return System.Enum.GetName(typeof(MappableFieldType), this.MappableFieldType);
		}

		#region Properties

		/// <summary>
		/// Gets or sets the type of the field.
		/// </summary>
		/// <value>The type of the field.</value>
		public MappableFieldType MappableFieldType
		{
			get { return fieldType; }
			set { fieldType = value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// fieldType
		/// </summary>
		private MappableFieldType fieldType;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets a value indicating whether this instance is nullable.
		/// </summary>
		/// <value><c>true</c> if this instance is nullable; otherwise, <c>false</c>.</value>
		public bool IsNullable
		{
			get { return isNullable; }
			set { isNullable = value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// nullable
		/// </summary>
		private bool isNullable = false;
		#endregion


		#region Properties
		/// <summary>
		/// Gets or sets the relative name.
		/// </summary>
		/// <value>The relative name.</value>
		public string RelativePathName
		{
			get { return relativePathName; }
			set { relativePathName = value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// relativePath
		/// </summary>
		private string relativePathName = string.Empty;
		#endregion

		#region IEquatable<IMappableField> Members

		/// <summary>
		/// other must not be null, since other.GetHashCode is called on it. The member-by-member
		/// checks run only when other is a MappableField; any other implementation of the interface
		/// is judged by hash code alone.
		/// </summary>
		public bool Equals(IMappableField other)
		{
			MappableField otherField = other as MappableField;
			if ((object)otherField != null
				&& (this.MappableFieldType != otherField.MappableFieldType
					|| this.IsNullable != otherField.IsNullable
					|| !string.Equals(this.RelativePathName, otherField.RelativePathName)))
				return false;
			return (this.GetHashCode().Equals(other.GetHashCode()));
		}
		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			return new MappableField(this);
		}
		#endregion

		#region ToString, Equals, GetHashCode, and so forth
		/// <summary>
		/// Accepts any IMappableField and hands it to the typed overload; an object that is only an
		/// IField is never equal here.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(obj == null)
				return false;

			IMappableField mapFieldObj = obj as IMappableField;
			if(mapFieldObj == null)
				return false;

			return (this.Equals(mapFieldObj));
		}

		/// <summary>
		/// Example: name Id, no Path, kind SimpleTypeMemberfield, not nullable and an empty
		/// relative path give Name=Id,FieldType=SimpleTypeMemberfield,IsNullable=False,FullPath= as
		/// the text.
		/// </summary>
		public override string ToString()
		{
			StringBuilder tempString = new StringBuilder(base.ToString());
			tempString.Append(",");
			tempString.Append("FieldType=" + this.GetEnumTypeString());
			tempString.Append(",");
			tempString.Append("IsNullable=" + this.IsNullable.ToString());
			if (this.RelativePathName != null)
			{
				tempString.Append(",");
				tempString.Append("FullPath=" + this.RelativePathName);
			}
			return tempString.ToString();
		}

		/// <summary>
		/// Adds the kind, the nullable flag and the relative path to the base sum of name and path
		/// hashes; IdField and Value are left out, so fields that differ only there hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			int Result = 0;
			Result += this.MappableFieldType.GetHashCode();
			Result += this.IsNullable.GetHashCode();
			if (this.RelativePathName != null)
				Result += this.RelativePathName.GetHashCode();

			return base.GetHashCode() + Result;
		}

		// Operators defined for null comparison
		public static bool operator ==(MappableField op1, IMappableField op2)
		{
			if (ReferenceEquals(op1, op2))
			{
				return true;
			}

			// The casts to object keep this null test from calling this operator again and
			// recursing.
			if ((object)op1 == null || op2 == null)
			{
				return false;
			}

			return op1.Equals(op2);
		}
		public static bool operator !=(MappableField op1, IMappableField op2)
		{
			return !(op1 == op2);
		}
		#endregion

		#region IMappableField Members

		/// <summary>
		/// Derived classes override this to supply the key that mappings store; at this level it is
		/// the plain field name.
		/// </summary>
		public virtual string MappingName
		{
			get { return this.FieldName; }
		}

		/// <summary>
		/// Gets or sets the Value property
		/// </summary>
		/// <value>The Value property</value>
		public object Value
		{
			get { return val; }
			set { val = value; }
		}

		#region Fields
		/// <summary>
		/// val
		/// </summary>
		private object val;
		#endregion

		#endregion
	}
}
