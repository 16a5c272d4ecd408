/*
 * Carries database connection details on a system event. Each property reads or writes a named
 * argument in the event's value-name data through GetArgument and SetArgument, using its own name
 * as the key. The constructor first lets SystemEvent build the subject collection and an empty
 * argument collection. It then stores all six values, so every key is present once construction
 * finishes.
 */
using System.Data;
using Common.Types;
using DBCommon.Common;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;

namespace Services
{
    public class DatabaseConnectionSystemEvent : SystemEvent
    {
        public bool DisableLoadMetadataRelations
        {
            get
            {
                // A missing argument yields false rather than unboxing a null, which would throw.
                if (GetArgument("DisableLoadMetadataRelations") != null)
                {
                    return
                        (bool)
                        GetArgument("DisableLoadMetadataRelations");
                }
                return false;
            }
            set
            {
                // SetArgument adds the pair on the first call and replaces its value on later
                // calls.
                SetArgument("DisableLoadMetadataRelations", value);
            }
        }

        public string ConnectionName
        {
            // The "as" cast returns null both when the key is absent and when the stored value is
            // not a string.
            get { return GetArgument("ConnectionName") as string; }
            set { SetArgument("ConnectionName", value); }
        }

        public string ConnectionString
        {
            get { return GetArgument("ConnectionString") as string; }
            set { SetArgument("ConnectionString", value); }
        }

        public DatabaseType DatabaseType
        {
            // This is an unboxing cast, so it relies on the constructor having stored a
            // DatabaseType under this key.
            get { return (DatabaseType)GetArgument("DatabaseType"); }
            set { SetArgument("DatabaseType", value); }
        }

        public IDbProvider ConnectionProvider
        {
            // A direct cast: a stored null comes back as null, but a value of another type throws
            // InvalidCastException.
            get { return (IDbProvider)GetArgument("ConnectionProvider"); }
            set { SetArgument("ConnectionProvider", value); }
        }

        public IDbConnection DbConnection
        {
            get { return GetArgument("DbConnection") as IDbConnection; }
            set { SetArgument("DbConnection", value); }
        }

        public DatabaseConnectionSystemEvent(string aSubject, string aConnectionString, string aConnectionName,
                                             DatabaseType aDatabaseType, IDbConnection aDbConnection,
                                             IDbProvider aDbConnectionProvider, bool disableLoadingMetadataRelations)
            : base(aSubject)
        {
            // These setters run after the base constructor, which creates the Data collection that
            // SetArgument writes into.
            ConnectionName = aConnectionName;
            ConnectionString = aConnectionString;
            DatabaseType = aDatabaseType;
            DbConnection = aDbConnection;
            ConnectionProvider = aDbConnectionProvider;
            DisableLoadMetadataRelations = disableLoadingMetadataRelations;
        }
    }
}
