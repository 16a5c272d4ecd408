using System;

namespace EventFramework.IxvaTro.Interfaces
{
	/// <summary>
	/// Subject that can be used for Publish/Subscribe Events
	/// </summary>
	public interface ISubject : IEquatable<ISubject>, ICloneable
	{
		object
			Value
		{
			get;
		}

		bool IsSubjectValid();

		/// <summary>
		/// True for the "*" segment that matches the remaining path.
		/// </summary>
		bool IsWildCard();
	}
}
