/*
 * Turns solution and project settings into trees of view-model nodes for display.
 * BuildSolutionChildren is reached from BuildSolutionFromFile (after the storage service loads the
 * file) or from BuildSolutionViewFromSettings. It resets the shared databaseProjectsViewModel
 * holder and passes each project to BuildProjectChildren, which goes down through classes,
 * methods, parameters, mappings, return types, library references and code files.
 * BuildMappingViewFromSettings builds a separate, flatter tree for one project: its database, its
 * sorted entity mappings, its references and an outputs node. CreateEmptyDatabaseSolution returns
 * a skeleton with no settings behind it, and many nodes receive this service's UserTrackingInfo as
 * they are created.
 */
using System;
using System.Linq;
using BusinessServices.StorageService.Exceptions;
using DbCommon.Interfaces;
using IxvaTro.DomainViewModel;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.DomainViewModel.SolutionViewModel;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Exceptions;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.DomainViewModel.SolutionViewModel;
using Services.SolutionServices.Interfaces;
using Services.ManagedTypeService;
using Services;
using BusinessServices.StorageService.Interfaces;

namespace Services.SolutionServices
{
    /// <summary>
    /// The SolutionService class is the main orchestrator when dealing with
    /// Database projects. The class has methods dealing with any type a task
    /// that could occur when dealing with creating and managing database projects. 
    /// </summary>
    public class SolutionService : BusinessApplicationService, ISolutionService
    {
        
        /// <summary>
        /// Asks the service framework to keep one shared instance, so BuildSolutionChildren gives
        /// each build a databaseProjectsViewModel of its own.
        /// </summary>
        public override bool IsSingleton
        {
            get { return true; }
        }
        
        public override void InitService()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void StopService()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region Build View Model.
        #region Build Solution Children   
      
        /// <summary>
        /// Each of these small Build...ViewModel helpers wraps one settings object in its node and
        /// copies UserTrackingInfo onto it. The caller then attaches the node to its parent.
        /// </summary>
        internal IxvaTro.DomainViewModel.SolutionViewModel.ClassViewModel BuildClassViewModel(IClassSettings clsSettings)
        {
            IxvaTro.DomainViewModel.SolutionViewModel.ClassViewModel classModel = new IxvaTro.DomainViewModel.SolutionViewModel.ClassViewModel(clsSettings);
            classModel.UserTrackingInfo = this.UserTrackingInfo;
            return classModel;
        }

        /// <summary>
        /// Returns null for any project type other than DatabaseProject. Callers must check for that
        /// before using the result.
        /// </summary>
        internal IxvaTro.DomainViewModel.SolutionViewModel.ProjectViewModel BuildProjectViewModel(IProjectSettings prSet)
        {
            IxvaTro.DomainViewModel.SolutionViewModel.ProjectViewModel projectViewModel = null;
            if (IxvaTro.SystemMappings.Settings.ProjectType.DatabaseProject == prSet.ProjectSettingsType)
            {
                projectViewModel = new Services.DomainViewModel.SolutionViewModel.DatabaseProjectViewModel(prSet as IDatabaseProjectSettings);
                projectViewModel.UserTrackingInfo = this.UserTrackingInfo;
            }
            return projectViewModel;
        }

        internal IxvaTro.DomainViewModel.SolutionViewModel.MethodViewModel BuildMethodViewModel(IMethodSettings ms)
        {
            IxvaTro.DomainViewModel.SolutionViewModel.MethodViewModel methodModel = new IxvaTro.DomainViewModel.SolutionViewModel.MethodViewModel(ms);
            methodModel.UserTrackingInfo = this.UserTrackingInfo;
            return methodModel;
        }

        internal IxvaTro.DomainViewModel.SolutionViewModel.ParameterViewModel BuildParameterViewModel(IParameterSettings paramSet)
        {
            IxvaTro.DomainViewModel.SolutionViewModel.ParameterViewModel parmViewModel = new IxvaTro.DomainViewModel.SolutionViewModel.ParameterViewModel(paramSet);
            parmViewModel.UserTrackingInfo = this.UserTrackingInfo;
            return parmViewModel;
        }

        #region Library Children
        
