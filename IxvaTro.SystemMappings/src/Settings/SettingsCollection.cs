/*
 * Holds settings in a list keyed by name: AddSetting ignores null settings or names and replaces
 * any entry whose name already exists, so names stay unique among added items. Lookups by name or
 * by ID are linear scans returning the first match, or default(J) when none matches. Two
 * collections count as equal when the sums of their items' hash codes match. Clone builds a fresh
 * collection by passing each item through AddSetting, and Dispose clears the list once.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using log4net;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.SystemMappings.Settings
{
    [SerializableAttribute]
    public class SettingsCollection<J> : ISettingsCollection<J>
        where J : ISettings
    {
        #region Protected Properties

        /// <summary>
        /// Returns the live list, so callers reaching it here or through GetAllSettings change this
        /// collection directly.
        /// </summary>
        protected IList<J> SettingsColl
        {
            get { return settingsCollection; }
        }

        #endregion
        #region Overriden Methods
        public override int GetHashCode()
        {
            int hashCode = 0;
            if (SettingsColl != null)
                foreach (J item in SettingsColl)
                    hashCode += item.GetHashCode();
            // The sum ignores order, so items hashing to 3 and 5 give 8, the same as a single item
            // hashing to 8; an empty list gives 0.
            return hashCode;
        }
        /// <summary>
        /// Checks for Equals two SettingsCollection objects by comparing their hash codes.
        /// </summary>
        /// <param name="obj">Source object.</param>
        /// <returns>true if equals otherwise returns false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            ISettingsCollection<J> aSettingColl = obj as ISettingsCollection<J>;
            if (aSettingColl == null)
                return false;

            return Equals(aSettingColl);
        }
#endregion
        #region ISettingsCollection<Setting> Members

        public void AddSetting(J aSetting)
        {
            if (aSetting != null)
            {
                if (aSetting.Name != null)
                {
                    // Name lookup decides between appending and replacing.
                    J setting = FindSettingByName(aSetting.Name);
                    if (setting == null)
                    {
                        SettingsColl.Add(aSetting);
                    }
                    else
                    {
                        // setting already exists so remove already existing one, add the new one.
                        this.RemoveSetting(setting);
                        // The replacement goes to the end of the list, so the setting's position
                        // changes.
                        SettingsColl.Add(aSetting);
                    }
                }
            }
        }

        public void RemoveSetting(J aSetting)
        {
            if (aSetting != null)
            {
                if (aSetting.Name != null)
                {
                    // Removal proceeds only when some item shares the name, but List.Remove then
                    // looks for aSetting by J's default equality, not by name.
                    if (FindSettingByName(aSetting.Name) != null)
                    {
                        SettingsColl.Remove(aSetting);
                    }
                }
            }
        }
        public J FindSettingByName(string aName)
        {
            if (aName != null)
            {
                foreach (J setting in SettingsColl)
                {
                    // Comparison is case-sensitive and ordinal; AddSetting never stores a
                    // null-named setting.
                    if (setting.Name.Equals(aName))
                    {
                        return setting;
                    }
                }
            }
            // For reference types this is null, which AddSetting relies on to detect an absent
            // name.
            return default(J);
        }
        public J FindSetting(J aSetting)
        {
            if (aSetting != null)
            {
                return FindSettingByName(aSetting.Name);
            }
            // A null input is returned as is.
            return aSetting;
        }
        public IList<J> GetAllSettings()
        {
            return SettingsColl;
        }
        public string[] SettingNames
        {
            get
            {
                // Names come out in list order, with one slot per stored item.
                string[] nms = new string[SettingsColl.Count];
                int cnt = 0;
                foreach (J pset in SettingsColl)
                    nms[cnt++] = pset.Name;
                return nms;
            }
        }
        #endregion

        #region Private members
        private IList<J> settingsCollection = new List<J>();
        #endregion

        #region IEnumerable<Setting> Members to delegate to list

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return SettingsColl.GetEnumerator();
        }
        public IEnumerator<J> GetEnumerator()
        {
            return SettingsColl.GetEnumerator();
        }

        #endregion

        #region ISettingsCollection<Setting> Members


        public object Clone()
        {
            // The new collection implements the interface, so the cast always succeeds; each item
            // goes through AddSetting.
            ISettingsCollection<J> aSettCollection = new SettingsCollection<J>() as ISettingsCollection<J>;
            foreach (J setting in SettingsColl)
            {
                aSettCollection.AddSetting(setting);
            }
            return aSettCollection;
        }

        #endregion

        #region IEquatable<ISettingsCollection<Setting>> Members

        public bool Equals(ISettingsCollection<J> other)
        {
            if (other == null)
                return false;
            // Equality rests only on the summed hash codes.
            return (this.GetHashCode() == other.GetHashCode());
        }
        #endregion

        #region IDisposable Members
        [NonSerializedAttribute]
        private bool disposed = false;
        /// <summary>
        /// The disposed flag makes repeated calls do nothing; the finalizer path passes false and
        /// leaves the list untouched.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                    SettingsColl.Clear();
                disposed = true;
            }
        }
        ~SettingsCollection()
        {
            Dispose(false);
        }
        public virtual void Dispose()
        {
            Dispose(true);
            // Once disposed explicitly, the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }
        #endregion
        /// <summary>
        /// Counts stored items.
        /// </summary>
        public int Size
        {
            get { return SettingsColl.Count; }
        }
        /// <summary>
        /// Linear scan by ID, returning the first match or default(J).
        /// </summary>
        public J this[Guid id]
        {
            get
            {
                foreach (J item in SettingsColl)
                {
                    Guid gid = item.ID;
                    if (gid.Equals(id))
                        return item;
                }
                return default(J);
            }
        }
    }
}
