using IxvaTro.SystemMappings.Entities.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.ManagedTypes.Interfaces
{
	/// <summary>
	/// Provides a mapping between query entity fields and their complex rendition
	/// </summary>
	public interface IQueryEntityToComplexManagedType : IManagedType
	{
		/// <summary>
		/// These members hide the base members with narrower types. Through IManagedType, callers
		/// still see the general types.
		/// </summary>
		IQueryEntity SourceType { get; set;}
		IComplexTypeField DestinationType { get; set;}
	} // IQueryEntityToComplexManagedType
}
