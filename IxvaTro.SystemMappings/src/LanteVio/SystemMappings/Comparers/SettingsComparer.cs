/*
 * Orders class settings by Name using string.CompareTo, which is culture-sensitive. Null settings
 * sort after all non-null ones, and two nulls compare equal.
 */
using System;
using System.Collections.Generic;

using IxvaTro.SystemMappings.Settings.Interfaces;

namespace LanteVio.SystemMappings.Comparers
{
    public class SettingsComparer : IComparer<IClassSettings>
    {

        #region IComparer<ICustomSetting> Members

        public int Compare(IClassSettings x, IClassSettings y)
        {
            if (x == null && y == null)
                return 0;
            else if (x != null && y == null)
                return -1;
            else if (x == null && y != null)
                return 1;

            // If x has a null Name this throws; if y has a null Name, x compares greater.
            return x.Name.CompareTo(y.Name);

        }

        #endregion
    }

 

}
