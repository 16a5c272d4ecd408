/*
 * Translates between the project's BasicType enumeration, CLR System.Type objects and the SQL
 * parser's TDbVendor values. The two ConvertBasicTypeToType overloads go from enum to Type, and
 * one of them can produce the Nullable<T> form for value types. ConvertTypeToBasicType goes back,
 * folding a Nullable<T> onto the same enum member as T. IsBasicType tells whether a Type is one
 * that the reverse mapping tests for explicitly. Each method is a chain of equality tests that
 * returns on the first match. Unmatched input falls through to typeof(object), BasicType.Object,
 * false or DbVGeneric rather than throwing.
 */
using System;

using Common.Types;
using gudusoft.gsqlparser;

namespace Common.Utilities
{
    public class EnumConversionUtils
    {
        #region Methods
        /// <summary>
        /// Gives the non-nullable CLR type for a BasicType, e.g. BasicType.Int32 yields typeof(int)
        /// and BasicType.ByteArray yields typeof(byte[]). Any enum value not tested below,
        /// including values cast from out-of-range integers, falls through to typeof(object), the
        /// same result as BasicType.Object.
        /// </summary>
        public static Type ConvertBasicTypeToType(BasicType aBasictype)
        {
            if (aBasictype == BasicType.String) return typeof(string);
            if (aBasictype == BasicType.Int16) return typeof(Int16);
            if (aBasictype == BasicType.Int32) return typeof(Int32);
            if (aBasictype == BasicType.Int64) return typeof(Int64);
            if (aBasictype == BasicType.UInt16) return typeof(UInt16);
            if (aBasictype == BasicType.UInt32) return typeof(UInt32);
            if (aBasictype == BasicType.UInt64) return typeof(UInt64);
            if (aBasictype == BasicType.Boolean) return typeof(Boolean);
            if (aBasictype == BasicType.Double) return typeof(Double);
            if (aBasictype == BasicType.Decimal) return typeof(Decimal);
            if (aBasictype == BasicType.DateTime) return typeof(DateTime);
            if (aBasictype == BasicType.TimeSpan) return typeof(TimeSpan);
            if (aBasictype == BasicType.Byte) return typeof(Byte);
            if (aBasictype == BasicType.SByte) return typeof(SByte);
            if (aBasictype == BasicType.Char) return typeof(Char);
            if (aBasictype == BasicType.ByteArray) return typeof(Byte[]);
            if (aBasictype == BasicType.Guid) return typeof(Guid);
            if (aBasictype == BasicType.Single) return typeof(Single);
            if (aBasictype == BasicType.Object) return typeof(object);
            return typeof(object);
        }

        /// <summary>
        /// Same mapping, but when isNullable is true each value type comes back wrapped, e.g.
        /// (Int32, true) yields typeof(int?) while (Int32, false) yields typeof(int). String,
        /// ByteArray and Object are reference types and return the same Type either way, so
        /// isNullable has no effect on them. Unmatched values again give typeof(object).
        /// </summary>
        public static Type ConvertBasicTypeToType(BasicType aBasictype, bool isNullable)
        {
            if (aBasictype == BasicType.String) return typeof(string);
            if (aBasictype == BasicType.Int16) return isNullable ? typeof(Nullable<Int16>) : typeof(Int16);
            if (aBasictype == BasicType.Int32) return isNullable ? typeof(Nullable<Int32>) : typeof(Int32);
            if (aBasictype == BasicType.Int64) return isNullable ? typeof(Nullable<Int64>) : typeof(Int64);
            if (aBasictype == BasicType.UInt16) return isNullable ? typeof(Nullable<UInt16>) : typeof(UInt16);
            if (aBasictype == BasicType.UInt32) return isNullable ? typeof(Nullable<UInt32>) : typeof(UInt32);
            if (aBasictype == BasicType.UInt64) return isNullable ? typeof(Nullable<UInt64>) : typeof(UInt64);
            if (aBasictype == BasicType.Boolean) return isNullable ? typeof(Nullable<Boolean>) : typeof(Boolean);
            if (aBasictype == BasicType.Double) return isNullable ? typeof(Nullable<Double>) : typeof(Double);
            if (aBasictype == BasicType.Decimal) return isNullable ? typeof(Nullable<Decimal>) : typeof(Decimal);
            if (aBasictype == BasicType.DateTime) return isNullable ? typeof(Nullable<DateTime>) : typeof(DateTime);
            if (aBasictype == BasicType.TimeSpan) return isNullable ? typeof(Nullable<TimeSpan>) : typeof(TimeSpan);
            if (aBasictype == BasicType.Byte) return isNullable ? typeof(Nullable<Byte>) : typeof(Byte);
            if (aBasictype == BasicType.SByte) return isNullable ? typeof(Nullable<SByte>) : typeof(SByte);
            if (aBasictype == BasicType.Char) return isNullable ? typeof(Nullable<Char>) : typeof(Char);
            // Both arms give typeof(byte[]), because an array can already hold null and has no
            // Nullable form.
            if (aBasictype == BasicType.ByteArray) return isNullable ? typeof(Byte[]) : typeof(Byte[]);
            if (aBasictype == BasicType.Guid) return isNullable ? typeof(Nullable<Guid>) : typeof(Guid);
            if (aBasictype == BasicType.Single) return isNullable ? typeof(Nullable<Single>) : typeof(Single);
            if (aBasictype == BasicType.Object) return typeof(object);
            return typeof(object);
        }

