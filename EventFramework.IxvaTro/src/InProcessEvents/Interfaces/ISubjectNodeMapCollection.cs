/*
 * Declares a top-level map from subjects to subject nodes, with lookups by a single subject or by
 * a whole subject collection. It also exposes the wildcard subscription manager that holds
 * subscriptions made with wildcard expressions.
 */
using System.Collections.Generic;

using EventFramework.IxvaTro.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents.Interfaces
{
	interface ISubjectNodeMapCollection
		<
		W
		, X
	> where W : IValueNamePairCollection<X>
		where X : IValueNamePair
	{
		IDictionary<ISubject, ISubjectNode<W, X>> Map
		{
			get;
		}

		void AddSubjectCollection(ISubjectCollection<IDotDelimeter> aSubjectCollection);

		/// <summary>
		/// AddSubject and FindSubject report their outcome as a bool.
		/// </summary>
		bool AddSubject(ISubject aSubject);

		bool FindSubject(ISubject aSubject);

		ISubjectNode<W, X>
			FindSubjectNode(ISubject aSubject);

		ISubjectNode<W, X>
			FindSubjectNodeFromCollection(
			ISubjectCollection<IDotDelimeter> aSubjectCollection);

		ISubjectCollection<IDotDelimeter>[]
			GetSubjectCollections();

		IWildCardSubscriptionManager
			WildCardSubscriptionManager
		{
			get;
		}
	}
}
