/*
 * Event data carrying the QueryMetadata from a query parse; the constructor sets it through the
 * property, which stays writable for handlers.
 */
using System;

namespace Services.QueryParserService
{
    public class QueryParseEventArgs : EventArgs
    {
        private QueryMetadata queryMetadata;

        public QueryMetadata QueryMetadata
        {
            get { return queryMetadata; }
            set { queryMetadata = value; }
        }

        public QueryParseEventArgs(QueryMetadata qMetadata)
        {
            this.QueryMetadata = qMetadata;
        }
    }
}
