/*
 * Exception type for the services layer that carries a message and, optionally, the exception that
 * caused it.
 */
using System;
using System.Runtime.Serialization;

namespace Services.Exceptions
{
    [Serializable]
    public class BusinessServiceException : Exception
    {
        public BusinessServiceException() {}

        public BusinessServiceException(string message)
            : base(message) {}

        /// <summary>
        /// Rebuilds the exception from serialized data, as Serializable exceptions need.
        /// </summary>
        protected BusinessServiceException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }

        public BusinessServiceException(string message,
            Exception innerException)
            : base(message, innerException) { }
    }
}
