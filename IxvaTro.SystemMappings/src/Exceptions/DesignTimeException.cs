using System;
using System.Runtime.Serialization;

namespace IxvaTro.SystemMappings.Exceptions
{
    /// <summary>
    /// Thrown when an edit of the project in the designer cannot be carried out, for example when
    /// the class to add a method to does not exist.
    /// </summary>
    [Serializable]
    public class DesignTimeException : Exception
    {
        public DesignTimeException(string message)
            : base(message)
        { }

        protected DesignTimeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
