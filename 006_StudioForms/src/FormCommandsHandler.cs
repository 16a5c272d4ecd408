using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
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

        private void Subscribe(string subject, EnterpriseEventDelegate.ProcessEnterpriseEvent callBack)
        {
            SystemEvent subscription = new SystemEvent(subject);
            PublishSubscribeManager.GetService().Subscribe(subscription, callBack);
            subscriptions.Add(subscription);
        }
    }
}
