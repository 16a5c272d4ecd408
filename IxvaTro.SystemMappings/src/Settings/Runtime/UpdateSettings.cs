using System;
using IxvaTro.SystemMappings.Settings.Runtime.Interface;


namespace IxvaTro.SystemMappings.Settings.Runtime
{
    /// <summary>
    /// This class implements the <seealso cref="IUpdateSettings"/> interface and
    /// is the main data holder for all the settings
    /// </summary>
    [ Serializable ]
    public class UpdateSettings : IUpdateSettings
    {
        /// <summary>
        /// The ModelObject setttings
        /// </summary>
        private IObjectSetting modelSettings = null;

        /// <summary>
        /// The name of the invokable method
        /// </summary>
        private string methodName = null;

        /// <summary>
        /// The class name containing the invokable method
        /// </summary>
        private string className = null;

        /// <summary>
        /// The assembly file name of the class containing the 
        /// invokable method
        /// </summary>
        private string assemblyFileName = null;

        /// <summary>
        /// Gets and sets the <seealso cref="IObjectSetting"/> that was modified
        /// </summary>
        public IObjectSetting ModelObjectSettings
        {
            get
            {
                // Defaults to null until assigned, so readers must expect null when no model
                // object has been set.
                return modelSettings;
            }
            set
            {
                modelSettings = value;
            }
        }
        
        /// <summary>
        /// Gets and sets the method name
        /// </summary>
        public string InvokableMethodName
        {
            get
            {
                // Holds only the method name. Resolving it against the class and assembly file is
                // left to whoever reads these settings, and nothing here checks that they are
                // consistent.
                return methodName;
            }
            set
            {
                methodName = value;
            }
        }

        /// <summary>
        /// Gets and sets the class name
        /// </summary>
        public string InvokableMethodClassName
        {
            get
            {
                // Null by default; no format is enforced on the class name.
                return className;
            }
            set
            {
                className = value;
            }
        }

        /// <summary>
        /// Gets and sets the name of the assembly file
        /// </summary>
        public string InvokableMethodAssemblyFile
        {
            get
            {
                // Stores a file name string and does not check that the file exists or can be
                // loaded.
                return assemblyFileName;
            }
            set
            {
                assemblyFileName = value;
            }
        }
    }//class UpdateSettings
}//namespace
