/*
 * Serializable container for a query's text, result columns, parameters, error text and number of
 * queries. Both lists start empty, and every value is set by callers through plain properties;
 * nothing here computes or checks them.
 */
using System;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Fields;

namespace Services.QueryParserService
{
    [Serializable]
    public class QueryMetadata
    {
        private List<ColumnField> queryColumns = new List<ColumnField>();
        private List<DatabaseParameterField> queryParameters = new List<DatabaseParameterField>();
        private string queryErrors;
        private int numberOfQueries;
        private string queryText;

        public string QueryText
        {
            get { return queryText; }
            set { queryText = value; }
        }

        public List<ColumnField> QueryColumns
        {
            get { return queryColumns; }
            set { queryColumns = value; }
        }

        public List<DatabaseParameterField> QueryParameters
        {
            get { return queryParameters; }
            set { queryParameters = value; }
        }

        public int NumberOfQueries
        {
            get { return numberOfQueries; }
            set { numberOfQueries = value; }
        }

        public string QueryErrors
        {
            get { return queryErrors; }
            set { queryErrors = value; }
        }
    }
}
