/*
 * Decides whether a value of one BasicType can be converted to another. It accepts identical types
 * and any Object or String destination outright. Otherwise it tries a real Convert.ChangeType on
 * the source type's default value.
 */
using System;

using Common.Types;

namespace Common.Utilities
{
    public class TypeConverterUtils
    {
        #region Methods

        public static bool CheckTypeCompatible(BasicType sourceType, BasicType destinationType)
        {
            try
            {
                if(sourceType == destinationType || destinationType == BasicType.Object) return true;
                if(destinationType == BasicType.String) return true;
                // Only the default value is tried, e.g. Int64 to Int16 converts 0 and passes, even
                // though large values would not fit. Any exception from creating the instance or
                // from converting it makes the method return false.
                if (Convert.ChangeType(Activator.CreateInstance(EnumConversionUtils.ConvertBasicTypeToType(sourceType)), EnumConversionUtils.ConvertBasicTypeToType(destinationType)) == null) return false;
            }
            catch (InvalidCastException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