        /// <summary>
        /// Returns true for exactly the Types that ConvertTypeToBasicType maps by an explicit test:
        /// string, byte[], object, and each listed value type in plain or Nullable&lt;T&gt; form.
        /// Anything else, such as typeof(float[]) or an enum type, returns false. A null argument
        /// matches no test and also returns false.
        /// </summary>
        public static Boolean IsBasicType(Type aPrimitiveDotNetType)
        {
            if (aPrimitiveDotNetType == typeof(string)) return true;
            if (aPrimitiveDotNetType == typeof(Single) || aPrimitiveDotNetType == typeof(Nullable<Single>)) return true;
            if (aPrimitiveDotNetType == typeof(Int16) || aPrimitiveDotNetType == typeof(Nullable<Int16>)) return true;
            if (aPrimitiveDotNetType == typeof(Int32) || aPrimitiveDotNetType == typeof(Nullable<Int32>)) return true;
            if (aPrimitiveDotNetType == typeof(Int64) || aPrimitiveDotNetType == typeof(Nullable<Int64>)) return true;
            if (aPrimitiveDotNetType == typeof(UInt16) || aPrimitiveDotNetType == typeof(Nullable<UInt16>)) return true;
            if (aPrimitiveDotNetType == typeof(UInt32) || aPrimitiveDotNetType == typeof(Nullable<UInt32>)) return true;
            if (aPrimitiveDotNetType == typeof(UInt64) || aPrimitiveDotNetType == typeof(Nullable<UInt64>)) return true;
            if (aPrimitiveDotNetType == typeof(Boolean) || aPrimitiveDotNetType == typeof(Nullable<Boolean>)) return true;
            if (aPrimitiveDotNetType == typeof(Double) || aPrimitiveDotNetType == typeof(Nullable<Double>)) return true;
            if (aPrimitiveDotNetType == typeof(Decimal) || aPrimitiveDotNetType == typeof(Nullable<Decimal>)) return true;
            if (aPrimitiveDotNetType == typeof(DateTime) || aPrimitiveDotNetType == typeof(Nullable<DateTime>)) return true;
            if (aPrimitiveDotNetType == typeof(TimeSpan) || aPrimitiveDotNetType == typeof(Nullable<TimeSpan>)) return true;
            if (aPrimitiveDotNetType == typeof(Byte) || aPrimitiveDotNetType == typeof(Nullable<Byte>)) return true;
            if (aPrimitiveDotNetType == typeof(SByte) || aPrimitiveDotNetType == typeof(Nullable<SByte>)) return true;
            if (aPrimitiveDotNetType == typeof(Char) || aPrimitiveDotNetType == typeof(Nullable<Char>)) return true;
            if (aPrimitiveDotNetType == typeof(Byte[])) return true;
            if (aPrimitiveDotNetType == typeof(Guid) || aPrimitiveDotNetType == typeof(Nullable<Guid>)) return true;
            // typeof(object) counts as basic here. A true result therefore does not by itself mean
            // the type maps to a specific primitive member.
            if (aPrimitiveDotNetType == typeof(object)) return true;
            return false;
        }

