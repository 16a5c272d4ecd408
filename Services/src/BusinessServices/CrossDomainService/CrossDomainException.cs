/*
 * Exception for the cross domain service with a message; its protected constructor rebuilds it
 * during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace BusinessServices.CrossDomainService
{
    [Serializable]
    public class CrossDomainException : Exception
    {
        public CrossDomainException(string message)
            : base(message) {}

        protected CrossDomainException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }
    }
}