        /// <summary>
        /// Adds nothing when the project has no LibrarySettings. Otherwise it appends Library, then
        /// References under it, then one Reference node per string. For example, two references
        /// give a References node with two children.
        /// </summary>
        internal void BuildLibraryChildren(IProjectSettings prSet, IxvaTro.DomainViewModel.SolutionViewModel.ProjectViewModel prViewModel)
        {
            IDllSettings dllSet = prSet.LibrarySettings;
            if (dllSet != null)
            {
                IxvaTro.DomainViewModel.SolutionViewModel.LibraryViewModel libViewModel = new IxvaTro.DomainViewModel.SolutionViewModel.LibraryViewModel();
                libViewModel.UserTrackingInfo = this.UserTrackingInfo;
                prViewModel.Children.Add(libViewModel);
                IxvaTro.DomainViewModel.SolutionViewModel.ReferencesViewModel refViewModel = new IxvaTro.DomainViewModel.SolutionViewModel.ReferencesViewModel(prSet.LibrarySettings);
                refViewModel.UserTrackingInfo = this.UserTrackingInfo;
                libViewModel.Children.Add(refViewModel);
                // ToArray takes a copy, so the loop walks a fixed-length array of the reference
                // strings.
                string[] refList = dllSet.References.ToArray();
                for (int i = 0; i < refList.Length; i++)
                {
                    IxvaTro.DomainViewModel.SolutionViewModel.ReferenceViewModel rvm = new IxvaTro.DomainViewModel.SolutionViewModel.ReferenceViewModel(refList[i]);
                    rvm.UserTrackingInfo = this.UserTrackingInfo;
                    refViewModel.Children.Add(rvm);
                }
            }
        }

        #endregion


        /// <summary>
        /// Appends the entity node to mapVM and gives it one MappableFields holder. That holder
        /// gets one node per field from GetAllMappableFields; an entity with no fields still gets
        /// the empty holder.
        /// </summary>
        internal void BuildMappableEntity(IMappableEntity anEntity, IxvaTro.DomainViewModel.SolutionViewModel.MappingsViewModel mapVM)
        {
            Services.DomainViewModel.SolutionViewModel.MappableEntityViewModel mEntityViewModel = new Services.DomainViewModel.SolutionViewModel.MappableEntityViewModel(anEntity);
            mEntityViewModel.UserTrackingInfo = this.UserTrackingInfo;
            mapVM.Children.Add(mEntityViewModel);
            IMappableField [] fields = anEntity.GetAllMappableFields();
            Services.DomainViewModel.SolutionViewModel.MappableFieldsViewModel mfsVM = new Services.DomainViewModel.SolutionViewModel.MappableFieldsViewModel();
            mfsVM.UserTrackingInfo = this.UserTrackingInfo;
            mEntityViewModel.Children.Add(mfsVM);
            foreach (IMappableField mf in fields)
            {
                Services.DomainViewModel.SolutionViewModel.MappableFieldViewModel mfvm = new Services.DomainViewModel.SolutionViewModel.MappableFieldViewModel(mf);
                mfvm.UserTrackingInfo = this.UserTrackingInfo;
                mfsVM.Children.Add(mfvm);            
            }
        }

        /// <summary>
        /// A method with no MappingReference gets no Mappings node. Otherwise the node has two
        /// children, "Source" and then "Destination", each holding the subtree that
        /// BuildMappableEntity builds for that side.
        /// </summary>
        internal void BuildMappings(IEntityMapping anEntityMapping, IxvaTro.DomainViewModel.SolutionViewModel.MethodViewModel mvm)
        {
            if (anEntityMapping != null)
            {
                IxvaTro.DomainViewModel.SolutionViewModel.MappingsViewModel mapsVM = new IxvaTro.DomainViewModel.SolutionViewModel.MappingsViewModel();
                mapsVM.UserTrackingInfo = this.UserTrackingInfo;
                mvm.Children.Add(mapsVM);
                IxvaTro.DomainViewModel.SolutionViewModel.MappingsViewModel mSourceViewModel = new IxvaTro.DomainViewModel.SolutionViewModel.MappingsViewModel();
                mSourceViewModel.UserTrackingInfo = this.UserTrackingInfo;
                mSourceViewModel.Text = "Source";
                mapsVM.Children.Add(mSourceViewModel);
                IMappableEntity source = anEntityMapping.Source;
                BuildMappableEntity(source, mSourceViewModel);
                IxvaTro.DomainViewModel.SolutionViewModel.MappingsViewModel mDestViewModel = new IxvaTro.DomainViewModel.SolutionViewModel.MappingsViewModel();
                mDestViewModel.UserTrackingInfo = this.UserTrackingInfo;
                mDestViewModel.Text = "Destination";
                mapsVM.Children.Add(mDestViewModel);
                IMappableEntity dest = anEntityMapping.Destination;
                BuildMappableEntity(dest, mDestViewModel);
            }
        }

