/*
 * Gives the rest of the application one place to generate, compile and inspect managed types for
 * the current mapping project. Each public method builds a fresh ManagedTypeCollection and points
 * it at the project returned by GetProjectSettings through InitManagedTypeCollection. Most of them
 * then copy the project's mappings into a new EntityMappingCollection and hand that to one
 * collection operation. No state is kept between calls, so each call reads the current project
 * again. When no project is available, the methods return null or false, or do nothing.
 */
using System;

using Services.ManagedTypeService.Interfaces;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;

using IxvaTro.SystemMappings.ManagedTypes;
using IxvaTro.SystemMappings.Collections;
using IxvaTro.SystemMappings.Fields.Interfaces;


namespace Services.ManagedTypeService
{
    public class ManagedTypeService : BusinessApplicationService, IManagedTypeService
    {

        #region Protected Method
        /// <summary>
        /// Copies the project and its output and bin paths into the collection before any build
        /// step. Returns the project, or null when none is available; in that case the collection
        /// is left unset and callers skip their work.
        /// </summary>
        protected IDatabaseProjectSettings InitManagedTypeCollection<T>(IManagedTypeCollection<T> managedTypeColl) where T : IEntityMapping
        {
            IDatabaseProjectSettings objPrjSettings = GetProjectSettings();
            if (objPrjSettings != null)
            {
                managedTypeColl.ProjectSettings = objPrjSettings;
                managedTypeColl.OutputPath = objPrjSettings.OutputPath;
                managedTypeColl.CompilationPath = objPrjSettings.BinPath;
            }
            return objPrjSettings;
        }
        #endregion

      


        #region Code File Generation

        public IComplexTypeField CreateComplexTypeForMapping(string aMappingID)
        {
            IManagedTypeCollection<IEntityMapping> entityMappingColl = new ManagedTypeCollection<IEntityMapping>();
            IDatabaseProjectSettings objPrjSettings = InitManagedTypeCollection(entityMappingColl);
            if (objPrjSettings != null)
            {
                // The mappings come back as an array and are copied one by one into a collection
                // because the collection methods take an IEntityMappingCollection; the same copy
                // recurs in the methods below.
                IEntityMapping[] all = objPrjSettings.GetAllMappings();

                IEntityMappingCollection<IEntityMapping>  allColl= new EntityMappingCollection<IEntityMapping>();
                foreach(IEntityMapping a in all)
                    allColl.Add(a);

                // The whole mapping set is passed along with the ID, and which mapping is built is
                // decided inside the collection.
                var retValue = entityMappingColl.CreateComplexTypeForMapping(allColl, aMappingID);
                return retValue;
            }
            return null;
        }
        public IComplexTypeField[] CreateComplexTypeForAllManagedTypes()
        {
            IManagedTypeCollection<IEntityMapping> entityMappingColl = new ManagedTypeCollection<IEntityMapping>();
            IDatabaseProjectSettings objPrjSettings = InitManagedTypeCollection(entityMappingColl);
            if (objPrjSettings != null)
            {
                IEntityMapping[] all = objPrjSettings.GetAllMappings();

                IEntityMappingCollection<IEntityMapping> allColl = new EntityMappingCollection<IEntityMapping>();
                foreach (IEntityMapping a in all)
                    allColl.Add(a);

                var retValue = entityMappingColl.BuildAllComplexTypes(allColl);
                return retValue;
            }
            return null;
        }

        /// <summary>
        /// Unlike the other builders, no mappings are loaded: the type is built from the query
        /// entity alone, in the project's language.
        /// </summary>
        public IComplexTypeField CreateComplexType(IQueryEntity aQueryEntity, string aClassName,Common.Types.EntityMappingType anEntityMappingType)
        {
            IManagedTypeCollection<IComplexTypeToQuery> entityMappingColl = new ManagedTypeCollection<IComplexTypeToQuery>();
            IDatabaseProjectSettings objPrjSettings = InitManagedTypeCollection(entityMappingColl);
            if (objPrjSettings != null)
                return entityMappingColl.BuildComplexType(aQueryEntity, objPrjSettings.Language, aClassName, anEntityMappingType);
            else
                return null;
        }
        #endregion

