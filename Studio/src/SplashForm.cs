using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Studio.Forms
{
    /// <summary>
    /// The window shown while the main window loads: the program's title and version.
    /// </summary>
    public class SplashForm : Form
    {
        private readonly string title;
        private readonly string version;

        public SplashForm()
        {
            Assembly assembly = typeof(SplashForm).Assembly;
            title = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute))).Title;
            version = "Version " + assembly.GetName().Version;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 180);
            BackColor = SystemColors.Window;
        }

        /// <summary>
        /// Lets the window show and paint at once: the main window keeps the UI thread busy while it
        /// loads, so no message would get through before the splash closes.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
            if (value)
            {
                Application.DoEvents();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Font titleFont = new Font(Font.FontFamily, 20F, FontStyle.Bold))
            {
                e.Graphics.DrawString(title, titleFont, SystemBrushes.WindowText, 20, 40);
            }
            e.Graphics.DrawString(version + Environment.NewLine + "Loading...", Font, SystemBrushes.WindowText, 22, 100);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }
}