        /// <summary>
        /// Besides parameters, this also places the method. Its Mappings node is attached first,
        /// then the method joins methodsVM, and a Parameters holder follows only when there is at
        /// least one parameter. BuildClassChildren adds the return type afterwards. For example, a
        /// mapped method with two parameters ends up with the children Mappings, Parameters (two
        /// nodes), then the return-type header.
        /// </summary>
        internal void BuildParameterSettings(IxvaTro.DomainViewModel.SolutionViewModel.MethodViewModel mvm, Services.DomainViewModel.SolutionViewModel.MethodsViewModel methodsVM, IMethodSettings ms)
        {
            BuildMappings(ms.MappingReference, mvm);
            methodsVM.Children.Add(mvm);

            ISettingsCollection<IParameterSettings> parameterSettings = ms.ParameterSettings;
            if (parameterSettings.Size > 0)
            {
                Services.DomainViewModel.SolutionViewModel.ParametersViewModel parmVM = new Services.DomainViewModel.SolutionViewModel.ParametersViewModel();
                mvm.Children.Add(parmVM);

                foreach (IParameterSettings paramSet in parameterSettings)
                {
                    IxvaTro.DomainViewModel.SolutionViewModel.ParameterViewModel parmViewModel = BuildParameterViewModel(paramSet);
                    parmVM.Children.Add(parmViewModel);
                }
            }
        }

        /// <summary>
        /// Adds nothing for a null or empty collection. Classes without ClassCodeFileSettings are
        /// skipped, and the SourceFiles holder is attached to aParent only if it got at least one
        /// child. For three classes where one has code file settings, the holder is attached with
        /// one child.
        /// </summary>
        internal void BuildCodeFileSettings(ITreeViewModel aParent,  ISettingsCollection<IClassSettings> classSettingColl)
        {
            if (classSettingColl != null)
            {
                if (classSettingColl.Size > 0)
                {
                    IxvaTro.DomainViewModel.SolutionViewModel.SourceFilesViewModel codeHolder = new IxvaTro.DomainViewModel.SolutionViewModel.SourceFilesViewModel();
                    foreach (IClassSettings clsSetting in classSettingColl)
                    {
                        ICodeFileSettings cfso = clsSetting.ClassCodeFileSettings;
                        if (cfso != null)
                        { 
                            Services.DomainViewModel.SolutionViewModel.SourceFileSettingViewModel svm = new Services.DomainViewModel.SolutionViewModel.SourceFileSettingViewModel(cfso);
                            codeHolder.Children.Add(svm);
                        }
                    }
                    if (codeHolder.Children.Count > 0)
                        aParent.Children.Add(codeHolder);
                }
            }       
        
        }

