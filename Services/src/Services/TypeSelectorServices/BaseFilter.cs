/*
 * Abstract base for filters that accept or reject types and members by their attribute flags.
 * RequiredAttributes lists flags a type must all carry, and InvalidAttributes lists flags that
 * reject it; a value of zero (TypeAttributes.NotPublic) means no requirement. For fields and
 * properties, only the SpecialName flag from InvalidAttributes is checked, against each member's
 * own SpecialName flag, and the required-attribute checks always pass. Subclasses decide
 * acceptance in IsValid.
 */
using System.Reflection;
namespace Services.TypeSelectorServices
{
	[System.Serializable]
	public abstract class BaseFilter : Interfaces.IFilter
	{
		#region Constructor

		protected BaseFilter()
		{
		}

		#endregion

		#region Fields

		TypeAttributes requiredAttributes;
		TypeAttributes invalidAttributes;
		private bool wideOpen = false;

		#endregion

		#region Properties


		public TypeAttributes RequiredAttributes
		{
			get { return requiredAttributes; }
			set { requiredAttributes = value; }
		}

		public TypeAttributes InvalidAttributes
		{
			get { return invalidAttributes; }
			set { invalidAttributes = value; }
		}

		public bool WideOpen
		{
			get { return wideOpen; }
			set { wideOpen = value; }
		}

		#endregion

		#region Methods

		protected bool ContrainsAttributes(System.Type t)
		{
			// TypeAttributes.NotPublic is zero, so this branch means no required flags are set.
			if (RequiredAttributes == TypeAttributes.NotPublic)
			{
				//redundant but more readable than below
				return true;
			}
			else
				return RequiredAttributes - (RequiredAttributes & t.Attributes) == 0;
		}

		protected bool ContrainsAttributes(PropertyInfo t)
		{
			return true;
		}

		protected bool ContrainsAttributes(FieldInfo t)
		{
			return true;
		}

		protected bool ContainsInvalidAttributes(System.Type t)
		{
			return (t.Attributes & InvalidAttributes) != 0;
		}

		protected bool ContainsInvalidAttributes(FieldInfo t)
		{
			// Field and property flags are different enums, so the type-level SpecialName setting
			// is translated into each member's own SpecialName test.
			if ((this.InvalidAttributes & TypeAttributes.SpecialName) != TypeAttributes.NotPublic)
			{
				FieldAttributes attributeTest = FieldAttributes.SpecialName;
				return (t.Attributes & attributeTest) != 0;
			}

			return false;
		}

		protected bool ContainsInvalidAttributes(PropertyInfo t)
		{
			if ((this.InvalidAttributes & TypeAttributes.SpecialName) != TypeAttributes.NotPublic)
			{
				PropertyAttributes attributeTest = PropertyAttributes.SpecialName;
				return (t.Attributes & attributeTest) != 0;
			}

			return false;
		}

		#endregion

		#region Public Methods
		public abstract bool IsValid(object o);
		#endregion
	}
}
