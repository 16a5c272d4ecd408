using IxvaTro.SystemMappings.Mapping.Interfaces;
using System;
using System.Collections.Generic;

namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    /// <summary>
    /// Meta information about an action occuring over a mapping.
    /// </summary>
    public interface IMethodSettings : ISettings, IEquatable<IMethodSettings>
    {
        /// <summary>
        /// Name of the code region that the generated method is placed in.
        /// </summary>
        string RegionName { get; set; }

        bool IsStatic { get; set; }

        /// <summary>.Parameters describing database parameters used in SQL statement.
        /// Collection of client parameters governed by a Database Statement.
        /// </summary>
        ISettingsCollection<IParameterSettings> ParameterSettings { get; set; }

        /// <summary>
        /// Returns the parameters ordered through IParameterSettings.IComparable, which exposes
        /// Position for placement in the list.
        /// </summary>
        IList<IParameterSettings> SortParameters();

        /// <summary>
        /// The mapping this method runs. IEntityMapping.GetMethodSettings points back the other
        /// way, so the two should stay in agreement.
        /// </summary>
        IEntityMapping MappingReference { get; set; }

        IReturnTypeSettings ReturnType { get; set; }
    }
}
