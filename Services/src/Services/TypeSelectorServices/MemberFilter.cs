/*
 * Decides which reflected members and types a type selector shows, using a set of visibility
 * toggles that start with only public, hidden and mappable switched on. The IsValid overloads test
 * a single member or type against the public, private and protected toggles. Filter turns the same
 * toggles, plus ShowInherited, into BindingFlags for a reflection lookup. The toggles are plain
 * mutable fields, so a change made through a Show property affects later IsValid calls and the
 * next read of Filter.
 */
using System;
using System.Reflection;

using Services.TypeSelectorServices.Interfaces;



namespace Services.TypeSelectorServices
{
    [Serializable]
    public sealed class MemberFilter : BaseFilter, IMemberFilter
    {
        #region private member vars

        private bool showPublic;
        private bool showPrivate;
        private bool showProtected;
        private bool showOther;
        private bool showInherited;
        private bool showHidden;
        private bool showMappable;

        #endregion

        #region [ Ctors ]

        /// <summary>
        /// Defaults give public members only, and declared members only once Filter is read, with
        /// the hidden and mappable toggles on.
        /// </summary>
        public MemberFilter()
        {
            showPublic = true;
            showProtected = false;
            showPrivate = false;
            showOther = false;
            showInherited = false;
            showHidden = true;
            showMappable = true;
        }

        #endregion

        #region [ IFilter Implementation ]

        /// <summary>
        /// Every property passes whatever the toggles are set to; no visibility check is made for
        /// properties.
        /// </summary>
        public bool IsValid( PropertyInfo info )
        {
            return true;
        }

        public bool IsValid( FieldInfo info )
        {
            // IsFamily is true only for plain protected, so internal, protected internal and
            // private protected fields match none of the three toggles and are rejected.
            if( (info.IsPrivate && showPrivate) || (info.IsPublic && showPublic) || (info.IsFamily && showProtected) )
                return true;
            return false;
        }

        public bool IsValid( MethodInfo info )
        {
            // don't allow public/private and protected/private property methods to show!
            if( info.IsSpecialName )
                return false;

            // otherwise let the currently set visibility toggles determine what to show
            if( (info.IsPrivate && showPrivate) || (info.IsPublic && showPublic) || (info.IsFamily && showProtected) )
                return true;
            return false;
        }

        public bool IsValid( ConstructorInfo info )
        {
            // Constructors carry the special name .ctor, which is why there is no IsSpecialName
            // check here as there is for methods, only the same three-way visibility test.
            if( (info.IsPrivate && showPrivate) || (info.IsPublic && showPublic) || (info.IsFamily && showProtected) )
                return true;
            return false;
        }

        /// <summary>
        /// A type is only classed as public (top-level or nested) or not, so any non-public type
        /// passes when either private or protected is shown.
        /// </summary>
        public bool IsValid( Type info )
        {
            bool isPublic = info.IsPublic || info.IsNestedPublic;
            if( (!isPublic && showPrivate) || (isPublic && showPublic) || (!isPublic && showProtected) )
                return true;
            return false;
        }

        /// <summary>
        /// The object overload rejects everything; only the typed overloads above can return true.
        /// </summary>
        public override bool IsValid( object obj )
        {
            return false;
        }

        #endregion

        #region IMemberFilter Implementation

        /// <summary>
        /// This is the basic filter for this member.
        /// </summary>
        public BindingFlags Filter
        {
            get
            {
                // Instance and Static are always set, so both kinds of member are requested
                // regardless of the toggles.
                BindingFlags flags =
                    BindingFlags.Instance |
                    BindingFlags.Static;

                if( showPublic )
                    flags |= BindingFlags.Public;
                // Protected and private both map to NonPublic, so enabling either one requests all
                // non-public members. For example, ShowProtected alone yields
                // Instance|Static|NonPublic|DeclaredOnly, which still includes private members.
                if( showProtected )
                    flags |= BindingFlags.NonPublic;
                if( showPrivate )
                    flags |= BindingFlags.NonPublic;

                // While ShowInherited is false, DeclaredOnly limits results to members declared on
                // the type itself, excluding members from base types.
                if( !showInherited )
                    flags |= BindingFlags.DeclaredOnly;

                return flags;
            }
        }

        private bool IsHidden( MemberInfo t )
        {
            // True only when the member's reflected type is visible outside its assembly and
            // ShowHidden is set.
            return t.ReflectedType.IsVisible && showHidden;
        }

        public bool ShowPublic
        {
            get { return showPublic; }
            set { showPublic = value; }
        }

        public bool ShowProtected
        {
            get { return showProtected; }
            set { showProtected = value; }
        }

        public bool ShowPrivate
        {
            get { return showPrivate; }
            set { showPrivate = value; }
        }

        public bool ShowOther
        {
            get { return showOther; }
            set { showOther = value; }
        }

        public bool ShowInherited
        {
            get { return showInherited; }
            set { showInherited = value; }
        }

        public bool ShowHidden
        {
            get { return showHidden; }
            set { showHidden = value; }
        }

        public bool ShowMappable
        {
            get { return showMappable; }
            set { showMappable = value; }
        }

        #endregion
    }
}
