/*
 * Configurable filter that picks types and their members by visibility, attribute flags, a
 * substring of the full type name, a required base type or interface, and optionally by
 * implementing an IDbProvider interface. The Show* settings set both the reflection BindingFlags
 * from Filter and the visibility gates in each IsValid overload, and each overload then applies
 * the attribute, name and ancestor checks that fit its member kind. Defaults accept public,
 * inherited and hidden items with no name or ancestor restriction, reject SpecialName items and
 * require no attribute flags.
 */
using System;
using System.Reflection;
namespace Services.TypeSelectorServices
{
	[Serializable]
	public class TypeSelectionFilter : BaseFilter, Interfaces.ITypeFilter
	{
		#region Constructors

		public TypeSelectionFilter()
		{
			this.baseType = string.Empty;
			this.nameSegment = string.Empty;
			this.showHidden = false;
			this.showPublic = true;
			this.showProtected = false;
			this.showPrivate = false;
			this.showOther = false;
			this.showInherited = true;
			// With the second assignment, showHidden ends up true.
			this.showHidden = true;
			this.showMappable = true;
			this.dbProviderOnly = false;
			InvalidAttributes = TypeAttributes.SpecialName;
			// TypeAttributes.NotPublic is zero, which makes the required-attribute check always
			// pass.
			RequiredAttributes = TypeAttributes.NotPublic;
		}

		#endregion

		#region Private Methods

		private bool HasValidConstructor(Type t)
		{
			// Passes only for a public parameterless constructor whose IL body has the InitLocals
			// flag set.
			ConstructorInfo info = t.GetConstructor(new Type[] { });

			if (info != null)
			{
				MethodBody body = info.GetMethodBody();

				if (body.InitLocals)
					return true;
			}

			return false;
		}

