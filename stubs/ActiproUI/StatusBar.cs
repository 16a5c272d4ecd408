// Stand-in for the commercial UI suite ActiproSoftware.* (not served by any registry): the status bar,
// a status strip whose panels are found by their Key.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.Bar
{
    /// <summary>
    /// Shows its panels in a row at the bottom of the form and raises StatusBarPanelClick when one is
    /// clicked.
    /// </summary>
    public class StatusBar : StatusStrip
    {
        public StatusBar()
        {
            Panels = new StatusBarPanelCollection(this);
        }

        public StatusBarPanelCollection Panels { get; private set; }

        public event StatusBarPanelMouseEventHandler StatusBarPanelClick;

        internal void OnStatusBarPanelClick(StatusBarPanelMouseEventArgs e)
        {
            if (StatusBarPanelClick != null)
            {
                StatusBarPanelClick(this, e);
            }
        }
    }

    /// <summary>
    /// The panels of a status bar, in the order they show.
    /// </summary>
    public class StatusBarPanelCollection
    {
        private readonly StatusBar owner;
        private readonly List<StatusBarPanel> panels = new List<StatusBarPanel>();

        internal StatusBarPanelCollection(StatusBar owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The panel with the key, or null.
        /// </summary>
        public StatusBarPanel this[string key]
        {
            get { return panels.Find(p => p.Key == key); }
        }

        public void AddRange(StatusBarPanel[] items)
        {
            foreach (StatusBarPanel panel in items)
            {
                panel.StatusBar = owner;
                panels.Add(panel);
                owner.Items.Add(panel.Label);
            }
        }
    }

    /// <summary>
    /// One panel of a status bar.
    /// </summary>
    public class StatusBarPanel
    {
        internal readonly ToolStripStatusLabel Label = new ToolStripStatusLabel();

        public StatusBarPanel()
        {
            Label.AutoSize = false;
            Label.TextAlign = ContentAlignment.MiddleLeft;
            Label.MouseUp += delegate(object sender, MouseEventArgs e)
            {
                if (StatusBar != null)
                {
                    StatusBar.OnStatusBarPanelClick(new StatusBarPanelMouseEventArgs(this, e));
                }
            };
        }

        internal StatusBar StatusBar { get; set; }

        public string Key { get; set; }

        public string Text
        {
            get { return Label.Text; }
            set { Label.Text = value; }
        }

        public bool Visible
        {
            get { return Label.Available; }
            set { Label.Available = value; }
        }

        public int Width
        {
            get { return Label.Width; }
            set { Label.Width = value; }
        }
    }

    /// <summary>
    /// A panel with text and an image; a link panel shows its text as a link.
    /// </summary>
    public class StatusBarLabelPanel : StatusBarPanel
    {
        private StatusBarPanelAutoSize autoSize = StatusBarPanelAutoSize.None;

        /// <summary>
        /// None keeps the Width, Contents fits the text, Spring takes the room the others leave.
        /// </summary>
        public StatusBarPanelAutoSize AutoSize
        {
            get { return autoSize; }
            set
            {
                autoSize = value;
                Label.AutoSize = value == StatusBarPanelAutoSize.Contents;
                Label.Spring = value == StatusBarPanelAutoSize.Spring;
            }
        }

        public Image Image
        {
            get { return Label.Image; }
            set { Label.Image = value; }
        }

        public bool IsLink
        {
            get { return Label.IsLink; }
            set { Label.IsLink = value; }
        }
    }

    public delegate void StatusBarPanelMouseEventHandler(object sender, StatusBarPanelMouseEventArgs e);

    public class StatusBarPanelMouseEventArgs : MouseEventArgs
    {
        public StatusBarPanelMouseEventArgs(StatusBarPanel panel, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Panel = panel;
        }

        public StatusBarPanel Panel { get; private set; }
    }
}
