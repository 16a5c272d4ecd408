/*
 * Serializable holder for a runtime type description, a collection of name/value pairs and an
 * assembly file path; each starts null, and the setters accept any value without checks.
 */
using System;

using IxvaTro.SystemMappings.Settings.Runtime.Interface;

using EventFramework.IxvaTro.InProcessEvents.Interfaces;

using Common.Interfaces;

namespace IxvaTro.SystemMappings.Settings.Runtime
{
    /// <summary>
    /// Binary serialization succeeds only if the objects assigned to the interface-typed members
    /// are themselves serializable.
    /// </summary>
    [Serializable]
    public class ObjectSetting : IObjectSetting
    {
        #region IObjectSetting Members
        private IDotNetRuntime objectRuntime = null;
        public IDotNetRuntime ObjectRuntime
        {
            get
            {
                return objectRuntime;
            }
            set
            {
                objectRuntime = value;
            }
        }


        private IValueNamePairCollection<IValueNamePair> objectValues = null;
        public IValueNamePairCollection<IValueNamePair> ObjectValues
        {
            get
            {
                return objectValues;
            }
            set
            {
                objectValues = value;
            }
        }
        private string assemblyFile = null;
        public string AssemblyFile
        {
            get
            {
                return assemblyFile;
            }
            set
            {
                assemblyFile = value;
            }
        }

        #endregion
    }
}
