/*
 * Defines an exception for invalid projects. It derives from BusinessServiceException, adds no
 * state, and each constructor forwards its arguments unchanged to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Services.Exceptions
{
    public class InvalidProjectException : BusinessServiceException
    {
        public InvalidProjectException()
            : base()
        {
        }

        public InvalidProjectException( string message )
            : base(message)
        {
        }

        /// <summary>
        /// Protected, unlike the other three constructors, so outside code cannot call it directly.
        /// </summary>
        protected InvalidProjectException( SerializationInfo info, StreamingContext context )
            : base(info, context)
        {
        }

        public InvalidProjectException( string message, Exception innerException )
            : base(message, innerException)
        {
        }
    }
}