        /// <summary>
        /// The Classes node is always added, even for a project with no classes. Each class gets a
        /// Methods holder only when it has methods. Every method gets a return-type header holding
        /// one ReturnType node.
        /// </summary>
        internal void BuildClassChildren(IProjectSettings prSet, IxvaTro.DomainViewModel.SolutionViewModel.ProjectViewModel prViewModel)
        {
            IxvaTro.DomainViewModel.SolutionViewModel.ClassesViewModel classVM = new IxvaTro.DomainViewModel.SolutionViewModel.ClassesViewModel(prSet);
            prViewModel.Children.Add(classVM);
            ISettingsCollection<IClassSettings> classSettingCollection = prSet.ClassSettingsCollection;

            foreach (IClassSettings clsSetting in classSettingCollection)
            {
                IxvaTro.DomainViewModel.SolutionViewModel.ClassViewModel clsViewModel = BuildClassViewModel(clsSetting);
                classVM.Children.Add(clsViewModel);

                // Build Methods and Then Parameters and Returns.
                ISettingsCollection<IMethodSettings> methodsSettingCollection = clsSetting.Methods;
                if (methodsSettingCollection.Size > 0)
                {
                    Services.DomainViewModel.SolutionViewModel.MethodsViewModel methodsVM =
                        new Services.DomainViewModel.SolutionViewModel.MethodsViewModel();
                    clsViewModel.Children.Add(methodsVM);
                    foreach (IMethodSettings ms in methodsSettingCollection)
                    {
                        IxvaTro.DomainViewModel.SolutionViewModel.MethodViewModel mvm = BuildMethodViewModel(ms);
                        
                        // Runs before the return-type header is added, which puts the header last
                        // among the method's children.
                        BuildParameterSettings(mvm, methodsVM, ms);
                        Services.DomainViewModel.SolutionViewModel.ReturnTypeHeaderViewModel rthVM =
                            new Services.DomainViewModel.SolutionViewModel.ReturnTypeHeaderViewModel();
                        mvm.Children.Add(rthVM);
                        IReturnTypeSettings rts = ms.ReturnType;
                        IxvaTro.DomainViewModel.SolutionViewModel.ReturnTypeViewModel rtVM =
                            new IxvaTro.DomainViewModel.SolutionViewModel.ReturnTypeViewModel(rts);
                        rthVM.Children.Add(rtVM);
                    }

                }
            }
            // Runs once, after the classes, and walks the whole collection for their code files.
            BuildCodeFileSettings(classVM, classSettingCollection);
        }

        /// <summary>
        /// A project that is not DatabaseProject has no view model, so it is left out of the tree.
        /// </summary>
        internal void BuildProjectChildren(IxvaTro.DomainViewModel.SolutionViewModel.SolutionViewModel solutionViewModel, IProjectSettings prSet)
        {
            IxvaTro.DomainViewModel.SolutionViewModel.ProjectViewModel prViewModel = BuildProjectViewModel(prSet);
            if (prViewModel == null)
                return;
            // The databaseProjectsViewModel of this build is added to the solution only once, and
            // each database project is then appended to it.
            if (prViewModel.ModelType == ViewModelType.DATABASE)
            {
                // Contains tells whether this is the first database project of the current build.
                // The holder is the one BuildSolutionChildren put in the field, so this method
                // must run inside that build.
                if (solutionViewModel.Children.Contains(databaseProjectsViewModel))
                    databaseProjectsViewModel.Children.Add(prViewModel);
                else
                {
                    solutionViewModel.Children.Add(databaseProjectsViewModel);
                    databaseProjectsViewModel.Children.Add(prViewModel);
                }
            }
         
            // Under the project, the children follow in this order: Classes, Library, then
            // SourceFiles. BuildClassChildren has already attached a SourceFiles node under
            // Classes from the same collection, so each code file appears in both places.
            BuildClassChildren(prSet, prViewModel);
            BuildLibraryChildren(prSet, prViewModel);
            BuildCodeFileSettings(prViewModel, prSet.ClassSettingsCollection);
        }

        /// <summary>
        /// The database projects holder is attached to the root only when the first database
        /// project arrives, so a solution with none has no such child.
        /// </summary>
        internal IxvaTro.DomainViewModel.SolutionViewModel.SolutionViewModel BuildSolutionChildren(ISolutionSettings aSolutionSetting)
        {
            string sTemp = aSolutionSetting.Name;
            IxvaTro.DomainViewModel.SolutionViewModel.SolutionViewModel solutionViewModel = new IxvaTro.DomainViewModel.SolutionViewModel.SolutionViewModel(aSolutionSetting);
            solutionViewModel.UserTrackingInfo = this.UserTrackingInfo;
            // Each solution gets its own holder, as this service is shared by every build.
            databaseProjectsViewModel = new Services.DomainViewModel.SolutionViewModel.DatabaseProjectsViewModel();
            ISettingsCollection<IProjectSettings> projectsCollection = aSolutionSetting.Projects;
            if (projectsCollection != null)
            {
                // The count comes from GetAllSettings and includes projects that
                // BuildProjectChildren leaves out. For three projects, "(3)" is appended to
                // whatever Text the constructor set.
                solutionViewModel.Text += "(" + projectsCollection.GetAllSettings().Count + ")";
                foreach (IProjectSettings prSet in projectsCollection)
                {
                    BuildProjectChildren(solutionViewModel, prSet);
                }
            }
            return solutionViewModel;
        }

        #region Create Empty database solution

