using System;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Collections.Interfaces;
using DbCommon.Interfaces;
using IxvaTro.SystemMappings.Settings;

namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    /// <summary>
    /// Used for project using a Database containing a __SystemMapping and connection to a database.
    /// </summary>
    public interface IDatabaseProjectSettings : IProjectSettings, IEquatable<IDatabaseProjectSettings>
    {
        /// <summary>
        /// A collection of QueryEntity to ComplexType mappings
        /// </summary>
        IEntityMappingCollection<IQueryToComplexType> QueryToComplexTypeMappings { get; set; }

        /// <summary>
        /// A collection of ComplexType to QueryEntity mappings.
        /// </summary>
        IEntityMappingCollection<IComplexTypeToQuery> ComplexTypeToQueryMappings { get; set; }

        /// <summary>
        /// Configures connectivity between DML and DataAccess into a single type for ease of use.
        /// </summary>
        IDatabaseConnectionInfo DatabaseProperties { get; set; }

    }
}
