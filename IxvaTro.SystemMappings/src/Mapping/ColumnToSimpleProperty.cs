/*
 * Pairs a query column field with a simple-type property field as one field mapping, exposing the
 * pair through the base Source and Destination properties. The name-based constructors pass the
 * two mapping names to the base class as keys, and the field-based ones also store the field
 * objects through CopyMembers. Clone goes through the protected copy constructor, and equality and
 * hashing combine the base hash with the two fields.
 */
using System;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;

namespace IxvaTro.SystemMappings.Mapping
{
	[Serializable]
	public class ColumnToSimpleProperty : FieldMapping, IColumnToSimpleProperty
	{
		private IColumnField columnField = null;
		private ISimplePropertyField simpleTypeField = null;

		#region Constructors

		public ColumnToSimpleProperty(string aColumnMappingName, string aPropertyMappingName) 
			: base(Common.Types.FieldMappingType.QueryColumnToSimpleTypeProperty, aColumnMappingName, aPropertyMappingName)
		{}

		/// <summary>
		/// Both arguments must be non-null, because their MappingName values are read while
		/// chaining to the name-based constructor.
		/// </summary>
		public ColumnToSimpleProperty(IColumnField aColumnField, ISimplePropertyField aSimpleTypeField) 
			: this( aColumnField.MappingName, aSimpleTypeField.MappingName)
		{
			CopyMembers( aColumnField, aSimpleTypeField);
		}		

		public ColumnToSimpleProperty()
			: base(Common.Types.FieldMappingType.QueryColumnToSimpleTypeProperty)
		{}

		/// <summary>
		/// Takes each name from the field when one is set, otherwise from the base key. It then
		/// stores clones of the fields, or null where the original has no field or a clone is not
		/// of the expected interface.
		/// </summary>
		protected ColumnToSimpleProperty( ColumnToSimpleProperty aColumnToSimpleTypeFieldMapping) 
			: this( 
				aColumnToSimpleTypeFieldMapping.SourceColumnField != null ? aColumnToSimpleTypeFieldMapping.SourceColumnField.MappingName : aColumnToSimpleTypeFieldMapping.SourceFieldKey,
				aColumnToSimpleTypeFieldMapping.DestinationPropertyField != null ? aColumnToSimpleTypeFieldMapping.DestinationPropertyField.MappingName : aColumnToSimpleTypeFieldMapping.DestinationFieldKey)
		{
			CopyMembers(
				aColumnToSimpleTypeFieldMapping.SourceColumnField != null ? aColumnToSimpleTypeFieldMapping.SourceColumnField.Clone() as IColumnField : null,
				aColumnToSimpleTypeFieldMapping.DestinationPropertyField != null ? aColumnToSimpleTypeFieldMapping.DestinationPropertyField.Clone() as ISimplePropertyField : null);
		}

		#endregion

		#region Members Methods

		/// <summary>
		/// Assigns through the public properties without checks, so null fields are accepted as
		/// they are.
		/// </summary>
		protected void CopyMembers( IColumnField aColumnField, ISimplePropertyField aSimpleTypeField)
		{
			SourceColumnField = aColumnField;
			DestinationPropertyField = aSimpleTypeField;
		}

		#endregion

		#region Properties

		public IColumnField SourceColumnField
		{
			get { return columnField; }
			set{ columnField = value; }
		}

		public ISimplePropertyField DestinationPropertyField
		{
			get { return simpleTypeField; }
			set{ simpleTypeField = value; }
		}

		#endregion

		#region IEquatable<IColumnToSimpleProperty> Members

		/// <summary>
		/// The hash check calls the other object's own GetHashCode, so another implementation of
		/// the interface compares equal only if it hashes the same way.
		/// </summary>
		public bool Equals(IColumnToSimpleProperty other)
		{
			if(other == null) return false;
			// Equality needs matching hash codes and equal source and destination fields.
			return GetHashCode() == other.GetHashCode()
				&& object.Equals(SourceColumnField, other.SourceColumnField)
				&& object.Equals(DestinationPropertyField, other.DestinationPropertyField);
		}

		#endregion

		#region IFieldMapping Members

		public override IxvaTro.SystemMappings.Fields.Interfaces.ISimpleTypeField Source
		{
			get { return SourceColumnField; }
		}

		public override IxvaTro.SystemMappings.Fields.Interfaces.ISimpleTypeField Destination
		{
			get { return DestinationPropertyField; }
		}

		public override object Clone()
		{
			return new ColumnToSimpleProperty(this);
		}

		#endregion

		#region Overriden Methods

		public override bool Equals(object other)
		{
			if(other == null) return false;

			// Objects that do not implement the interface are never equal to this mapping.
			IColumnToSimpleProperty o = other as IColumnToSimpleProperty;
			if(o == null) return false;

			return Equals(o);
		}

		/// <summary>
		/// Adds the base hash to the hash of each field that is present; for example, base 10,
		/// source 3 and no destination give 13.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 0;
			
			if(SourceColumnField != null) hash += SourceColumnField.GetHashCode();
			if(DestinationPropertyField != null) hash += DestinationPropertyField.GetHashCode();

			return base.GetHashCode() + hash;
		}

		#endregion

		#region Operators

		public static bool operator == (ColumnToSimpleProperty op1, IColumnToSimpleProperty op2)
		{
			// This also returns true when both operands are null; the cast to object on the next
			// line keeps the null check from calling this operator again.
			if( object.ReferenceEquals( op1, op2)) return true;
			if( ((object)op1 == null) || (op2 == null)) return false;
			return op1.Equals(op2);
		}

		public static bool operator != (ColumnToSimpleProperty op1, IColumnToSimpleProperty op2)
		{
			return !(op1 == op2);
		}

		#endregion
	}
}
