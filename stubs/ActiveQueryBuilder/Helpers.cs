// Stand-in for the commercial query builder ActiveDatabaseSoftware.ActiveQueryBuilder (not served by
// any registry): conversions between database types and .NET types.
using System;
using System.Collections.Generic;
using System.Data;

namespace ActiveDatabaseSoftware.ActiveQueryBuilder
{
    public static class Helpers
    {
        /// <summary>
        /// The .NET type that holds values of a DbType; object for DbType.Object.
        /// </summary>
        public static Type DbTypeToType(DbType dbType)
        {
            switch (dbType)
            {
                case DbType.AnsiString:
                case DbType.AnsiStringFixedLength:
                case DbType.String:
                case DbType.StringFixedLength:
                case DbType.Xml: return typeof(string);
                case DbType.Binary: return typeof(byte[]);
                case DbType.Boolean: return typeof(bool);
                case DbType.Byte: return typeof(byte);
                case DbType.SByte: return typeof(sbyte);
                case DbType.Int16: return typeof(short);
                case DbType.Int32: return typeof(int);
                case DbType.Int64: return typeof(long);
                case DbType.UInt16: return typeof(ushort);
                case DbType.UInt32: return typeof(uint);
                case DbType.UInt64: return typeof(ulong);
                case DbType.Currency:
                case DbType.Decimal:
                case DbType.VarNumeric: return typeof(decimal);
                case DbType.Double: return typeof(double);
                case DbType.Single: return typeof(float);
                case DbType.Date:
                case DbType.DateTime:
                case DbType.DateTime2: return typeof(DateTime);
                case DbType.DateTimeOffset: return typeof(DateTimeOffset);
                case DbType.Time: return typeof(TimeSpan);
                case DbType.Guid: return typeof(Guid);
                default: return typeof(object);
            }
        }

        private static readonly Dictionary<string, DbType> TypeNames = BuildTypeNames();

        private static Dictionary<string, DbType> BuildTypeNames()
        {
            Dictionary<string, DbType> names = new Dictionary<string, DbType>(StringComparer.OrdinalIgnoreCase);
            Action<DbType, string> add = (type, list) => { foreach (string name in list.Split(',')) names[name] = type; };
            add(DbType.String, "char,nchar,varchar,nvarchar,text,ntext,tinytext,mediumtext,longtext,enum,set,varchar2," +
                "nvarchar2,clob,nclob,long,character,character varying,string,json,wchar,varwchar,longvarwchar,bstr," +
                "longvarchar,wvarchar,wlongvarchar,sysname");
            add(DbType.Xml, "xml");
            add(DbType.Int32, "int,integer,int4,mediumint");
            add(DbType.Int64, "bigint,int8");
            add(DbType.Int16, "smallint,int2,year");
            add(DbType.Byte, "tinyint,unsignedtinyint");
            add(DbType.Boolean, "bit,bool,boolean");
            add(DbType.Decimal, "decimal,numeric,number,dec,varnumeric");
            add(DbType.Currency, "money,smallmoney,currency");
            add(DbType.Double, "float,double,double precision,float8,binary_double");
            add(DbType.Single, "real,float4,binary_float,single");
            add(DbType.Date, "date,dbdate");
            add(DbType.DateTime, "datetime,datetime2,smalldatetime,timestamp,dbtimestamp,filetime");
            add(DbType.Time, "time,dbtime");
            add(DbType.DateTimeOffset, "datetimeoffset");
            add(DbType.Guid, "uniqueidentifier,guid");
            add(DbType.Binary, "binary,varbinary,image,blob,tinyblob,mediumblob,longblob,raw,long raw,bfile," +
                "longvarbinary,rowversion");
            return names;
        }

        /// <summary>
        /// The DbType of a column type name as a database's schema reports it (e.g. "nvarchar",
        /// "int unsigned", "NUMBER(10,2)"); DbType.Object for names it does not know.
        /// </summary>
        internal static DbType TypeNameToDbType(string typeName)
        {
            string name = (typeName ?? string.Empty).ToLowerInvariant();
            int paren = name.IndexOf('(');
            if (paren >= 0) name = name.Substring(0, paren);
            name = name.Replace(" unsigned", string.Empty).Replace(" identity", string.Empty).Trim();
            DbType dbType;
            return TypeNames.TryGetValue(name, out dbType) ? dbType : DbType.Object;
        }
    }
}
