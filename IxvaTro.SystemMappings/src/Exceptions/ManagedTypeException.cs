/*
 * Exception that can carry the mappable entity behind a failure, set by the three-argument
 * constructor or the property; the other constructors leave it null.
 */
using System;
using IxvaTro.SystemMappings.Entities.Interfaces;

namespace IxvaTro.SystemMappings.Exceptions
{
	public class ManagedTypeException : Exception
	{
		IMappableEntity mappableEnt;
		
		public ManagedTypeException()
		{
		}
		
		public IMappableEntity MappableEntityGeneratedError
		{
			set{mappableEnt = value;}
			get{return mappableEnt;}
		}
		
	
		/// <summary>
		/// Used when deserializing; only base state is read from serInfo, so the stored entity
		/// comes back null.
		/// </summary>
		protected ManagedTypeException (System.Runtime.Serialization.SerializationInfo serInfo, System.Runtime.Serialization.StreamingContext context)
			: base(serInfo, context) { }       
        
        	public ManagedTypeException ( string str, Exception ex, IMappableEntity aMappableEntity ) : base ( str, ex ){
			MappableEntityGeneratedError = aMappableEntity;        
        	}     
		
        	public ManagedTypeException ( string str ) : base ( str ){}     

	}
}
