/*
 * Derives a distinct exception from SystemException whose four constructors pass a message, an
 * inner exception or serialization data straight to the base, so callers can catch it apart from
 * other system errors.
 */
using System;
using System.Runtime.Serialization;

namespace IxvaTro.SystemMappings.Exceptions
{
    public class TypeNotCompatibleException : System.SystemException, ISerializable
    {
        public TypeNotCompatibleException() { }
        public TypeNotCompatibleException(string message) : base(message) { }
        protected TypeNotCompatibleException(SerializationInfo info,
                                             StreamingContext context) : base(info, context) { }
        public TypeNotCompatibleException(string message, Exception innerException)
            : base(message, innerException) { }
    }


}
