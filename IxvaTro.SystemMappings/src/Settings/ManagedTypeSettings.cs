/*
 * Holds the settings for generated managed types: the output library settings and the namespace
 * the types go in, each kept as a plain read-write property.
 */
using System;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.SystemMappings.Settings
{
    public class ManagedTypeSettings : Settings, IManagedTypeSettings
    {
        private IDllSettings typesLib;
        private string namespaceVal;

        /// <summary>
        /// The output DLL
        /// </summary>
        public IDllSettings TypesLibrary
        {
            get { return typesLib; }
            set { typesLib = value; }
        }

        /// <summary>
        /// Compares only TypesLibrary, so settings with different Namespace values still count as
        /// equal, while two settings whose libraries are both null are unequal.
        /// </summary>
        public bool Equals(IManagedTypeSettings other)
        {
            if (TypesLibrary != null && other.TypesLibrary != null)
            {
                if (TypesLibrary.Equals(other.TypesLibrary)) return true;
            }
            return false;
        }

        /// <summary>
        /// The namespace for the managed types created
        /// </summary>
        public string Namespace
        {
            get { return namespaceVal; }
            set { namespaceVal = value; }
        }
    }
}
