using System;
using System.Collections.Generic;

namespace EventFramework.IxvaTro.InProcessEvents.Interfaces
{
	/// <summary>
	/// This collection class is provided an abstraction to avoid
	/// the clr->com requirement that all methods included generic types
	/// be exposed in the an interface,  it must be a seperate toplevel
	/// interface
	/// </summary>
	public interface IValueNamePairCollection
		<T>
		:
		ICloneable
		, 
		IComparable<IValueNamePairCollection<T>>
		,
		IEnumerable<T>
		where T : IValueNamePair
	{
		/// <summary>
		/// Returns the pairs as an array, which callers can enumerate without going through the
		/// collection.
		/// </summary>
		T[] getAllValueNamePairs();

		/// <summary>
		/// Filters to pairs of the derived type U.
		/// </summary>
		IValueNamePairCollection<U> GetPairs<U>() where U : T;

		void RemoveValueNamePair(T aPair);

		void RemoveValueNamePair(string aPairName);

		void AddValueNamePair(T vnp);

		// Searching index
		T this[string aName]
		{
			get;
			set;
		}

		T this[int anIndex]
		{
			get;
			set;
		}

		ValuesNameSequence<T> ValueNamePairs
		{
			get;
			set;
		}

		/// <summary>
		/// Merges another collection's pairs into this one.
		/// </summary>
		void AddValueNamePairCollection(IValueNamePairCollection<T> aColl);	
	}
}