		private bool HasNameSegment(Type t)
		{
			if (t.FullName != null)
			{
				// string.Contains is case-sensitive and ordinal, and the default empty search
				// string matches every name; types with no FullName, such as generic type
				// parameters, never match.
				return SearchString == null ? true : t.FullName.Contains(SearchString);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// True when the type itself, one of its interfaces, or any base class has DerivesClass as
		/// its full name; null or empty DerivesClass accepts every non-null type.
		/// </summary>
		private bool IsAncestorOf(System.Type type)
		{
			if (type == null)
			{
				return false;
			}

			if (this.DerivesClass == null || this.DerivesClass == "")
			{
				return true;
			}

			//interface child of?
			foreach (Type t in type.GetInterfaces())
			{
				if (this.DerivesClass.Equals(t.FullName))
				{
					return true;
				}
			}

			if (this.DerivesClass.Equals(type.FullName))
			{
				return true;
			}

			//superclass child of?
			if (type.BaseType != null)
			{
				// Walks up the base chain and ends at object, whose BaseType is null.
				return IsAncestorOf(type.BaseType);
			}

			return false;
		}

		#endregion

		#region Internal Variables

		string baseType;
		string nameSegment;
		bool showBase;
		bool showDerived;
		bool showPublic;
		bool showPrivate;
		bool showProtected;
		bool showOther;
		bool showInherited;
		bool showHidden;
		bool showMappable;
		bool dbProviderOnly;

		#endregion

		#region Properties

		/// <summary>
		/// These hide the base properties but read and write the same base storage, so setting
		/// either one changes both.
		/// </summary>
		public new TypeAttributes RequiredAttributes
		{
			get { return base.RequiredAttributes; }
			set { base.RequiredAttributes = value; }
		}

		public new TypeAttributes InvalidAttributes
		{
			get { return base.InvalidAttributes; }
			set { base.InvalidAttributes = value; }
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

		public string DerivesClass
		{
			get { return this.baseType; }
			set { this.baseType = value; }
		}

		public string SearchString
		{
			get { return this.nameSegment; }
			set { this.nameSegment = value; }
		}

		public bool ShowBaseTypes
		{
			get { return showBase; }
			set { showBase = value; }
		}

		public bool ShowDerivedTypes
		{
			get { return this.showDerived; }
			set { this.showDerived = value; }
		}

		public bool DbProviderOnly
		{
			get { return this.dbProviderOnly; }
			set { this.dbProviderOnly = value; }
		}

		#endregion

		#region Methods

		public virtual BindingFlags Filter
		{
			get
			{
				// Instance and Static are always included. Trace: with the defaults this gives
				// Instance|Static|Public; adding ShowProtected or ShowPrivate adds the same
				// NonPublic flag, so reflection returns both kinds and the IsValid overloads tell
				// them apart.
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Static;
				if (showPublic)
					flags |= BindingFlags.Public;
				if (showProtected)
					flags |= BindingFlags.NonPublic;
				if (showPrivate)
					flags |= BindingFlags.NonPublic;

				// DeclaredOnly drops inherited members when ShowInherited is off.
				if (!showInherited)
					flags |= BindingFlags.DeclaredOnly;

				return flags;
			}
		}

		private bool IsHidden(MemberInfo t)
		{
			return t.ReflectedType.IsVisible && showHidden;
		}

		#endregion

		#region Public Methods

		public override bool IsValid(object o)
		{
			// Plain objects are never accepted; callers use the typed overloads.
			return false;
		}

		public virtual bool IsValid(PropertyInfo info)
		{
			// Properties pass through no visibility gate; only SpecialName, name and ancestor
			// checks on the property's type apply.
			if (ContrainsAttributes(info) &&
				!ContainsInvalidAttributes(info) &&
				HasNameSegment(info.PropertyType) && IsAncestorOf(info.PropertyType)
				)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public virtual bool IsValid(FieldInfo info)
		{
			// Only private, public and protected fields can pass; internal and protected internal
			// fields fail for every setting.
			if (info.IsPrivate && showPrivate ||
				info.IsPublic && showPublic ||
				info.IsFamily && showProtected)
			{
				if (ContrainsAttributes(info) &&
					!ContainsInvalidAttributes(info) &&
					HasNameSegment(info.FieldType) && IsAncestorOf(info.FieldType)
					)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			return false;
		}

		public virtual bool IsValid(MethodInfo info)
		{
			// Special-name methods, such as property accessors and operators, are always rejected.
			if (info.IsSpecialName)
				return false;

			if (info.IsPrivate && showPrivate ||
				info.IsPublic && showPublic ||
				info.IsFamily && showProtected
			)
				return true;

			return false;
		}

		public virtual bool IsValid(ConstructorInfo info)
		{
			if (
				(info.IsPrivate && showPrivate ||
				info.IsPublic && showPublic ||
				info.IsFamily && showProtected)
				)
				return true;

			return false;
		}

		public virtual bool IsValid(Type info)
		{
			if (info == null)
				return false;

			// IsPublic and IsNotPublic are both false for nested types, so nested types never pass
			// this gate; top-level non-public types pass when either private or protected items
			// are shown.
			if (
				(info.IsNotPublic && showPrivate ||
				info.IsPublic && showPublic ||
				info.IsNotPublic && showProtected)
				)
			{
				if (ContrainsAttributes(info) && !ContainsInvalidAttributes(info) &&
					(
					info.IsVisible | showHidden) && HasNameSegment(info) && IsAncestorOf(info)
				)
				{
					if (DbProviderOnly)
					{
						Type[] interfaceImpl = info.GetInterfaces();
						if (interfaceImpl.Length > 0)
						{
							foreach (Type t in info.GetInterfaces())
							{
								// Matches by substring of the interface's simple name, so any
								// interface whose name contains "IDbProvider" qualifies; a type
								// with no interfaces is rejected.
								if (t.Name.Contains("IDbProvider"))
								{
									return true;
								}
							}
							return false;
						}
						else
						{
							return false;
						}

					}

					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}

		}

		#endregion


	}
}
