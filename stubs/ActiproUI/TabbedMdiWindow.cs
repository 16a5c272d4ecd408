// Stand-in for the commercial UI suite ActiproSoftware.* (not served by any registry): the windows a
// DockManager shows as tabs, tool windows in their containers and document windows in the middle of
// the form.
using System;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.ComponentModel;

namespace ActiproSoftware.UIStudio.Dock
{
    /// <summary>
    /// A window shown as one tab of a tab control; its Text is the tab's text.
    /// </summary>
    public class TabbedMdiWindow : Control
    {
        public DockManager DockManager { get; set; }

        public Image Image { get; set; }

        public string Key { get; set; }

        /// <summary>
        /// Brings the window's tab to the front.
        /// </summary>
        public virtual void Activate()
        {
            TabPage page = Parent as TabPage;
            if (page != null && page.Parent is TabControl)
            {
                ((TabControl)page.Parent).SelectedTab = page;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Parent is TabPage)
            {
                Parent.Text = Text;
            }
        }
    }

    /// <summary>
    /// A window docked in a ToolWindowContainer.
    /// </summary>
    public class ToolWindow : TabbedMdiWindow
    {
        public DefaultableBoolean CanBecomeDocument { get; set; }

        public Size DockedSize { get; set; }
    }

    /// <summary>
    /// A window shown as a tab in the middle of the DockManager's host: the first Activate opens it,
    /// Close takes it away again.
    /// </summary>
    public class DocumentWindow : TabbedMdiWindow
    {
        public DocumentWindow(DockManager dockManager, string key, string text)
        {
            DockManager = dockManager;
            Key = key;
            Text = text;
        }

        public override void Activate()
        {
            if (Parent == null)
            {
                DockManager.OpenDocument(this);
            }
            base.Activate();
        }

        /// <summary>
        /// Removes the window's tab and raises the DockManager's WindowClosed. The window itself is
        /// kept, so it can be activated again.
        /// </summary>
        public void Close()
        {
            if (Parent != null)
            {
                DockManager.CloseDocument(this);
            }
        }
    }

    public enum DocumentMdiStyle
    {
        TabbedMdi
    }

    public delegate void TabbedMdiWindowEventHandler(object sender, TabbedMdiWindowEventArgs e);

    public class TabbedMdiWindowEventArgs : EventArgs
    {
        public TabbedMdiWindowEventArgs(TabbedMdiWindow window)
        {
            TabbedMdiWindow = window;
        }

        public TabbedMdiWindow TabbedMdiWindow { get; private set; }
    }
}
