/*
 * Gathers the user-facing message text in one place. It holds one compile-time constant for a
 * database connection failure and a set of static read-only properties. Each property forwards to
 * a string in the project's Properties.Resources. Several properties expose a resource under a
 * different name, so the property name is not always the resource key, and each backing resource
 * entry must exist for its getter to compile.
 */
namespace Common
{
    public class StringMessages
    {
        /// <summary>
        /// Because this is a const, its text is copied into the compiled code of every assembly
        /// that reads it. A changed message only reaches those callers after they are rebuilt.
        /// Unlike the properties below, it is a literal and is not looked up through the resources.
        /// </summary>
        public const string FAILEDTOCONNECTODATABASE = "Failed to connect to the database. Please check the connection string.";

        /// <summary>
        /// Each getter below reads the resource on every call rather than caching it, so callers
        /// get whatever the resource lookup returns at that moment.
        /// </summary>
        public static string LicenseDescription
        {
            get { return Properties.Resources.LicenseDescription; }
        }

        public static string QueryParseError
        {
            get { return Properties.Resources.QueryParseError; }
        }

        public static string MappingNameRequiredError
        {
            get { return Properties.Resources.MappingNameRequiredError; }
        }

        public static string MappingNameExistsError
        {
            get { return Properties.Resources.MappingNameExistsError; }
        }

        public static string MethodNameExistsError
        {
            get { return Properties.Resources.MethodNameExistsError; }
        }

        /// <summary>
        /// The resource key here is RequiredFieldError, not FieldRequiredError.
        /// </summary>
        public static string FieldRequiredError
        {
            get { return Properties.Resources.RequiredFieldError; }
        }

        public static string ObjectAssemblyNameSameError
        {
            get { return Properties.Resources.ObjectAssemblyNameSameError; }
        }

        public static string TypeNotSelectedError
        {
            get { return Properties.Resources.TypeNotSelectedError; }
        }

        public static string DirectoryDoesNotExistError
        {
            get { return Properties.Resources.DirectoryDoesNotExistError; }
        }

        public static string InvalidMappingNameError
        {
            get { return Properties.Resources.InvalidMappingNameError; }
        }

        public static string InvalidCharactersError
        {
            get { return Properties.Resources.InvalidCharactersError; }
        }

        public static string MappingNameDescription
        {
            get { return Properties.Resources.MappingNameDescription; }
        }

        public static string PersistMappingDescription
        {
            get { return Properties.Resources.PersistMappingDescription; }
        }

        public static string SelectMappingDescription
        {
            get { return Properties.Resources.SelectMappingDescription; }
        }

        /// <summary>
        /// Backed by the resource named RemoveDbProvider; the Message suffix appears only on this
        /// property name.
        /// </summary>
        public static string RemoveDbProviderMessage
        {
            get { return Properties.Resources.RemoveDbProvider; }
        }

        public static string MissingDbProviderAssembly
        {
            get { return Properties.Resources.MissingDbProviderAssembly; }
        }

        public static string ReplaceTableInQueryWarning
        {
            get { return Properties.Resources.ReplaceTableInQueryWarning; }
        }

        public static string QueryNotSavedQuestion
        {
            get { return Properties.Resources.QueryNotSavedQuestion; }
        }

        public static string ClassNameRequired
        {
            get { return Properties.Resources.ClassNameRequired; }
        }

        public static string InvalidClassNameError
        {
            get { return Properties.Resources.InvalidClassNameError; }
        }

        public static string ClassNameExistsError
        {
            get { return Properties.Resources.ClassNameExistsError; }
        }

        /// <summary>
        /// Backed by the resource named PropertNameExists, spelled as it stands in the resources.
        /// </summary>
        public static string PropertyNameAlreadyExists
        {
            get { return Properties.Resources.PropertNameExists; }
        }

        public static string InvalidPropertyName
        {
            get { return Properties.Resources.InvalidPropertyName; }
        }

        public static string SaveProjectSettingsQuestion
        {
            get { return Properties.Resources.SaveProjectSettingsQuestion; }
        }
    }
}
