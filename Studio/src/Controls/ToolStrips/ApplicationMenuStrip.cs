/*
 * Builds the main window's menu bar: File, View, Query, Mapping and Help drop-downs that share the
 * toolbar image list. Most items come from CreateItem, whose click publishes a SystemEvent
 * carrying only the item's subject through the PublishSubscribeManager service, so the menu calls
 * no handler itself and whoever subscribes to that subject does the work. The two Help items
 * publish nothing and raise the strip's own AboutClicked and CheckForUpdatesClicked events
 * instead, so a window must attach to those.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Controls.ImageLists;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;

namespace Studio.Controls.ToolStrips
{
    /// <summary>
    /// The main window's menu. Each command item publishes its subject; About and Check for Updates
    /// raise AboutClicked and CheckForUpdatesClicked for the main window.
    /// </summary>
    public class ApplicationMenuStrip : MenuStrip
    {
        public ApplicationMenuStrip(IContainer container)
        {
            // Registers the strip with the container so it is disposed along with the container's
            // other components.
            container.Add(this);
            // Must come before the CreateMenu calls, because each drop-down takes this ImageList
            // when it is made; set later, the drop-downs would hold no list and the item pictures
            // would not show.
            ImageList = ToolbarImageList.GetImageList();
            // Save also answers Ctrl+S, while Save As and Exit pass -1 and so show no picture.
            Items.Add(CreateMenu("&File",
                CreateItem("&New Project...", ToolbarImageList.NEWPROJECT, EventSubjectNames.LaunchNewProjectWizard),
                CreateItem("&Open Project...", ToolbarImageList.OPEN, EventSubjectNames.LaunchProjectOpenSubject),
                new ToolStripSeparator(),
                CreateItem("&Save", ToolbarImageList.SAVE, EventSubjectNames.MainFormSaveClicked, Keys.Control | Keys.S),
                CreateItem("Save &As...", -1, EventSubjectNames.MainFormSaveAsClicked),
                CreateItem("&Close Project", ToolbarImageList.CLOSEPROJECT, EventSubjectNames.MainFormCloseProjectClicked),
                new ToolStripSeparator(),
                CreateItem("E&xit", -1, EventSubjectNames.ApplicationExitSubject)));
            Items.Add(CreateMenu("&View",
                CreateItem("&Start Page", ToolbarImageList.STARTPAGE, EventSubjectNames.LaunchStartPage),
                new ToolStripSeparator(),
                CreateItem("&Database Explorer", ToolbarImageList.DBEXPLORER, EventSubjectNames.ViewMenuDatabaseExplorerClicked),
                CreateItem("&Types Explorer", ToolbarImageList.TYPENAVIGATOR, EventSubjectNames.ViewMenuTypesExplorerWindowClicked),
                CreateItem("&Project Explorer", ToolbarImageList.MAPPINGEXPLORER, EventSubjectNames.ViewMenuMappingExplorerClicked),
                CreateItem("P&roperties", ToolbarImageList.PROPERTIES, EventSubjectNames.ViewMenuPropertiesWindowClicked),
                CreateItem("&Query Results", ToolbarImageList.TABLE, EventSubjectNames.MainFormShowQueryResultsWindowClicked),
                CreateItem("&Output", ToolbarImageList.OUTPUT, EventSubjectNames.ViewMenuEventsWindowClicked)));
            // Execute also answers F5, the only shortcut besides Save's.
            Items.Add(CreateMenu("&Query",
                CreateItem("&Check", ToolbarImageList.CHECK, EventSubjectNames.MainFormCheckQueryClicked),
                CreateItem("&Execute", ToolbarImageList.EXECUTEQUERY, EventSubjectNames.ExecuteQueryClicked, Keys.F5),
                CreateItem("C&ancel", ToolbarImageList.CANCEL, EventSubjectNames.CancelQueryClicked)));
            Items.Add(CreateMenu("&Mapping",
                CreateItem("&New Mapping", ToolbarImageList.CREATEMAPPING, EventSubjectNames.CreateNewMapping)));
            ToolStripMenuItem checkForUpdates = new ToolStripMenuItem("Check for &Updates...");
            // The handler raises the event with the strip, not the item, as sender; the null check
            // makes a click with no subscribers do nothing.
            checkForUpdates.Click += delegate(object sender, EventArgs e) { if (CheckForUpdatesClicked != null) CheckForUpdatesClicked(this, e); };
            ToolStripMenuItem about = new ToolStripMenuItem("&About");
            // Only About gets a picture in Help; Check for Updates keeps the default of none.
            about.ImageIndex = ToolbarImageList.INFO;
            about.Click += delegate(object sender, EventArgs e) { if (AboutClicked != null) AboutClicked(this, e); };
            Items.Add(CreateMenu("&Help", checkForUpdates, new ToolStripSeparator(), about));
        }

        /// <summary>
        /// True once the open project has changes that are not saved.
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// What the menu acts on; null for nothing.
        /// </summary>
        public object View { get; set; }

        /// <summary>
        /// Raised when Help &gt; About is clicked; unlike the other commands it publishes no
        /// subject.
        /// </summary>
        public event EventHandler AboutClicked;

        public event EventHandler CheckForUpdatesClicked;

        private ToolStripMenuItem CreateMenu(string text, params ToolStripItem[] items)
        {
            ToolStripMenuItem menu = new ToolStripMenuItem(text);
            // The drop-down takes the strip's ImageList at build time, so item ImageIndex values
            // refer to ToolbarImageList slots; replacing the strip's list afterwards does not
            // reach menus already built.
            menu.DropDown.ImageList = ImageList;
            menu.DropDownItems.AddRange(items);
            return menu;
        }

        /// <summary>
        /// An item with the picture of the ToolbarImageList slot (none for -1) that publishes the
        /// subject when clicked.
        /// </summary>
        private static ToolStripMenuItem CreateItem(string text, int imageIndex, string subject, Keys shortcut = Keys.None)
        {
            // Static, so the click handler captures only the subject string and none of the
            // strip's state.
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            // An index of -1 selects no image.
            item.ImageIndex = imageIndex;
            // The default Keys.None leaves the item without a shortcut.
            item.ShortcutKeys = shortcut;
            // Each click publishes a new SystemEvent with the subject and no arguments, so
            // subscribers must find what to act on elsewhere.
            item.Click += delegate { PublishSubscribeManager.GetService().Publish(new SystemEvent(subject)); };
            return item;
        }
    }
}
