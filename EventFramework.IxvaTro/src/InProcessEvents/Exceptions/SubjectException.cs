/*
 * An exception type that is not public (C# classes default to internal), whose constructors add no
 * state and pass their arguments on to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace EventFramework.IxvaTro.InProcessEvents.Exceptions
{
    class SubjectException : Exception
    {
        public SubjectException()
        {
        }
        public SubjectException(string message) : base(message)
        {
        }
        /// <summary>
        /// Rebuilds the exception from serialized data through the base class.
        /// </summary>
        protected SubjectException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        public SubjectException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
