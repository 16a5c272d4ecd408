/*
 * Ordered sequence of path segments, held in a linked list and joined with a delimiter object
 * supplied at construction. FullPath, PathCollection, FindPathSegment and GetHashCode share one
 * traversal, IteratorOnPaths. That traversal feeds each segment in order to a small callback
 * object, which accumulates a result and may set Done to stop early. Segments are added at either
 * end, removed by Equals, found by KeyField and read by position through a linear walk. Equality
 * compares segments pairwise in order, while the hash code is an order-insensitive sum.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

using Common.Interfaces;

namespace IxvaTro.SystemMappings
{
    [Serializable()]
    public class PathExpression<T, U> : IPathExpression<T, U>, IEquatable<IPathExpression<T, U>>
        where T : IPathSegment
        where U : IPathDelimeter
    {

        private LinkedList<T> expression = new LinkedList<T>();

        /// <summary>
        /// The delimiter used for joining and handed to every callback; it comes from the
        /// constructor argument, not from the generic parameter U.
        /// </summary>
        private IPathDelimeter delimeter;

        public PathExpression(IPathDelimeter aDelimeter)
        {
            Delimeter = aDelimeter;
        }

        /// <summary>
        /// Adds up each segment's hash code; int addition wraps on overflow in the default
        /// unchecked context. Because addition ignores order, a.b and b.a get the same hash while
        /// Equals says they differ, so such paths land in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            HashCodeCalculatorCallBack<T> hashCodeCalculator = new HashCodeCalculatorCallBack<T>(Delimeter);
            IteratorOnPaths(this.NotifyOnCAll<T>, hashCodeCalculator);
            return hashCodeCalculator.HashCode;
        }

        /// <summary>
        /// An object that is not an IPathExpression&lt;T, U&gt; becomes null through the as cast,
        /// so the typed Equals returns false for it.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            IPathExpression<T, U> otherPathExpression = obj as IPathExpression<T, U>;
            return Equals(otherPathExpression);
        }

        internal delegate void CallBackOnPath<W>(ICallBack<W> aCallBack, W aPath) where W : IPathSegment;

        /// <summary>
        /// A traversal visitor: ProcessPath is called once per segment in order, and
        /// IteratorOnPaths stops after any call that leaves Done true.
        /// </summary>
        internal interface ICallBack<W> where W : IPathSegment
        {
            void ProcessPath(W aSegment);

            bool Done { get; }
        }

        internal abstract class BaseCallBack<W> where W : IPathSegment
        {
            private bool done = false;

            private IPathDelimeter delimeter;

            protected BaseCallBack(IPathDelimeter aDelimeter)
            {
                Delimeter = aDelimeter;
            }

            public bool Done
            {
                get { return done; }
                set { done = value; }
            }

            protected IPathDelimeter Delimeter
            {
                get { return delimeter; }
                set { delimeter = value; }
            }
        }

        internal class StringBuilderCallBack<W> : BaseCallBack<W>, ICallBack<W> where W : IPathSegment
        {
            private StringBuilder pathBuilder = new StringBuilder();

            public StringBuilder PathBuilder
            {
                get { return pathBuilder; }
                set { pathBuilder = value; }
            }

            public StringBuilderCallBack(IPathDelimeter aDelimeter) : base(aDelimeter) { }

            /// <summary>
            /// Appends the segment value, or an empty string for null, followed by the delimiter.
            /// Segments A and B therefore build "A.B.", and FullPath then trims the final dot.
            /// </summary>
            public void ProcessPath(W aSegment)
            {
                PathBuilder.Append(aSegment.Value == null ? "" : aSegment.Value);
                PathBuilder.Append(Delimeter.Delimeter);
            }
        }

        internal class StringCollectionBuilderCallBack<W> : BaseCallBack<W>, ICallBack<W> where W : IPathSegment
        {
            private StringCollection pathBuilder = new StringCollection();

            public StringCollection PathBuilder
            {
                get { return pathBuilder; }
                set { pathBuilder = value; }
            }

            public StringCollectionBuilderCallBack(IPathDelimeter aPathDelimeter) : base(aPathDelimeter) { }

            public void ProcessPath(W aSegment)
            {
                // A null value is added as null, unlike the string builder's empty text.
                PathBuilder.Add(aSegment.Value);
            }
        }

        internal class FinderPathSegmentCallBack<W> : BaseCallBack<W>, ICallBack<W> where W : IPathSegment
        {
            private W pathSegmentSearch;

            private bool found = false;

            public W PathSegmentSearch
            {
                get { return pathSegmentSearch; }
                set { pathSegmentSearch = value; }
            }

            public bool Found
            {
                get { return found; }
                set { found = value; }
            }

            public FinderPathSegmentCallBack(IPathDelimeter aPathDelimeter, W aPathSegmentToSearch)
                : base(aPathDelimeter)
            {
                PathSegmentSearch = aPathSegmentToSearch;
            }
            
            /// <summary>
            /// Matches on KeyField rather than on whole-segment Equals. Found is rewritten on every
            /// visit until a match sets Done and stops the walk, so it ends true only when a match
            /// was seen. With a null search segment nothing is compared and Found stays false.
            /// </summary>
            public void ProcessPath(W aSegment)
            {
                if (PathSegmentSearch != null)
                {
                    Found = PathSegmentSearch.KeyField.Equals(aSegment.KeyField);
                    if (Found) Done = true;
                }
            }
        }

        internal class HashCodeCalculatorCallBack<W> : BaseCallBack<W>, ICallBack<W> where W : IPathSegment
        {
            private int hashCode = 0;

            public int HashCode
            {
                get { return hashCode; }
                set { hashCode = value; }
            }

            public HashCodeCalculatorCallBack(IPathDelimeter aPathDelimeter) : base(aPathDelimeter) { }

            public void ProcessPath(W aSegment)
            {
                hashCode += aSegment.GetHashCode();
            }
        }

        internal void NotifyOnCAll<W>(ICallBack<W> aCallBack, W aPath) where W : IPathSegment
        {
            aCallBack.ProcessPath(aPath);
        }

        protected LinkedList<T> Expression
        {
            get { return expression; }
            set { expression = value; }
        }

        protected IPathDelimeter Delimeter
        {
            get { return delimeter; }
            set { delimeter = value; }
        }

        /// <summary>
        /// Done is checked after the callback for the current segment, so the matching segment
        /// itself is always processed before the walk stops.
        /// </summary>
        internal void IteratorOnPaths(CallBackOnPath<T> callBack, ICallBack<T> aCallBack)
        {
            IEnumerator<T> enumerator = GetEnumerator();
            while (enumerator.MoveNext())
            {
                T pathSegment = enumerator.Current;
                callBack(aCallBack, pathSegment);
                if (aCallBack.Done) break;
            }
        }

        public void Combine(IPathExpression<T, U> aPathExpression)
        {
            // Appends the other expression's segments after this one's, keeping their order.
            foreach (T pathSegment in aPathExpression) AddPathSegmentLast(pathSegment);
        }

        public string FullPath
        {
            get
            {
                StringBuilderCallBack<T> stringBuilder = new StringBuilderCallBack<T>(Delimeter);
                IteratorOnPaths(this.NotifyOnCAll<T>, stringBuilder);
                // Removes only one trailing character, and only if it equals the delimiter's first
                // character. The Length check runs first, so an empty path returns "" without
                // reading the delimiter. Segment A followed by an empty segment gives "A..", which
                // is trimmed to "A.".
                if (stringBuilder.PathBuilder.Length > 0 && stringBuilder.PathBuilder[stringBuilder.PathBuilder.Length - 1] == Delimeter.Delimeter[0])
                    return stringBuilder.PathBuilder.Remove(stringBuilder.PathBuilder.Length - 1, 1).ToString();
                return stringBuilder.PathBuilder.ToString();
            }
        }

        public StringCollection PathCollection
        {
            get
            {
                // A new collection is built on each access, so changing it does not affect the
                // expression.
                StringCollectionBuilderCallBack<T> stringBuilder = new StringCollectionBuilderCallBack<T>(Delimeter);
                IteratorOnPaths(this.NotifyOnCAll<T>, stringBuilder);
                return stringBuilder.PathBuilder;
            }
        }

        public void AddPathSegmentLast(T aPathSegment)
        {
            Expression.AddLast(new LinkedListNode<T>(aPathSegment));
        }

        public void AddPathSegmentFirst(T aPathSegment)
        {
            Expression.AddFirst(new LinkedListNode<T>(aPathSegment));
        }

        /// <summary>
        /// Removes just the first segment that Equals the argument, scanning from the front, and
        /// reports whether one was found; later duplicates stay.
        /// </summary>
        public bool RemovePathSegment(T aPathSegment)
        {
            LinkedListNode<T> currentNode = Expression.First;

            while (currentNode != null)
            {
                T currentPathSegment = currentNode.Value;
                if (currentPathSegment.Equals(aPathSegment))
                {
                    Expression.Remove(currentNode);
                    return true;
                }
                currentNode = currentNode.Next;
            }
            return false;
        }

        /// <summary>
        /// Matching is by KeyField, not by the segment Equals that RemovePathSegment uses.
        /// </summary>
        public bool FindPathSegment(T aPathSegment)
        {
            FinderPathSegmentCallBack<T> finderPathSegment = new FinderPathSegmentCallBack<T>(Delimeter, aPathSegment);
            IteratorOnPaths(this.NotifyOnCAll<T>, finderPathSegment);
            return finderPathSegment.Found;
        }

        /// <summary>
        /// Walks from the head to the zero-based position, so the cost grows with the index. A
        /// negative or too-large position returns default(T), which is null for reference-type
        /// segments; for example, position 3 of a three-segment path returns default(T).
        /// </summary>
        public T PathSegmentPosition(int aPosition)
        {
            int expressionLength = Expression.Count;

            if (!(aPosition < 0 || aPosition >= expressionLength))
            {
                IEnumerator<T> enumerator = GetEnumerator();
                for (int index = 0; enumerator.MoveNext(); index++)
                {
                    T currentPathSegment = enumerator.Current;
                    if (index == aPosition) return currentPathSegment;
                }
            }
            return default(T);
        }


        public T this[int pos]
        {
            get { return PathSegmentPosition(pos);}
        }
        #region IEquatable<IPathExpression<T,U>> Members

        /// <summary>
        /// Equality here means the same segments in the same order.
        /// </summary>
        public bool Equals(IPathExpression<T, U> other)
        {
            // Walks both sequences in step; a mismatch, or this path running out first, returns
            // false. After the other path ends, this one must also be exhausted, so [a, b]
            // compared with [a] returns false at the final MoveNext.
            if (other == null) return false;
            IEnumerator<T> mine = GetEnumerator();
            foreach (T segment in other)
            {
                if (!mine.MoveNext() || !mine.Current.Equals(segment)) return false;
            }
            return !mine.MoveNext();
        }
        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Hands out the linked list's own enumerator, which throws if the list is changed while
        /// the enumerator is in use.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return Expression.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Expression.GetEnumerator();
        }

        #endregion
    }
}
