/*
 * Describes a mappable field of kind SimpleTypeProperty that carries a BasicType and an optional
 * alias. Every constructor funnels into the four-argument one, which passes name, nullability and
 * relative path to the base and then stores the type. Clone goes through a protected copy
 * constructor that also copies Path. Both the object overload of Equals and the == operator end in
 * Equals(IPropertyField), which rejects a differing FieldType and otherwise compares hash codes
 * made from the base hash plus the type hash.
 */
using System;
using System.Text;
using System.Reflection;
using System.Xml.Serialization;

using log4net;

using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Exceptions;

using Common.Types;

namespace IxvaTro.SystemMappings.Fields
{
	[Serializable]
	public class SimplePropertyField : MappableField, ISimplePropertyField
	{
		#region Constructors
		public SimplePropertyField(string aFieldName, BasicType aFieldType, bool isNullable, string aRelativePath)
		    :base(aFieldName, MappableFieldType.SimpleTypeProperty, isNullable, aRelativePath)
		{
		    CopyMembers(aFieldType);
		}
		/// <summary>
		/// Relative path defaults to an empty string here, whereas the parameterless constructor
		/// passes null.
		/// </summary>
		public SimplePropertyField(string aFieldName, BasicType aFieldType, bool isNullable)
		    :this(aFieldName, aFieldType, isNullable, string.Empty)
		{}

	    public SimplePropertyField(string aFieldName, BasicType aFieldType, bool isNullable, string aRelativePath, string anAlias)
		    :this(aFieldName, aFieldType, isNullable, aRelativePath)
		{
	        // Only this overload sets the alias, so the other constructors leave it null.
	        AliasName = anAlias;
		}
		
		/// <summary>
		/// Name and path start null and the type starts as Undefined until set.
		/// </summary>
		public SimplePropertyField()
		    :this(null, BasicType.Undefined, true, null)
		{ }
		
		/// <summary>
		/// A null relative path on the source becomes an empty string on the copy. Path is assigned
		/// afterwards because the chained constructor does not take it.
		/// </summary>
		protected SimplePropertyField(SimplePropertyField aSimplePropertyField)
		    :this(aSimplePropertyField.FieldName != null ? aSimplePropertyField.FieldName : null,
		          aSimplePropertyField.FieldType,
		          aSimplePropertyField.IsNullable,
      		      aSimplePropertyField.RelativePathName != null ? aSimplePropertyField.RelativePathName : string.Empty)
		{
			Path = aSimplePropertyField.Path;
		}
		
		protected void CopyMembers(BasicType aFieldType)
		{
			FieldType = aFieldType;
		}
		#endregion
		
		#region Cloneable
		public override object Clone()
		{
			return new SimplePropertyField(this);
		}
		#endregion
		
		#region Overrides
	    [NonSerialized]
    	private readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		public override string ToString()
		{
			StringBuilder str = new StringBuilder(base.ToString());
			str.Append(",");
			str.Append("Type=" + FieldType.ToString());
			return str.ToString();
		}
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			
			ISimplePropertyField objCast = obj as ISimplePropertyField;
			if (objCast == null) return false;
			
			// The cast selects the typed overload below instead of calling this method again.
			return Equals((IPropertyField)objCast);
		}
		public override int GetHashCode()
		{
			int localHashCode = 0;
			localHashCode = FieldType.GetHashCode();
			// Base hash plus type hash; Equals(IPropertyField) compares this same value.
			return base.GetHashCode() + localHashCode;
		}
		public override string MappingName
		{
			// Reads through Path, so Path and its PathExpression must be set before this is used.
			get { return Path.PathExpression.FullPath; }
		}
		#endregion
		
		#region ISimplePropertyField
		public static bool operator == ( SimplePropertyField op1, ISimplePropertyField op2)
		{
			// Also covers both operands being null, which counts as equal.
			if (object.ReferenceEquals(op1, op2)) {
				return true;
			}
			
			if (((object)op1 == null) || (op2 == null)) {
				return false;
			}
			
			return op1.Equals((IPropertyField)op2);
		}

		
		public static bool operator != ( SimplePropertyField op1, ISimplePropertyField op2)
		{
			return !(op1 == op2);
		}
		

		private BasicType fieldType;
		public BasicType FieldType
		{
			get { return fieldType; }
			set { fieldType = value; }
		}
		#endregion
		
		#region IPropertyField
		public bool Equals(IPropertyField other)
		{
			SimplePropertyField otherField = other as SimplePropertyField;
			// The type check applies only when other is a SimplePropertyField; any other
			// IPropertyField goes straight to the hash comparison.
			if (otherField != null && otherField.FieldType != this.FieldType)
				return false;
			return GetHashCode().Equals(other.GetHashCode());
		}


		public string PropertyName
		{
			get { return FieldName; }
			set { FieldName = value; }
		}
		#endregion

		#region IColumnFieldDescription
        private string aliasName;
        public string AliasName
        {
            get { return aliasName; }
            set { aliasName = value; }
        }
		#endregion
	}
}
