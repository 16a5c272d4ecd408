using System;
using System.Runtime.Serialization;

namespace Services.QueryParserService
{
    /// <summary>
    /// Exception type carrying no members beyond the base Exception constructors it forwards to.
    /// </summary>
    public class ParseQueryException : Exception
    {
        public ParseQueryException()
        {
        }

        public ParseQueryException(string message) : base(message)
        {
        }

        /// <summary>
        /// Deserialization constructor: restores the base exception state from SerializationInfo.
        /// </summary>
        protected ParseQueryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Keeps the underlying exception as InnerException, so its details stay reachable.
        /// </summary>
        public ParseQueryException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
