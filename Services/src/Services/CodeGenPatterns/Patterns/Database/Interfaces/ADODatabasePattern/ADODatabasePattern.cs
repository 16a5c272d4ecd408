/*
 * Couples a database code pattern with an ADO provider and an error-handling pattern, and leaves
 * code generation itself empty. Connection name, connection string, database type and the
 * metadata-relations flag go to the base class, which also drives validation: it passes only when
 * name and string are non-null and the type isn't None. Equality and hash code come from the base
 * as well and use only those three connection values, so two instances with different providers or
 * error patterns still compare equal.
 */
using IxvaTro.SystemMappings.Settings.Interfaces;
using Common.Types;
using DBCommon.Common;
using Services.CodeGenPatterns.Patterns.Database.Interfaces.ADODatabasePattern.ErrorHandling.Interfaces;

namespace Services.CodeGenPatterns.Patterns.Database.Interfaces.ADODatabasePattern
{
    /// <summary>
    /// Base class for I/ADODalPattern and ADODalPattern
    /// </summary>
    public class AdoDatabasePattern:DatabaseCodePattern,IAdoDatabasePattern
    {
        #region Constructors

        /// <summary>
        /// Constructor for ADODatabasePattern
        /// </summary>
        /// <param name="aDatabaseProjectSettings"></param>
        /// <param name="aDatabaseProvider"></param>
        protected AdoDatabasePattern(IDatabaseProjectSettings aDatabaseProjectSettings,
                                    IDbProvider aDatabaseProvider)
            : base("ADODatabasePattern", aDatabaseProjectSettings)
        {
            // This constructor sets no connection data, so base validation fails until
            // ConnectionName, ConnectionString and DatabaseType are assigned.
            DatabaseProvider = aDatabaseProvider;
        }

        public AdoDatabasePattern(IDatabaseProjectSettings projectSettings,
            string aConnectionName, string aConnectionString,
            bool disableLoadMetadataRelations, DatabaseType databaseType,
            IDbProvider aDbProvider,IErrorHandlerPattern anErrorPattern)
            : base(projectSettings,aConnectionName,aConnectionString,
            disableLoadMetadataRelations,databaseType)
        {
            this.DatabaseProvider = aDbProvider;
            ErrorPattern = anErrorPattern;
        }
        #endregion

        public override void GenerateCode()
        {
        }

        #region Data Members

        /// <summary>
        /// The pattern for the ErrorHandler
        /// </summary>
        public IErrorHandlerPattern ErrorPattern {
                get; set;   
        }

        /// <summary>
        /// The database provide to use
        /// </summary>
        public IDbProvider DatabaseProvider
        {
            get; set;
        }
        #endregion

    }
}
