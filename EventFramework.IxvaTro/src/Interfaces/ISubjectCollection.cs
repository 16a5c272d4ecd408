using System;
using System.Collections.Generic;

namespace EventFramework.IxvaTro.Interfaces
{
	/// <summary>
	/// Subject Collection is an abstraction of a collection 
	/// of subjects usually enumerated as:
	/// *.a.b.c whereby we have support for the wild card *
	/// </summary>
	public interface 
		ISubjectCollection
		<
		U
		> : IEnumerable<ISubject>
		,  ICloneable,
		IEquatable<ISubjectCollection<U>>
		where U : ISubjectDelimeter
	{
		IList<ISubject>
			SubjectStream
		{
			get;
		}

		U
			Delimeter
		{
			get;
		}

		/// <summary>
		/// Returns whether the subject was found and removed.
		/// </summary>
		bool
			Remove(ISubject aSubject);

		void
			Add(ISubject aSubject);

		/// <summary>
		/// First segment of the path. Callers check Length first when the collection may be empty.
		/// </summary>
		ISubject
			GetFirst();
		int
			Length
		{
			get;
		}

		ISubject 
			this[int index]
		{
			get;
		}

		/// <summary>
		/// True when any segment is a wildcard. Wildcard subscriptions require this.
		/// </summary>
		bool
			IsWildCardSubjectExpression();

		void
			ClearAll();

		bool
			IsSubjectCollectionValid();

	}
}
