/*
 * Holds one node of a mapping result tree: the descriptive fields of a reflected member, plus a
 * Type string, a Value string and a list of child results. The copying constructor chains to the
 * full constructor, so Children starts as an empty list whichever constructor builds the node.
 */
using System;
using System.Collections.Generic;


using Services.TypeSelectorServices.ReflectedMembers.Interfaces;



namespace Services.TypeSelectorServices.ReflectedMembers
{
    [Serializable]
    public class ReflectedMappingResult : ReflectedMember, IReflectedMappingResult
    {
        #region private member vars

        private string value;
        private string type;
        private IList<IReflectedMappingResult> children;

        #endregion

        #region [ Ctors ]

        /// <summary>
        /// Class members get empty Type and Value, and val is discarded. Any other kind records the
        /// member's full name as Type and val as Value. The member's properties are read in the
        /// chained call, so member must be non-null.
        /// </summary>
        public ReflectedMappingResult( IReflectedMember member, string val )
            : this(member.Text, member.Name, member.FullName, member.Namespace, member.ReflectedMemberType, member.Visibility)
        {
            if( member.ReflectedMemberType != ReflectedMemberType.Class )
            {
                Type = member.FullName;
                Value = val;
            }
            else
            {
                Type = "";
                Value = "";
            }
        }

        public ReflectedMappingResult( string text, string name, string fullname, string ns, ReflectedMemberType reflectedMemberType,
                                       Visibility vis )
            : base(text, name, fullname, ns, reflectedMemberType, vis)
        {
            children = new List<IReflectedMappingResult>();
        }

        #endregion

        #region public properties

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public IList<IReflectedMappingResult> Children
        {
            get { return children; }
            // The setter replaces the list outright, so Children becomes null if null is assigned.
            set { children = value; }
        }

        #endregion
    }
}
