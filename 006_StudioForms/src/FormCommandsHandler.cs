using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using Studio.Controls;

namespace Studio.Forms
{
    /// <summary>
    /// Answers the main window's commands that need nothing but the window: the start page, the View
    /// menu (each item brings its window to the front) and Exit. It stays subscribed until the main
    /// window is disposed.
    /// </summary>
    public class FormCommandsHandler
    {
        private const string StartPageKey = "StartPage";

        private readonly MainForm mainForm;
        private readonly List<SystemEvent> subscriptions = new List<SystemEvent>();

        public FormCommandsHandler(MainForm mainForm)
        {
            this.mainForm = mainForm;
            Subscribe(EventSubjectNames.LaunchStartPage, LaunchStartPage);
            Subscribe(EventSubjectNames.ViewMenuDatabaseExplorerClicked, delegate { mainForm.ActivateDatabaseExplorer(); });
            Subscribe(EventSubjectNames.ViewMenuTypesExplorerWindowClicked, delegate { mainForm.ToolWindowTypesExplorer.Activate(); });
            Subscribe(EventSubjectNames.ViewMenuMappingExplorerClicked, delegate { mainForm.ToolWindowMappingExplorer.Activate(); });
            Subscribe(EventSubjectNames.ViewMenuPropertiesWindowClicked, delegate { mainForm.ToolWindowProperties.Activate(); });
            Subscribe(EventSubjectNames.MainFormShowQueryResultsWindowClicked, delegate { mainForm.ToolWindowQueryResults.Activate(); });
            Subscribe(EventSubjectNames.ViewMenuEventsWindowClicked, delegate { mainForm.ToolWindowOuptut.Activate(); });
            Subscribe(EventSubjectNames.ApplicationExitSubject, delegate { mainForm.Close(); });
            // Mapping and type jobs: the mapping editor, the type selector and the complex type panel.
            Subscribe(EventSubjectNames.LaunchMappingEditor, LaunchMappingEditor);
            Subscribe(EventSubjectNames.LaunchTypeSelector, LaunchTypeSelector);
            Subscribe(EventSubjectNames.LaunchComplexTypePanel, LaunchComplexTypePanel);
            mainForm.Disposed += delegate
            {
                foreach (SystemEvent subscription in subscriptions)
                {
                    PublishSubscribeManager.GetService().UnSubscribe(subscription);
                }
            };
        }

        /// <summary>
        /// Opens the start page as a document, or brings it to the front when it is open.
        /// </summary>
        public void LaunchStartPage(SystemEvent anEvent)
        {
            DocumentWindow startPage = mainForm.DockManager.DocumentWindows[StartPageKey];
            if (startPage == null)
            {
                startPage = new DocumentWindow(mainForm.DockManager, StartPageKey, "Start Page");
                StartPageControl control = new StartPageControl();
                control.Dock = DockStyle.Fill;
                startPage.Controls.Add(control);
            }
            startPage.Activate();
        }

        #region Mapping and type jobs

        /// <summary>
        /// Opens the mapping editor of the event's Mapping as a document, or brings it to the front
        /// when it is open.
        /// </summary>
        public void LaunchMappingEditor(SystemEvent anEvent)
        {
            IEntityMapping mapping = (IEntityMapping)anEvent.GetArgument("Mapping");
            ShowDocument("Mapping." + mapping.IdField.Value, mapping.FieldName + " [Mapping]", delegate { return new MappingEditorControl(mapping); });
        }

        /// <summary>
        /// Shows the type selector for the event's MappingId; OK assigns the chosen type.
        /// </summary>
        public void LaunchTypeSelector(SystemEvent anEvent)
        {
            using (TypeSelectorForm typeSelector = new TypeSelectorForm((string)anEvent.GetArgument("MappingId")))
            {
                typeSelector.ShowDialog(mainForm);
            }
        }

        /// <summary>
        /// Opens the panel of the event's ComplexTypeField as a document named "Type [Type]" (the
        /// name a managed type's View Code closes), or brings it to the front when it is open.
        /// </summary>
        public void LaunchComplexTypePanel(SystemEvent anEvent)
        {
            IComplexTypeField complexType = (IComplexTypeField)anEvent.GetArgument("ComplexTypeField");
            string key = complexType.FieldName + " [Type]";
            ShowDocument(key, key, delegate { return new ComplexTypePanelControl(complexType); });
        }

        private void ShowDocument(string key, string title, Func<Control> createControl)
        {
            DocumentWindow document = mainForm.DockManager.DocumentWindows[key];
            if (document == null)
            {
                document = new DocumentWindow(mainForm.DockManager, key, title);
                Control control = createControl();
                control.Dock = DockStyle.Fill;
                document.Controls.Add(control);
            }
            document.Activate();
        }

        #endregion

        private void Subscribe(string subject, EnterpriseEventDelegate.ProcessEnterpriseEvent callBack)
        {
            SystemEvent subscription = new SystemEvent(subject);
            PublishSubscribeManager.GetService().Subscribe(subscription, callBack);
            subscriptions.Add(subscription);
        }
    }
}
