/*
 * Base for field mappings: holds a mapping kind plus a source key and a destination key as
 * strings, and defines hashing, equality and cloning over them. Derived classes choose the kind
 * through the protected constructors and override Source and Destination, which throw here.
 * Equality needs the other object to be a FieldMapping with equal hash, kind and both keys, while
 * hashing sums the hashes of the kind and any non-null key.
 */
using Common.Types;
using log4net;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using System;
using System.Reflection;
using System.Text;

namespace IxvaTro.SystemMappings.Mapping
{
	[Serializable()]
	public class FieldMapping : IFieldMapping
	{
		#region Loggers
		/// <summary>
		/// Not serialized, so after deserialization through a formatter this field is null, since
		/// field initializers do not run then, and Log returns null.
		/// </summary>
		[NonSerialized] 
		private readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		#endregion

		/// <summary>
		/// Leaves the kind at None and both keys null, whereas the kind-only constructor gives
		/// empty strings.
		/// </summary>
		protected FieldMapping()
		{ }
		protected FieldMapping(FieldMappingType aFieldMappingType)
			: this(aFieldMappingType, string.Empty, string.Empty)
		{
		}

		protected FieldMapping(FieldMappingType aFieldMappingType, string aSourceKey, string aDestinationKey)
		{
			CopyMembers(aFieldMappingType, aSourceKey, aDestinationKey);
		}
		/// <summary>
		/// Only the mapping kind is taken from aFieldMapping; both keys start as empty strings.
		/// </summary>
		protected FieldMapping(FieldMapping aFieldMapping)
			: this(aFieldMapping.FieldMappingType, string.Empty, string.Empty)
		{}

		protected void CopyMembers(FieldMappingType aFieldMappingType, string aSourceKey, string aDestinationKey)
		{
			FieldMappingType = aFieldMappingType;
			SourceFieldKey = aSourceKey;
			DestinationFieldKey = aDestinationKey;
		}


		public ILog Log
		{
			get { return log; }
		}

		#region Fields
		/// <summary>
		/// fieldMappingType
		/// </summary>
		private FieldMappingType fieldMappingType = FieldMappingType.None;

		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets the type of the field mapping.
		/// </summary>
		/// <value>The type of the field mapping.</value>
		public FieldMappingType FieldMappingType
		{
			get { return fieldMappingType; }
			set { fieldMappingType = value; }
		}
		#endregion


		public virtual ISimpleTypeField Source
		{
			get
			{
				throw new NotSupportedException("This method is only supported in the derived classes");
			}
		}

		public virtual ISimpleTypeField Destination
		{
			get
			{
				throw new NotSupportedException("This method is only supported in the derived classes");
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			IFieldMapping other = obj as IFieldMapping;
			if (other == null)
				return false;
			else
				return Equals(other);
		}

		/// <summary>
		/// Example: keys a and b give the kind's hash plus both string hashes; a null key adds
		/// zero.
		/// </summary>
		public override int GetHashCode()
		{
			int Result = 0;
			Result += (this.FieldMappingType).GetHashCode();

			if (this.SourceFieldKey != null)
				Result += this.SourceFieldKey.GetHashCode();

			if (this.DestinationFieldKey != null)
				Result += this.DestinationFieldKey.GetHashCode();
			return Result;
		}

		/// <summary>
		/// Prints only the kind's enum name; for an undefined kind Enum.GetName gives null, which
		/// the StringBuilder turns into empty text.
		/// </summary>
		public override string ToString()
		{
			StringBuilder tempString = new StringBuilder(Enum.GetName(typeof(FieldMappingType), this.FieldMappingType));
			return tempString.ToString();
		}

		// Operators defined for null comparison
		public static bool operator ==(FieldMapping op1, IFieldMapping op2)
		{
			if (ReferenceEquals(op1, op2))
				return true;

			if ((object)op1 == null || op2 == null)
				return false;

			return op1.Equals(op2);
		}
		public static bool operator !=(FieldMapping op1, IFieldMapping op2)
		{
			return !(op1 == op2);
		}

		#region IEquatable<IFieldMapping> Members

		/// <summary>
		/// Any IFieldMapping that is not a FieldMapping is never equal. The hash comparison comes
		/// first, so most unequal mappings fail before any string comparison.
		/// </summary>
		public bool Equals(IFieldMapping aFieldMapping)
		{
			if (aFieldMapping == null)
				return false;

			FieldMapping other = aFieldMapping as FieldMapping;
			if ((object)other == null)
				return false;

			// Two mappings are equal when their hash codes, their type and both keys are equal.
			return this.GetHashCode() == other.GetHashCode()
				&& this.FieldMappingType == other.FieldMappingType
				&& string.Equals(this.SourceFieldKey, other.SourceFieldKey)
				&& string.Equals(this.DestinationFieldKey, other.DestinationFieldKey);
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// As the copy constructor keeps only the kind, the clone has empty keys; derived classes
		/// override this to copy more.
		/// </summary>
		public virtual object Clone()
		{
			return new FieldMapping(this);
		}
		#endregion

		#region Fields
		/// <summary>
		/// sourceKey
		/// </summary>
		private string sourceKey;
		#endregion
		#region Properties
		/// <summary>
		/// Set by the constructors or directly; ColumnToSimpleMember fills it with the source
		/// field's mapping name.
		/// </summary>
		public string SourceFieldKey
		{
			get { return this.sourceKey; }
			set
			{
				this.sourceKey = value;
			}
		}
		#endregion


		#region Fields
		/// <summary>
		/// destinationKey
		/// </summary>
		private string destinationKey;
		#endregion
		#region Properties
		public string DestinationFieldKey
		{
			get { return this.destinationKey; }
			set
			{
				this.destinationKey = value;
			}
		}
		#endregion
	}
}
