using System;
using System.IO;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Exceptions;

using log4net;

namespace IxvaTro.SystemMappings.Settings
{
    /// <summary>
    /// Implements the ISolutionSetting interface and holds information
    /// about a in memory Solution
    /// </summary>
    [ Serializable ]
    public class SolutionSettings : Settings, ISolutionSettings
    {
        //-----------------------------------------------------------------------
        #region Member Variables
        //-----------------------------------------------------------------------
        
        /// <summary>
        /// File object representing the solution file on the user drive
        /// </summary>
        private FileInfo solutionPath;

        /// <summary>
        /// The list of <seealso cref="Projects"/> in the <seealso cref="SolutionSettings"/>
        /// </summary>
        private ISettingsCollection< IProjectSettings > projects =
            new SettingsCollection< IProjectSettings >();

        #endregion

        //-----------------------------------------------------------------------
        #region Constructors, Destructors
        //-----------------------------------------------------------------------
        
        /// <summary>
        /// Constructor
        /// </summary>
        public SolutionSettings() : base()
        {}
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aName"></param>
        /// <param name="aComment"></param>
        /// <param name="aSolutionPath"></param>
        public SolutionSettings( string aName, string aComment,
            FileInfo aSolutionPath ) : base( aName, aComment )
        {
            // Stores the path as given with no null check, so a null path is accepted here and
            // SolutionPath then returns null.
            SolutionPath = aSolutionPath;
        }
        
        #endregion

        //-----------------------------------------------------------------------
        #region Implementation of ISolutionSetting
        //-----------------------------------------------------------------------
        
        /// <summary>
        /// Add the aProjectSetting to the <seealso cref="SolutionSettings"/> project collection
        /// </summary>
        /// <param name="aProjectSetting">The project setting to add;
        /// expects a non-null valid object</param>
        /// <exception cref="ArgumentNullException">If the given argument is null</exception>
        public void AddProjectToSolution( IProjectSettings
            aProjectSetting )
        {
            // Rejects null before touching the collection; any rule about duplicate names is left
            // to AddSetting on the collection.
            if( aProjectSetting == null )
                throw new ArgumentNullException();
                
            // Goes through the Projects property rather than the field, so both read the same
            // collection instance.
            Projects.AddSetting( aProjectSetting );
        }

        /// <summary>
        /// Removes the aProjectSetting from the <seealso cref=" SolutionSettings"/>
        /// project collection
        /// </summary>
        /// <param name="aProjectSetting">Project setting to Remvoe; expects a non-null
        /// valid project setting object</param>
        /// <exception cref="ArgumentNullException">If the given project setting in null</exception>
        public void RemoveProjectFromSolution( IProjectSettings
            aProjectSetting )
        {
            // Null is rejected before the lookup, because Name is read on the argument next and
            // would otherwise fail there.
            if( aProjectSetting == null )
                throw new ArgumentNullException();
                
            //find
            IProjectSettings foundSetting = 
                Projects.FindSettingByName( aProjectSetting.Name );
                
            // Removal matches by Name, not by reference: the stored instance with the same name is
            // removed even if a different object was passed in. When no project has that name,
            // nothing happens and no exception is thrown.
            if( foundSetting != null )
                Projects.RemoveSetting( foundSetting );
        }
        /// <summary>
        /// Searches for a <seealso cref="Project"/> setting in the
        /// <seealso cref="SolutionSettings.Projects"/> collection
        /// </summary>
        /// <param name="aProjectName">Name of the project to search;
        /// expects a valid non-empty non-null string</param>
        /// <exception cref="ArgumentException">Thrown when a null 
        /// or an empty string is passed in for the ProjectName</exception>
        /// <returns>The Found <seealso cref="IProjectSettings"/> if found.
        /// Or null</returns>
        public IProjectSettings FindProjectInSolution( string aProjectName )
        {
            // Null and empty names both raise ArgumentException without a parameter name or
            // message. A name made only of whitespace passes and is looked up.
            if( string.IsNullOrEmpty( aProjectName ) )
                throw new ArgumentException();

            // Returns null when no project has this name, so callers must check the result.
            return Projects.FindSettingByName( aProjectName );
        }
        
        /// <summary>
        /// Gets a copy of the Projects in this solution
        /// </summary>
        public ISettingsCollection< IProjectSettings > Projects 
        {
            // Returns the live collection held in the field, not a copy, so changes made through
            // it alter this solution.
            get
            { return projects; }
        }

        /// <summary>
        /// Gets and sets the solution file path on the user machine
        /// </summary>
        public FileInfo SolutionPath
        {
            get
            { return solutionPath; }

            // No validation or existence check; the FileInfo is kept exactly as assigned, null
            // included.
            set
            { solutionPath = value; }
        }

        #endregion

    }//class SolutionSettings
}//namespace SolutionSettings
