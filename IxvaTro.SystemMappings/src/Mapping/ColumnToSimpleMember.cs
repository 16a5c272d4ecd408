/*
 * Maps a query column field onto a simple member field. The base FieldMapping holds the mapping
 * kind and two string keys, which the field constructor fills from the two fields' mapping names,
 * while this class holds the field objects and exposes them as the generic Source and Destination.
 * Hashing adds the field hashes to the base sum of kind and keys, and equality also requires the
 * fields to be equal. Cloning clones both fields.
 */
using Common.Types;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using System;

namespace IxvaTro.SystemMappings.Mapping
{
	[Serializable()]
	public class ColumnToSimpleMember : FieldMapping, IColumnToSimpleMember
	{
		public ColumnToSimpleMember(string aColumnMappingName, string aPropertyMappingName)
			: base(FieldMappingType.QueryColumnToSimpleTypeMember, aColumnMappingName, aPropertyMappingName)
		{}

		/// <summary>
		/// Both fields must be non-null, and the member field must have its Path set, because their
		/// MappingName is read for the keys before the fields are stored.
		/// </summary>
		public ColumnToSimpleMember(IColumnField aColumnField, ISimpleMemberField aSimpleMemberField)
			: this(aColumnField.MappingName, aSimpleMemberField.MappingName)
		{
			CopyMembers(aColumnField, aSimpleMemberField);
		}

		/// <summary>
		/// Leaves both keys as empty strings and both fields null until they are set.
		/// </summary>
		public ColumnToSimpleMember()
			: base(FieldMappingType.QueryColumnToSimpleTypeMember)
		{}

		/// <summary>
		/// Both fields are cloned, and the keys are rebuilt from the fields' mapping names; a null
		/// field keeps its key.
		/// </summary>
		protected ColumnToSimpleMember(ColumnToSimpleMember aColumnToSimpleMember)
			: this(aColumnToSimpleMember.SourceColumnField != null ? aColumnToSimpleMember.SourceColumnField.MappingName : aColumnToSimpleMember.SourceFieldKey,
			aColumnToSimpleMember.DestinationMemberField != null ? aColumnToSimpleMember.DestinationMemberField.MappingName : aColumnToSimpleMember.DestinationFieldKey)
		{
			CopyMembers(aColumnToSimpleMember.SourceColumnField != null ? aColumnToSimpleMember.SourceColumnField.Clone() as IColumnField : null,
				aColumnToSimpleMember.DestinationMemberField != null ? aColumnToSimpleMember.DestinationMemberField.Clone() as ISimpleMemberField : null);
		}


		/// <summary>
		/// Only the field objects are set; the keys in the base stay as the constructor set them
		/// and are not rebuilt from these fields.
		/// </summary>
		protected void CopyMembers(IColumnField aColumnField, ISimpleMemberField aSimpleMemberField)
		{
			SourceColumnField = aColumnField;
			DestinationMemberField = aSimpleMemberField;
		}

		#region Fields
		/// <summary>
		/// field
		/// </summary>
		private IColumnField columnField;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the source column.
		/// </summary>
		/// <value>The source column.</value>
		public IColumnField SourceColumnField
		{
			get { return this.columnField; }
			set
			{
				this.columnField = value;
			}
		}
		#endregion


		#region Fields
		/// <summary>
		/// simpleMember
		/// </summary>
		private ISimpleMemberField simpleMemberField;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the dest member.
		/// </summary>
		/// <value>The dest member.</value>
		public ISimpleMemberField DestinationMemberField
		{
			get { return this.simpleMemberField; }
			set
			{
				this.simpleMemberField = value;
			}
		}
		#endregion

		#region IEquatable<IColumnToSimpleMember> Members
		public bool Equals(IColumnToSimpleMember other)
		{
			// other must not be null. Equality means equal hash codes and equal fields.
			return (this.GetHashCode() == other.GetHashCode())
				&& object.Equals(SourceColumnField, other.SourceColumnField)
				&& object.Equals(DestinationMemberField, other.DestinationMemberField);
		}
		#endregion

		public override object Clone()
		{
			return new ColumnToSimpleMember(this);
		}

		/// <summary>
		/// Needs another IColumnToSimpleMember; a plain field mapping with equal kind and keys is
		/// not equal here.
		/// </summary>
		public override bool Equals(object other)
		{
			if (other == null)
				return false;
			IColumnToSimpleMember otherCol = other as IColumnToSimpleMember;
			if (otherCol == null)
				return false;
			return Equals(otherCol);
		}

		/// <summary>
		/// Example: a mapping with neither field set hashes the same as a plain FieldMapping of the
		/// same kind and keys.
		/// </summary>
		public override int GetHashCode()
		{
			int Result = 0;
			if (SourceColumnField != null)
				Result += SourceColumnField.GetHashCode();
			if (DestinationMemberField != null)
				Result += DestinationMemberField.GetHashCode();
			return base.GetHashCode() + Result;
		}

		/// <summary>
		/// The base getter throws NotSupportedException, so Source and Destination work only
		/// through overrides such as these.
		/// </summary>
		public override ISimpleTypeField Source
		{
			get
			{
				return this.SourceColumnField;
			}
		}

		public override ISimpleTypeField Destination
		{
			get
			{
				return this.DestinationMemberField;
			}
		}

		// Operators defined for null comparison
		public static bool operator ==(ColumnToSimpleMember op1, IColumnToSimpleMember op2)
		{
			if (ReferenceEquals(op1, op2))
				return true;

			if ((object)op1 == null || op2 == null)
				return false;

			return op1.Equals(op2);
		}
		public static bool operator !=(ColumnToSimpleMember op1, IColumnToSimpleMember op2)
		{
			return !(op1 == op2);
		}
	}
}
