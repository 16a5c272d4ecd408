/*
 * Exception for the storage service that wraps an inner exception with a message; the protected
 * constructor rebuilds it during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace BusinessServices.StorageService.Exceptions
{
    [Serializable]
    public class StorageException : Exception
    {
        protected StorageException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }

        public StorageException(string message,
            Exception innerException)
            : base(message, innerException) { }
    }
}
