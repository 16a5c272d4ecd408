// Stand-in for the commercial UI suite ActiproSoftware.* (not served by any registry): the dock
// manager, which hosts document windows as tabs in the middle of its host control.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.TabStrip;

namespace ActiproSoftware.UIStudio.Dock
{
    /// <summary>
    /// Hosts the document windows: a tab control that fills the part of the host control that its
    /// docked containers leave free. A middle click on a tab, or Close on its context menu, closes the
    /// document.
    /// </summary>
    public class DockManager : Component, ISupportInitialize
    {
        private readonly TabControl documents = new TabControl();
        private readonly List<DocumentWindow> openDocuments = new List<DocumentWindow>();
        private readonly ContextMenuStrip tabMenu = new ContextMenuStrip();
        private DocumentWindow tabMenuWindow;
        private Control hostContainerControl;

        public DockManager(IContainer container)
        {
            container.Add(this);
            documents.Dock = DockStyle.Fill;
            documents.MouseUp += Documents_MouseUp;
            tabMenu.Items.Add("Close", null, delegate { tabMenuWindow.Close(); });
            DocumentWindows = new DocumentWindowCollection(openDocuments);
        }

        public VisualStudio2005DockRenderer DockRenderer { get; set; }

        public DocumentMdiStyle DocumentMdiStyle { get; set; }

        public VisualStudio2005DocumentWindowTabStripRenderer TabbedMdiContainerTabStripRenderer { get; set; }

        public VisualStudio2005ToolWindowTabStripRenderer ToolWindowContainerTabStripRenderer { get; set; }

        public bool TabbedMdiTabImagesVisible { get; set; }

        /// <summary>
        /// The open document windows, in the order they were opened.
        /// </summary>
        public DocumentWindowCollection DocumentWindows { get; private set; }

        /// <summary>
        /// The control whose free middle shows the document tabs.
        /// </summary>
        public Control HostContainerControl
        {
            get { return hostContainerControl; }
            set
            {
                hostContainerControl = value;
                value.Controls.Add(documents);
                documents.BringToFront();
            }
        }

        /// <summary>
        /// Raised after a document window has been closed.
        /// </summary>
        public event TabbedMdiWindowEventHandler WindowClosed;

        public void BeginInit()
        {
        }

        /// <summary>
        /// The documents are laid out last, after every docked control the host gained meanwhile.
        /// </summary>
        public void EndInit()
        {
            documents.BringToFront();
        }

        internal void OpenDocument(DocumentWindow window)
        {
            TabPage page = new TabPage(window.Text);
            window.Dock = DockStyle.Fill;
            page.Controls.Add(window);
            documents.TabPages.Add(page);
            openDocuments.Add(window);
        }

        internal void CloseDocument(DocumentWindow window)
        {
            TabPage page = (TabPage)window.Parent;
            page.Controls.Remove(window);
            documents.TabPages.Remove(page);
            page.Dispose();
            openDocuments.Remove(window);
            if (WindowClosed != null)
            {
                WindowClosed(this, new TabbedMdiWindowEventArgs(window));
            }
        }

        private void Documents_MouseUp(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < documents.TabCount; i++)
            {
                if (!documents.GetTabRect(i).Contains(e.Location))
                {
                    continue;
                }
                DocumentWindow window = (DocumentWindow)documents.TabPages[i].Controls[0];
                if (e.Button == MouseButtons.Middle)
                {
                    window.Close();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    tabMenuWindow = window;
                    tabMenu.Show(documents, e.Location);
                }
                return;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                documents.Dispose();
                tabMenu.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The open document windows; a key finds one.
    /// </summary>
    public class DocumentWindowCollection : ReadOnlyCollection<DocumentWindow>
    {
        internal DocumentWindowCollection(IList<DocumentWindow> list) : base(list)
        {
        }

        /// <summary>
        /// The open document window with the key, or null.
        /// </summary>
        public DocumentWindow this[string key]
        {
            get
            {
                foreach (DocumentWindow window in this)
                {
                    if (window.Key == key)
                    {
                        return window;
                    }
                }
                return null;
            }
        }
    }
}
