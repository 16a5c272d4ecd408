using System;
using System.Runtime.Serialization;

namespace IxvaTro.SystemMappings.Exceptions 
{
	/// <summary>
	/// Derives from SystemException rather than ApplicationException. The protected constructor
	/// taking SerializationInfo supports deserialization, but this class carries no Serializable
	/// attribute, unlike KeyExistsException.
	/// </summary>
	public class InvalidMappingException : SystemException 
	{
		#region Constructor
		/// <summary>
		/// Initializes the instance of this class.
		/// </summary>
		public InvalidMappingException()
		{}
		
		/// <summary>
		/// Initializes the instance of this class.
		/// </summary>
		public InvalidMappingException( string message ) : base( message )
		{}

		/// <summary>
		/// Initializes the instance of this class.
		/// </summary>
		protected InvalidMappingException( SerializationInfo info, 
			StreamingContext context ) : base( info, context ){}
		
		/// <summary>
		/// Initializes the instance of this class.
		/// </summary>
		public InvalidMappingException( string message, 
			Exception innerException ) : 
			base( message, innerException )
		{}
		#endregion
	}//InvalidMappingException
}//IxvaTro.SystemMappings.Exceptions
