using System;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Mapping.Interfaces
{
	/// <summary>
	/// Represents a mapping between a field that resides in a query and a member field npresent
	/// in a nested .Net primitive type
	/// </summary>
	public interface IColumnToSimpleMember : IFieldMapping, IEquatable<IFieldMapping>, ICloneable, IEquatable<IColumnToSimpleMember>
	{
		/// <summary>
		/// Maps one query column to a simple member field.
		/// </summary>
		IColumnField SourceColumnField { get; set; }

		ISimpleMemberField DestinationMemberField { get; set; }
	} // IColumnToSimpleMember
}
