namespace Common.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Common.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AssemblyNameInvalid {
            get {
                return ResourceManager.GetString("AssemblyNameInvalid", resourceCulture);
            }
        }
        
        public static string AssemblyNameRequired {
            get {
                return ResourceManager.GetString("AssemblyNameRequired", resourceCulture);
            }
        }
        
        public static string ClassNameExistsError {
            get {
                return ResourceManager.GetString("ClassNameExistsError", resourceCulture);
            }
        }
        
        public static string ClassNameRequired {
            get {
                return ResourceManager.GetString("ClassNameRequired", resourceCulture);
            }
        }
        
        public static string DirectoryDoesNotExistError {
            get {
                return ResourceManager.GetString("DirectoryDoesNotExistError", resourceCulture);
            }
        }
        
        public static string InvalidCharactersError {
            get {
                return ResourceManager.GetString("InvalidCharactersError", resourceCulture);
            }
        }
        
        public static string InvalidClassNameError {
            get {
                return ResourceManager.GetString("InvalidClassNameError", resourceCulture);
            }
        }
        
        public static string InvalidMappingNameError {
            get {
                return ResourceManager.GetString("InvalidMappingNameError", resourceCulture);
            }
        }
        
        public static string InvalidPropertyName {
            get {
                return ResourceManager.GetString("InvalidPropertyName", resourceCulture);
            }
        }
        
        public static string LicenseDescription {
            get {
                return ResourceManager.GetString("LicenseDescription", resourceCulture);
            }
        }
        
        public static string MappingNameDescription {
            get {
                return ResourceManager.GetString("MappingNameDescription", resourceCulture);
            }
        }
        
        public static string MappingNameExistsError {
            get {
                return ResourceManager.GetString("MappingNameExistsError", resourceCulture);
            }
        }
        
        public static string MappingNameRequiredError {
            get {
                return ResourceManager.GetString("MappingNameRequiredError", resourceCulture);
            }
        }
        
        public static string MethodNameExistsError {
            get {
                return ResourceManager.GetString("MethodNameExistsError", resourceCulture);
            }
        }
        
        public static string MethodNameInvalid {
            get {
                return ResourceManager.GetString("MethodNameInvalid", resourceCulture);
            }
        }
        
        public static string MethodNameRequired {
            get {
                return ResourceManager.GetString("MethodNameRequired", resourceCulture);
            }
        }
        
        public static string MissingDbProviderAssembly {
            get {
                return ResourceManager.GetString("MissingDbProviderAssembly", resourceCulture);
            }
        }
        
        public static string NamespaceInvalid {
            get {
                return ResourceManager.GetString("NamespaceInvalid", resourceCulture);
            }
        }
        
        public static string ObjectAssemblyNameSameError {
            get {
                return ResourceManager.GetString("ObjectAssemblyNameSameError", resourceCulture);
            }
        }
        
        public static string PersistMappingDescription {
            get {
                return ResourceManager.GetString("PersistMappingDescription", resourceCulture);
            }
        }
        
        public static string PropertNameExists {
            get {
                return ResourceManager.GetString("PropertNameExists", resourceCulture);
            }
        }
        
        public static string QueryNotSavedQuestion {
            get {
                return ResourceManager.GetString("QueryNotSavedQuestion", resourceCulture);
            }
        }
        
        public static string QueryParseError {
            get {
                return ResourceManager.GetString("QueryParseError", resourceCulture);
            }
        }
        
        public static string RemoveDbProvider {
            get {
                return ResourceManager.GetString("RemoveDbProvider", resourceCulture);
            }
        }
        
        public static string ReplaceTableInQueryWarning {
            get {
                return ResourceManager.GetString("ReplaceTableInQueryWarning", resourceCulture);
            }
        }
        
        public static string RequiredFieldError {
            get {
                return ResourceManager.GetString("RequiredFieldError", resourceCulture);
            }
        }
        
        public static string SaveProjectSettingsQuestion {
            get {
                return ResourceManager.GetString("SaveProjectSettingsQuestion", resourceCulture);
            }
        }
        
        public static string SelectMappingDescription {
            get {
                return ResourceManager.GetString("SelectMappingDescription", resourceCulture);
            }
        }
        
        public static string TypeNotSelectedError {
            get {
                return ResourceManager.GetString("TypeNotSelectedError", resourceCulture);
            }
        }
    }
}
