using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    /// <summary>
    /// Collection of settings.
    /// </summary>
    public interface ISettingsCollection<J> : IEnumerable<J>, ICloneable, IEquatable<ISettingsCollection<J>> where J : ISettings
    {
        /// <summary>
        /// Adds one setting. The interface does not state how duplicates or nulls are handled.
        /// </summary>
        void AddSetting(J aSetting);

        void RemoveSetting(J aSetting);

        /// <summary>
        /// Locates a setting by name.
        /// </summary>
        /// <param name="aName">Case insensitive name of the setting being searched.</param>
        J FindSettingByName(string aName);

        /// <summary>
        /// Looks up the stored instance that matches the given setting, using the settings'
        /// equality.
        /// </summary>
        J FindSetting(J aSetting);

        IList<J> GetAllSettings();

        /// <summary>
        /// Names of all held settings. Name lookups through FindSettingByName ignore case.
        /// </summary>
        string[] SettingNames { get; }

        /// <summary>
        /// Number of settings held, the same count that enumeration yields.
        /// </summary>
        int Size { get; }

        /// <summary>
        /// Indexes by the ISettings.ID Guid, not by position.
        /// </summary>
        J this[Guid id] { get; }
    }
}
