/*
 * Maps service names to service types and creates instances on request. The static constructor
 * registers the default eight services before the class is first used. GetService returns a cached
 * instance if one exists; otherwise it creates a new one with Activator and caches it only when
 * the instance reports IsSingleton. Non-singleton services therefore come back as a fresh object
 * on every call. Any failure inside the lookup is rethrown as a BusinessServiceException that
 * carries only the original message.
 */
using System;
using System.Collections.Generic;
using Services.ManagedTypeService;

using Services.Exceptions;
using Services.Interfaces;
using Services.SolutionServices;
using Services.DatabaseServices;
using BusinessServices.CrossDomainService;
using BusinessServices.StorageService;
using Services.TypeSelectorServices;

namespace Services
{
    /// <summary>
    /// This class holds all the registrations for the available 
    /// business services
    /// </summary>
    internal static class BusinessServicesDictionary
    {
        /// <summary>
        /// Maps each registered name to its service type; names are unique because
        /// RegisterBusinessApplicationService rejects duplicates.
        /// </summary>
        private static IDictionary<string, Type> servicesDictionary = new Dictionary<string, Type>();
        /// <summary>
        /// Holds only the instances whose IsSingleton was true when they were created.
        /// </summary>
        private static IDictionary<string, IBusinessApplicationService> servicesInstanceDictionary = new Dictionary<string, IBusinessApplicationService>();

        public delegate void BusinessDictionaryInitializer(object[] args);

        static BusinessServicesDictionary()
        {
            // Runs once, before the first use of the class.
            DefaultDictionaryInitializer(null);
        }

        /// <summary>
        /// A null initializer reruns the default registrations. Because the static constructor has
        /// already added those names, the first duplicate makes RegisterBusinessApplicationService
        /// throw.
        /// </summary>
        public static void InitializeBusinessServicesDictionary(BusinessDictionaryInitializer anInitializer, object[] args)
        {
            if (anInitializer != null)
                anInitializer(args);
            else
                DefaultDictionaryInitializer(args);
        }

        private static void DefaultDictionaryInitializer(object[] args)
        {
            RegisterBusinessApplicationService(typeof(SolutionService), "SolutionService");
            RegisterBusinessApplicationService(typeof(DatabaseConnectionService), "DatabaseConnectionService");
            RegisterBusinessApplicationService(typeof(StorageService), "StorageService");
            RegisterBusinessApplicationService(typeof(TypeSelectorServices.TypeSelectorServices), "TypeSelectorService");
            RegisterBusinessApplicationService(typeof(BusinessServices.CrossDomainService.CrossDomainService), "CrossDomainService");
            RegisterBusinessApplicationService(typeof(MappingProjectManager), "MappingProjectManager");
            RegisterBusinessApplicationService(typeof(AppConfigService), "AppConfigService");
            RegisterBusinessApplicationService(typeof(ManagedTypeService.ManagedTypeService), "ManagedTypeService");

        }

        /// <summary>
        /// Rejects null arguments and names that are already registered. It does not check the
        /// type, so a type that is not an IBusinessApplicationService only fails later, inside
        /// GetService.
        /// </summary>
        public static void RegisterBusinessApplicationService(Type theBusinessAppService, string aServiceName)
        {
            if (theBusinessAppService == null)
                throw new ArgumentNullException("theBusinessService");
            if (aServiceName == null)
                throw new ArgumentNullException("aServiceName");
            if (servicesDictionary.ContainsKey(aServiceName))
                throw new BusinessServiceException("Business Service already exists with this name");
            servicesDictionary.Add(aServiceName, theBusinessAppService);
        }        
        
        /// <summary>
        /// This cast sits outside the try, so a service of the wrong type throws
        /// InvalidCastException rather than BusinessServiceException.
        /// </summary>
        public static T GetService<T>(string aServiceName) where T:IBusinessApplicationService
        {
            IBusinessApplicationService businessService = GetService(aServiceName);
            return (T)businessService;
        }

        public static IBusinessApplicationService GetService(string aServiceName)
        {
            if (aServiceName == null)
                throw new ArgumentNullException("aServiceName");

            // The try also catches the "does not exist" exception thrown below and rewraps it with
            // the same message; the original exception type and stack are not carried over.
            try
            {
                if (servicesDictionary.ContainsKey(aServiceName))
                {
                    Type theService = servicesDictionary[aServiceName];
                    if (servicesInstanceDictionary.ContainsKey(aServiceName))
                    {
                        return servicesInstanceDictionary[aServiceName];
                    }
                    else
                    {
                        // Activator needs a public parameterless constructor. If the type does not
                        // implement the interface, the cast gives null and reading IsSingleton
                        // throws, which the catch then rewraps.
                        IBusinessApplicationService businessService = Activator.CreateInstance(theService) as IBusinessApplicationService;
                        if (businessService.IsSingleton)
                        {
                            servicesInstanceDictionary.Add(aServiceName, businessService);
                        }
                        return businessService;
                    }
                }
                else
                    throw new BusinessServiceException("Business Service does not exist with this name");

            }
            catch(Exception ex)
            {
                throw new BusinessServiceException(ex.Message);
            }
        }
    }
}
