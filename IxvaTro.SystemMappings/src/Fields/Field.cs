using log4net;
using IxvaTro.SystemMappings.Fields.Interfaces;
using System;
using System.Reflection;
using System.Text;

namespace IxvaTro.SystemMappings.Fields
{
	[Serializable()]
	public class Field : IField
	{
		#region Loggers
		/// <summary>
		/// Each class keeps its own logger, named after its declaring type. The logger is null
		/// after deserialization.
		/// </summary>
		[NonSerialized]
		private readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		protected Field()
		{}

		/// <summary>
		/// Constructor
		/// </summary>
		protected Field(string aFieldName)
			: this(new FieldID(), aFieldName)
		{
			// The this() call has already set one new FieldID. This call replaces it with a second
			// one.
			CopyMembers(new FieldID(), aFieldName);
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		protected Field(Field aField)
			: this(aField.IdField, aField.FieldName)
		{
			Path = aField.Path;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected Field(Common.Interfaces.IFieldID aFieldId, string aFieldName)
		{
			CopyMembers(aFieldId, aFieldName);
		}
		#endregion

		#region CopyMembers
		/// <summary>
		/// Copy the data members
		/// </summary>
		/// <param name="afieldId">
		/// A <see cref="Common.Interfaces.IFieldID"/>
		/// </param>
		/// <param name="aFieldName">
		/// A <see cref="string"/>
		/// </param>
		protected void CopyMembers(Common.Interfaces.IFieldID afieldId, string aFieldName)
		{
			// A null id leaves the current IdField unchanged. A null name is stored as empty.
			if (afieldId != null)
				IdField = afieldId;

			FieldName = (aFieldName != null) ? aFieldName : string.Empty;
		}
		#endregion

		#region ICloneable Members

		public virtual object Clone()
		{
			return new Field(this);
		}
		#endregion

		public override string ToString()
		{
			StringBuilder tempString = new StringBuilder();
			if (this.FieldName != null)
			{
				tempString.Append("Name=" + this.FieldName);
			}
			if (this.Path != null)
			{
				tempString.Append(" Path : ");
				tempString.Append(this.Path.ToString());
			}
			return tempString.ToString();
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			IField otherField = obj as IField;
			if(otherField == null)
				return false;			
			return Equals(otherField);
		}

		public override int GetHashCode()
		{
			// Only FieldName and Path feed the hash, and IdField is left out. Equality built on
			// this hash ignores the id.
			int Result = 0;
			if (this.FieldName != null)
				Result += this.FieldName.GetHashCode();
			if (this.Path != null)
				Result += this.Path.GetHashCode();
			return Result;
		}

		// Operators defined for null comparison
		public static bool operator ==(Field op1, IField op2)
		{
			if (ReferenceEquals(op1, op2))
			{
				return true;
			}

			// The cast to object keeps this null check from calling the operator again.
			if ((object)op1 == null || op2 == null)
			{
				return false;
			}

			return op1.Equals(op2);
		}
		public static bool operator !=(Field op1, IField op2)
		{
			return !(op1 == op2);
		}

		#region Properties
		/// <summary>
		/// Gets or sets the fieldName property
		/// </summary>
		/// <value>The fieldName property</value>
		public virtual string FieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}
		#region Fields for FieldName
		private string fieldName = string.Empty;
		#endregion
		#endregion

		#region IdField
		/// <summary>
		/// Common id which may be used to match a field to another
		/// field that does not have a HashCode valid for it.
		/// </summary>
		public Common.Interfaces.IFieldID IdField
		{
			get { return idField; }
			set { idField = value; }
		}

		#region Fields
		/// <summary>
		/// idField
		/// </summary>
		private Common.Interfaces.IFieldID idField;
		#endregion
		#endregion

		#region IEquatable<IField> Members

		public bool Equals(IField other)
		{
			// other must not be null. Equality means equal hash codes.
			return (this.GetHashCode().Equals(other.GetHashCode()));
		}
		#endregion		

		#region Properties
		/// <summary>
		/// Gets or sets the path.
		/// </summary>
		/// <value>The path.</value>
		public Interfaces.IPathedField<Common.Interfaces.IPathSegment, DotPathDelimeter> Path
		{
			get { return path; }
			set { path = value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// path
		/// </summary>
		private Interfaces.IPathedField<Common.Interfaces.IPathSegment, DotPathDelimeter> path;
		#endregion

		public virtual IField FindFieldByPath(string path)
		{
			// This class always returns null. Derived classes may override this.
			return null;
		}
	}
}
