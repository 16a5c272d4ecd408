/*
 * A public exception type whose constructors add no state of their own and pass the message, inner
 * exception or serialized data to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace EventFramework.IxvaTro.SystemEvents.Exceptions
{
    public class FailedToSubscribeException : Exception
    {
        public FailedToSubscribeException()
        {
        }
        public FailedToSubscribeException(string message) : base(message)
        {
        }

        /// <summary>
        /// Protected, so only subclasses and the serialization machinery can call it.
        /// </summary>
        protected FailedToSubscribeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        public FailedToSubscribeException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
