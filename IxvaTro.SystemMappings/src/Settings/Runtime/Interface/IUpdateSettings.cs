namespace IxvaTro.SystemMappings.Settings.Runtime.Interface
{
    /// <summary>
    /// Contains Setting information to update to a class.
    /// </summary>
    public interface IUpdateSettings
    {
        /// <summary>
        /// Object being referenced with the intent of update.
        /// </summary>
        IObjectSetting ModelObjectSettings { get; set; }

        /// <summary>
        /// The name of the method housing the class being invoked.
        /// </summary>
        string InvokableMethodName { get; set; }

        /// <summary>
        /// Class fully qualified name containing the method to invoke.
        /// </summary>
        string InvokableMethodClassName { get; set; }

        /// <summary>
        /// The name of the assembly file containing the InvokableMethodClassName.
        /// </summary>
        string InvokableMethodAssemblyFile { get; set; }
    }
}
