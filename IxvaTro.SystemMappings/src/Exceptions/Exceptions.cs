/*
 * Defines two serializable exception types, RuntimeException and CodeCreationException, that add
 * no state of their own and only forward messages, inner exceptions or serialization data to the
 * Exception constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace IxvaTro.SystemMappings.Exceptions
{
    [Serializable()]
    public class RuntimeException : Exception
    {
        public RuntimeException() : base() { }
        /// <summary>
        /// Runtime serialization calls this constructor to rebuild the exception from its stored
        /// SerializationInfo.
        /// </summary>
        protected RuntimeException(SerializationInfo serInfo, StreamingContext context)
        : base(serInfo, context) { }
        public RuntimeException(string str, Exception ex) : base(str, ex) { }
        public RuntimeException(string str) : base(str) { }
    }

    [Serializable]
    public class CodeCreationException : Exception
    {
        // Constructors
        public CodeCreationException()
        { }

        public CodeCreationException(string message)
            : base(message)
        { }

        protected CodeCreationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Keeps the causing exception as InnerException.
        /// </summary>
        public CodeCreationException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
