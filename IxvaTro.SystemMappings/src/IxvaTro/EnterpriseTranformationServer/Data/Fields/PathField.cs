/*
 * Wraps one path segment as a field and derives two views of it by walking from that segment up
 * through its Parent links. HierarchyPathWalk drives the walk and hands each segment to a callback
 * object. StringPathBuilder joins segment values into delimited text for ToString.
 * PathExpressionBuilder collects the non-root segments into a path expression for the
 * PathExpression property. Equality rests entirely on the hash code of the held segment.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings;
using Common;
using Common.Types;
using Common.Interfaces;

namespace IxvaTro.EnterpriseTranformationServer.Data.Fields
{
    [Serializable()]
    public class PathField : IPathedField<IPathSegment, DotPathDelimeter>
    {
        /// <summary>
        /// The leaf segment of the path; all derived text and expressions start here and follow
        /// Parent upward.
        /// </summary>
        private IPathSegment pathSegment;

        #region Call Backs

        internal delegate void CallBackOnPath(IPathCallBack aCallBack, IPathSegment aPath);
        internal interface IPathCallBack
        {
            void ProcessPath(IPathSegment aPath);
            bool Done { get; }
        }

        internal void NotifyOnCall(IPathCallBack aCallBack, IPathSegment aPath)
        {
            aCallBack.ProcessPath(aPath);
        }

        /// <summary>
        /// Visits Path first, then each ancestor until Parent is null, so callbacks see segments
        /// from leaf to root; with a null Path nothing is visited. Each segment goes straight to
        /// aCallBack.ProcessPath.
        /// </summary>
        internal void HierarchyPathWalk(CallBackOnPath callBack, IPathCallBack aCallBack)
        {
            IPathSegment aCurrent = null;
            if (Path != null)
            {
                aCurrent = Path;
                aCallBack.ProcessPath(Path);
                while (aCurrent != null)
                {
                    aCurrent = aCurrent.Parent;
                    if (aCurrent != null) aCallBack.ProcessPath(aCurrent);
                }
            }
        }

        internal abstract class BaseCallBack : IPathCallBack
        {
            public abstract void ProcessPath(IPathSegment aPath);

            public bool Done
            {
                get { return done; }
                set { done = value; }
            }
            bool done = false;
        }
        internal class PathExpressionBuilder : BaseCallBack
        {
            IPathExpression<IPathSegment, DotPathDelimeter> createdPathExpression =
                new PathExpression<IPathSegment, DotPathDelimeter>(new DotPathDelimeter());

            public IPathExpression<IPathSegment, DotPathDelimeter> CreatedPathExpression
            {
                get { return createdPathExpression; }
                set { createdPathExpression = value; }
            }

            /// <summary>
            /// Root segments are skipped. The walk arrives leaf first, so adding each segment at
            /// the front leaves the expression ordered from the topmost non-root segment down to
            /// the leaf.
            /// </summary>
            public override void ProcessPath(IPathSegment aPath)
            {
                if (!aPath.IsRoot)
                {
                    CreatedPathExpression.AddPathSegmentFirst(aPath);
                }
            }
        }

        internal class StringPathBuilder : BaseCallBack
        {
            public IPathDelimeter Delimeter
            {
                get { return dpDelimeter; }
            }

            public StringBuilder StringPath
            {
                get { return stringPath; }
                set { stringPath = value; }
            }

            StringBuilder stringPath = new StringBuilder();
            DotPathDelimeter dpDelimeter = new DotPathDelimeter();

            /// <summary>
            /// Unlike the expression builder, this keeps the root. For a leaf C under B under root
            /// A, the walk gives C, B, A, so the text becomes C, delimiter, B, delimiter, A,
            /// delimiter.
            /// </summary>
            public override void ProcessPath(IPathSegment aPath)
            {
                stringPath.Append(aPath.Value);
                // Appends the delimiter text. ToString later strips its first character from the
                // end of the text.
                stringPath.Append(dpDelimeter.Delimeter);
            }
        }

        #endregion
        #region Equality
        /// <summary>
        /// Any IPathedField is compared by hash code alone. Two fields whose segments hash the same
        /// count as equal, and so do two fields that both hold no segment.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            IPathedField<IPathSegment, DotPathDelimeter> other =
            obj as IPathedField<IPathSegment, DotPathDelimeter>;
            if (other != null)
                return this.GetHashCode() == other.GetHashCode();
            else
                return false;
        }

        /// <summary>
        /// Zero when no segment is held; otherwise the segment's own hash code.
        /// </summary>
        public override int GetHashCode()
        {
            int returnValue = 0;
            if (pathSegment != null)
                returnValue += pathSegment.GetHashCode();
            return returnValue;
        }
        #endregion

        public override string ToString()
        {
            StringPathBuilder spb = new PathField.StringPathBuilder();
            HierarchyPathWalk(NotifyOnCall, spb);
            // Drops the single trailing character when it matches the delimiter's first character,
            // so C, delimiter, B, delimiter, A, delimiter ends as C, delimiter, B, delimiter, A;
            // an empty walk gives an empty string.
            if (spb.StringPath.Length > 0 && spb.StringPath[spb.StringPath.Length - 1] == spb.Delimeter.Delimeter[0])
                return spb.StringPath.Remove(spb.StringPath.Length - 1, 1).ToString();
            return spb.StringPath.ToString();
        }

        #region Constructors

        public PathField(IFieldID aFieldID,
                 IPathSegment aParent,
                 string aValue, bool isRoot)
        {
            // Builds a new segment under aParent instead of taking an existing one.
            pathSegment = new PathSegment(aFieldID, aValue, aParent, isRoot);
        }

        public PathField(IPathSegment aSegment)
        {
            this.Path = aSegment;
        }

        #endregion

        #region IPathedField<IPathSegment,DotPathDelimeter> Members

        public IPathExpression<IPathSegment, DotPathDelimeter> PathExpression
        {
            get
            {
                    // A new expression is built on every read, so changes to the segment chain
                    // show up on the next read.
                    PathExpressionBuilder peb = new PathExpressionBuilder();
                    HierarchyPathWalk(NotifyOnCall, peb);
                    return peb.CreatedPathExpression;
            }
        }

        public IPathSegment Path
        {
            get { return pathSegment; }
            set { pathSegment = value; }
        }

        #endregion

        #region IEquatable<IPathedField<PathSegment,DotPathDeliminter>> Members

        /// <summary>
        /// Typed overload for PathSegment-based fields; like Equals(object), it compares hash codes
        /// only.
        /// </summary>
        public bool Equals(IPathedField<PathSegment, DotPathDelimeter> other)
        {
            if (other != null)
                return this.GetHashCode() == other.GetHashCode();
            return false;
        }
        #endregion
    }
}
