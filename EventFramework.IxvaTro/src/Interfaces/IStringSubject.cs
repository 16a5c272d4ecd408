using System;

namespace EventFramework.IxvaTro.Interfaces
{
	/// <summary>
	/// A subject which is based on a string value
	/// </summary>
	public interface IStringSubject : ISubject, IEquatable<IStringSubject>
	{
		// Provides an abstraction for a string subject
		string
			StringValue
		{
			// Text of a single dotted segment.
			get;
		}
	}
}