        /// <summary>
        /// Read mappings (query to complex type) are written before update mappings (complex type
        /// to query), and each step loads the project on its own.
        /// </summary>
        public void CreateCodeFilesForAllManagedTypes()
        {
            CreateCodeFilesForReadMappings();
            CreateCodeFilesForUpdateMappings();
        }

        /// <summary>
        /// Applies runtime changes to the managed types over all mappings; nothing happens without
        /// a project.
        /// </summary>
        public void ModifyManagedTypeRuntimes()
        {
            IManagedTypeCollection<IEntityMapping> entityMappingColl = new ManagedTypeCollection<IEntityMapping>();
            IDatabaseProjectSettings objPrjSettings = InitManagedTypeCollection(entityMappingColl);
            if (objPrjSettings != null)
            {

                IEntityMapping[] all = objPrjSettings.GetAllMappings();

                IEntityMappingCollection<IEntityMapping> allColl = new EntityMappingCollection<IEntityMapping>();
                foreach (IEntityMapping a in all)
                    allColl.Add(a);
                entityMappingColl.ModifyManagedTypeRuntimes(allColl);
            }
        }

        /// <summary>
        /// Linear scan matching on ClassInformation.FullName, so two distinct managed type objects
        /// with the same full class name count as one type.
        /// </summary>
        private bool FindManageTypeInList(IList<IManagedType> listOfManagedTypes, IManagedType aManagedType)
        {
            foreach (IManagedType mType in listOfManagedTypes)
            {
                if (mType.ClassInformation.FullName.Equals(aManagedType.ClassInformation.FullName))
                {
                    
                    return true;
                    
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the first managed type for each full class name, in collection order: for types
        /// named A, B, A the result is A, B. Each add scans the list built so far, so the cost
        /// grows with the square of the count.
        /// </summary>
        public IList<IManagedType> GetAllUniqueManagedTypes()
        {
            IManagedTypeCollection<IEntityMapping> entityMappingColl = new ManagedTypeCollection<IEntityMapping>();
            IDatabaseProjectSettings objPrjSettings = InitManagedTypeCollection(entityMappingColl);
            if (objPrjSettings != null)
            {
                IEntityMapping[] all = objPrjSettings.GetAllMappings();

                IEntityMappingCollection<IEntityMapping> allColl = new EntityMappingCollection<IEntityMapping>();
                foreach (IEntityMapping a in all)
                    allColl.Add(a);
                entityMappingColl.InitializeFromMappings(allColl);

                IList<IManagedType> mTypeCollList = new List<IManagedType>();
                for (int i = 0; i < entityMappingColl.Count; i++)
                {
                    if (!FindManageTypeInList(mTypeCollList, entityMappingColl[i]))
                        mTypeCollList.Add(entityMappingColl[i]);

                }
                
                return mTypeCollList;
            }
            return null;
        }


        /// <summary>
        /// Same load as GetAllUniqueManagedTypes but keeps every item, duplicates included, in
        /// collection order.
        /// </summary>
        public IList<IManagedType> GetAllManagedTypes()
        {
            IManagedTypeCollection<IEntityMapping> entityMappingColl = new ManagedTypeCollection<IEntityMapping>();
            IDatabaseProjectSettings objPrjSettings = InitManagedTypeCollection(entityMappingColl);
            if (objPrjSettings != null)
            {
                IEntityMapping[] all = objPrjSettings.GetAllMappings();

                IEntityMappingCollection<IEntityMapping> allColl = new EntityMappingCollection<IEntityMapping>();
                foreach (IEntityMapping a in all)
                    allColl.Add(a);
                entityMappingColl.InitializeFromMappings(allColl);

                IList<IManagedType> mTypeCollList = new List<IManagedType>();
                for (int i = 0; i < entityMappingColl.Count; i++)
                {
                        mTypeCollList.Add(entityMappingColl[i]);

                }

                return mTypeCollList;
            }
            return null;
        }

        #region Compilation
        /// <summary>
        /// Returns the collection's compile result, and also returns false when there is no
        /// project.
        /// </summary>
        public bool CompileManagedTypes()
        {

            IManagedTypeCollection<IEntityMapping> entityMappingColl = new ManagedTypeCollection<IEntityMapping>();
            IDatabaseProjectSettings objPrjSettings = InitManagedTypeCollection(entityMappingColl);
            if (objPrjSettings != null)
            {

                IEntityMapping[] all = objPrjSettings.GetAllMappings();

                IEntityMappingCollection<IEntityMapping> allColl = new EntityMappingCollection<IEntityMapping>();
                foreach (IEntityMapping a in all)
                    allColl.Add(a);

                bool bStatus = entityMappingColl.CompileAllManagedTypes(allColl);
                // Logged events are published after compiling whatever the result, so failures are
                // reported as well as successes.
                entityMappingColl.EventManagerLog.PublishEvents();
                return bStatus;
            }
            return false;

        }
        #endregion


        /// <summary>
        /// Loads the types the same way as GetAllManagedTypes and only checks whether the count is
        /// above zero; a project with no mappings gives false.
        /// </summary>
        public bool HasManagedTypes()
        {
            IManagedTypeCollection<IEntityMapping> entityMappingColl = new ManagedTypeCollection<IEntityMapping>();
            IDatabaseProjectSettings objPrjSettings = InitManagedTypeCollection(entityMappingColl);
            if (objPrjSettings != null)
            {
                IEntityMapping[] all = objPrjSettings.GetAllMappings();

                IEntityMappingCollection<IEntityMapping> allColl = new EntityMappingCollection<IEntityMapping>();
                foreach (IEntityMapping a in all)
                    allColl.Add(a);
                entityMappingColl.InitializeFromMappings(allColl);
                return entityMappingColl.Count > 0 ? true : false;

            }
            return false;
        }

        #region Protected Methods

        /// <summary>
        /// Looks up the service registered under the name MappingProjectManager. The result is null
        /// when that lookup fails, and can still be null if the service has no current project.
        /// </summary>
        protected IDatabaseProjectSettings GetProjectSettings()
        {
            MappingProjectManager service = ServiceManager.GetService<MappingProjectManager>("MappingProjectManager");
            if (service != null)
            {
                IDatabaseProjectSettings objProject = service.CurrentProject;
                return objProject;
            }
            return null;
        }

        /// <summary>
        /// Uses the project's query-to-complex-type mappings directly instead of copying
        /// GetAllMappings, so only read mappings are written.
        /// </summary>
        protected void CreateCodeFilesForReadMappings()
        {
            IManagedTypeCollection<IQueryToComplexType> aMTColl = new ManagedTypeCollection<IQueryToComplexType>();
            IDatabaseProjectSettings objPrjSettings = InitManagedTypeCollection<IQueryToComplexType>(aMTColl);
            if (objPrjSettings != null)
            {
                IEntityMappingCollection<IQueryToComplexType> aMappingColl = objPrjSettings.QueryToComplexTypeMappings;
                aMTColl.CreateCodeFilesForAllManagedTypes(aMappingColl);
            }
        }
        /// <summary>
        /// Counterpart of CreateCodeFilesForReadMappings for the complex-type-to-query mappings.
        /// </summary>
        protected void CreateCodeFilesForUpdateMappings()
        {
            IManagedTypeCollection<IComplexTypeToQuery> aMTColl = new ManagedTypeCollection<IComplexTypeToQuery>();
            IDatabaseProjectSettings objPrjSettings = InitManagedTypeCollection<IComplexTypeToQuery>(aMTColl);
            if (objPrjSettings != null)
            {
                IEntityMappingCollection<IComplexTypeToQuery> aMappingColl = objPrjSettings.ComplexTypeToQueryMappings;
                aMTColl.CreateCodeFilesForAllManagedTypes(aMappingColl);
            }
        }


        #endregion

        /// <summary>
        /// Passes all mappings and the ID to CompileCodeForMapping; nothing is returned, so success
        /// is not reported to the caller.
        /// </summary>
        public void GenerateCodeForMapping(string mappingID)
        {

            IManagedTypeCollection<IEntityMapping> entityMappingColl = new ManagedTypeCollection<IEntityMapping>();
            IDatabaseProjectSettings objPrjSettings = InitManagedTypeCollection(entityMappingColl);
            if (objPrjSettings != null)
            {

                IEntityMapping[] all = objPrjSettings.GetAllMappings();

                IEntityMappingCollection<IEntityMapping> allColl = new EntityMappingCollection<IEntityMapping>();
                foreach (IEntityMapping a in all)
                    allColl.Add(a);

                entityMappingColl.CompileCodeForMapping(allColl, mappingID);
            }
        }
    }
}
