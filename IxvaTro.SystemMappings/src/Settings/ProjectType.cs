namespace IxvaTro.SystemMappings.Settings
{
    /// <summary>
    /// Types of projects.
    /// </summary>
    public enum ProjectType
    {
        /// <summary>
        /// No selection
        /// </summary>
        None = 0,
        /// <summary>
        /// A database project based on DB actions.
        /// </summary>
        DatabaseProject,
        /// <summary>
        /// An XML Project
        /// </summary>
        XMLProject,
        /// <summary>
        /// An application project
        /// </summary>
        App
    }

}
