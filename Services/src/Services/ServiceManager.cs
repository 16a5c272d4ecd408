using Services.Interfaces;

namespace Services
{
    /// <summary>
    /// A factory class used to retrieve System Services.  System Services are application services such
    /// as Logging or Caching, etc.
    /// </summary>
    public static class ServiceManager
    {
        public static IBusinessApplicationService GetService(string aServiceName)
        {
            IBusinessApplicationService result = BusinessServicesDictionary.GetService(aServiceName);
            return result;
        }
        /// <summary>
        /// Lookup is by name alone; the generic overload returns the result as T, so callers pair
        /// each name with one class, e.g. "MappingProjectManager".
        /// </summary>
        public static T GetService<T>(string aServiceName)
            where T : IBusinessApplicationService
        {
            T result = BusinessServicesDictionary.GetService<T>(aServiceName);
            return result;
        }
    }
}
