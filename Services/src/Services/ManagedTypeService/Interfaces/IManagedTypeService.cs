/*
 * Declares operations that build complex type fields from a mapping ID, a query entity or all
 * managed types. It also covers generating code for managed types, compiling them, and listing
 * them, either all of them or only the unique ones.
 */
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using Services.Interfaces;
using System.Collections.Generic;

namespace Services.ManagedTypeService.Interfaces
{
    public interface IManagedTypeService : IBusinessApplicationService
    {
        /// <summary>
        /// Takes a mapping ID string, the same kind of ID that GenerateCodeForMapping takes.
        /// </summary>
        IComplexTypeField CreateComplexTypeForMapping(string aMappingID);
        IComplexTypeField[] CreateComplexTypeForAllManagedTypes();
        IComplexTypeField CreateComplexType(IQueryEntity aQueryEntity, string aClassName, EntityMappingType anEntityMappingType);
        void CreateCodeFilesForAllManagedTypes();
        /// <summary>
        /// Reports compile success as a bool result.
        /// </summary>
        bool CompileManagedTypes();
        bool HasManagedTypes();
        void GenerateCodeForMapping(string mappingID);
        IList<IManagedType> GetAllManagedTypes();
        IList<IManagedType> GetAllUniqueManagedTypes();
        void ModifyManagedTypeRuntimes();
    }
}
