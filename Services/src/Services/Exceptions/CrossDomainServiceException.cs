/*
 * Exception type for the services layer that always needs a message; unlike the business exception
 * it has no parameterless constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Services.Exceptions
{
    [Serializable]
    public class CrossDomainServiceException : Exception
    {
        public CrossDomainServiceException(string message)
            : base(message) {}

        /// <summary>
        /// Used when the exception is deserialized.
        /// </summary>
        protected CrossDomainServiceException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }

        public CrossDomainServiceException(string message,
            Exception innerException)
            : base(message, innerException) { }
    }
}
