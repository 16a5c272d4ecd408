using System;
using IxvaTro.SystemMappings.Settings.Interfaces;
using System.Text;

namespace IxvaTro.SystemMappings.Settings
{
	[Serializable()]
	public class Settings : ISettings
	{
		#region Constructors
		/// <summary>
		/// Constructor method for an empty Settings object
		/// </summary>
		public Settings()
		{
			// Each instance gets a new ID. The ID is not used by CompareTo, Equals or GetHashCode,
			// so two settings with different IDs can still be equal.
			ID = Guid.NewGuid();
		}

		/// <summary>
		/// Constructor method for an Settings with a name and comment
		/// </summary>
		/// <param name="aName">The name of the new setting</param>
		/// <param name="aComment">The comments assigned to this particular mapping object</param>
		public Settings(string aName, string aComment)
			: this()
		{
			Name = aName;
			Comment = aComment;
		}
		#endregion

		#region Fields
		/// <summary>
		/// Comment
		/// </summary>
		private string comment;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the comment property
		/// </summary>
		/// <value>The comment property</value>
		public string Comment
		{
			get { return comment; }
			set { comment = value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// Name
		/// </summary>
		private string name;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the name property
		/// </summary>
		/// <value>The name property</value>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		#endregion

		#region IComparable<ISettings> Members
		public virtual int CompareTo(object obj)
		{
			if (obj == null)
			{
				return 1;
			}
			ISettings other = obj as ISettings;
			if (other == null)
			{
				return 1;
			}
			else
			{
				return CompareTo(other);
			}
		}

		public int CompareTo(ISettings other)
		{
			if (other == null)
			{
				return 1;
			}
			// Orders by Name followed by Comment, with null read as empty. The string comparison
			// is culture-sensitive. For example, Name "ab" with Comment "c" and Name "a" with
			// Comment "bc" both give "abc", so they compare as 0.
			StringBuilder TestSourceName = new StringBuilder(((this.Name != null) ? this.Name : ""));
			TestSourceName.Append((this.Comment != null) ? this.Comment : "");

			StringBuilder OtherName = new StringBuilder((other.Name != null) ? other.Name : "");
			OtherName.Append((other.Comment != null) ? other.Comment : "");

			return TestSourceName.ToString().CompareTo(OtherName.ToString());
		}
		#endregion

		#region ICloneable Members

		public virtual object Clone()
		{
			// The clone gets a new ID from the constructor and does not keep this ID.
			return new Settings(this.Name, this.Comment);
		}
		#endregion

		#region IEquatable<ISettings> Members

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			ISettings other = obj as ISettings;
			if (other == null)
			{
				return false;
			}
			else
			{
				return Equals(other);
			}
		}

		public override int GetHashCode()
		{
			// The hash adds the Name and Comment hashes together. Swapping Name and Comment
			// therefore gives the same sum.
			int Result = 0;
			if (this.Name != null)
				Result = Result + this.Name.GetHashCode();
			if (this.Comment != null)
				Result = Result + this.Comment.GetHashCode();

			return Result;
		}

		public bool Equals(ISettings other)
		{
			// Equality means equal hash codes, equal Name and equal Comment. A null other is not
			// equal.
			if (other == null)
				return false;
			return (this.GetHashCode() == other.GetHashCode())
				&& string.Equals(this.Name, other.Name) && string.Equals(this.Comment, other.Comment);
		}
		#endregion

		#region ISettings Members
		#region ID
		private Guid id;

		/// <summary>
		/// ID
		/// </summary>
		public Guid ID
		{
			get { return id; }
			set { id = value; }
		}
		#endregion
		#endregion

	}
}
