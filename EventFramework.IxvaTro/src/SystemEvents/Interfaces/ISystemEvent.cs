using System;
using System.Collections.Generic;
using EventFramework.IxvaTro.Interfaces;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;

namespace EventFramework.IxvaTro.SystemEvents.Interfaces
{
	/// <summary>
	/// System Event extends a generic enterprise event
	/// by providing a simple Dictionary for storing
	/// data in the event
	/// </summary>
    public interface ISystemEvent : IEnterpriseEvent, IEnterpriseEventIdentity, IEquatable<IEnterpriseEvent>, ICloneable
	{
		// Add an argument
		void AddArgument(string aName, object aValue);

		// Remove an argument
		void RemoveArgument(string aName);

		// Get an argument
		object 
			GetArgument(string aName);

		// Get an array of Argument Values
		object[]
			GetArgumentValues();

		// Get the argument keys in
		// an array
		string[]
			GetArgumentKeys();

		// Get and Sets the Subject
		string
			Subject
		{
			get;
			set;
		}

		// Set an argument
		void SetArgument(string argumentName, object argumentValue);

		/// <summary>
		/// Lets callers tell a missing argument from one stored with a null value.
		/// </summary>
		bool ArgumentExists(string argumentName);
	}
}
