/*
 * Keeps a tree of subject nodes with one top-level node per first subject, so a subject path such
 * as [a, b, c] maps to the nodes a → b → c. AddSubjectCollection and AddSubjectCollectionToNode
 * walk a path and create any missing nodes along it. FindSubjectNodeFromCollection walks a path
 * the same way and returns the last node, handing every level below the first to that top node's
 * own lookup. GetSubjectCollections goes the other way and rebuilds the path of every node that
 * has subscribers. The add, find and listing methods share one lock over the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
    internal class SubjectNodeMapCollection<W, X> :  EventArgs, ISubjectNodeMapCollection<W, X> 
        where W : IValueNamePairCollection<X> 
        where X : IValueNamePair
    {


        /// <summary>
        /// An empty handler is attached in the constructor, so the event has a subscriber from
        /// construction on.
        /// </summary>
        public event EventHandler<SubjectCollection<IDotDelimeter>> SubjectPublished;


        public IWildCardSubscriptionManager WildCardSubscriptionManager
        {
            get
            {
                return wildCardSubscriptionManager;
            }
        }
        private IDictionary<EventFramework.IxvaTro.Interfaces.ISubject, EventFramework.IxvaTro.InProcessEvents.Interfaces.ISubjectNode<W, X>> map = new Dictionary<EventFramework.IxvaTro.Interfaces.ISubject, EventFramework.IxvaTro.InProcessEvents.Interfaces.ISubjectNode<W, X>>();
        private IWildCardSubscriptionManager wildCardSubscriptionManager = new WildCardSubscriptionManager();
        /// <summary>
        /// Held by the add, find and listing methods so that changes to map and walks over it do
        /// not interleave; C# lock is reentrant, so a locked method can call another locked method.
        /// </summary>
        private Object lockObject = new Object();
        public SubjectNodeMapCollection(IDotDelimeter aDelimeter)
        {
            Delimeter = aDelimeter;
            SubjectPublished += new EventHandler<SubjectCollection<IDotDelimeter>>(SubjectPublishedNotified);
        }
        private void SubjectPublishedNotified(object sender, SubjectCollection<IDotDelimeter> e)
        {

        }
        /// <summary>
        /// Records one finished path in the result list; a null list makes this a no-op.
        /// </summary>
        protected void BuildList(ISubjectCollection<IDotDelimeter> aSubjectCollection, List<ISubjectCollection<IDotDelimeter>> allSubjectCollections)
        {
            if (allSubjectCollections != null)
                allSubjectCollections.Add(aSubjectCollection);
        }

        /// <summary>
        /// Walks the children depth-first, appending each child's subject to the running path. Each
        /// child works on its own copy of the path, so siblings do not see each other's subjects.
        /// </summary>
        private void RecurseNode(ISubjectNode<W, X> node, ISubjectCollection<IDotDelimeter> aSubjectCollection, List<ISubjectCollection<IDotDelimeter>> allSubjectCollections)
        {
            // A node with no children ends the recursion here, whether SubjectNodes is null or
            // empty.
            IDictionary<ISubject, ISubjectNode<W, X>> dictionary = node.SubjectNodes;
            if (dictionary != null && dictionary.Count > 0)
            {
                ICollection<ISubject> keys = node.SubjectNodes.Keys;
                foreach (ISubject aSubject in keys)
                {
                    ISubjectNode<W, X> childNode = node.SubjectNodes[aSubject];
                    ISubjectCollection<IDotDelimeter> childCollection = aSubjectCollection.Clone() as ISubjectCollection<IDotDelimeter>;
                    // Example: with the parent path [a] and children b and c, the children get [a,
                    // b] and [a, c], never [a, b, c].
                    childCollection.SubjectStream.Add(childNode.Subject);
                    if (childNode.HasSubscribers())
                    {
                        // The path is stored by reference; it stays unchanged, because the children
                        // below append to copies of it.
                        BuildList(childCollection, allSubjectCollections);
                    }
                    // Recurses whether or not this child has subscribers, so a subscribed node
                    // below an unsubscribed one is still found.
                    RecurseNode(childNode, childCollection, allSubjectCollections);


                }
            }
        }
        /// <summary>
        /// Descends one level per call. It takes the head of the path, finds or creates that child
        /// under aNode, removes the head and recurses with the child. Example: node a with the path
        /// [b, c] ends as a → b → c, and b and c are created if absent. The walk consumes
        /// aSubjectCollection, so callers pass a copy.
        /// </summary>
        protected void AddSubjectCollectionToNode(ISubjectNode<W, X> aNode, ISubjectCollection<IDotDelimeter> aSubjectCollection)
        {
            if (aSubjectCollection.Length > 0)
            {
                ISubject aSubject = aSubjectCollection[0] as ISubject;
                if (aNode.SubjectNodes.ContainsKey(aSubject))
                {
                    aNode = aNode.SubjectNodes[aSubject];
                }
                else
                {
                    aNode = aNode.AddSubjectNode(aSubject);
                }
                // Recursion goes on only when the head was actually removed, so a failing Remove
                // ends the walk instead of repeating the same head.
                if (aSubjectCollection.Remove(aSubject))
                    AddSubjectCollectionToNode(aNode, aSubjectCollection);
            }
        }
        #region ISubjectNodeMapCollection<W,X> Members

        public IDotDelimeter Delimeter
        {
            get
            {
                return delimeter;
            }
            set
            {
                delimeter = value;
            }
        }
        private IDotDelimeter delimeter;


        public IDictionary<EventFramework.IxvaTro.Interfaces.ISubject, EventFramework.IxvaTro.InProcessEvents.Interfaces.ISubjectNode<W, X>> Map
        {
            get
            {
                return map;
            }
        }
        /// <summary>
        /// Returns the full path of every node that has subscribers, in depth-first order, with the
        /// whole walk under the lock. Example: roots a and x, where a has the child b and only a
        /// and a.b have subscribers. The result is [a] and [a, b], and x adds nothing.
        /// </summary>
        public ISubjectCollection<EventFramework.IxvaTro.Interfaces.IDotDelimeter>[] GetSubjectCollections()
        {

            List<ISubjectCollection<EventFramework.IxvaTro.Interfaces.IDotDelimeter>> allSubjectCollections;
            lock (lockObject)
            {
                allSubjectCollections = new List<ISubjectCollection<IDotDelimeter>>();

                ICollection<ISubject> keys = Map.Keys;
                foreach (ISubject aSubject in keys)
                {
                    // Each top-level node starts a fresh path that holds only its own subject.
                    ISubjectCollection<IDotDelimeter> aSubjectCollection = new SubjectCollection<IDotDelimeter>(Delimeter);
                    ISubjectNode<W, X> node = Map[aSubject];
                    aSubjectCollection.SubjectStream.Add(node.Subject);
                    if (node.HasSubscribers())
                    {
                        BuildList(aSubjectCollection, allSubjectCollections);
                        // The stored path stays referenced from the result list, so the walk below
                        // continues from a copy of it.
                        aSubjectCollection = aSubjectCollection.Clone() as ISubjectCollection<IDotDelimeter>;
                    }
                    RecurseNode(node, aSubjectCollection, allSubjectCollections);


                }
                return allSubjectCollections.ToArray();
            }
        }

        /// <summary>
        /// Adds an empty top-level node for aSubject unless one exists; an existing node is left as
        /// it is.
        /// </summary>
        public bool AddSubject(EventFramework.IxvaTro.Interfaces.ISubject aSubject)
        {
            lock (lockObject)
            {
                if (Map.ContainsKey(aSubject))
                    return false;

                Map.Add(aSubject, new SubjectNode<W, X>(aSubject, Delimeter));

                return false;
            }
        }

        /// <summary>
        /// Inserts a whole path into the tree. It starts from the top-level node for the first
        /// subject, creating that node if needed, and then reuses or creates each deeper level.
        /// </summary>
        public void AddSubjectCollection(EventFramework.IxvaTro.Interfaces.ISubjectCollection<EventFramework.IxvaTro.Interfaces.IDotDelimeter> aSubjectCollection)
        {
            lock (lockObject)
            {
                // Both a null and an empty path throw ArgumentNullException, because neither has a
                // first subject to root the path at.
                if (aSubjectCollection == null || aSubjectCollection.Length == 0)
                    throw new ArgumentNullException("aSubjectCollection");
                // Works on a copy because the steps below remove subjects from it, which leaves
                // the caller's path intact.
                aSubjectCollection = aSubjectCollection.Clone() as ISubjectCollection<IDotDelimeter>;
                ISubjectNode<W, X> startingNode = null;
                ISubject aSubject = aSubjectCollection.GetFirst();
                if (FindSubject(aSubject))
                {
                    startingNode = Map[aSubject];
                }
                else
                {
                    startingNode = new SubjectNode<W, X>(aSubject, Delimeter);
                    Map.Add(aSubject, startingNode);
                }
                // Drops the root's subject so that the rest lists only the levels beneath it; for
                // [a, b, c] the recursion receives [b, c].
                aSubjectCollection.Remove(startingNode.Subject);
                AddSubjectCollectionToNode(startingNode, aSubjectCollection);
            }
        }

        /// <summary>
        /// A null subject returns false before the dictionary is consulted, because Dictionary key
        /// lookups throw on a null key.
        /// </summary>
        public bool FindSubject(EventFramework.IxvaTro.Interfaces.ISubject aSubject)
        {
            lock (lockObject)
            {
                if (aSubject == null)
                    return false;

                if (Map.ContainsKey(aSubject))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Like the other lookups this takes the lock, so it reads the map synchronised
        /// against concurrent adds.
        /// </summary>
        public EventFramework.IxvaTro.InProcessEvents.Interfaces.ISubjectNode<W, X> FindSubjectNode(EventFramework.IxvaTro.Interfaces.ISubject aSubject)
        {
            lock (lockObject)
            {
                if (aSubject == null)
                    return null;

                if (Map.ContainsKey(aSubject))
                    return Map[aSubject];

                return null;
            }
        }

        /// <summary>
        /// Returns the node at the end of a path. It returns null when the path is empty or when
        /// its first subject has no top-level node. Only the first level is resolved here; deeper
        /// levels go to that node's FindSubjectNodeFromSubjectCollection.
        /// </summary>
        public EventFramework.IxvaTro.InProcessEvents.Interfaces.ISubjectNode<W, X> FindSubjectNodeFromCollection(EventFramework.IxvaTro.Interfaces.ISubjectCollection<EventFramework.IxvaTro.Interfaces.IDotDelimeter> aSubjectCollection)
        {
            lock (lockObject)
            {

                // Copied because Remove below alters the path, which leaves the caller's
                // collection unchanged.
                aSubjectCollection = aSubjectCollection.Clone() as ISubjectCollection<IDotDelimeter>;

                if (aSubjectCollection == null)
                    return null;

                if (aSubjectCollection.Length > 0)
                {

                    ISubject aSubject = aSubjectCollection.GetFirst();

                    ISubjectNode<W, X> node = FindSubjectNode(aSubject);

                    if (node != null)
                    {
                        // Strips the resolved root so the node sees only the levels under it: [a,
                        // b, c] becomes [b, c] for node a, while [a] on its own returns node a
                        // itself.
                        aSubjectCollection.Remove(aSubject);

                        if (aSubjectCollection.Length == 0)
                            return node;
                        return node.FindSubjectNodeFromSubjectCollection(aSubjectCollection);
                    }
                    return null;
                }
                return null;
            }
        }

        #endregion
    }
}
