using System;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Entities;
using gudusoft.gsqlparser;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Common.Types;
using Services.Interfaces;
using System.Data;
using Common;
using DBCommon;

namespace Services.QueryParserService
{
    /// <summary>
    /// As the name implies, this service parses a query and generates its respective Query Entity.
    /// </summary>
    public abstract class QueryParser : BusinessApplicationService, IDisposable
    {
        #region Private Members
        /// <summary>
        /// Keeps a reference of the Gudu object, which represents the parsed statement.
        /// </summary>
        private BaseStatement sqlStatement;

        #endregion

        #region Public Delegates
        public delegate bool TryGetQuery(out IQueryEntity query);

        #endregion

        #region Public Members

        #region Properties

        public TryGetQuery GetExistingQuery;

        private IDatabaseConnectionService DatabaseConnectionService
        {
            // The service is looked up by name on every access, not cached.
            get { return ServiceManager.GetService<IDatabaseConnectionService>("DatabaseConnectionService"); }
        }

        public virtual BaseStatement SqlStatement
        {
            get { return sqlStatement; }
            set { sqlStatement = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns an IList<IField> of query parameter fields.
        /// </summary>
        protected abstract IList<IDatabaseParameterField> GetParameterFields();

        /// <summary>
        /// Returns false when no statement has been parsed. Otherwise it returns true at the first
        /// parameter whose type differs from the same-named one on the existing query.
        /// </summary>
        protected bool HasCustomParams(IQueryEntity existingQuery)
        {
            if (SqlStatement == null) return false;
            IDatabaseParameterField existingParam;
            foreach (IDatabaseParameterField param in SqlStatement.Parameters)
            {
                if (IsCustomParam(existingQuery, param, out existingParam)) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when both inputs are non-null, a same-named parameter exists and the
        /// types differ. existingParam is still set when a match has the same type, even though the
        /// result is then false.
        /// </summary>
        protected bool IsCustomParam(IQueryEntity existingQuery, IDatabaseParameterField target, out IDatabaseParameterField existingParam)
        {
            existingParam = null;
            if (existingQuery == null || target == null) return false;
            existingParam = existingQuery.FindDatabaseParameterFieldByName(target.FieldName);
            if (existingParam == null) return false;
            if (target.FieldType != existingParam.FieldType) return true;
            return false;
        }

        /// <summary>
        /// Loads the query parameters.
        /// </summary>
        protected virtual void LoadQueryParameters(IQueryEntity entity)
        {
            IQueryEntity existingQuery = null;
            // The hook is optional and its bool result is ignored. With no hook, or no query
            // handed back, every parameter keeps the type derived from the SQL.
            if (GetExistingQuery != null) GetExistingQuery(out existingQuery);

            IDatabaseParameterField existingParam;
            foreach (IDatabaseParameterField param in GetParameterFields())
            {
                if (existingQuery != null)
                {
                    // A parameter counts as user-changed when the existing query has one of the
                    // same name with a different type; only then is that stored type copied over,
                    // so the user's choice survives re-parsing.
                    if (IsCustomParam(existingQuery, param, out existingParam))
                    {
                        if (existingParam != null)
                        {
                            param.FieldType = existingParam.FieldType;
                        }
                    }
                }
                // Every parameter is added, whether or not its type was replaced.
                entity.AddDatabaseParameter(param);
            }
        }

        /// <summary>
        /// Parses the sql query and transforms it into a Query Entity object. If an error
        /// occurs in the process, its error message will be filled to the errorMessage
        /// extractable argument.
        /// </summary>
        public abstract QueryEntity ParseQuery(string sqlQuery, out string errorMessage);

        /// <summary>
        /// The base returns null, so callers get null unless a subclass overrides this.
        /// </summary>
        public virtual IDbCommand GetCommand(string sqlQuery, bool schemaOnly)
        {
            return null;
        }

        public virtual DataTable GetSchemaTable(string sqlQuery)
        {
            return null;
        }
        public virtual DataTable GetResultTable(string sqlQuery)
        {
            return null;
        }

        protected void ThrowParseSuccessEvent(QueryEntity qmData)
        {
        }

        #region Static Methods
        /// <summary>
        /// Returns an instance of the concrete QueryParser based on the queryType argument.
        /// </summary>
        public static QueryParser GetQueryParser(QueryParserType queryType)
        {
            // Persist maps to the persist parser; any value not listed throws ArgumentException.
            switch (queryType)
            {
                case QueryParserType.Select:
                    return new SelectQueryParser();
                case QueryParserType.StoredProcedure:
                    return new StoredProcQueryParser();
                case QueryParserType.Persist:
                    return new PersistQueryParser();
                default:
                    throw new System.ArgumentException("Invalid QueryType argument in GetQueryParser method.");
            }
        }
        public static QueryParser GetQueryParser(QueryType queryType)
        {
            // All write kinds (Delete, Insert, InsertUpdateDelete, Update) share the persist parser, and Select
            // maps to the select parser.
            switch (queryType)
            {
                case QueryType.Select:
                    return new SelectQueryParser();
                case QueryType.Delete:
                case QueryType.Insert:
                case QueryType.InsertUpdateDelete:
                case QueryType.Update:
                    return new PersistQueryParser();
                case QueryType.StoredProcedure:
                    return new StoredProcQueryParser();
                default:
                    throw new System.ArgumentException("Invalid QueryType argument in GetQueryParser method.");
            }
        }
        #endregion

        #endregion

        #endregion

        #region Dispose Code

        /// 
        /// Must dispose properly.
        /// 
        private bool disposed = false;

        public virtual void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls no-ops. DisposeResources runs at most once, and
        /// only from an explicit Dispose.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    DisposeResources();
                }
                this.disposed = true;
            }
        }

        protected virtual void DisposeResources()
        {
        }



        #endregion

    }
}
