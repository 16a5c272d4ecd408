using IxvaTro.SystemMappings.Entities.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using System.CodeDom;

namespace IxvaTro.SystemMappings.ManagedTypes.Interfaces
{
	/// <summary>
	/// Represents a dictionary between a managed source and a generic destination that is governed by a mapping collection
	/// </summary>
	public interface IManagedType
	{
		/// <summary>
		/// Source and destination are the two entities of one mapping. MappingID ties this type
		/// back to the mapping it was built from.
		/// </summary>
		IMappableEntity SourceType { get; set; }
		IMappableEntity DestinationType { get; set;}
		IClassSettings ClassInformation { get; set;}
		LanguageType Language { get; set; }
		string MappingID { get; set; }
		EntityMappingType MappingType { get; }
        /// <summary>
        /// Code can be generated from either side. The source-based and destination-based methods
        /// produce separate outputs.
        /// </summary>
        CodeTypeDeclaration BuildClassCodeFromSource();
        void WriteSourceFileFromSource();
        void WriteSourceFileFromDestination(); 
        IComplexTypeField BuildComplexType();
        CodeTypeDeclaration BuildClassCodeFromDestination();
	} // IManagedType
}
