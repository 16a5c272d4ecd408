/*
 * Two lookup tables that turn a database type or a CLR type into a type that can hold a missing
 * value. Value types become their Nullable<T> form, while string, byte[] and object, which already
 * accept null, come back unchanged. Anything not listed falls back to object, so callers get a
 * type back rather than an exception.
 */
using System;
using System.CodeDom;
using IxvaTro.SystemMappings.Fields;
using Common.Types;

namespace Services.CodeGenerationService.CodeGenerator
{
    public class CodeDomUtil
    {

        /// <summary>
        /// Branches are tested in order and the first match wins. For example, Int32 gives
        /// typeof(int?) and AnsiString gives typeof(string). Currency and VarNumeric both give
        /// decimal?, and Date and DateTime both give DateTime?. Members that are not tested, such
        /// as DateTime2 or DateTimeOffset, reach the final else and become object.
        /// </summary>
        public static Type DbTypeToNullableType(System.Data.DbType type)
        {
            // Binary, Object, Xml and every string kind map to reference types that already accept
            // null, so they get no Nullable wrapper.
            if (type == System.Data.DbType.AnsiString)
                return typeof(string);
            else if (type == System.Data.DbType.AnsiStringFixedLength)
                return typeof(string);
            else if (type == System.Data.DbType.Binary)
                return typeof(byte[]);
            else if (type == System.Data.DbType.Boolean)
                return typeof(bool?);
            else if (type == System.Data.DbType.Byte)
                return typeof(byte?);
            else if (type == System.Data.DbType.Currency)
                return typeof(decimal?);
            else if (type == System.Data.DbType.Date)
                return typeof(DateTime?);
            else if (type == System.Data.DbType.DateTime)
                return typeof(DateTime?);
            else if (type == System.Data.DbType.Decimal)
                return typeof(decimal?);
            else if (type == System.Data.DbType.Double)
                return typeof(double?);
            else if (type == System.Data.DbType.Guid)
                return typeof(Guid?);
            else if (type == System.Data.DbType.Int16)
                return typeof(Int16?);
            else if (type == System.Data.DbType.Int32)
                return typeof(Int32?);
            else if (type == System.Data.DbType.Int64)
                return typeof(Int64?);
            else if (type == System.Data.DbType.Object)
                return typeof(object);
            else if (type == System.Data.DbType.SByte)
                return typeof(sbyte?);
            else if (type == System.Data.DbType.Single)
                return typeof(float?);
            else if (type == System.Data.DbType.String)
                return typeof(string);
            else if (type == System.Data.DbType.StringFixedLength)
                return typeof(string);
            else if (type == System.Data.DbType.Time)
                return typeof(TimeSpan?);
            else if (type == System.Data.DbType.UInt16)
                return typeof(UInt16?);
            else if (type == System.Data.DbType.UInt32)
                return typeof(UInt32?);
            else if (type == System.Data.DbType.UInt64)
                return typeof(UInt64?);
            else if (type == System.Data.DbType.VarNumeric)
                return typeof(decimal?);
            else if (type == System.Data.DbType.Xml)
                return typeof(string);
            else
                return typeof(object);
        }
        /// <summary>
        /// Expects a non-nullable CLR type and matches by exact Type equality. So typeof(int) gives
        /// typeof(int?), while typeof(int?) itself, an enum, char or DateTimeOffset matches no
        /// branch and returns object. A null argument also falls through to object.
        /// </summary>
        public static Type TypeToNullableType(System.Type type)
        {
            if (type == typeof(bool))
                return typeof(bool?);
            else if (type == typeof(byte))
                return typeof(byte?);
            else if (type == typeof(byte[]))
                return typeof(byte[]);
            else if (type == typeof(decimal))
                return typeof(decimal?);
            else if (type == typeof(DateTime))
                return typeof(DateTime?);
            else if (type == typeof(double))
                return typeof(double?);
            else if (type == typeof(Guid))
                return typeof(Guid?);
            else if (type == typeof(Int16))
                return typeof(Int16?);
            else if (type == typeof(Int32))
                return typeof(Int32?);
            else if (type == typeof(Int64))
                return typeof(Int64?);
            else if (type == typeof(object))
                return typeof(object);
            else if (type == typeof(sbyte))
                return typeof(sbyte?);
            else if (type == typeof(float))
                return typeof(float?);
            else if (type == typeof(string))
                return typeof(string);
            else if (type == typeof(TimeSpan))
                return typeof(TimeSpan?);
            else if (type == typeof(UInt16))
                return typeof(UInt16?);
            else if (type == typeof(UInt32))
                return typeof(UInt32?);
            else if (type == typeof(UInt64))
                return typeof(UInt64?);
            else
                return typeof(object);
        }
    }
}
