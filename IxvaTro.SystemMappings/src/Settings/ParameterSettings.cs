/*
 * Describes one parameter: a generic flag, a nullable flag, a position and a reference to its
 * parameter field, along with the name and comment of Settings. Cloning also clones the parameter
 * field. Equality needs equal Position and equal summed hash code, and the typed CompareTo orders
 * parameters by Position alone.
 */
using System;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using System.Text;

namespace IxvaTro.SystemMappings.Settings
{
	[Serializable()]
	public class ParameterSettings : Settings, IParameterSettings
	{
		/// <summary>
		/// No parameterless constructor is defined; the base constructor gives each instance a new
		/// ID before the parameter members are set.
		/// </summary>
		public ParameterSettings(string aName, string aComment, bool isGenerics, bool isNull, int aPosition, IParameterField aParamField)
			: base(aName, aComment)
		{
			Generics = isGenerics;
			IsNullable = isNull;
			Position = aPosition;
			ParameterFieldReference = aParamField;
		}

		#region Fields
		/// <summary>
		/// generic
		/// </summary>
		private bool generics;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the generics.
		/// </summary>
		/// <value>The generics.</value>
		public bool Generics
		{
			get { return generics; }
			set { generics = value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// nullable
		/// </summary>
		private bool nullableVal;
		#endregion

		#region Properties
		/// <summary>
		/// Gets a value indicating whether this instance is nullable.
		/// </summary>
		/// <value><c>true</c> if this instance is nullable; otherwise, <c>false</c>.</value>
		public bool IsNullable
		{
			get { return nullableVal; }
			set { nullableVal = value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// position
		/// </summary>
		private int position;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the position.
		/// </summary>
		/// <value>The position.</value>
		public int Position
		{
			get { return position; }
			set { position = value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// parameterField
		/// </summary>
		private IParameterField parameterField;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the parameter field reference.
		/// </summary>
		/// <value>The parameter field reference.</value>
		public IParameterField ParameterFieldReference
		{
			get { return parameterField; }
			set { parameterField = value; }
		}
		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			// A null field reference stays null; otherwise the clone holds its own copy of the
			// parameter field, made by that field's Clone.
			return new ParameterSettings(this.Name, this.Comment, this.Generics, this.IsNullable, this.Position, (this.ParameterFieldReference == null) ? null : this.ParameterFieldReference.Clone() as IParameterField);
		}
		#endregion

		#region IEquatable<IParameterSettings> Members

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			IParameterSettings other = obj as IParameterSettings;
			if (other == null)
			{
				return false;
			}
			else
			{
				return Equals(other);
			}
		}

		/// <summary>
		/// Sums position, both flags and the field's hash onto the Name and Comment hash of
		/// Settings; the ID is left out.
		/// </summary>
		public override int GetHashCode()
		{
			int Result = 0;
			Result = Result + this.Position.GetHashCode();
			Result = Result + this.Generics.GetHashCode();
			Result = Result + this.IsNullable.GetHashCode();
			if (this.ParameterFieldReference != null)
				Result = Result + this.ParameterFieldReference.GetHashCode();
			return base.GetHashCode() + Result;
		}
		#endregion

		public override string ToString()
		{
			// ParameterFieldReference must be set, or this throws. Example: a field of type
			// Undefined named id prints Undefined id.
			StringBuilder tempString = new StringBuilder(System.Enum.GetName(typeof(Common.Types.BasicType), ParameterFieldReference.FieldType));
			tempString.Append(" ");
			tempString.Append(ParameterFieldReference.FieldName);
			return tempString.ToString();
		}

		#region IEquatable<IParameterSettings> Members

		public bool Equals(IParameterSettings obj)
		{
			if (obj == null)
			{
				return false;
			}
			IParameterSettings other = obj as IParameterSettings;
			if (other == null)
			{
				return false;
			}
			else
			{
				// Position is compared first, so parameters at different places are unequal even
				// if their hash sums match.
				return (this.Position == other.Position) && (this.GetHashCode() == other.GetHashCode());
			}
		}
		#endregion

		#region IComparable<IParameterSettings> Members


		/// <summary>
		/// Example: this at 2 and other at 5 give -1, so this sorts first; a null other sorts
		/// before this. Position alone decides, while CompareTo(object) inherited from Settings
		/// still orders by Name followed by Comment.
		/// </summary>
		public int CompareTo(IParameterSettings other)
		{
			if (other == null)
			{
				return 1;
			}
			if (other.Position > this.Position)
				return -1;
			if (other.Position < this.Position)
				return 1;
			return 0;
		}
		#endregion
	}
}
