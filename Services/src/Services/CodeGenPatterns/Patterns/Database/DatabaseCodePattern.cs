using System.Collections.Generic;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Common.Types;
using Services.CodeGenPatterns.Patterns.Database.Interfaces;

namespace Services.CodeGenPatterns.Patterns.Database
{
    /// <summary>
    /// Base class for code patterns that generate code with direct dependency on Database Provider
    /// </summary>
    public abstract class DatabaseCodePattern:CodePattern,IDatabaseCodePattern
    {
        #region Constructors


        /// <summary>
        /// Constructor for DatabaseCodePattern
        /// </summary>
        /// <param name="aPatternName"></param>
        /// <param name="projectSettings"></param>
        protected DatabaseCodePattern(string aPatternName,
            IDatabaseProjectSettings projectSettings)
            : base(aPatternName, 
            new List<ProjectType>() { ProjectType.DatabaseProject }
            ,projectSettings)
        {
            // NONE makes validation fail until a real database type is set.
            DatabaseType = DatabaseType.None;
            DatabaseProjectSetting = projectSettings;
        }

        /// <summary>
        /// Constructor for DatabaseCodePattern
        /// </summary>
        /// <param name="databaseType"></param>
        /// <param name="projectSettings"></param>
        /// <param name="disableLoadMetadataRelations"></param>
        /// <param name="aConnectionString"></param>
        /// <param name="aConnectionName"></param>
        public DatabaseCodePattern(
            IDatabaseProjectSettings projectSettings,
            string aConnectionName,
            string aConnectionString,
            bool disableLoadMetadataRelations,
            DatabaseType databaseType): this("DatabasePattern",projectSettings)
        {
            ConnectionName = aConnectionName;
            ConnectionString = aConnectionString;
            DisableLoadMetadataRelations = disableLoadMetadataRelations;
            DatabaseType = databaseType;
            DatabaseProjectSetting = projectSettings;
        }
        #endregion

        /// <summary>
        /// Equality uses connection name, string and database type only; settings and the relations
        /// flag are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            DatabaseCodePattern other = obj as DatabaseCodePattern;
            if (other == null) return false;
            return ConnectionName == other.ConnectionName
                && ConnectionString == other.ConnectionString
                && DatabaseType == other.DatabaseType;
        }
               
        /// <summary>
        /// Adds the same fields Equals compares, so equal patterns get equal hashes; null strings
        /// add nothing.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
            if (ConnectionName != null) hashCode += ConnectionName.GetHashCode();
            if (ConnectionString != null) hashCode += ConnectionString.GetHashCode();
            hashCode += DatabaseType.GetHashCode();
            return hashCode;
        }

        #region Data Members

        /// <summary>
        /// The database that the ServiceGateway will connect to
        /// </summary>
        public DatabaseType DatabaseType
        {
            get;set;
        }

        public IDatabaseProjectSettings DatabaseProjectSetting
        {
            get; set;
        }

        public bool DisableLoadMetadataRelations
        {
            get; set;
        }

        /// <summary>
        /// The connection string for the database
        /// </summary>
        public string ConnectionString
        {
            get; set; 
        }

        /// <summary>
        /// The connection name to be used in the configuration file 
        /// for ADO connections
        /// </summary>
        public string ConnectionName
        {
            get; set;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Provide an validation rule implementation that checks for 
        /// DatabaseConnection is not empty
        /// </summary>
        /// <returns></returns>
        public override bool ValidatePatternCodeGeneration()
        {
            // Empty strings pass; only null connection values or a NONE type fail.
            if (this.ConnectionString != null &&
                this.ConnectionName != null && this.DatabaseType != DatabaseType.None) 
                return true;
            else return false;
        }

        #endregion
    }
}
