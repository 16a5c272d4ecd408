using System;

namespace EventFramework.IxvaTro.SubjectNames
{
    /// <summary>
    /// Subscribers match on these string values, not on the constant names. Segments are separated
    /// by dots, and a final "*" segment is the wildcard form. The values are const, so they are
    /// compiled into every referencing assembly, and changing one needs those assemblies rebuilt.
    /// </summary>
    public class EventSubjectNames
    {

        // *** TREE EVENTS ***
        /// <summary>
        /// This event is fired when an item is clicked on the solution tree
        /// </summary>
        public const string SolutionTreeItemClickedSubject = "Tree.Item.Clicked";

        // *** TREE EVENTS ***
        /// <summary>
        /// This event is fired when an managed type's properties have changed
        /// </summary>
        public const string ManagedTypePropertiesChanged = "ManagedType.Properties.Changed";

        // *** STORAGE SERVICE EVENTS
        /// <summary>
        /// This event is fired when the solution has finished loading from disk
        /// </summary>
        public const string StorageServiceSolutionLoadedSubject = "StorageService.Solution.Loaded";

        /// <summary>
        /// This event is fired when the solution has been saved
        /// </summary>
        public const string StorageServiceSolutionSavedSubject = "StorageService.Solution.Saved";

        /// <summary>
        /// This event is fired when a project has been loaded
        /// </summary>
        public const string StorageServiceProjectLoadedSubject = "StorageService.Project.Loaded";

        /// <summary>
        /// This event is fired when a project has been saved
        /// </summary>
        public const string StorageServiceProjectSavedSubject = "StorageService.Project.Saved";

        /// <summary>
        /// This event is fired when a error has occured in the StorageService
        /// </summary>
        public const string StorageServiceError = "StorageService.Error";


        // ***  MAPPING EVENTS ***
        /// <summary>
        ///  This event subject is concerned with the addition of a mapping.
        /// </summary>
        public const string ProjectMappingAdded = "Project.Mapping.Added";

        /// <summary>
        ///  This event subject is concerned with the renaming of a mapping.
        /// </summary>
        public const string ProjectMappingRenamed = "Project.Mapping.Renamed";

        /// <summary>
        ///  This event subject is concerned with the deleting of a mapping.
        /// </summary>
        public const string ProjectMappingDeleted = "Project.Mapping.Deleted";

        /// <summary>
        ///  This event subject is concerned with the assignment of a source class to a mapping.
        /// </summary>
        public const string ProjectMappingSourceAssigned = "Project.Mapping.Source.Assigned";

        /// <summary>
        ///  This event subject is concerned with the assignment of a desination class to a mapping
        /// </summary>
        public const string ProjectMappingDestinationAssigned = "Project.Mapping.Destination.Assigned";

        // *** PROJECT EVENTS ***

        /// <summary>
        /// This event is fired when the user has clicked on the "Open" menu.  The actual event argument is the name of the project.
        /// </summary>
        public const string OpenProject = "Project.Open";

        /// <summary>
        /// This is a wildcard project event
        /// </summary>
        public const string ProjectEvents = "Project.*";

        /// <summary>
        /// The currently opened project has been closed.  No event arguments.
        /// </summary>
        public const string ProjectClosed = "Project.Closed";

        /// <summary>
        /// This zevent is fired when a reference is added to a project
        /// </summary>
        public const string ProjectReferenceAdded = "Project.Reference.Added";

        /// <summary>
        /// This zevent is fired when a reference is removed from a project
        /// </summary>
        public const string ProjectReferenceRemoved = "Project.Reference.Removed";

        /// <summary>
        /// This event is fired when a query has been committed to the project.  Event arguments: 
        /// "QueryName" == NAME OF THE NEW QUERY
        /// "ProjectName" == NAME OF THE PROJECT THE QUERIES ARE IN 
        /// "MappingName" == THE MAPPING THE NEW QUERY HAS BEEN ASSIGNED TO
        /// </summary>
        public const string QueryCommitted = "Project.Mapping.{0}.Query.Comitted";


        /// <summary>
        /// This event is fired when a new project is created by DefaultStorageService.  Event arguments: PROJECT OBJECT
        /// </summary>
        public const string ProjectCreated = "Project.Created";

