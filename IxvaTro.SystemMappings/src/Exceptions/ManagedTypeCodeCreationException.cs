/*
 * Exception type derived from ManagedTypeException whose constructors only forward to the matching
 * base constructors, one of which also carries an IMappableEntity.
 */
using System;
using System.Runtime.Serialization;

namespace IxvaTro.SystemMappings.Exceptions
{
	public class ManagedTypeCodeCreationException : ManagedTypeException
	{
		public ManagedTypeCodeCreationException()
		{
		}

		/// <summary>
		/// Standard constructor used when the exception is deserialized.
		/// </summary>
		protected ManagedTypeCodeCreationException(SerializationInfo serInfo, StreamingContext context)
			: base(serInfo, context)
		{
		}

		public ManagedTypeCodeCreationException(string str, Exception ex, IxvaTro.SystemMappings.Entities.Interfaces.IMappableEntity aMappableEntity)
			: base(str, ex, aMappableEntity)
		{
		}

		public ManagedTypeCodeCreationException(string str)
			: base(str)
		{
		}
	}
}
