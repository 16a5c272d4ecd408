using System;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Settings.Interfaces;
using DbCommon;
using DbCommon.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Collections;

namespace IxvaTro.SystemMappings.Settings
{
    /// <summary>
    /// DatabaseProjectSettings class establishes mappings between parameters in a query and properties in a dot net type
    /// </summary>
    public class DatabaseProjectSettings : ProjectSettings, IDatabaseProjectSettings
    {
        private IEntityMappingCollection<IQueryToComplexType> queryToComplexTypeMappings;

        private IEntityMappingCollection<IComplexTypeToQuery> complexTypeToQueryMappings;

        private IDatabaseConnectionInfo connectionInfo = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public DatabaseProjectSettings() : this(string.Empty, new DatabaseConnectionInfo())
        {
        }

        /// <summary>
        /// Passes no comment, namespace or file path, generics enabled, the C# language, fresh dll
        /// settings and two empty mapping collections, so both mapping properties start as non-null
        /// lists.
        /// </summary>
        public DatabaseProjectSettings(string projectName, IDatabaseConnectionInfo info) : this(projectName,
            string.Empty, string.Empty, true, LanguageType.CSharp, string.Empty, new DllSettings(),  info,
            new EntityMappingCollection<IQueryToComplexType>(), new EntityMappingCollection<IComplexTypeToQuery>())
        {
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="aName">Project name</param>
        /// <param name="aComment">Associated comment</param>
        /// <param name="aNameSpace">Namespae</param>
        /// <param name="aLanguage">Target language</param>
        /// <param name="alibrarySettings">Settings for output assembly or executable</param>
        /// <param name="aDBConnecctionInfo">Connection information</param>
        /// <param name="aQueryToTypeMappings">Database parameter to ComplexType property mappings</param>
        /// <param name="aTypeToQueryMappings">ComplexType property to database parameter mappings</param>
        public DatabaseProjectSettings(string aName, string aComment, string aNameSpace,
            bool useGenerics, LanguageType aLanguage, string projectFilePath, IDllSettings alibrarySettings,
            IDatabaseConnectionInfo aDBConnecctionInfo, IEntityMappingCollection<IQueryToComplexType> aQueryToTypeMappings,
            IEntityMappingCollection<IComplexTypeToQuery> aTypeToQueryMappings)
            : base(aName, aComment, alibrarySettings, ProjectType.DatabaseProject, aLanguage, aNameSpace, useGenerics, projectFilePath)
        {
            // The arguments are stored as given, not copied, so the caller and this instance share
            // the same collections and connection object.
            CopyMembers(aQueryToTypeMappings, aTypeToQueryMappings, aDBConnecctionInfo);
        }

        /// <summary>
        /// Copies the references of the members of a passed in instance
        /// </summary>
        /// <param name="queryToTypeMappings">Database parameter to ComplexType property mappings</param>
        /// <param name="typeToQueryMappings">ComplexType property to database parameter mappings</param>
        /// <param name="info">Connection information</param>
        protected void CopyMembers(IEntityMappingCollection<IQueryToComplexType> queryToTypeMappings,
            IEntityMappingCollection<IComplexTypeToQuery> typeToQueryMappings, IDatabaseConnectionInfo info)
        {
            // These setters accept null; GetAllMappings, RemoveMapping and GetHashCode then throw,
            // while Clone checks for null.
            QueryToComplexTypeMappings = queryToTypeMappings;
            ComplexTypeToQueryMappings = typeToQueryMappings;
            DatabaseProperties = info;
        }

        /// <summary>
        /// Gets and sets the connection info
        /// </summary>
        public IDatabaseConnectionInfo DatabaseProperties
        {
            get { return connectionInfo; }
            set { connectionInfo = value; }
        }

        /// <summary>
        /// Gets and sets the query to complex type field mappings
        /// </summary>
        public IEntityMappingCollection<IQueryToComplexType> QueryToComplexTypeMappings
        {
            get { return queryToComplexTypeMappings; }
            set { queryToComplexTypeMappings = value; }
        }

        /// <summary>
        /// Gets and sets the complex type to query field mappings
        /// </summary>
        public IEntityMappingCollection<IComplexTypeToQuery> ComplexTypeToQueryMappings
        {
            get { return complexTypeToQueryMappings; }
            set { complexTypeToQueryMappings = value; }
        }

        /// <summary>
        /// Returns a unified collection of mappings
        /// </summary>
        public override IEntityMapping[] GetAllMappings()
        {
            // Type-to-query mappings go in first, so in the result they always come before every
            // query-to-type mapping.
            IEntityMappingCollection<IEntityMapping> allMappings = new EntityMappingCollection<IEntityMapping>();

            foreach (IComplexTypeToQuery typeToQueryMapping in ComplexTypeToQueryMappings)
            {
                allMappings.Add(typeToQueryMapping);
            }

            foreach (IQueryToComplexType queryToTypeMapping in QueryToComplexTypeMappings)
            {
                allMappings.Add(queryToTypeMapping);
            }

            return allMappings.GetAllMappings();
        }

        /// <summary>
        /// Adds a mapping of either QueryToComplexType or ComplexTypeToQuery to the collection
        /// </summary>
        /// <param name="aMapping">a QueryToComplexType or ComplexTypeToQuery mapping</param>
        public void AddMapping(IEntityMapping aMapping)
        {
            // A null mapping throws NullReferenceException here. Any kind other than these two
            // throws, and the exception message names that kind.
            if (aMapping.EntityMappingType == EntityMappingType.QueryToType)
                QueryToComplexTypeMappings.Add(aMapping as IQueryToComplexType);
            else if (aMapping.EntityMappingType == EntityMappingType.TypeToQuery)
                ComplexTypeToQueryMappings.Add(aMapping as IComplexTypeToQuery);
            else
                throw new Exception("Mapping type not supported: " + Enum.GetName(typeof(EntityMappingType), aMapping.EntityMappingType));
        }

        /// <summary>
        /// Removes a mapping from a mapping collection
        /// </summary>
        /// <param name="aMappingName">Name of the mapping to remove</param>
        public void RemoveMapping(string aMappingName)
        {
            // first need to check and remove from the complex type to query
            foreach (IComplexTypeToQuery mapping in ComplexTypeToQueryMappings.GetAllMappings())
            {
                // Matching is by FieldName, exact and case-sensitive. Every mapping with that name
                // in both collections is removed, and a name with no match changes nothing. The
                // loop walks the array from GetAllMappings, so removing from the live collection
                // does not disturb it.
                if (mapping.FieldName == aMappingName)
                    ComplexTypeToQueryMappings.Remove(mapping);
            }

            // now check the query to complex type mapping
            foreach (IQueryToComplexType mapping in QueryToComplexTypeMappings.GetAllMappings())
            {
                if (mapping.FieldName == aMappingName)
                    QueryToComplexTypeMappings.Remove(mapping);
            }
        }

        /// <summary>
        /// Each part is cloned through its own Clone, so the copy does not share dll settings,
        /// connection info or mapping collections with this instance. A null part stays null.
        /// </summary>
        public override object Clone()
        {
            return new DatabaseProjectSettings(Name, Comment, 
                NameSpace,
                UseGenerics,
                Language,
                Path,
                // clone dll settings
                (LibrarySettings != null) ? LibrarySettings.Clone() as IDllSettings : null,
                // clone database settings
                (DatabaseProperties != null) ? (DatabaseProperties as ICloneable).Clone() as IDatabaseConnectionInfo : null,
                // clone query to complex type mappings collection
                (QueryToComplexTypeMappings != null) ? QueryToComplexTypeMappings.Clone() as IEntityMappingCollection<IQueryToComplexType> : null,
                // clone complex type to query mappings collection
                (ComplexTypeToQueryMappings != null) ? ComplexTypeToQueryMappings.Clone() as IEntityMappingCollection<IComplexTypeToQuery> : null);
        }

        /// <summary>
        /// Compares this instance with another object
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>Whether or not the both instances are equal</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            IDatabaseProjectSettings otherProject = obj as IDatabaseProjectSettings;

            if (otherProject == null)
                return false;

            // This overload resolves to Equals(IDatabaseProjectSettings), which compares only hash
            // codes. Two instances with different contents but the same hash sum are therefore
            // treated as equal.
            return Equals(otherProject);
        }

        /// <summary>
        /// Returns the hashcode of this instance
        /// </summary>
        /// <returns>Hashcode of object instance</returns>
        public override int GetHashCode()
        {
            // The sum adds hash codes of the mutable members, so the value changes whenever a
            // mapping or the connection changes. Integer addition wraps on overflow in the default
            // unchecked context. A null member throws here.
            int code = 0;

            code += QueryToComplexTypeMappings.GetHashCode();
            code += ComplexTypeToQueryMappings.GetHashCode();
            code += DatabaseProperties.GetHashCode();

            return base.GetHashCode() + code;
        }

        public bool Equals(IDatabaseProjectSettings other)
        {
            // A null argument throws here, because it is not checked before the call.
            return GetHashCode() == other.GetHashCode();
        }
    }
}
