/*
 * Defines an exception for method-pattern failures. It adds no members of its own, and each of its
 * four constructors passes its arguments unchanged to the matching base Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Services.CodeGenPatterns.Patterns.Exceptions
{
    public class MethodPatternException : Exception
    {
        #region [ Constructors ]

        public MethodPatternException()
            : base()
        {
        }

        public MethodPatternException( string message )
            : base(message)
        {
        }

        public MethodPatternException( string message, Exception inner )
            : base(message, inner)
        {
        }

        public MethodPatternException( SerializationInfo info, StreamingContext context )
            : base(info, context)
        {
        }

        #endregion
    }
}
