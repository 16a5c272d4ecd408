/*
 * Tree view model for a managed complex type that holds class settings built from that type by
 * MappingProjectService and offers a "View Code" menu entry. Choosing the entry publishes
 * "DocumentDeleted" events for the type's open documents, then a "MainForm.LaunchCodeFileEditor"
 * event carrying freshly built ClassSettings. When a rename event names this same type, it deletes
 * the old code file on disk, closes the related documents, swaps in new settings and writes the
 * source file again. Edit and delete stay refused through the inherited TypesViewModel overrides.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security;
using BusinessServices.CrossDomainService.Interfaces;
using Common;
using Common.Interfaces;
using Common.Types;
using EventFramework.IxvaTro;
using static EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate;
using EventFramework.IxvaTro.SystemEvents;
using EventFramework.IxvaTro.SystemEvents.Interfaces;
using log4net;
using IxvaTro.DomainViewModel;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.ManagedTypes;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.ManagedTypeService.Interfaces;

namespace Services.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// ViewModel for a User Type
    /// </summary>
    public class ManagedTypeViewModel : TypesViewModel
    {
        /// <summary>
        /// Class settings for ComplexType; CloseRelatedFiles and DeleteFile read the document key
        /// and the code file path from here, so the value must be set before either runs.
        /// </summary>
        private IClassSettings clSettings;

        [Browsable(false)]
        public ManagedTypeViewModel(IComplexTypeField complexType, string mappingId, string aUserTrackingInfo) : 
            base(complexType,mappingId, aUserTrackingInfo)
        {
            this.ComplexType = complexType;
            // Built at construction so CloseRelatedFiles and DeleteFile have settings to read
            // before the first OpenFile call.
            this.ClSettings = MappingProjectService.CreateClassSettings(ComplexType);
        }

        [Browsable(false)]
        public IClassSettings ClSettings
        {
            get { return clSettings; }
            set { clSettings = value; }
        }

        #region OnDoubleClick
        /// <summary>
        /// allows a viewmodel to specifically handle an on double click
        /// </summary>
        public override void OnDoubleClick()
        {
        }

        #endregion

        //the menu system
        public override void ConstructMenuOptions()
        {
            MenuHandler viewFileMenu = new MenuHandler("View Code", new MenuHandler.MenuClick(OpenFile));
            MenuItems.AddMenuHandler(viewFileMenu);
        }

        #region file deletion routines

        internal virtual void OpenFile(object sender, EventArgs e)
        {
            // Runs before the settings are rebuilt, so the documents keyed by the previous
            // settings are the ones closed before the editor opens again.
            CloseRelatedFiles();
            SystemEvent se = new SystemEvent("MainForm.LaunchCodeFileEditor");
            // Rebuilt on every open so the editor receives settings that match the type's current
            // state rather than those from construction.
            this.ClSettings = MappingProjectService.CreateClassSettings(ComplexType);
            se.AddArgument("ClassSettings", ClSettings);
            PublishSubscribeManager.GetService().Publish(se);
        }

        internal void CloseRelatedFiles()
        {
            ISystemPublishSubscribe ps = PublishSubscribeManager.GetService();
            // With no publish/subscribe service available, nothing is closed and no exception is
            // raised.
            if (ps != null)
            {
                SystemEvent DocumentDeleted = new SystemEvent("DocumentDeleted");
                DocumentDeleted.AddArgument("DocumentKey", this.ClSettings.FullName);
                ps.Publish(DocumentDeleted);
                SystemEvent DocumentDeleted2 = new SystemEvent("DocumentDeleted");
                string file = ClSettings.ClassCodeFileSettings.CodeFileDiskAttribute.Name;
                // The second key is the code file name cut at its first dot plus " [Type]", e.g.
                // "Customer.Designer.cs" gives "Customer [Type]"; a name with no dot makes IndexOf
                // return -1, so Substring throws ArgumentOutOfRangeException.
                string name = file.Substring(0, file.IndexOf('.')) + " [Type]";
                DocumentDeleted2.AddArgument("DocumentKey", name);
                ps.Publish(DocumentDeleted2);
             }
        }
        #endregion
        #region Event Listeners

        /// <summary>
        /// Called after a complextType is renamed we now need to change the source file name
        /// for should have already occurred this just reflects it
        /// </summary>
        /// <param name="aClassRenamedEvent">a system event with a ComplexTypeField argument</param>
        public override void TypeRenamed(SystemEvent aClassRenamedEvent)
        {
            base.TypeRenamed(aClassRenamedEvent);
            IComplexTypeField ctf = aClassRenamedEvent.GetArgument("ComplexTypeField") as IComplexTypeField;
            // Only renames of this view model's own type, matched by FieldRuntimeInfo, are
            // handled; events without the argument or for other types are ignored.
            if (ctf != null && ctf.FieldRuntimeInfo.Equals(ComplexType.FieldRuntimeInfo))
            {
                // New settings are computed first but assigned only after DeleteFile and
                // CloseRelatedFiles, because those two must still read the old settings to find
                // the old file and document keys.
                IClassSettings settings = MappingProjectService.CreateClassSettings(ComplexType);
                DeleteFile();
                CloseRelatedFiles();
                this.ClSettings = settings;
                LanguageType language = MappingProjectService.CurrentProject.Language;
                string typesLibrary = MappingProjectService.CurrentProject.ManagedTypeManagement.TypesLibrary.Name;
                // Built from the new settings, the project's language and the types library name,
                // so the rewritten source file takes its location and name from the renamed type.
                IQueryEntityToComplexManagedType managedType = new QueryEntityToComplexManagedType
                    (null, ClSettings, language, typesLibrary, ComplexType, EntityMappingType.QueryToType, null);
                managedType.WriteSourceFileFromDestination();
            }
        }

        private void DeleteFile()
        {
            // Without settings there is no path to delete, so nothing happens.
            if (this.ClSettings != null)
            {
                string fullname = this.ClSettings.ClassCodeFileSettings.CodeFileDiskAttribute.FullName;
                if (File.Exists(fullname))
                {
                    try
                    {
                        FileInfo fi = new FileInfo(fullname);
                        fi.Delete();
                    }
                    catch (IOException ex)
                    {
                        // Delete failures are logged at Fatal level and swallowed, so TypeRenamed
                        // still closes documents and rewrites the source file.
                        Log.Fatal(ex.Message, ex);
                    }
                    catch (SecurityException ex)
                    {
                        Log.Fatal(ex.Message, ex);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Log.Fatal(ex.Message, ex);
                    }
                }
            }
        }
        #endregion
    }
}