        /// <summary>
        /// This event is fired when a project has been loaded into memory.  Event arguments: PROJECT OBJECT
        /// </summary>
        public const string ProjectLoaded = "Project.Loaded";

        /// <summary>
        /// This event is fired when a project has been modifed (does not trigger save prompt screen). Event Arguments: PROJECT OBJECT
        /// </summary>
        public const string ProjectModified = "Project.Modified";

        /// <summary>
        /// This event is fired when a previously created project has been "set" into memory  Event Arguments: PROJECT OBJECT
        /// </summary>
        public const string ProjectSet = "Project.Set";

        /// <summary>
        /// This event is fired when a project has been renamed.  Event Arguments OLD PROJECT NAME, NEW PROJECT NAME
        /// </summary>
        public const string ProjectRenamed = "Project.Renamed";

        /// <summary>
        /// This event is fired when a project type name has been changed. Event Arguments OLD PROJECT CLASS NAME, NEW PROJECT TYPE NAME
        /// </summary>
        public const string ProjectTypeNameChanged = "Project.Type.Name.Changed";

        /// <summary>
        /// This event is fired when a method in a project has been renamed
        /// </summary>
        public const string ProjectMethodRenamed = "Project.Method.Renamed";

        /// <summary>
        /// This event is fired when a project class is added.
        /// </summary>
        public const string ProjectClassAdded = "Project.Class.Added";

        /// <summary>
        /// This event is fired when a project class has been removed
        /// </summary>
        public const string ProjectClassRemoved = "Project.Class.Removed";

        /// <summary>
        /// This event is fired when a project class name has changed
        /// </summary>
        public const string ProjectClassRenamed = "Project.Class.Renamed";

        /// <summary>
        /// This event is fired when the project database connection have changed
        /// </summary>
        public const string ProjectDatabaseConnectionRenamed = "Project.DatabaseConnection.Renamed";

        /// <summary>
        /// This event is fired when the a method is added
        /// </summary>
        public const string ClassMethodAdded = "Project.Class.Method.Added";

        /// <summary>
        /// The MainForm subjects all start with the segment "MainForm", so they share that first
        /// segment with each other and with no other group.
        /// </summary>
        public const string MainFormSaveClicked = "MainForm.Save.Clicked";

        /// <summary>
        /// A document has been deleted from the disk, no event arguments
        /// </summary>
        public const string DocumentDeleted = "DocumentDeleted";

        public const string MainFormCloseClicked = "MainForm.Close.Clicked";

        public const string MainFormCloseProjectClicked = "MainForm.CloseProject.Clicked";

        public const string MainFormCheckQueryClicked = "MainForm.CheckQuery.Clicked";
        /// <summary>
        /// A value with no dot is a single segment. It can only be matched as a whole, never
        /// through a dotted wildcard pattern.
        /// </summary>
        public const string LaunchDbProviderSettingsForm = "LaunchDbProviderSettingsForm";
        public const string LaunchDbConnectionStringForm = "LaunchDbConnectionStringForm";

        /// <summary>
        /// Connects to a database.
        /// </summary>
        public const string ConnectoDatabase = "ConnectoDatabase";

        /// <summary>
        /// This is a single-segment subject, unlike the MainForm.Launch subjects further down.
        /// </summary>
        public const string LaunchStartPage = "LaunchStartPage";

        public const string MainFormSaveAsClicked = "MainForm.SaveAs.Clicked";

        public const string MainFormShowQueryResultsWindowClicked = "MainForm.ShowQueryResultsWindow.Clicked";

        /// <summary>
        /// The value starts with "MainForm." even though the constant name does not, so it sits in
        /// the MainForm group.
        /// </summary>
        public const string LaunchConnectionFormSubject = "MainForm.LaunchConnectionForm";

        public const string RunTesterClicked = "MainForm.RunTester.Clicked";

        public const string LaunchCodeFileEditor = "MainForm.LaunchCodeFileEditor";

        public const string LaunchQueryEditorSubject = "MainForm.LaunchQueryEditor";

