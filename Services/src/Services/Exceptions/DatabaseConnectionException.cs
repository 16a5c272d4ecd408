using System;
using System.Runtime.Serialization;

namespace Services.Exceptions
{
    /// <summary>
    /// Defines a <see cref="DatabaseConnectionException"/>.
    /// </summary>
    public class DatabaseConnectionException : Exception
    {
        /// <summary>
        /// Instantiate an instance of <see cref="DatabaseConnectionException"/>.
        /// </summary>
        public DatabaseConnectionException() {}

        /// <summary>
        /// Instantiate an instance of <see cref="DatabaseConnectionException"/>.
        /// </summary>
        /// <param name="message">The error message</param>
        public DatabaseConnectionException(string message)
            : base(message) {}

        /// <summary>
        /// Instantiate an instance of <see cref="DatabaseConnectionException"/>.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DatabaseConnectionException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// Instantiate an instance of <see cref="DatabaseConnectionException"/>.
        /// </summary>
        /// <param name="message">The error message</param>
        /// <param name="innerException">The inner exception</param>
        public DatabaseConnectionException(string message,
            Exception innerException)
            : base(message, innerException) { }
    }
}
