/*
 * Turns loaded .NET assemblies into an object model that describes them: namespaces holding
 * reflected types, each type's methods, fields, properties, interfaces and optional base type,
 * plus rich-text summaries and the list of referenced assemblies. ParseAssembly is the entry
 * point. It resolves references through AddReferences, then passes every type from the manifest
 * module to InjectModel, which runs the filter, calls ParseType and groups the results by
 * namespace. When a dependency cannot be loaded, the member or type is not dropped; a placeholder
 * marked MissingReference and IsDirty is recorded in its place. The filter and the display
 * formatter are shared instance state, so every parse in one instance uses the same visibility
 * rules and name formatting.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using IxvaTro.SystemMappings.Fields.Interfaces;
using System.IO;
using System.Text;
using Common.Types;
using Common.Utilities;
using DBCommon.Common;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Fields;
using Services.TypeSelectorServices.Interfaces;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;
using Services.TypeSelectorServices.ReflectedMembers;
using IxvaTro.SystemMappings.Collections;
using Common.Interfaces;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using IxvaTro.SystemMappings;
using Services.CrossDomainService.Interfaces;


namespace Services.CrossDomainService {
    /// <summary>
    /// Builds two kinds of models. The "Old Implementation" region produces field models
    /// (IComplexTypeField, IMemberField, IPropertyField), and the IParser region produces
    /// reflected-member models (IReflectedType, IReflectedMember). Both read members through the
    /// same Filter.Filter binding flags.
    /// </summary>
    public class TypeParser : ITypeParser
    {

        #region Properties and Accessors

        // typeSelector.filter
        private ITypeFilter filter;
        /// <summary>
        /// Shared by every naming call. The bool argument of FormatFieldName and FormatPropertyName
        /// is passed as true by the reflected-member parsers and as false by the field-model
        /// parsers and the summaries.
        /// </summary>
        private DisplayFormatter formatter = new DisplayFormatter();
        private IDictionary<string, IField> parsedMemberDictionary = new Dictionary<string, IField>();

        /// <summary>
        /// Every GetFields, GetProperties and GetMethods call here uses Filter.Filter as its
        /// binding flags, and Filter.IsValid then decides item by item what is kept.
        /// </summary>
        private ITypeFilter Filter {
            get { return filter; }
            set { filter = value; }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// A null filter is replaced by a default that keeps only public and inherited members and
        /// hides base types, hidden, private, protected and other members. Any non-null filter is
        /// used exactly as given.
        /// </summary>
        public TypeParser(ITypeFilter filter)
        {
            // With this default ShowBaseTypes is false, so ParseType does not recurse into base
            // classes.
            if (filter == null)
            {
                Filter = new TypeSelectorServices.TypeSelectionFilter();
                Filter.ShowBaseTypes = false;
                Filter.ShowHidden = false;
                Filter.ShowInherited = true;
                Filter.ShowOther = false;
                Filter.ShowPrivate = false;
                Filter.ShowProtected = false;
                Filter.ShowPublic = true;
            }
            else
            {
                Filter = filter;
            }
        }
        #endregion

        #region ITypeParser Members

        /// <summary>
        /// Builds the whole assembly model in three steps: references (resolved recursively across
        /// all levels), the assembly summary, then the types grouped by namespace. References must
        /// be in place before InjectModel runs, because its FileLoadException handler searches
        /// ra.References to mark the dependency that failed to load.
        /// </summary>
        public IReflectedAssembly ParseAssembly(Assembly assembly)
        {
            IReflectedAssembly ra = new ReflectedAssembly();
            ra.FullName = assembly.FullName;
            ra.Name = assembly.GetName().Name;
            string codebase = FormatFilePath(assembly.CodeBase);
            FileInfo fi = new FileInfo(codebase);
            IList<IReflectedReference> refList = new List<IReflectedReference>();
            this.AddReferences(assembly, fi.FullName, ref refList, true);
            ra.References = refList;
            ra.Summary = CreateSummary(assembly);

            // The types are always read from the manifest module, and each pass sends them through
            // InjectModel into the same model.
            foreach (Module module in assembly.GetModules())
            {
                try
                {
                    Module assemblyManifestModule = assembly.ManifestModule;
                    // GetTypes fails as a whole when any type cannot be loaded. The catch below
                    // recovers the types that did load from the exception's Types array.
                    System.Type[] mtypes = assemblyManifestModule.GetTypes();
                    InjectModel(mtypes, ref ra);
                }
                catch (ReflectionTypeLoadException rex)
                {
                    // extract all viable types, even if an incomplete assembly is encountered
                    InjectModel(rex.Types, ref ra);
                }
            }
            return ra;
        }

        /// <summary>
        /// Builds a new provider on each call, around metadata filled only with blank strings,
        /// nulls, false and the default DatabaseType.
        /// </summary>
        public IDbProvider ParseDbProvider(Assembly assembly)
        {
            IDbMetadata metadata = new DbMetadata("", "", "", null, null, null, null, null, "", null, "", "", "", null, false, false, "", null, default(DatabaseType));
            IDbProvider provider = new DbProvider(metadata);
            return provider;
        }
        #endregion

        /// <summary>
        /// Adds each type that passes the filter to the model under its namespace. The ref
        /// parameter is only read and mutated here; it is never reassigned. Other exceptions from
        /// one type escape and stop the loop, but a FileLoadException only flags references and the
        /// loop goes on with the next type.
        /// </summary>
        private void InjectModel(System.Type[] types, ref IReflectedAssembly model)
        {
            IReflectedType ifield;
            string fname;

            foreach (Type type in types) {
                // now parse the types in the assembly
                try {
                    // The formatted type name becomes the display name of the reflected type. If
                    // the formatter returns "", ParseType falls back to type.Name.
                    if(this.Filter.IsValid(type)) {
                        fname = this.formatter.FormatTypeName(type.Name, type);
                        this.ParseType(type, fname, out ifield);
                        if(ifield != null) {
                            // Types in the global namespace have a null Namespace, so they are
                            // gathered under the key "Default namespace" rather than a null
                            // dictionary key.
                            string namespaceName = type.Namespace == null ? "Default namespace" : type.Namespace;
                            IList<IReflectedType> namepaceList;
                            // A namespace list is created the first time that namespace appears.
                            // For example, two types in "A.B" produce one key with a two-element
                            // list.
                            if(!model.NamespaceDictionary.TryGetValue(namespaceName, out namepaceList)) {
                                namepaceList = new List<IReflectedType>();
                                model.NamespaceDictionary.Add(namespaceName, namepaceList);
                            }
                            namepaceList.Add(ifield);
                        }
                    }
                } catch(FileLoadException fileLoadException) {
                    // it means the assembly has incomplete dependency
                    // get the name of the dependency
                    AssemblyName missingRef =
                        new System.Reflection.AssemblyName(fileLoadException.FileName);
                    // find the reflected reference and get its name 
                    foreach(IReflectedReference reflectedReference in model.References) {
                        // Matching uses the simple name and is an ordinal, case-sensitive
                        // comparison. Every reference with that name is flagged, not only the
                        // first one, and nothing happens if none match.
                        if(string.Equals(reflectedReference.AssemblyName.Name, missingRef.Name))
                            reflectedReference.ReflectedMemberType = ReflectedMemberType.MissingReference;
                    }
                }
            }
        }

        #region Old Implementation
        /// <summary>
        /// Field-model variant of ParseType. It records whether the type is abstract or an
        /// interface and whether it has a public parameterless constructor. It then adds one member
        /// field per filtered field and one property field per filtered property, without any
        /// try/catch for missing dependencies.
        /// </summary>
        public void ParseType(Type type, string fieldName, out IComplexTypeField field) {
            field = new ComplexTypeField(fieldName);
            // MUST run this setting of Field Handler First BEFORE creating complex object.  new object create the default constructor and we want this class to reference the designated type
            field.FieldRuntimeInfo = new DotNetRuntime(type);
            field.IsNotConcrete = (type.IsAbstract || type.IsInterface);
            // GetConstructor with an empty Type array finds only a public instance constructor
            // that takes no arguments. For example, a class whose only constructor is
            // TypeParser(ITypeFilter) gets false.
            field.HasDefaultConstructor = (type.GetConstructor(new System.Type[] { }) != null ? true : false);

            // Get all fields that meet the current visibility criteria
            FieldInfo[] fieldInfoArray = type.GetFields(Filter.Filter);
            // The binding flags pick the candidates and IsValid filters them further. ParseField
            // always assigns a field, so the null check never skips in the shown code.
            foreach(FieldInfo info in fieldInfoArray) 
            if(Filter.IsValid(info)) {
                    IMemberField curField;
                    ParseField(info, out curField);
                    if(curField != null) field.AddMemberField(curField);
                }

            // Get all properties that meet the current visibility criteria
            PropertyInfo[] propInfoArray = type.GetProperties(Filter.Filter);
            foreach(PropertyInfo info in propInfoArray) 
            if(Filter.IsValid(info)) {
                    IPropertyField currField = null;
                    ParseProperty(info, out currField);
                    if(currField != null) field.AddPropertyField(currField);
                }
        }

        /// <summary>
        /// Chooses between a simple and a complex model by mapping the field type to a BasicType.
        /// Undefined means not basic, and the field becomes a complex member whose property and
        /// member collections start empty; they are not filled here.
        /// </summary>
        public void ParseField(FieldInfo info, out IMemberField field) {
            string fname = formatter.FormatFieldName(info.Name, info.FieldType, false);

            // This tests the type the field was reflected from, not the field's own type.
            bool nullable = info.ReflectedType.IsSubclassOf(typeof(System.Nullable));

            BasicType ret = EnumConversionUtils.ConvertTypeToBasicType(info.FieldType);
            // The conversion runs again in the else branch below and gives the same value, so
            // bType equals ret there.
            if(ret == BasicType.Undefined)
            {
                // so the property is a complex subtype, parse this property
                IFieldCollection<IPropertyField> PropertyFieldCollection = new FieldCollection<IPropertyField>();
                IFieldCollection<IMemberField> MemberFieldCollection = new FieldCollection<IMemberField>();

                IDotNetRuntime fieldRuntimeType = new DotNetRuntime(info.FieldType);

                // The last argument is true for abstract or interface field types, marking the
                // member as not instantiable directly.
                field = new ComplexMemberField(fname, PropertyFieldCollection, MemberFieldCollection, fieldRuntimeType, info.FieldType.IsAbstract || info.FieldType.IsInterface);
            }
            else
            {
                BasicType bType = EnumConversionUtils.ConvertTypeToBasicType(info.FieldType);
                field = new SimpleMemberField(fname, bType, nullable);
            }
        }

        // Parse a complex type property
        protected IFieldCollection<IPropertyField> GetPropertyFieldCollection(Type t) {
            // Parses every property returned by the binding flags. Unlike ParseType, this does not
            // apply Filter.IsValid, so properties the filter would reject item by item are still
            // included.
            IFieldCollection<IPropertyField> tcol = new FieldCollection<IPropertyField>();
            foreach (PropertyInfo pinfo in t.GetProperties(Filter.Filter))
            {
                IPropertyField f;
                ParseProperty(pinfo, out f);
                tcol.Add(f);
            }
            return tcol;
        }

        /// <summary>
        /// Same as the property version but for fields, again without the per-item IsValid check.
        /// </summary>
        protected IFieldCollection<IMemberField> GetMemberFieldCollection(Type t) {
            IFieldCollection<IMemberField> tcol = new FieldCollection<IMemberField>();
            foreach(FieldInfo pinfo in t.GetFields(Filter.Filter)) {
                IMemberField f;
                ParseField(pinfo, out f);
                tcol.Add(f);
            }
            return tcol;
        }

        /// <summary>
        /// The nullable flag works out to: the property type derives from Nullable, or is string,
        /// or is object. For example, a string property gets true and an int property gets false.
        /// Basic types become simple property fields; anything else becomes a complex property
        /// field with empty collections.
        /// </summary>
        public void ParseProperty(PropertyInfo info, out IPropertyField field) {
            string fname = formatter.FormatPropertyName(info.Name, info.PropertyType, false);

            // nullable, ignore basic strings since they are already nullable
            bool nullable = !(!info.PropertyType.IsSubclassOf(typeof(Nullable)) && info.PropertyType != typeof(string)) || info.PropertyType == typeof(object);

            // Is the property a basic type or a complex object?
            if(!EnumConversionUtils.IsBasicType(info.PropertyType))
            {
                // so the property is a complex subtype, parse this property
                IFieldCollection<IPropertyField> PropertyFieldCollection = new FieldCollection<IPropertyField>();
                IFieldCollection<IMemberField> MemberFieldCollection = new FieldCollection<IMemberField>();

                IDotNetRuntime fieldRuntimeType = new DotNetRuntime(info.PropertyType);

                // The null argument fills a constructor slot of ComplexPropertyField; the
                // collections passed in are still empty.
                field = new ComplexPropertyField(fname, PropertyFieldCollection, MemberFieldCollection, fieldRuntimeType, null, info.PropertyType.IsAbstract || info.PropertyType.IsInterface );
                ((ComplexTypeField)(ComplexPropertyField)field).HasDefaultConstructor = (info.PropertyType.GetConstructor(new System.Type[] { }) != null ? true : false);
            }
            else {
                // simple (i.e., basic type property
                // parse the basic type into a simple reflected field
                field = new SimplePropertyField(fname, EnumConversionUtils.ConvertTypeToBasicType(info.PropertyType), nullable);
            }
        }
        #endregion
        /// <summary>
        /// Walks the BaseType chain of isType until it reaches the second type or a null base.
        /// Interfaces are never checked. For example, (ArgumentException, Exception) goes through
        /// SystemException and returns true, and (Exception, ArgumentException) returns false.
        /// Either argument being null gives false.
        /// </summary>
        public bool IsAncestorOf(Type isType, Type ansestorOfThisType) {
            if(isType == null || ansestorOfThisType == null) return false;
            if(isType.Equals(ansestorOfThisType)) return true;
            if(isType.BaseType != null) return this.IsAncestorOf(isType.BaseType, ansestorOfThisType);
            return false;
        }

        #region IParser Members


        /// <summary>
        /// Builds the reflected model of one type in this order: header, methods, optional base
        /// type, interfaces, fields, properties. The members list is passed to the ReflectedType
        /// constructor before it is filled, and the methods are added to it afterwards. Each member
        /// section catches FileNotFoundException and FileLoadException separately, records a
        /// placeholder and sets IsDirty on the type, so one missing dependency does not stop the
        /// rest of the type from being parsed.
        /// </summary>
        public void ParseType(Type type, string fieldName, out IReflectedType field) {
            // Initialize field to null
            field = null;

            // Create a base list for method params
            IList<IReflectedMember> members = new List<IReflectedMember>();

            // Get the type visibility
            Visibility vis = Visibility.None;
            // Nested types are neither IsPublic nor IsNotPublic, so any nested type keeps
            // Visibility.None. Top-level internal types map to Protected.
            if(type.IsPublic) vis = Visibility.Public;
            else if(type.IsNotPublic) vis = Visibility.Protected;

            // Get the reflected member type
            ReflectedMemberType refType = ReflectedMemberType.Member;
            // Enums and structs are value types, so IsClass is false for them. Enums are caught by
            // the second test, while structs and other non-class, non-interface types stay Member.
            if(type.IsClass) refType = ReflectedMemberType.Class;
            else if(type.IsEnum) refType = ReflectedMemberType.Enum;
            else if(type.IsInterface) refType = ReflectedMemberType.Interface;

            // An empty fieldName falls back to the simple type name. The ReflectedType receives
            // the members list that the method loop below fills in.
            field = new ReflectedType(
                fieldName == "" ? type.Name : fieldName,
                type.Name,
                type.FullName,
                type.Namespace,
                members,
                refType,
                vis);
            
            field.IsNotConcrete = type.IsAbstract || type.IsInterface;
            // Same rule as in the field-model ParseType: only a public parameterless instance
            // constructor counts, so abstract classes with one still report true here.
            field.HasDefaultConstructor = (type.GetConstructor(new System.Type[] { }) != null ? true : false);
            // These are the manifest module's file name and the CodeBase URI of the defining
            // assembly, not a formatted path.
            field.AssemblyName = type.Assembly.ManifestModule.Name;
            field.AssemblyPath = type.Assembly.CodeBase;

            // Set the specific type summary
            field.Summary = CreateSummary(type);

            // Get all methods that meet the current visibility criteria
            MethodInfo[] methodInfoArray = type.GetMethods(Filter.Filter);
            foreach(MethodInfo info in methodInfoArray) {
                try {
                    if(Filter.IsValid(info)) {
                        IReflectedMethod curField;
                        ParseMethod(info, out curField);

                        // Set the specific method summary
                        curField.Summary = CreateSummary(info);
                        members.Add(curField as IReflectedMember);
                    }
                }
                catch(System.IO.FileNotFoundException fileNotFoundException) {
                    // IsDirty is set on the type before the placeholder is added, so a type
                    // flagged dirty keeps all of its other members.
                    field.IsDirty = true;
                    members.Add(this.CreateMissingReference(info, this.FormatFilePath(fileNotFoundException.FileName)));
                }
                catch(System.IO.FileLoadException missingReferenceException) {
                    // it means the assembly has incomplete dependency
                    // get the name of the dependency
                    field.IsDirty = true;
                    // FileName on a FileLoadException holds an assembly display name, so
                    // AssemblyName parses it and only Name is kept for the placeholder text.
                    AssemblyName missingRef =
                        new System.Reflection.AssemblyName(missingReferenceException.FileName);
                    members.Add(this.CreateMissingReference(info, missingRef.Name));
                }
            }

            // Get a base class only if we are showing base types
            if (type.BaseType != null && Filter.ShowBaseTypes)
            {
                IReflectedType baseType;
                // Runs only when ShowBaseTypes is on. The recursion climbs the hierarchy one level
                // per call and ends at the root type, whose BaseType is null. Each ancestor is
                // parsed fully, with its own methods and members.
                ParseType(type.BaseType, type.BaseType.Name, out baseType);
                field.BaseType = baseType;
            }
            // Get the interfaces for this type and add them to the field's interface collection
            Type[] types = type.GetInterfaces();
            // GetInterfaces returns every interface the type implements, inherited ones included.
            // Each one that passes the filter becomes a ReflectedMember entry, not a full parse.
            foreach(Type t in types) {
                try {
                    if(Filter.IsValid(t)) {
                        string qContainedBy = formatter.FormatInterfaceName(t.Name, t);
                        // get the method visibility
                        Visibility mvis = Visibility.None;
                        // The visibility is taken from the type being parsed, not from the
                        // interface t.
                        if(type.IsPublic) mvis = Visibility.Public;
                        else if(type.IsNotPublic) mvis = Visibility.Protected;
                        IReflectedMember curField = new ReflectedMember(qContainedBy,
                                                                        t.Name,
                                                                        t.FullName,
                                                                        t.Namespace,
                                                                        ReflectedMemberType.Interface,
                                                                        mvis);
                        curField.Summary = CreateSummary(t);
                        field.Interfaces.Add(curField as IReflectedMember);
                    }
                }
                catch(System.IO.FileNotFoundException fileNotFoundException) {
                    // Same missing-dependency handling as for methods, but the placeholder goes
                    // into the Interfaces collection and is named after the interface.
                    field.IsDirty = true;
                    field.Interfaces.Add(this.CreateMissingReference(t, this.FormatFilePath(fileNotFoundException.FileName)));
                }
                catch(System.IO.FileLoadException missingReferenceException) {
                    // it means the assembly has incomplete dependency
                    // get the name of the dependency
                    field.IsDirty = true;
                    AssemblyName missingRef =
                        new System.Reflection.AssemblyName(missingReferenceException.FileName);
                    field.Interfaces.Add(CreateMissingReference(t, missingRef.Name));
                }
            }

            // Get all fields that meet the current visibility criteria
            FieldInfo[] fieldInfoArray = type.GetFields(Filter.Filter);
            IReflectedMember member;
            // The member variable is shared across loop passes. ParseField always assigns it, so
            // the null check does not skip entries in the shown code.
            foreach(FieldInfo info in fieldInfoArray) {
                try {
                    if(Filter.IsValid(info)) {
                        ParseField(info, out member);
                        if(member != null) {
                            // Set the specific field summary
                            member.Summary = CreateSummary(info);
                            field.Fields.Add(member);
                        }
                    }
                }
                catch(System.IO.FileNotFoundException fileNotFoundException) {
                    field.IsDirty = true;
                    field.Fields.Add(this.CreateMissingReference(info, this.FormatFilePath(fileNotFoundException.FileName)));
                }
                catch(System.IO.FileLoadException missingReferenceException) {
                    // it means the assembly has incomplete dependency
                    // get the name of the dependency
                    field.IsDirty = true;
                    AssemblyName missingRef =
                        new System.Reflection.AssemblyName(missingReferenceException.FileName);
                    field.Fields.Add(CreateMissingReference(info, missingRef.Name));
                }
            }

            // Get all properties that meet the current visibility criteria
            PropertyInfo[] propInfoArray = type.GetProperties(Filter.Filter);
            // Properties follow the same pattern as fields. Each accepted property gets its own
            // summary, and failures add a placeholder to Properties.
            foreach(PropertyInfo info in propInfoArray) {
                try {
                    if(Filter.IsValid(info)) {
                        IReflectedMember mem;
                        ParseProperty(info, out mem);
                        if(mem != null) {
                            mem.Summary = CreateSummary(info);
                            field.Properties.Add(mem);
                        }
                    }
                    
                }
                catch(System.IO.FileNotFoundException fileNotFoundException) {
                    field.IsDirty = true;
                    field.Properties.Add(this.CreateMissingReference(info, this.FormatFilePath(fileNotFoundException.FileName)));
                }
                catch(System.IO.FileLoadException missingReferenceException) {
                    // it means the assembly has incomplete dependency
                    // get the name of the dependency
                    field.IsDirty = true;
                    AssemblyName missingRef =
                        new System.Reflection.AssemblyName(missingReferenceException.FileName);
                    field.Properties.Add(this.CreateMissingReference(info, missingRef.Name));
                }
            }
        }
        /// <summary>
        /// Dispatches on the concrete reflection type. Events, nested types and any other
        /// MemberInfo leave member as null. Constructors come back as IReflectedMethod, built by
        /// ParseConstructor.
        /// </summary>
        public void ParseMember(MemberInfo info, out IReflectedMember member) {
            member = null;
            IReflectedMethod method;
            if(info is FieldInfo) ParseField((FieldInfo)info, out member);
            else if(info is PropertyInfo) ParseProperty((PropertyInfo)info, out member);
            else if(info is MethodInfo) {
                ParseMethod((MethodInfo)info, out method);
                member = method;
            }
            else if(info is ConstructorInfo) {
                ParseConstructor((ConstructorInfo)info, out method);
                member = method;
            }
        }

        /// <summary>
        /// The result has the formatted name, the raw name, the ordered parameters and the return
        /// type's FullName. Its kind is always Method, and its visibility comes from VisibilityOf.
        /// </summary>
        public void ParseMethod(MethodInfo info, out IReflectedMethod method) {
            IList<IReflectedParameter> parameters = ParseParameters(info);
            // all parameters are now created
            string cfname = formatter.FormatMethodName(info);
            method = new ReflectedMethod(cfname, info.Name, parameters, info.ReturnType.FullName,
                ReflectedMemberType.Method, VisibilityOf(info));
        }

        /// <summary>
        /// The parameters of a method or constructor, in their order.
        /// </summary>
        private IList<IReflectedParameter> ParseParameters(MethodBase info) {
            // Create a container for all the params of a mehtod
            IList<IReflectedParameter> parameters = new List<IReflectedParameter>();
            // iterate current method and extract all parameters
            foreach(ParameterInfo parameterInfo in info.GetParameters()) {
                IReflectedParameter curParameter;
                ParseParameter(parameterInfo, out curParameter);
                parameters.Add(curParameter);
            }
            return parameters;
        }

        /// <summary>
        /// The method visibility: public, private or protected (family); None for any other access.
        /// </summary>
        private static Visibility VisibilityOf(MethodBase info) {
            Visibility mvis = Visibility.None;
            if(info.IsPublic) mvis = Visibility.Public;
            else if(info.IsPrivate) mvis = Visibility.Private;
            else if(info.IsFamily) mvis = Visibility.Protected;
            return mvis;
        }

        /// <summary>
        /// Stores the formatted short name, the raw parameter name and the FullName of the
        /// parameter type.
        /// </summary>
        public void ParseParameter(ParameterInfo info, out IReflectedParameter param) {
            string parameterShortName = formatter.FormatParameterName(info.Name, info.ParameterType);
            param = new ReflectedParameter(parameterShortName,
                                           info.Name,
                                           info.ParameterType.FullName);// use the parameterInfo type, don't include "refrence to" that is found in ByRef types.
        }

        /// <summary>
        /// The interface entry of the type that declares the method.
        /// </summary>
        public void ParseInterface(MethodInfo info, out IReflectedMember iface) {
            // Describes the declaring type of the method as an interface entry, whatever kind that
            // type is. The visibility follows the same top-level rule as ParseType: nested
            // declaring types get None.
            Type t = info.DeclaringType;
            Visibility mvis = Visibility.None;
            if(t.IsPublic) mvis = Visibility.Public;
            else if(t.IsNotPublic) mvis = Visibility.Protected;
            iface = new ReflectedMember(formatter.FormatInterfaceName(t.Name, t),
                                        t.Name,
                                        t.FullName,
                                        t.Namespace,
                                        ReflectedMemberType.Interface,
                                        mvis);
        }

        /// <summary>
        /// Constructors reuse ReflectedMethod with the kind Method and no return type argument. A
        /// constructor's info.Name is ".ctor" or ".cctor".
        /// </summary>
        public void ParseConstructor(ConstructorInfo info, out IReflectedMethod constructor) {
            constructor = new ReflectedMethod(formatter.FormatConstructorName(info), info.Name, ParseParameters(info),
                ReflectedMemberType.Method, VisibilityOf(info));
        }

        /// <summary>
        /// clumsy method to correct an error in msvs assembly.codebase that returns a uri with "file:///" prepended
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string FormatFilePath(string path) {
            if(path.Contains("file:///")) path = path.Substring(8, path.Length - 8);
            return path;
        }


        /// <summary>
        /// injects a missing reference into the model. Not possible to call the constructor because we don't know what exactly is missing. we only have the exception and the property info.  the constructor requires a name and a name space for a distinquished identification of the reflected type.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="reference"></param>
        /// <returns></returns>
        private IReflectedMember CreateMissingReference(PropertyInfo p, string reference) {
            // The placeholder's display name is the formatted property name followed by " missing
            // reference in '<reference>' ". The name, full name and namespace slots get the
            // literal strings "name", "fullname" and "namespace".
            string fieldName = formatter.FormatPropertyName(p.Name, p.ReflectedType, true);
            IReflectedMember mem = new ReflectedMember(
                fieldName + " missing reference in \'" + reference + "\' ",
                "name", "fullname", "namespace",
                ReflectedMemberType.MissingReference, Visibility.None);
            mem.IsDirty = true;
            return mem;
        }

        /// <summary>
        /// injects a missing reference into the model. Not possible to call the constructor because we don't know what exactly is missing. we only have the exception and the property info.  the constructor requires a name and a name space for a distinquished identification of the reflected type.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="reference"></param>
        /// <returns></returns>
        private IReflectedMember CreateMissingReference(FieldInfo p, string reference) {
            // The field name is formatted against p.ReflectedType, the type the field was
            // reflected from. Otherwise this is the same placeholder shape as the property
            // overload.
            string fieldName = formatter.FormatFieldName(p.Name, p.ReflectedType, true);
            IReflectedMember member = new ReflectedMember(
                fieldName + " missing reference in \'" + reference + "\' ",
                "name", "fullname", "namespace",
                ReflectedMemberType.MissingReference, Visibility.None);
            member.IsDirty = true;
            return member;
        }

        /// <summary>
        /// injects a missing reference into the model. Not possible to call the constructor because we don't know what exactly is missing. we only have the exception and the property info.  the constructor requires a name and a name space for a distinquished identification of the reflected type.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="reference"></param>
        /// <returns></returns>
        private IReflectedMember CreateMissingReference(MethodInfo p, string reference) {
            // Unlike the other overloads, this one builds a ReflectedMethod with the real method
            // name and an empty parameter list, so the placeholder can still sit in a method list.
            string fieldName = formatter.FormatMethodName(p);
            IReflectedMember method = new ReflectedMethod(
                fieldName + " missing reference in \'" + reference + "\' ",
                p.Name,
                new List<IReflectedParameter>(),
                ReflectedMemberType.MissingReference, Visibility.None);
            method.IsDirty = true;
            return method;
        }

        /// <summary>
        /// injects a missing reference into the model. Not possible to call the constructor because we don't know what exactly is missing. we only have the exception and the property info.  the constructor requires a name and a name space for a distinquished identification of the reflected type.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="reference"></param>
        /// <returns></returns>
        private IReflectedMember CreateMissingReference(Type p, string reference) {
            // Used for interfaces that cannot be resolved. The formatted interface name leads the
            // display text.
            string fieldName = formatter.FormatTypeName(p.Name, p);
            IReflectedMember member = new ReflectedMember(
                fieldName + " missing reference in \'" + reference + "\' ",
                "name", "fullname", "namespace",
                ReflectedMemberType.MissingReference, Visibility.None);
            member.IsDirty = true;
            return member;
        }

        /// <summary>
        /// Reflected-member variant of ParseField. It records the formatted field name, the raw
        /// name, the formatted type name and the field type's namespace. Unlike the field-model
        /// version, it never looks at basic types.
        /// </summary>
        public void ParseField(FieldInfo info, out IReflectedMember field) {
            string fname = formatter.FormatFieldName(info.Name, info.FieldType, true);

            // Get the type field visibility
            Visibility vis = Visibility.None;
            // Internal and protected-internal fields match none of these tests and stay
            // Visibility.None.
            if(info.IsPublic) vis = Visibility.Public;
            else if(info.IsPrivate) vis = Visibility.Private;
            else if(info.IsFamily) vis = Visibility.Protected;

            // Format the type name
            string typeName = formatter.FormatTypeName(info.FieldType.Name, info.FieldType);

            field = new ReflectedMember(fname,
                                        info.Name,
                                        typeName,
                                        info.FieldType.Namespace,
                                        ReflectedMemberType.Field,
                                        vis);
        }
        /// <summary>
        /// Same shape as the reflected-member ParseField, with the kind Property.
        /// </summary>
        public void ParseProperty(PropertyInfo info, out IReflectedMember field) {
            string fname = formatter.FormatPropertyName(info.Name, info.PropertyType, true);

            // Get the type field visibility
            Visibility vis = Visibility.None;
            // Visibility here comes from the property's type, not its accessors. A top-level
            // public type gives Public, a top-level non-public type gives Private, and a nested
            // type gives None.
            if(info.PropertyType.IsPublic) vis = Visibility.Public;
            else if(info.PropertyType.IsNotPublic) vis = Visibility.Private;
            // Format the type name
            string typeName = formatter.FormatTypeName(info.PropertyType.Name, info.PropertyType);
            field = new ReflectedMember(fname,
                                        info.Name,
                                        typeName,
                                        info.PropertyType.Namespace,
                                        ReflectedMemberType.Property,
                                        vis);
        }

        /// <summary>
        /// Produces an RTF fragment: the style header, the assembly name in bold, its Location,
        /// then every custom attribute inside square brackets. Attributes are concatenated with no
        /// separator.
        /// </summary>
        private string CreateSummary(Assembly asm) {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.CreateStyleNode());
            // In RTF, "\b" and "\b0" switch bold on and off and "\par" ends a paragraph. The
            // doubled backslashes are C# escapes for single ones.
            sb.Append("{Assembly\\b " + asm.GetName().Name + "\\b0\\par ");
            sb.Append(asm.Location + "\\par\\par ");
            sb.Append("\\b Attributes:\\b0\\par [");

            object[] attrs = asm.GetCustomAttributes(true);
            // Known assembly attributes contribute their main value; any other attribute is shown
            // as "Unknown Attribute". For example, an AssemblyTitleAttribute with title "Tool"
            // renders as System.Reflection.AssemblyTitleAttribute("Tool").
            foreach(Attribute a in attrs) {
                string att = "";
                if(a is AssemblyCompanyAttribute)
                    att = ((AssemblyCompanyAttribute)a).Company;
                else if(a is AssemblyProductAttribute)
                    att = ((AssemblyProductAttribute)a).Product;
                else if(a is CompilationRelaxationsAttribute)
                    att = ((CompilationRelaxationsAttribute)a).CompilationRelaxations.ToString();
                else if(a is AssemblyCopyrightAttribute)
                    att = ((AssemblyCopyrightAttribute)a).Copyright;
                else if(a is DebuggableAttribute)
                    att = ((DebuggableAttribute)a).DebuggingFlags.ToString();
                else if(a is AssemblyTitleAttribute)
                    att = ((AssemblyTitleAttribute)a).Title;
                else if(a is AssemblyDescriptionAttribute)
                    att = ((AssemblyDescriptionAttribute)a).Description;
                else if(a is AssemblyConfigurationAttribute)
                    att = ((AssemblyConfigurationAttribute)a).Configuration;
                else if(a is RuntimeCompatibilityAttribute)
                    att = ((RuntimeCompatibilityAttribute)a).WrapNonExceptionThrows.ToString();
                else if(a is AssemblyTrademarkAttribute)
                    att = ((AssemblyTrademarkAttribute)a).Trademark;
                else if(a is ComVisibleAttribute)
                    att = ((ComVisibleAttribute)a).Value.ToString();
                else if(a is GuidAttribute)
                    att = ((GuidAttribute)a).Value;
                else if(a is AssemblyFileVersionAttribute)
                    att = ((AssemblyFileVersionAttribute)a).Version;
                else if(a is InternalsVisibleToAttribute)
                    att = ((InternalsVisibleToAttribute)a).AssemblyName;
                else att = "Unknown Attribute";

                // Attribute.TypeId returns the attribute's own Type unless a subclass overrides
                // it, which is why the cast to Type is made here.
                sb.Append(((Type)a.TypeId).FullName + "(\"" + att + "\")");
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// Builds a C#-like modifier prefix. Because the tests are independent, a static class
        /// shows as "sealed abstract class ", an interface as "public abstract interface " and an
        /// enum as "public sealed enum ". Structs get no kind word.
        /// </summary>
        private string CreateTypePrefix(Type t) {
            StringBuilder sb = new StringBuilder();

            // Nested public types match none of these three tests, so they get no access word.
            // Top-level internal types are written as "protected ".
            if(t.IsPublic)
                sb.Append("public ");
            else if(t.IsNestedPrivate)
                sb.Append("private ");
            else if(t.IsNotPublic)
                sb.Append("protected ");
            // IsNestedFamORAssem is true only for nested protected-internal types, so top-level
            // internal types never get "internal ".
            if(t.IsNestedFamORAssem)
                sb.Append("internal ");
            if(t.IsSealed)
                sb.Append("sealed ");
            if(t.IsAbstract)
                sb.Append("abstract ");
            if(t.IsEnum)
                sb.Append("enum ");
            else if(t.IsInterface)
                sb.Append("interface ");
            else if(t.IsClass)
                sb.Append("class ");

            return sb.ToString();
        }

        /// <summary>
        /// Every summary starts with this RTF header: the document opening, a font table and a
        /// color table whose entry 1 is the dark blue used by "\cf1". The header opens a group that
        /// the summary methods append into.
        /// </summary>
        private string CreateStyleNode() {
            /* Using rich text format. Some Colors:
             * 
             * \cf0 black
             * \cf1 blue (0,0,128)
             * \cf0\b bold black
             * \cf1\b bold blue
             */
            string styleNode = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fswiss\\fprq2\\fcharset0 Microsoft Sans Serif;}{\\f1\\fswiss\\fcharset0 Arial;}}" +
            "{\\colortbl ;\\red0\\green0\\blue128;}{\\*\\generator Msftedit 5.41.15.1507;}\\viewkind4\\uc1\\pard\\f0\\fs20";

            // The header is the same string on every call; each summary appends its own group
            // after it.
            return styleNode;
        }

        /// <summary>
        /// Renders the modifier prefix, the formatted full name in bold blue, the base type after "
        /// : " when there is one, the owning assembly, then the custom attributes. The Attributes
        /// label is written only when at least one attribute exists.
        /// </summary>
        private string CreateSummary(Type t) {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.CreateStyleNode());

            // Prefix assembly information
            sb.Append(CreateTypePrefix(t));

            // Reflected type and name
            sb.Append("{");
            // FormatTypeName receives the FullName here, while other callers pass the short Name,
            // so the summary shows the qualified form.
            sb.Append("\\b\\cf1 "+formatter.FormatTypeName(t.FullName, t)+"\\cf0\\b0 ");

            // Inheritance
            if(t.BaseType != null)
            {
                // Types without a base type, such as interfaces and the root object type, get only
                // the paragraph break.
                sb.Append(" : \\b\\cf1" + formatter.FormatTypeName(t.BaseType.Name, t.BaseType) + "\\cf0\\b0\\par ");
            }
            else
            {
                sb.Append("\\par ");
            }

            // Assembly
            sb.Append("Member of \\b\\cf1 "+ t.Assembly.GetName().Name+"\\cf0\\b0\\par ");

            // Attributes
            object[] atts = t.GetCustomAttributes(true);
            // The opening "[" written here has no closing "]" later in this method.
            if (atts.Length > 0) sb.Append("\\bAttributes:\\b0 [");
            // FlagsAttribute renders as ("true"); any other attribute renders as ("Unknown
            // Attribute") after its identifier.
            foreach (Attribute a in atts) {
                string att = "";
                if (a is FlagsAttribute)
                    att = "true";
                else att = "Unknown Attribute";

                // A TypeId that is a string is written as-is. Anything else is cast to Type and
                // written by FullName, so a TypeId that is neither would throw
                // InvalidCastException.
                if (a.TypeId.GetType().FullName.Equals("System.String")) {
                    sb.Append(a.TypeId+"(\"" + att + "\")");
                    continue;
                }
                else {
                    sb.Append(((Type)a.TypeId).FullName + "(\"" + att + "\")");
                    continue;
                }
            }
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// The prefix describes the property's type, not the property itself. It is followed by the
        /// bold type and name, a "{ get; set; }" style accessor list and the declaring type.
        /// </summary>
        private string CreateSummary(PropertyInfo info) {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.CreateStyleNode());            
            sb.Append("{"+CreateTypePrefix(info.PropertyType));

            sb.Append("\\cf1\\b "+ formatter.FormatTypeName(info.PropertyType.FullName, info.PropertyType) + "\\cf0  " + formatter.FormatPropertyName(info.Name, info.PropertyType, false) + "\\b0 ");
            // The braces are escaped as "\{" and "\}" because bare braces open and close RTF
            // groups.
            sb.Append(" \\{ ");
            if (info.CanRead)
                sb.Append(" get; ");
            if (info.CanWrite)
                sb.Append("set; ");
            sb.Append(" \\}");

            sb.Append("\\par Member of \\b\\cf1 "+formatter.FormatTypeName(info.DeclaringType.FullName, info.DeclaringType)+"\\cf0\\b0\\par ");

            object[] atts = info.GetCustomAttributes(true);
            
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// Writes the field's own access modifiers, its bold type and name, and the declaring type.
        /// </summary>
        private string CreateSummary(FieldInfo info) {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.CreateStyleNode());
            sb.Append("{");
            if (info.IsPublic)
                sb.Append("public ");
            else if (info.IsPrivate)
                sb.Append("private ");
            else if (info.IsFamily)
                sb.Append("protected ");
            // Only private-protected fields (family and assembly) get "internal " here; plain
            // internal fields get no access word.
            if (info.IsFamilyAndAssembly)
                sb.Append("internal ");

            sb.Append("\\cf1\\b "+formatter.FormatTypeName(info.FieldType.FullName, info.FieldType)+ "\\cf0  " + formatter.FormatFieldName(info.Name, info.FieldType, false) + "\\b0 ");
            sb.Append("\\par ");

            sb.Append("Member of \\b\\cf1 "+formatter.FormatTypeName(info.DeclaringType.FullName, info.DeclaringType)+"\\cf0\\b0\\par ");

            object[] atts = info.GetCustomAttributes(true);
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// The modifiers are written in the order final, access, internal, static, virtual,
        /// abstract. For example, an interface method shows as "final public virtual abstract "
        /// only when IsFinal is set; otherwise it shows as "public virtual abstract ".
        /// </summary>
        private string CreateSummary(MethodInfo info) {
            StringBuilder sb = new StringBuilder();
            sb.Append(CreateStyleNode());
            sb.Append("{");
            if(info.IsFinal)
                sb.Append("final ");
            if (info.IsPublic)
                sb.Append("public ");
            else if (info.IsPrivate)
                sb.Append("private ");
            else if (info.IsFamily)
                sb.Append("protected ");
            if (info.IsFamilyAndAssembly)
                sb.Append("internal ");

            if (info.IsStatic)
                sb.Append("static ");
            if (info.IsVirtual)
                sb.Append("virtual ");
            if (info.IsAbstract)
                sb.Append("abstract ");

            sb.Append("\\cf1\\b "+ formatter.FormatTypeName(info.ReturnType.FullName, info.ReturnType) + "\\cf0  " + formatter.FormatMethodName(info.Name, info) + "\\b0\\par ");

            sb.Append("Member of \\b\\cf1 "+formatter.FormatTypeName(info.DeclaringType.FullName, info.DeclaringType)+"\\cf0\\b0\\par ");

            sb.Append("}");
            return sb.ToString();
        }
        #endregion

        #region Utilities
        public IList<string> GetReferences(Assembly assembly, bool allLevels) {
            IList<IReflectedReference> refList = new List<IReflectedReference>();
            // Unlike ParseAssembly, this converts CodeBase through Uri.LocalPath, which yields
            // backslash-separated paths for the bin-folder lookup.
            Uri codeBase = new Uri(assembly.CodeBase);
            this.AddReferences(assembly, codeBase.LocalPath, ref refList, allLevels);
            IList<string> list = new List<string>();
            foreach(IReflectedReference reflectedReference in refList) {
                if(reflectedReference.AssemblyName.CodeBase != null)
                    list.Add(new Uri(reflectedReference.AssemblyName.CodeBase).LocalPath);
                else
                    list.Add(reflectedReference.AssemblyName.Name);
            }
            return list;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="assemblyPath">the path including the assembly name and extension</param>
        /// <param name="referenceAssemblies"></param>
        /// <param name="allLevels">recurse recursively? if false, we get the referenced assemblies only for the assembly in the first parameter, if true we call again for each level of refrernces</param>
        private void AddReferences(Assembly assembly, string assemblyPath, ref IList<IReflectedReference> referencesList, bool allLevels) {
            // Resolution order for each reference: GAC first, then the referencing assembly's
            // folder, then anything Assembly.Load resolves outside the GAC. Failing all three, the
            // reference is kept, and it is marked MissingReference when it has no CodeBase. With
            // allLevels, every reference whose resolved location is non-empty and contains neither
            // "framework" nor "system." is loaded with LoadFrom and scanned in turn. An unresolved
            // reference ends with an empty location, so it is never recursed into.
            AssemblyName[] baseAssembly = assembly.GetReferencedAssemblies();
            for (int i = 0; i < baseAssembly.Length; i++) {
                AssemblyName aName = baseAssembly[i];
                string assemblyFullName = baseAssembly[i].FullName;
                string assemblyName = baseAssembly[i].Name;

                // The condition reads (not allLevels and the name contains none of "system.",
                // "mscorlib", "system,") or allLevels. For example, with allLevels false,
                // "System.Xml, Version=..." is skipped and "MyLib, Version=..." is processed; with
                // allLevels true, both are processed.
                if(!allLevels && assemblyFullName.ToLower().IndexOf("system.") == -1 && assemblyFullName.ToLower().IndexOf("mscorlib") == -1
                    && assemblyFullName.ToLower().IndexOf("system,") == -1 || allLevels) {
                    string location;
                    IReflectedReference reflectedReference;
                    
                    // Each check replaces location through its out parameter. After a bin miss,
                    // location holds the guessed path until AssemblyIsMSCore sets it again.
                    if(this.AssemblyInGac(aName, assemblyName, out location)) {
                        reflectedReference = new ReflectedReference(aName) as IReflectedReference;
                        if(aName.CodeBase == null) aName.CodeBase = location;
                        if(!referencesList.Contains(reflectedReference)) referencesList.Add(reflectedReference);
                    }
                    else if(this.AssemblyInBin(assemblyPath, assemblyFullName, assemblyName, out location)) {
                        reflectedReference = new ReflectedReference(aName) as IReflectedReference;
                        if(aName.CodeBase == null) aName.CodeBase = location;
                        if(!referencesList.Contains(reflectedReference)) referencesList.Add(reflectedReference);
                    }
                    else if(this.AssemblyIsMSCore(aName, assemblyName, out location)) {
                        reflectedReference = new ReflectedReference(aName) as IReflectedReference;
                        if(aName.CodeBase == null) aName.CodeBase = location;
                        if(!referencesList.Contains(reflectedReference)) referencesList.Add(reflectedReference);
                    }
                    else {
                        // unknown assembly, have to trust that it is correct in the referenced list,
                        // if not, a missing assembly can be indicated on the main assembly by another means
                        reflectedReference = new ReflectedReference(aName);
                        if(aName.CodeBase == null) reflectedReference.ReflectedMemberType = ReflectedMemberType.MissingReference;
                        // Duplicates are avoided with Contains, so what counts as a duplicate
                        // depends on how ReflectedReference defines equality.
                        if(!referencesList.Contains(reflectedReference)) referencesList.Add(reflectedReference);
                    }
                    // we can't recurse framework references
                    if(allLevels && location.ToLower().IndexOf("framework") == -1 && location.ToLower().IndexOf("system.") == -1)
                        if(location != string.Empty)
                            this.AddReferences(Assembly.LoadFrom(location), location, ref referencesList, allLevels);
                }
            }
        }

        /// <summary>
        /// Guesses the reference's file as "&lt;directory of assemblyPath&gt;\&lt;asmName&gt;.dll".
        /// For example, "C:\app\Main.exe" with "Lib" gives "C:\app\Lib.dll"; with no backslash in
        /// the path it gives just "Lib.dll". The two branches build the same string. Path is set
        /// even when the check fails.
        /// </summary>
        private bool AssemblyInBin(string assemblyPath, string inFullName, string asmName, out string Path) {
            bool inBinaryPath = false;
            string newPath;
            if(assemblyPath.IndexOf(".dll") > -1 || assemblyPath.IndexOf(".exe") > -1) {
                // the given assembly is in the Dir where this DLL is.
                newPath = assemblyPath.Substring(0, assemblyPath.LastIndexOf(@"\") + 1) + asmName + ".dll";
            }
            else {
                // we are given the path to the originating assemlby path which includes the assembly name and ext
                // we get the directory from that and do it again for the referenced assembly
                // assuming it is the same directory
                newPath = assemblyPath.Substring(0, assemblyPath.LastIndexOf(@"\") + 1) + asmName + ".dll";
            }

            // Only an existing file whose loaded FullName matches exactly counts, so a same-named
            // DLL of another version or key is rejected. LoadFrom loads that file into the current
            // application domain as a side effect.
            if(File.Exists(newPath)) {
                Assembly ass = Assembly.LoadFrom(newPath);
                if(ass.FullName == inFullName) {
                    inBinaryPath = true;
                }
            }
            Path = newPath;
            return inBinaryPath;
        }

        /// <summary>
        /// Loads the reference by identity and accepts it only when it came from the global
        /// assembly cache and its FullName matches exactly. Load failures of the two caught kinds
        /// give false with an empty Path; other exceptions propagate.
        /// </summary>
        private bool AssemblyInGac(AssemblyName inFullName, string asmName, out string Path) {
            bool found = false;
            Path = "";
            Assembly ass = null;
            try {
                ass = Assembly.Load(inFullName);
                if(ass != null) {
                    // The GAC check and the check in AssemblyIsMSCore are exact opposites.
                    // Together they split every assembly that Assembly.Load resolves by identity
                    // into GAC and non-GAC, and only a load failure leaves both false.
                    if(RuntimeEnvironment.FromGlobalAccessCache(ass)) {
                        // The exact FullName comparison rejects a binding that resolved to a
                        // different version than the one requested.
                        if(ass.FullName == inFullName.FullName) {
                            found = true;
                            Path = ass.CodeBase;
                        }
                    }
                }
            }
            catch(FileNotFoundException) {
            }
            catch(FileLoadException) {
            }
            return found;
        }

        /// <summary>
        /// Same load and name check as AssemblyInGac, but it accepts only assemblies that did not
        /// come from the global assembly cache, for example one resolved from the application's own
        /// probing paths.
        /// </summary>
        private bool AssemblyIsMSCore(AssemblyName inFullName, string asmName, out string Path) {
            bool found = false;
            Path = "";
            Assembly ass = null;
            try {
                ass = Assembly.Load(inFullName);
                if(ass != null) {
                    if(!RuntimeEnvironment.FromGlobalAccessCache(ass)) {
                        if(ass.FullName == inFullName.FullName) {
                            found = true;
                            Path = ass.CodeBase;
                        }
                    }
                }
            }
            catch(FileNotFoundException) {
            }
            catch(FileLoadException) {
            }
            return found;
        }
        #endregion
    }

}
