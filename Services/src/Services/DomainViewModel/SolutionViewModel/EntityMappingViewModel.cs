/*
 * Presents one entity mapping as an editable tree node backed by a property grid. The constructor
 * stores the mapping and its method settings, builds three child nodes for the two supported
 * mapping directions, and subscribes to the project-wide rename event so the label follows renames
 * made elsewhere. Label edits, property setters, menu entries, double-click and delete all work
 * through MappingProjectService or by publishing events through the publish-subscribe manager.
 * DetachSubscriptions drops the rename subscription when the node is discarded.
 */
using System.Windows.Forms;
using System.ComponentModel;
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Exceptions;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace Services.DomainViewModel.SolutionViewModel
{
    public class EntityMappingViewModel : TreeViewModel
    {
        private IEntityMapping entityMappingModel;
        private IMethodSettings methodSettings;
        /// <summary>
        /// Kept so DetachSubscriptions can unsubscribe with the same event object the constructor
        /// subscribed with.
        /// </summary>
        private SystemEvent sysEventRenamed;
        [Browsable(false)]
        public IMethodSettings MethodSettings
        {
            get { return methodSettings; }
            set { methodSettings = value; }
        }
        public EntityMappingViewModel(IEntityMapping anEntityMapping, IMethodSettings methodSettings, string aUserTrackingInfo)
        {
            UserTrackingInfo = aUserTrackingInfo;
            this.EntityMappingModel = anEntityMapping;
            this.MethodSettings = methodSettings;
            Text = anEntityMapping.FieldName;
            ModelType = ViewModelType.ENTITYMAPPING;
            SelectedIconIndex = 1;
            IconIndex = 1;
            using(new HourGlass()) 
            {
                // Only the two directional mapping types get child nodes and Data; any other type
                // leaves the node childless with Data unset.
                if (anEntityMapping.EntityMappingType == Common.Types.EntityMappingType.QueryToType)
                {
                    BuildQueryToTypeMapping(this, anEntityMapping as QueryToComplexType);
                }
                else if (anEntityMapping.EntityMappingType == Common.Types.EntityMappingType.TypeToQuery)
                {
                    BuildComplexTypeToQueryMapping(this, anEntityMapping as ComplexTypeToQuery);
                }
            }
            // Every instance receives every rename event, and ProjectMappingRenamed filters them
            // by mapping id.
            sysEventRenamed = new SystemEvent("Project.Mapping.Renamed");
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Subscribe(sysEventRenamed, new EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate.ProcessEnterpriseEvent(ProjectMappingRenamed));
        }
        public override void DetachSubscriptions()
        {
            base.DetachSubscriptions();
            // Counterpart of the subscription made in the constructor, using the stored event
            // object.
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().UnSubscribe(sysEventRenamed);
        }
        /// <summary>
        /// Adds the children to the given parent in a fixed order: field mappings, then the
        /// destination complex type, then the source query. The constructor passes this node as the
        /// parent. The mapping's IdField value ties the type and query children back to this
        /// mapping.
        /// </summary>
        internal void BuildQueryToTypeMapping(TreeViewModel parentViewModel, IQueryToComplexType queryToTypeMapping)
        {
            Data = queryToTypeMapping;
            FieldMappingsViewModel tmp = new FieldMappingsViewModel(queryToTypeMapping);
            tmp.UserTrackingInfo = UserTrackingInfo;
            parentViewModel.Children.Add(tmp);
            ComplexTypeViewModel tmp2 = new ComplexTypeViewModel(queryToTypeMapping.DestinationComplexType, queryToTypeMapping.IdField.Value, UserTrackingInfo);
            tmp2.UserTrackingInfo = UserTrackingInfo;
            parentViewModel.Children.Add(tmp2);
            QueryViewModel tmp3 = new QueryViewModel(queryToTypeMapping.SourceQuery, queryToTypeMapping.IdField.Value, queryToTypeMapping.FieldName);
            tmp3.UserTrackingInfo = UserTrackingInfo;
            parentViewModel.Children.Add(tmp3);
        }
        /// <summary>
        /// Mirror of BuildQueryToTypeMapping for the opposite direction. The complex type child
        /// shows the source type and the query child shows the destination query, in the same child
        /// order.
        /// </summary>
        internal void BuildComplexTypeToQueryMapping(TreeViewModel parentViewModel, IComplexTypeToQuery complexTypeToQuery)
        {
            Data = complexTypeToQuery;
            FieldMappingsViewModel tmp = new FieldMappingsViewModel(complexTypeToQuery);
            tmp.UserTrackingInfo = UserTrackingInfo;
            parentViewModel.Children.Add(tmp);
            ComplexTypeViewModel tmp2 = new ComplexTypeViewModel(complexTypeToQuery.SourceComplexType, complexTypeToQuery.IdField.Value, UserTrackingInfo);
            tmp2.UserTrackingInfo = UserTrackingInfo;
            parentViewModel.Children.Add(tmp2);
            QueryViewModel tmp3 = new QueryViewModel(complexTypeToQuery.DestinationQuery, complexTypeToQuery.IdField.Value, complexTypeToQuery.FieldName);
            tmp3.UserTrackingInfo = UserTrackingInfo;
            parentViewModel.Children.Add(tmp3);
        }
        #region Properties
        [DisplayName("Mapping Name"), Category("Mapping Information")]
        public string Name
        {
            get { return entityMappingModel.FieldName; }
            // Renames through the project service, keyed by the mapping id. The getter reads
            // FieldName back from the model, and this setter does not touch the node's Text.
            set { ChangeMappingName(entityMappingModel.IdField.Value, value); }
        }
        [Category("Method Information"), DisplayName("Method Name")]
        public string MethodName
        {
            get { return MethodSettings.Name; }
            set 
            {
                string errorMessage = string.Empty;
                // The service checks the new method name first. Only on success is the local
                // MethodSettings updated; otherwise its error message is shown and the old name
                // stays.
                if (MappingProjectService.ChangeMethodName(EntityMappingModel.IdField.Value, value, out errorMessage))
                {
                    MethodSettings.Name = value;
                }
                else
                {
                    MessageBox.Show(errorMessage, "Cannot rename method", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }
        [DisplayName("Method Comments"), Category("Method Information")]
        public string Comments
        {
            get { return MethodSettings.Comment; }
            set { MethodSettings.Comment = value; }
        }
        [Category("Usage Information"), DisplayName("Member of Class")]
        public string ClassName
        {
            // Empty string when no class in the current project holds a method of this name.
            get { if(ClassSettings != null) return ClassSettings.FullName; else return "";}
        }
        [Category("Usage Information"), DisplayName("Assembly Name")]
        public string AssemblyName
        {
            get { return MappingProjectService.CurrentProject.LibrarySettings.Name; }
        }
        private IClassSettings ClassSettings
        {
            get
            {
                // Looked up again on each read by method name, so renaming the method changes
                // which class is found.
                return MappingProjectService.CurrentProject.FindClassSettingByMethodName(MethodSettings.Name);
            }
        }
        private void ChangeMappingName(string mappingId, string newName)
        {
            MappingProjectService.ChangeMappingName(mappingId, newName, false);
        }
        #endregion
        [Browsable(false)]
        public IEntityMapping EntityMappingModel
        {
            get { return entityMappingModel; }
            set { entityMappingModel = value; }
        }
        #region TreeViewModel overrides
        public override bool AllowEdit()
        {
            return true;
        }
        public override void OnLabelEdited(ref bool cancel, string label)
        {
            try
            {
                // Rejects names that are empty or only whitespace, for example "   ", and cancels
                // the edit so the tree keeps the old label.
                string clone = label.Clone() as string;
                if (clone.Length == 0 || clone.Trim().Length == 0)
                {
                    MessageBox.Show("Can not have a Mapping with no Name!!", "Empty Mapping Name", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    cancel = true;
                    return;
                }
                // The mapping is renamed before the label is set. If the service throws a
                // DesignTimeException, the label is not changed and the catch block cancels the
                // edit.
                MappingProjectService.ChangeMappingName(entityMappingModel.IdField.Value, label, false);
                Text = label;
                // Offers to rename the method to match. No or Cancel leaves the method name as it
                // is; Yes goes through the MethodName setter, which can refuse and show its own
                // message.
                if (!MethodName.Equals(label))
                {
                    DialogResult result = MessageBox.Show("Do you also want to rename the Method Name to: " + label + " ?",
                                                          "Rename Method",
                                                          MessageBoxButtons.YesNoCancel,
                                                          MessageBoxIcon.Question);
                    if (DialogResult.Yes == result)
                    {
                        using (new HourGlass())
                        {
                            MethodName = label;
                        }
                    }
                }
            }
            catch (DesignTimeException tme)
            {
                MessageBox.Show(tme.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                cancel = true;
            }
        }
        public override void OnDoubleClick()
        {
            base.OnDoubleClick();
            // Double-click opens the editor through the same event as the Edit menu item.
            EditMapping(null, null);
        }
        public override void OnDeleted()
        {
            base.OnDeleted();
            // Asks for confirmation after the base handling; only Yes removes the mapping from the
            // project.
            if (MessageBox.Show("Are you sure you want to delete the mapping " + EntityMappingModel.FieldName + " ?", "Delete Mapping", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                using (new HourGlass())
                {
                    MappingProjectService.DeleteMappingFromProject(EntityMappingModel);
                }
            }
        }
        public override void OnDrag()
        {
            base.OnDrag();
        }
        public override void ConstructMenuOptions()
        {
            // The handlers ignore their sender and event arguments, so EditMapping can also be
            // called directly with nulls, as OnDoubleClick does.
            MenuItems.AddMenuHandler(new MenuHandler("Edit", new MenuHandler.MenuClick(EditMapping)));
            MenuItems.AddMenuHandler(new MenuHandler("Delete", new MenuHandler.MenuClick(DeleteMapping)));
            MenuItems.AddMenuHandler(new MenuHandler("Auto Map", new MenuHandler.MenuClick(AutoMap)));
            MenuItems.AddMenuHandler(new MenuHandler("Test", new MenuHandler.MenuClick(TestMethod)));
        }

        private void TestMethod(object sender, System.EventArgs e)
        {
            // Hands the method settings to whatever listens for the tester event; this node runs
            // nothing itself.
            SystemEvent sysEvent = new SystemEvent("MainForm.RunTester.Clicked");
            sysEvent.AddArgument("MethodSetting", MethodSettings);
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Publish(sysEvent);
        }
        protected void AutoMap(object sender, System.EventArgs e)
        {
            using(new HourGlass()) 
            {
                // Opens the mapping editor first through OnDoubleClick, then runs the service's
                // automatic mapping on this mapping.
                OnDoubleClick();
                MappingProjectService.AutoMap(this.EntityMappingModel);
            }
        }
        protected void DeleteMapping(object sender, System.EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete mapping " + EntityMappingModel.FieldName + " ?", "Delete Mapping", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                using (new HourGlass())
                {
                    MappingProjectService.DeleteMappingFromProject(EntityMappingModel);
                }
            }
        }
        protected void EditMapping(object sender, System.EventArgs e)
        {
            // Publishes the model itself, not this view model, as the Mapping argument.
            SystemEvent sysEvent = new SystemEvent("MainForm.LaunchMappingEditor");
            sysEvent.AddArgument("Mapping", this.EntityMappingModel);
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Publish(sysEvent);
        }
        public void ProjectMappingRenamed(SystemEvent aMappingRenamedEvent)
        {
            IxvaTro.SystemMappings.Mapping.Interfaces.IEntityMapping data = aMappingRenamedEvent.GetArgument("Mapping") as IxvaTro.SystemMappings.Mapping.Interfaces.IEntityMapping;
            // Only the node whose mapping id matches the renamed mapping updates its label, taking
            // the FieldName carried by the event's mapping.
            if (data.IdField.Value == this.EntityMappingModel.IdField.Value)
            {
                Text = data.FieldName;
            }
        }
        #endregion
    }
}
