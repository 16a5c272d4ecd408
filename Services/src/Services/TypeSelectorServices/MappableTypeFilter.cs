/*
 * Accepts types, writable properties and fields whose type can be mapped. A type is rejected only
 * when EnumConversionUtils reports it as BasicType.Object and it is exactly IList or IList<Type>;
 * every other type passes, because this override replaces the visibility, name and ancestor checks
 * of TypeSelectionFilter. Property and field checks pass through to the member's type, and the
 * constructor narrows the visibility settings to public members, inherited members included.
 */
using Common.Types;
using Common.Utilities;

namespace Services.TypeSelectorServices
{
	[System.Serializable]
	public class MappableTypeFilter : TypeSelectionFilter
	{
		#region Constructor

		public MappableTypeFilter()
		{
			// The base constructor runs first, so these values replace its defaults; ShowHidden
			// ends up false here but true in TypeSelectionFilter.
			this.ShowHidden = false;
			this.ShowInherited = true;
			this.ShowOther = false;
			this.ShowPrivate = false;
			this.ShowProtected = false;
			this.ShowPublic = true;
		}

		#endregion

		public override bool IsValid(System.Type info)
		{
			BasicType basictype = EnumConversionUtils.ConvertTypeToBasicType(info);
			if (basictype == BasicType.Object)
			{
				if (info == typeof(System.Collections.IList) || info == typeof(System.Collections.Generic.IList<System.Type>))
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				return true;
			}
		}

		//read/write
		public override bool IsValid(System.Reflection.PropertyInfo info)
		{
			if (info.CanWrite)
			{
				// Read-only properties are rejected; for writable ones, the call dispatches to
				// this class's IsValid(Type).
				return this.IsValid(info.PropertyType);
			}
			else
			{
				return false;
			}
		}

		public override bool IsValid(System.Reflection.FieldInfo info)
		{
			return this.IsValid(info.FieldType);
		}
	}
}