        public const string LaunchMappingEditor = "MainForm.LaunchMappingEditor";

        public const string LaunchProjectOpenSubject = "MainForm.LaunchProjectOpen";

        public const string LaunchNewProjectWizard = "MainForm.LaunchNewProjectWizard";

        public const string ApplicationExitSubject = "MainForm.ApplicationExit";

        public const string ExecuteQueryClicked = "MainForm.ExecuteQuery.Clicked";

        public const string CancelQueryClicked = "MainForm.CancelQuery.Clicked";

        public const string ViewMenuDatabaseExplorerClicked = "MainForm.ViewMenu.DatabaseExplorer.Clicked";

        public const string ViewMenuMappingExplorerClicked = "MainForm.ViewMenu.MappingExplorer.Clicked";

        public const string ViewMenuPropertiesWindowClicked = "MainForm.ViewMenu.PropertiesWindow.Clicked";

        public const string ViewMenuEventsWindowClicked = "MainForm.ViewMenu.EventsWindow.Clicked";

        public const string ViewMenuTypesExplorerWindowClicked = "MainForm.ViewMenu.TypesExplorer.Clicked";

        /// <summary>
        /// This is a different subject from ExecuteQueryClicked ("MainForm.ExecuteQuery.Clicked").
        /// A handler for one never receives the other.
        /// </summary>
        public const string ExecuteQuery = "ExecuteQuery";

        public const string QueryEditorFocused = "MainForm.QueryEditor.Focused";

        public const string QueryEditorLeave = "MainForm.QueryEditor.Leave";

        /// <summary>
        /// These command-style subjects are single segments with no dots.
        /// </summary>
        public const string CreateNewMapping = "CreateNewMapping";

        public const string DeleteMapping = "DeleteMapping";
        public const string CreateNewProject = "CreateNewProject";
        public const string NewProjectCreated = "NewProjectCreated";
        /// <summary>
        /// BuildSolution, BuildProject, BuildProjects and BuildDatabaseProject are four separate
        /// subjects. Publishing one does not reach subscribers of another.
        /// </summary>
        public const string BuildSolution = "BuildSolution";
        public const string RenameSolution = "RenameSolution";
        public const string AddExistingProject = "AddExistingProject";

        public const string BuildProject = "BuildProject";

        public const string BuildProjects = "BuildProjects";
        public const string CreateDatabaseProject = "CreateDatabaseProject";

        public const string AddExistingDatabaseProject = "AddExistingDatabaseProject";

        public const string BuildDatabaseProject = "BuildDatabaseProject";

        /// <summary>
        /// This event is fired when a database connection has been connected and is successfully
        /// able to execute a query.
        /// </summary>
        public const string DatabaseConnectedSubject = "Database.Connected";

        /// <summary>
        /// This event is fired when a database connection has been closed
        /// </summary>
        public const string DatabaseClosed = "Database.Closed";

        /// <summary>
        /// This event is fired when an new database connection has been created.
        /// </summary>
        public const string DatabaseConnectionCreatedSubject = "DatabaseConnectionCreated";
        /// <summary>
        /// The TypeSelector group shares the first segment "TypeSelector", and so does
        /// SelectedTypeChanged below.
        /// </summary>
        public const string TypeSelectorFilterChanged = "TypeSelector.Filter.Changed";
        public const string TypeSelectorAssemblySelected = "TypeSelector.AssemblySelected";
        public const string TypeSelectorSearchAssembly = "TypeSelector.SearchAssembly";
        /// <summary>
        /// Ascending and descending sort are separate subjects, not one subject with a direction
        /// argument.
        /// </summary>
        public const string TypeSelectorSortAscending = "TypeSelector.Sort.Ascending";
        public const string TypeSelectorSortDescending = "TypeSelector.Sort.Descending";
        public const string TypeSelectorTypeSelected = "TypeSelector.TypeSelected";

        /// <summary>
        /// These values share the first segment "CrossDomain".
        /// </summary>
        public const string CrossDomainInvocationException = "CrossDomain.InvocationException";