        /// <summary>
        /// Reverse of ConvertBasicTypeToType: typeof(int?) and typeof(int) both give
        /// BasicType.Int32, so whether the type was nullable is lost and must be kept separately if
        /// it is needed. Unrecognised types return BasicType.Object, which cannot be told apart
        /// from typeof(object), so call IsBasicType first when the difference matters. Round-trip
        /// example: int? gives Int32, and ConvertBasicTypeToType(Int32, true) gives int? back.
        /// </summary>
        public static BasicType ConvertTypeToBasicType(Type aPrimitiveDotNetType)
        {
            if (aPrimitiveDotNetType == typeof(string)) return BasicType.String;
            if (aPrimitiveDotNetType == typeof(Single) || aPrimitiveDotNetType == typeof(Nullable<Single>)) return BasicType.Single;
            if (aPrimitiveDotNetType == typeof(Int16) || aPrimitiveDotNetType == typeof(Nullable<Int16>)) return BasicType.Int16;
            if (aPrimitiveDotNetType == typeof(Int32) || aPrimitiveDotNetType == typeof(Nullable<Int32>)) return BasicType.Int32;
            if (aPrimitiveDotNetType == typeof(Int64) || aPrimitiveDotNetType == typeof(Nullable<Int64>)) return BasicType.Int64;
            if (aPrimitiveDotNetType == typeof(UInt16) || aPrimitiveDotNetType == typeof(Nullable<UInt16>)) return BasicType.UInt16;
            if (aPrimitiveDotNetType == typeof(UInt32) || aPrimitiveDotNetType == typeof(Nullable<UInt32>)) return BasicType.UInt32;
            if (aPrimitiveDotNetType == typeof(UInt64) || aPrimitiveDotNetType == typeof(Nullable<UInt64>)) return BasicType.UInt64;
            if (aPrimitiveDotNetType == typeof(Boolean) || aPrimitiveDotNetType == typeof(Nullable<Boolean>)) return BasicType.Boolean;
            if (aPrimitiveDotNetType == typeof(Double) || aPrimitiveDotNetType == typeof(Nullable<Double>)) return BasicType.Double;
            if (aPrimitiveDotNetType == typeof(Decimal) || aPrimitiveDotNetType == typeof(Nullable<Decimal>)) return BasicType.Decimal;
            if (aPrimitiveDotNetType == typeof(DateTime) || aPrimitiveDotNetType == typeof(Nullable<DateTime>)) return BasicType.DateTime;
            if (aPrimitiveDotNetType == typeof(TimeSpan) || aPrimitiveDotNetType == typeof(Nullable<TimeSpan>)) return BasicType.TimeSpan;
            if (aPrimitiveDotNetType == typeof(Byte) || aPrimitiveDotNetType == typeof(Nullable<Byte>)) return BasicType.Byte;
            if (aPrimitiveDotNetType == typeof(SByte) || aPrimitiveDotNetType == typeof(Nullable<SByte>)) return BasicType.SByte;
            if (aPrimitiveDotNetType == typeof(Char) || aPrimitiveDotNetType == typeof(Nullable<Char>)) return BasicType.Char;
            if (aPrimitiveDotNetType == typeof(Byte[])) return BasicType.ByteArray;
            if (aPrimitiveDotNetType == typeof(Guid) || aPrimitiveDotNetType == typeof(Nullable<Guid>)) return BasicType.Guid;
            if (aPrimitiveDotNetType == typeof(object)) return BasicType.Object;
            return BasicType.Object;
        }

        /// <summary>
        /// Picks the SQL parser's vendor dialect for a database type. MSAccess, MSSql, Oracle and
        /// MySql each map to their own vendor, and every other DatabaseType value falls through to
        /// DbVGeneric. A new database type therefore needs a branch here to get a specific dialect.
        /// </summary>
        public static TDbVendor ConvertDbTypeToTDbVendor(DatabaseType dbType)
        {
            if (dbType == DatabaseType.MSAccess)
            {
                return TDbVendor.DbVAccess;
            }

            if (dbType == DatabaseType.MSSql)
            {
                return TDbVendor.DbVMssql;
            }

            if (dbType == DatabaseType.Oracle)
            {
                return TDbVendor.DbVOracle;
            }

            if (dbType == DatabaseType.MySql)
            {
                return TDbVendor.DbVMysql;
            }

            // Reached for any DatabaseType not tested above; this is the parser's generic dialect.
            return TDbVendor.DbVGeneric;
        }

        #endregion
    }
}
