// Stand-in for the commercial UI suite ActiproSoftware.* (not served by any registry): the docked
// containers that hold tool windows.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.Dock
{
    /// <summary>
    /// Shows its tool windows as tabs (in more rows when they don't fit in one), under a title bar
    /// with the selected window's Text. A tool window added to Controls goes to a tab of its own.
    /// </summary>
    public class ToolWindowContainer : Control
    {
        private readonly TabControl tabs = new TabControl();
        private readonly Label title = new Label();

        public ToolWindowContainer()
        {
            tabs.Dock = DockStyle.Fill;
            tabs.Alignment = TabAlignment.Bottom;
            tabs.Multiline = true;
            tabs.SelectedIndexChanged += delegate { ShowTitle(); };
            title.Dock = DockStyle.Top;
            title.Height = 20;
            title.TextAlign = ContentAlignment.MiddleLeft;
            title.BackColor = SystemColors.ActiveCaption;
            title.ForeColor = SystemColors.ActiveCaptionText;
            Controls.Add(tabs);
            Controls.Add(title);
        }

        public DockManager DockManager { get; set; }

        /// <summary>
        /// The tool window whose tab is in front; setting one brings it to the front.
        /// </summary>
        public ToolWindow SelectedToolWindow
        {
            get { return tabs.SelectedTab == null ? null : (ToolWindow)tabs.SelectedTab.Controls[0]; }
            set
            {
                if (value != null)
                {
                    value.Activate();
                }
            }
        }

        protected override ControlCollection CreateControlsInstance()
        {
            return new ToolWindowCollection(this);
        }

        private void AddToolWindow(ToolWindow window)
        {
            TabPage page = new TabPage(window.Text);
            page.Controls.Add(window);
            window.TextChanged += delegate { ShowTitle(); };
            tabs.TabPages.Add(page);
            ShowTitle();
        }

        private void ShowTitle()
        {
            ToolWindow window = SelectedToolWindow;
            title.Text = window == null ? String.Empty : window.Text;
        }

        /// <summary>
        /// Sends each tool window to a tab of its own.
        /// </summary>
        private class ToolWindowCollection : ControlCollection
        {
            public ToolWindowCollection(ToolWindowContainer owner) : base(owner)
            {
            }

            public override void Add(Control value)
            {
                ToolWindow window = value as ToolWindow;
                if (window != null)
                {
                    ((ToolWindowContainer)Owner).AddToolWindow(window);
                }
                else
                {
                    base.Add(value);
                }
            }
        }
    }

    /// <summary>
    /// Stacks its containers, top to bottom (Vertical) or left to right (Horizontal), in the order
    /// they were added; each keeps its share of the room as its size had it.
    /// </summary>
    public class DockContainerContainer : Control
    {
        private const int Gap = 4;

        public DockManager DockManager { get; set; }

        public Orientation Orientation { get; set; }

        /// <summary>
        /// The selected tool window of the container that holds the focus, or null; setting one
        /// brings it to the front.
        /// </summary>
        public ToolWindow SelectedToolWindow
        {
            get
            {
                foreach (Control c in Controls)
                {
                    if (c.ContainsFocus && c is ToolWindowContainer)
                    {
                        return ((ToolWindowContainer)c).SelectedToolWindow;
                    }
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    value.Activate();
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int count = Controls.Count;
            if (count == 0)
            {
                return;
            }
            bool vertical = Orientation == Orientation.Vertical;
            Rectangle area = DisplayRectangle;
            int total = 0;
            foreach (Control c in Controls)
            {
                total += vertical ? c.Height : c.Width;
            }
            int room = (vertical ? area.Height : area.Width) - Gap * (count - 1);
            int position = vertical ? area.Top : area.Left;
            int end = position + room + Gap * (count - 1);
            for (int i = 0; i < count; i++)
            {
                Control c = Controls[i];
                int size = i == count - 1 ? end - position
                    : total > 0 ? (vertical ? c.Height : c.Width) * room / total : room / count;
                c.Bounds = vertical ? new Rectangle(area.Left, position, area.Width, size)
                    : new Rectangle(position, area.Top, size, area.Height);
                position += size + Gap;
            }
        }
    }
}
