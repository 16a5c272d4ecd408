/*
 * Gathers the string names of application services as constants; for example AppConfigService is
 * the text used to fetch the config service from ServiceManager.
 */
namespace Services
{
    public class ServiceNames
    {
        public ServiceNames()
        {
        }

        public const string SOLUTIONSERVICE = "SolutionService";

        public const string DATABASEPROVIDERSSERVICE = "DatabaseProviderService";

        public const string DATABASECONNECTIONSERVICE = "DatabaseConnectionService";

        public const string STORAGESERVICE = "StorageService";

        public const string TYPESELECTORSERVICE = "TypeSelectorService";

        public const string CROSSDOMAINSERVICE = "CrossDomainService";

        /// <summary>
        /// This value is the upper-case constant name itself, so callers should use the constant
        /// rather than retyping the name.
        /// </summary>
        public const string XSDSERVICE = "XSDSERVICE";

        public const string MappingProjectManager = "MappingProjectManager";

        public const string EntityMappingService = "EntityMappingService";

        public const string APPCONFIGSERVICE = "AppConfigService";

        public const string MANAGEDTYPESERVICE = "ManagedTypeService";
    }
}