        /// <summary>
        /// The value's segment order is "Execution.Method", which is not the order of the words in
        /// the constant name.
        /// </summary>
        public const string CrossDomainMethodExecuted = "CrossDomain.Execution.Method";
        public const string CrossDomainMessages = "CrossDomain.Messages";

        /// <summary>
        /// The validation failed for some reason.  Event arguments: 
        ///  ERROR DESCRIPTION
        /// </summary>
        public const string ValidationFailure = "Validation.Faulure";

        public const string OPENXSDVIEWER = "OPENXSDVIEWER";

        /// <summary>
        /// The published value is "LINESELECTED", not the constant name. Subscribers must use the
        /// constant or this exact value.
        /// </summary>
        public const string EDITCONTROLLINESELECTED = "LINESELECTED";

        public const string SELECTEDSCHEMATOPELEMENT = "SELECTEDSCHEMATOPELEMENT";

        /// <summary>
        /// This has two segments, distinct from the single-segment Error subject.
        /// </summary>
        public const string SerializationError = "Serialization.Error";

        /// <summary>
        /// This event is fired when the test bed fires the executed method handler (Only used in Event Injection Strategy) EVENTSINJECTION
        /// </summary>
        public const string MappingMethodExecuted = "TestBed.MappingMethod.Executed";

        /// <summary>
        /// This event is fired when the test bed has been initialized EVENTSINJECTION
        /// </summary>
        public const string TestBedInitialized = "TestBed.Initialized";

        /// <summary>
        /// Adding an FieldMapping
        /// </summary>
        public const string FieldMappingAddedSubjectTemplate = "Project.Mapping.{0}.FieldMapping.Added";
        /// <summary>
        /// This is a template and must go through string.Format before publishing. For example,
        /// string.Format(FieldMappingRemovedSubjectTemplate, "Orders") gives
        /// "Project.Mapping.Orders.FieldMapping.Removed".
        /// </summary>
        public const string FieldMappingRemovedSubjectTemplate = "Project.Mapping.{0}.FieldMapping.Removed";


        /// <summary>
        /// The last segment is "*", which Subject.IsWildCard reports as a wildcard. Its leading
        /// segments are the same as those of the mapping subjects above.
        /// </summary>
        public const string ProjectMappingAll = "Project.Mapping.*";
        /// <summary>
        /// Event that is raised when an itemis dropped
        /// </summary>
        public const string ItemDropped = "ItemDropped";

        /// <summary>
        /// The code generator subjects share the first segment "CodeGenerator".
        /// </summary>
        public const string GenerateCode = "CodeGenerator.GenerateCode";
        public const string CompileCode = "CodeGenerator.CompileCode";
        public const string NotCompileCode = "CodeGenerator.NotCompileCode";
        public const string GenerateCodeCompleted = "CodeGenerator.GenerateCodeCompleted";
        /// <summary>
        /// Info and Error are bare single-segment subjects, so any event published with exactly
        /// this text matches, whoever sends it.
        /// </summary>
        public const string Info = "Info";
        public const string Error = "Error";
        public const string ShowCompileError = "ShowCompileError";

        /// <summary>
        /// A subject to fire to notify any subscribers that a file as changed
        /// </summary>
        public const string FileChanged = "FileChanged.{0}";


        /// <summary>
        /// The DbProvider subjects share the first segment "DbProvider". The values use "Add" and
        /// "Remove" where the constant names say Imported and Removed.
        /// </summary>
        public const string MissingDbProviderAssembly = "DbProvider.Missing.Assembly";
        public const string DbProviderImported = "DbProvider.Add";
        public const string DbProviderRemoved = "DbProvider.Remove";
        public const string DbProviderModified = "DbProvider.Modified";
        public const string MetadataObjectDoubleClicked = "DbExplorerControl.MetadataObjectDoubleClicked";

        /// <summary>
        /// The Launch subjects from here on are single segments and do not share the "MainForm."
        /// prefix of the launch subjects above.
        /// </summary>
        public const string LaunchTypeSelector = "LaunchTypeSelector";

        
        public const string LaunchEditProjectWizard = "LaunchEditProjectWizard";

        
        public const string LaunchProjectInVisualStudio = "LaunchProjectInVisualStudio";