        /// <summary>
        /// Creates a root node with null settings, for the empty skeleton.
        /// </summary>
        internal ITreeViewModel CreateSolutionNode()
        {
            IxvaTro.DomainViewModel.SolutionViewModel.SolutionViewModel w = new IxvaTro.DomainViewModel.SolutionViewModel.SolutionViewModel(null);
            return w;
        }

        internal ITreeViewModel CreateDatabaseProjectsNode()
        {
            Services.DomainViewModel.SolutionViewModel.DatabaseProjectsViewModel w = new Services.DomainViewModel.SolutionViewModel.DatabaseProjectsViewModel();
            w.UserTrackingInfo = this.UserTrackingInfo;
            return w;
        }

        internal ITreeViewModel CreateProjectsNode()
        {
            Services.DomainViewModel.SolutionViewModel.ProjectsViewModel w = new Services.DomainViewModel.SolutionViewModel.ProjectsViewModel();
            w.UserTrackingInfo = this.UserTrackingInfo;
            return w;
        }
        #endregion
        #endregion

        #region Build View Model Exposed Methods

        /// <summary>
        /// Looks up the storage service by name and returns null if it is not registered. A failed
        /// load comes out as whatever RetrieveSolution throws, since nothing is caught here.
        /// </summary>
        public ITreeViewModel BuildSolutionFromFile(string aFileName)
        {
            IStorageService storageService = ServiceManager.GetService<IStorageService>("StorageService");
            if (storageService != null)
            {
                ISolutionSettings solutionSettings = storageService.RetrieveSolution(aFileName);
                return BuildSolutionChildren(solutionSettings);
            }
            return null;
        }
        
        /// <summary>
        /// Holds the database project nodes of the build in progress. BuildSolutionChildren
        /// replaces it at the start of each build and BuildProjectChildren adds to it. The instance
        /// created here is used only if BuildProjectChildren runs before any solution build.
        /// </summary>
        private Services.DomainViewModel.SolutionViewModel.DatabaseProjectsViewModel databaseProjectsViewModel = new Services.DomainViewModel.SolutionViewModel.DatabaseProjectsViewModel();
        
        /// <summary>
        /// The skeleton nests Solution, then Projects, then DatabaseProjects. BuildSolutionChildren
        /// instead puts the database projects holder straight under the solution, with no Projects
        /// node. The holder made here is a new node, not the databaseProjectsViewModel field.
        /// </summary>
        public ITreeViewModel CreateEmptyDatabaseSolution()
        {
            ITreeViewModel solution = CreateSolutionNode();
            ITreeViewModel projectsHolder = CreateProjectsNode();
            solution.Children.Add(projectsHolder);
            ITreeViewModel databaseProjects = CreateDatabaseProjectsNode();
            projectsHolder.Children.Add(databaseProjects);
            return solution;
        }
        /// <summary>
        /// This is used the most. Most of the time is will be passed in the Solutionsettings
        /// </summary>
        public ITreeViewModel BuildSolutionViewFromSettings(ISolutionSettings aSolutionSettings)
        {
            // Null settings give null rather than an exception.
            if (aSolutionSettings != null)
            {
                return BuildSolutionChildren(aSolutionSettings);
            }
            return null;
        }
        
        private ITreeViewModel BuildReferences(IProjectSettings aprojectSettings)
        {
            IxvaTro.DomainViewModel.SolutionViewModel.ReferencesViewModel w = new IxvaTro.DomainViewModel.SolutionViewModel.ReferencesViewModel(aprojectSettings.LibrarySettings);
            w.UserTrackingInfo = this.UserTrackingInfo;
            return w;
        }

