using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.SystemMappings.Settings.Runtime.Interface
{
    /// <summary>
    /// Settings object used to direct the execution of a method.
    /// </summary>
    public interface IReadSettings
    {
        /// <summary>
        /// Absolute to the dll containing the type being naviated to to retrieve the object being read from.
        /// </summary>
        string AssemblyFile { get; set; }

        /// <summary>
        /// The fully qualified path of the class being invoked.
        /// </summary>
        string ClassFullName { get; set; }

        /// <summary>
        /// The name of the method containing the Invokable attribute to used for retrieving the sourceObject being mapped from.
        /// </summary>
        string MethodName { get; set; }

        /// <summary>
        /// A set of IPropertyFields leading to the sourceObject to retrieve.
        /// </summary>
        IPathedField<Common.Interfaces.IPathSegment, DotPathDelimeter>[] PathFields { get; set; }
      
        /// <summary>
        /// any parameters needed to execute for the method.
        /// </summary>
        ISettingsCollection<IParameterSettings> ParameterFields { get; set; }
    }
}