        /// <summary>
        /// Eevnt subject when a column is resized
        /// </summary>
        public const string SystemTreeListViewColumnResized = "SystemTreeListView.Column.Resized";

        /// <summary>
        /// QuerySaved is an instance when the query has been saved to the transaction store assigned to
        /// the language manager.
        /// </summary>
        public const string QuerySaved = "Query.Saved";

        /// <summary>
        /// This event has been raised when the query has been opened by the language manager.
        /// </summary>
        public const string QueryOpened = "Query.Opened";


        /// <summary>
        /// This shares the "TypeSelector" first segment with the TypeSelector group above.
        /// </summary>
        public const string SelectedTypeChanged = "TypeSelector.Type.Changed";
        public const string ViewModelTypeChanged = "ViewModel.Type.Changed";
        /// <summary>
        /// The first segment is "Project", the same first segment as the ProjectEvents wildcard.
        /// </summary>
        public const string TypeReassigned = "Project.ManagedType.Reassigned";

        /// <summary>
        /// This is a single-segment subject.
        /// </summary>
        public const string LaunchComplexTypePanel = "LaunchComplexTypePanel";

        /// <summary>
        /// Event fired by bootstrapper to open a project file
        /// </summary>
        public const string OpenProjectFile = "OpenProjectFile";

        /// <summary>
        /// The application has started event
        /// </summary>
        public const string ApplicationStarted = "ApplicationStarted";

        /// <summary>
        /// The single-segment subjects here have no common prefix. Each must be matched by its full
        /// value.
        /// </summary>
        public const string CompilationCompletedEvent = "CompilationCompletedEvent";

        public const string ClearQueryResults = "ClearQueryResults";

        public const string ActivateQueryResults = "ActivateQueryResults";

        public const string LanguageChanged = "LanguageChanged";

        public const string ExistingTypeSelectorClickEvent = "ExistingTypeSelectorClickEvent";

        /// <summary>
        /// The value is the constant name itself, with no dots. It is distinct from
        /// SolutionTreeItemClickedSubject ("Tree.Item.Clicked").
        /// </summary>
        public const string TypesTreeItemClickedSubject = "TypesTreeItemClickedSubject";

        /// <summary>
        /// The published value is "ADSVISORYEVENT". Subscribers must use the constant so they match
        /// this exact text.
        /// </summary>
        public const string ADVISORYEVENT = "ADSVISORYEVENT";

        /// <summary>
        /// A ADVISORY eventis raised when an advisory transaction is invoked
        /// </summary>
        public const string ADVISORY = "ADSVISORY.*";
        /// <summary>
        /// This ends in the "*" wildcard segment. The ADVISORY_ARG constants after it have no
        /// wildcard and are fixed three-segment names.
        /// </summary>
        public const string ADVISORY_SUBSCRIBE_ARGS = "ADVISORY.SUBSCRIBE.ARGS.*";
        public const string ADVISORY_ARG_CLASSNAME = "ADVISORY.ARG.CLASSNAME";
        public const string ADVISORY_ARG_METHODNAME = "ADVISORY.ARG.METHODNAME";
        public const string ADVISORY_ARG_FILENAME = "ADVISORY.ARG.FILENAME";
        /// <summary>
        /// The value ends in "FILELINENUMBER". Readers and writers of this name must both go
        /// through the constant.
        /// </summary>
        public const string ADVISORY_ARG_FINELINENUMBER = "ADVISORY.ARG.FILELINENUMBER";

        /// <summary>
        /// The value is "ADVISORY.UNSUSCRIBE". Match it through the constant, not a retyped
        /// literal.
        /// </summary>
        public const string ADVISORY_UNSUBSCRIBE = "ADVISORY.UNSUSCRIBE";

        /// <summary>
        /// This is a two-segment subject, different from ADVISORY_PUBLISH, which uses an underscore
        /// and so forms a single segment.
        /// </summary>
        public const string ADVISORY_SUBSCRIBE = "ADVISORY.SUBSCRIBE";

        /// <summary>
        /// The event when an advisory transaction should be raised
        /// </summary>
        public const string ADVISORY_PUBLISH = "ADVISORY_PUBLISH";
    }
}