        /// <summary>
        /// This is where the legacy treeview would call from. Designed to build the mappings
        /// treeview control without the plethora of distractions.
        /// </summary>
        public ITreeViewModel BuildMappingViewFromSettings(IProjectSettings aProjectSettings)
        {
            // Builds a plain ProjectViewModel, not the DatabaseProjectViewModel that
            // BuildProjectViewModel makes, and opens it expanded. Its children come in this order:
            // the Database group (database projects only), Mappings, References, Outputs.
            IxvaTro.DomainViewModel.SolutionViewModel.ProjectViewModel projectVM = new IxvaTro.DomainViewModel.SolutionViewModel.ProjectViewModel(aProjectSettings);
            projectVM.UserTrackingInfo = this.UserTrackingInfo;
            projectVM.IsExpanded = true;

            if (aProjectSettings.ProjectSettingsType == ProjectType.DatabaseProject)
            {
                IxvaTro.DomainViewModel.TreeViewModel databasegroup = new IxvaTro.DomainViewModel.TreeViewModel();
                databasegroup.UserTrackingInfo = this.UserTrackingInfo;
                databasegroup.Text = "Database";
                databasegroup.IsExpanded = true;
                // This cast assumes that a DatabaseProject project type always means the concrete class
                // DatabaseProjectSettings.
                IDatabaseConnectionInfo db = ((DatabaseProjectSettings)aProjectSettings).DatabaseProperties;
                IxvaTro.DomainViewModel.SolutionViewModel.DatabaseViewModel databaseNode = new IxvaTro.DomainViewModel.SolutionViewModel.DatabaseViewModel(db);
                databaseNode.UserTrackingInfo = this.UserTrackingInfo;
                databasegroup.Children.Add(databaseNode);
                projectVM.Children.Add(databasegroup);
            }

            IxvaTro.DomainViewModel.SolutionViewModel.MappingsViewModel mapsVM = new IxvaTro.DomainViewModel.SolutionViewModel.MappingsViewModel();
            mapsVM.UserTrackingInfo = this.UserTrackingInfo;
            // Adds one node per mapping, each paired with what FindMethodForMapping returns for
            // that mapping's IdField value.
            foreach (IEntityMapping entityMap in aProjectSettings.GetAllMappings())
            {
                Services.DomainViewModel.SolutionViewModel.EntityMappingViewModel entityMapVM = new Services.DomainViewModel.SolutionViewModel.EntityMappingViewModel(entityMap,
                    aProjectSettings.FindMethodForMapping(entityMap.IdField.Value), this.UserTrackingInfo);
                mapsVM.Children.Add(entityMapVM);
            }
            // Sorting runs once, after all mappings are added, so the tree shows them in label
            // order rather than in the order GetAllMappings returned them.
            mapsVM.SortByLabel();
            projectVM.Children.Add(mapsVM);
            IxvaTro.DomainViewModel.SolutionViewModel.ReferencesViewModel refsVM = new IxvaTro.DomainViewModel.SolutionViewModel.ReferencesViewModel(aProjectSettings.LibrarySettings);
            refsVM.UserTrackingInfo = this.UserTrackingInfo;
            projectVM.Children.Add(refsVM);
            ITreeViewModel outputsVM = BuildOutputsViewModel(aProjectSettings);
            outputsVM.UserTrackingInfo = this.UserTrackingInfo;
            projectVM.Children.Add(outputsVM);
            return projectVM;
        }

        #region support methods for BuildMappingViewFromSettings

        /// <summary>
        /// The Outputs node gets two children: a Classes node for this project, and a node of the
        /// types that GetAllUniqueManagedTypes returns, sorted by label. It is returned expanded.
        /// </summary>
        private ITreeViewModel BuildOutputsViewModel(IProjectSettings aProjectSettings)
        {
            Services.DomainViewModel.SolutionViewModel.OutputsViewModel outputVm = new Services.DomainViewModel.SolutionViewModel.OutputsViewModel();
            outputVm.UserTrackingInfo = this.UserTrackingInfo;
            IxvaTro.DomainViewModel.SolutionViewModel.ClassesViewModel classViewModel = new
                IxvaTro.DomainViewModel.SolutionViewModel.ClassesViewModel(aProjectSettings);
            classViewModel.UserTrackingInfo = this.UserTrackingInfo;
            ManagedTypeService.ManagedTypeService managedTypeService = ServiceManager.GetService<ManagedTypeService.ManagedTypeService>("ManagedTypeService");
            Services.DomainViewModel.SolutionViewModel.ManagedClassesViewModel managedTypesViewModel =
                new Services.DomainViewModel.SolutionViewModel.ManagedClassesViewModel(managedTypeService.GetAllUniqueManagedTypes(), this.UserTrackingInfo);
            managedTypesViewModel.SortByLabel();
            
            outputVm.AddChild(classViewModel);
            outputVm.AddChild(managedTypesViewModel);
            outputVm.IsExpanded = true;
            return outputVm;
        }
        #endregion
        #endregion
        #endregion
           
    }
}
