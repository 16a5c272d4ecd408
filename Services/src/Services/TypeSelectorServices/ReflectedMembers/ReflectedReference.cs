/*
 * Wraps an AssemblyName as a reflected member of kind Reference, passing its display string,
 * simple name and full name to the base. Equality, hashing, ToString and the == and != operators
 * all go by the simple name alone. References to different versions of one assembly therefore
 * compare equal.
 */
using System;
using System.Reflection;
using Common.Exceptions;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.TypeSelectorServices.ReflectedMembers
{
    [Serializable()]
    public class ReflectedReference : ReflectedMember, IReflectedReference
	{
		private AssemblyName assemblyName;
        public ReflectedReference(AssemblyName name)
			: base(name.ToString(), name.Name, name.FullName, "", ReflectedMemberType.Reference, Visibility.None)
		{
			this.AssemblyName = name;
		}
        public AssemblyName AssemblyName
		{
			get { return assemblyName; }
			// Replacing the name changes the hash code, which matters while the object is held in
			// a hashed set or dictionary.
			set { assemblyName = value; }
		}
        public override String ToString()
		{
			return this.assemblyName.Name;
		}
        /// <summary>
        /// The hash uses only the simple assembly name, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.assemblyName.Name.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            ReflectedReference refObj = obj as ReflectedReference;
            if ((object)refObj == null) return false;

            // References are equal when their simple assembly names are equal.
            return String.Equals(this.assemblyName.Name, refObj.AssemblyName.Name);
        }
        public static bool operator == (ReflectedReference op1, ReflectedReference op2)
        {
            // Reference equality covers both-null and same-instance; exactly one null gives false;
            // otherwise Equals decides.
            if (object.ReferenceEquals(op1, op2))
            {
                return true;
            }
            else if ((object)op1 == null || (object)op2 == null)
            {
                return false;
            }
            return op1.Equals(op2);
        }
        public static bool operator != (ReflectedReference op1, ReflectedReference op2)
        {
            if (object.ReferenceEquals(op1, op2))
            {
                return false;
            }
            else if ((object)op1 == null || (object)op2 == null)
            {
                return true;
            }
            return !op1.Equals(op2);
        }
	}
}
