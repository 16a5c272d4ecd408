/*
 * Serializable description of a reflected type: naming and kind from ReflectedMember, lists of
 * interfaces, methods, fields, properties and other members, assembly name and path, and
 * concreteness and default-constructor flags. GetAllMembers flattens the five lists into one,
 * IsMappable combines the two flags, and ToComplexTypeField passes the object to the cross-domain
 * service to get a complex type field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;
using BusinessServices.CrossDomainService.Interfaces;
using IxvaTro.SystemMappings;

namespace Services.TypeSelectorServices.ReflectedMembers
{
    /// <summary>
    /// Reflection class representing a type/class
    /// </summary>
    [Serializable]
    public class ReflectedType : ReflectedMember, IReflectedType
    {
        #region ctor

        /// <summary>
        /// Hands naming, methods and kind to the main constructor, then replaces the empty lists it
        /// created with the source's lists; AssemblyPath goes through the URI-parsing setter, so a
        /// null or relative source path throws here.
        /// </summary>
        public ReflectedType(IReflectedType type)
            : this(type.Text, type.Name, type.FullName, type.Namespace, type.Methods, type.ReflectedMemberType, type.Visibility)
        {
            this.Interfaces = type.Interfaces;
            this.Fields = type.Fields;
            this.Properties = type.Properties;
            this.OtherMembers = type.OtherMembers;
            this.Summary = type.Summary;
            this.AssemblyPath = type.AssemblyPath;
            this.AssemblyName = type.AssemblyName;
            this.IsNotConcrete = type.IsNotConcrete;
            this.HasDefaultConstructor = type.HasDefaultConstructor;
        }

        /// <summary>
        /// Methods is stored as given, while the other four lists start empty so GetAllMembers can
        /// count and add them on a fresh instance.
        /// </summary>
        public ReflectedType(string text, string name, string fullname, string ns,
            IList<IReflectedMember> methods, ReflectedMemberType type, Visibility vis)
            : base(text, name, fullname, ns, type, vis)
        {
            this.Methods = methods;
            this.Interfaces = new List<IReflectedMember>();
            this.Fields = new List<IReflectedMember>();
            this.Properties = new List<IReflectedMember>();
            this.OtherMembers = new List<IReflectedMember>();
        }

        #endregion


        public IList<IReflectedMember> GetAllMembers()
        {
            // Capacity is preset to the total count; each of the five lists must be non-null, or
            // reading Count throws NullReferenceException.
            List<IReflectedMember> members = new List<IReflectedMember>(Interfaces.Count + Methods.Count +
                Fields.Count + Properties.Count + OtherMembers.Count);
            // Result order is interfaces, methods, fields, properties, then other members; a
            // member present in more than one list appears more than once.
            members.AddRange(Interfaces);
            members.AddRange(Methods);
            members.AddRange(Fields);
            members.AddRange(Properties);
            members.AddRange(OtherMembers);
            return members;
        }

        private IList<IReflectedMember> interfaces;
        public IList<IReflectedMember> Interfaces
        {
            get { return interfaces; }
            set { interfaces = value; }
        }

        #region Methods

        private IList<IReflectedMember> methods;
        public IList<IReflectedMember> Methods
        {
            get { return methods; }
            set { methods = value; }
        }

        #endregion

        private bool isClass = false;
        public bool IsClass
        {
            get { return isClass; }
            set { isClass = value; }
        }

        private IReflectedType baseType;
        public IReflectedType BaseType
        {
            get { return baseType; }
            set { baseType = value; }
        }

        private string assemblyPath;
        public string AssemblyPath
        {
            get { return assemblyPath; }
            set
            {
                Uri uri = new Uri(value);
                assemblyPath = uri.LocalPath;
            }
        }

        #region Properties

        private IList<IReflectedMember> properties;
        public IList<IReflectedMember> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        private IList<IReflectedMember> fields;
        public IList<IReflectedMember> Fields
        {
            get { return fields; }
            set { fields = value; }
        }

        private IList<IReflectedMember> otherMembers;
        public IList<IReflectedMember> OtherMembers
        {
            get { return otherMembers; }
            set { otherMembers = value; }
        }

        #endregion

        public IComplexTypeField ToComplexTypeField()
        {
            // The service is looked up by the name "CrossDomainService"; ReflectType receives this
            // object, its Text and a new MappableTypeFilter, and its result is returned unchanged.
            ICrossDomainService mappableTypeService = ServiceManager.GetService<ICrossDomainService>("CrossDomainService");
            Common.Interfaces.IDotNetRuntime fieldRuntimeInfo = new DotNetRuntime(AssemblyName,
                FullName);
            IComplexTypeField complexTypeField = mappableTypeService.ReflectType(this, Text, new MappableTypeFilter());
            return complexTypeField;
        }
        #region IReflectedType Members

        private string assembly;
        public string AssemblyName
        {
            get
            {
                return assembly;
            }
            set
            {
                assembly = value;
            }
        }

        #endregion

        private bool isNotConcrete = false;
        public bool IsNotConcrete
        {
            get { return isNotConcrete; }
            set { isNotConcrete = value; }
        }

        private bool hasDefaultConstructor = false;
        public bool HasDefaultConstructor
        {
            get { return hasDefaultConstructor; }
            set { hasDefaultConstructor = value; }
        }

        public bool IsMappable
        {
            // True only for a concrete type with a default constructor; because
            // HasDefaultConstructor starts false, a new instance is not mappable until that flag
            // is set.
            get { return !IsNotConcrete && HasDefaultConstructor; }
        }
        
    }
}
