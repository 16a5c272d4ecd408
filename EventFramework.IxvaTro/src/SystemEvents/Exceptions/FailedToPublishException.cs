/*
 * Exception signalling a failed publish, with the four standard constructors that pass their
 * arguments unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace EventFramework.IxvaTro.SystemEvents.Exceptions
{
    public class FailedToPublishException : Exception

    {
        public FailedToPublishException()
        {
        }

        public FailedToPublishException(string message) : base(message)
        {
        }

        /// <summary>
        /// Serialization constructor: the base rebuilds the message and inner exception from the
        /// serialized data.
        /// </summary>
        protected FailedToPublishException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public FailedToPublishException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
