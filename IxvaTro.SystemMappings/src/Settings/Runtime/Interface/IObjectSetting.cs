using Common.Interfaces;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;

namespace IxvaTro.SystemMappings.Settings.Runtime.Interface
{
    /// <summary>
    /// Settings that describe the nature of the external object being referenced.
    /// </summary>
    public interface IObjectSetting
    {
        /// <summary>
        /// Runtime indicator.
        /// </summary>
        IDotNetRuntime ObjectRuntime { get; set; }

        /// <summary>
        /// Absolute path of the containing assembly file.
        /// </summary>
        string AssemblyFile { get; set; }
       
        /// <summary>
        /// A collection of values attached to this object.
        /// </summary>
        IValueNamePairCollection<IValueNamePair> ObjectValues { get; set; }
    }
}
