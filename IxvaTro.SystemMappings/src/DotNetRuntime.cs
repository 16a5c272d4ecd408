using System;
using Common.Interfaces;

namespace IxvaTro.SystemMappings
{
    /// <summary>
    /// Names a .NET class by the file name of its assembly (a dll in the project's Bin folder) and
    /// its full class name. Two runtimes are equal when both names are.
    /// </summary>
    [Serializable()]
    public class DotNetRuntime : IDotNetRuntime
    {
        public DotNetRuntime(string anAssemblyName, string aClassName)
        {
            AssemblyName = anAssemblyName;
            ClassName = aClassName;
        }

        public DotNetRuntime(Type aType)
            : this(aType.Assembly.ManifestModule.Name, aType.FullName)
        {
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; set; }

        /// <summary>
        /// The part of ClassName before its last dot; empty when it has none.
        /// </summary>
        public string NameSpace
        {
            get
            {
                int dot = ClassName != null ? ClassName.LastIndexOf('.') : -1;
                return dot < 0 ? string.Empty : ClassName.Substring(0, dot);
            }
        }

        /// <summary>
        /// The part of ClassName after its last dot.
        /// </summary>
        public string Class
        {
            get
            {
                int dot = ClassName != null ? ClassName.LastIndexOf('.') : -1;
                return dot < 0 ? ClassName : ClassName.Substring(dot + 1);
            }
        }

        public object Clone()
        {
            return new DotNetRuntime(AssemblyName, ClassName);
        }

        public bool Equals(IDotNetRuntime other)
        {
            return other != null && string.Equals(AssemblyName, other.AssemblyName) && string.Equals(ClassName, other.ClassName);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IDotNetRuntime);
        }

        public override int GetHashCode()
        {
            int hashCode = 0;
            if (AssemblyName != null)
                hashCode += AssemblyName.GetHashCode();
            if (ClassName != null)
                hashCode += ClassName.GetHashCode();
            return hashCode;
        }

        public override string ToString()
        {
            return ClassName + ", " + AssemblyName;
        }
    }
}
