using System;
using System.Runtime.Serialization;


namespace IxvaTro.SystemMappings.Exceptions 
{
    /// <summary>
    /// Thrown when a key already exists in a settings collection.
    /// Examples: Trying to add two groups with the same name.
    /// </summary>
    [ Serializable ]
	public class KeyExistsException : SystemException 
	{
		/// <summary>
		/// Initializes the instance of this class.
		/// </summary>
		public KeyExistsException()
		{}

		/// <summary>
		/// Initializes the instance of this class.
		/// </summary>
		public KeyExistsException( string message ) : base( message )
		{}

		/// <summary>
		/// Initializes the instance of this class.
		/// </summary>
		protected KeyExistsException( SerializationInfo info, 
			StreamingContext context ) : base( info, context ){}

		/// <summary>
		/// Initializes the instance of this class.
		/// </summary>
		public KeyExistsException( string message,
			Exception innerException ) : base( message, innerException )
		{}
	}//KeyExsistsException
}//IxvaTro.SystemMappings.Exceptions
