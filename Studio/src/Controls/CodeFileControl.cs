using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// Shows the text of a generated code file.
    /// </summary>
    public class CodeFileControl : BaseControl
    {
        private readonly TextBox code = new TextBox();

        public CodeFileControl()
        {
            code.Multiline = true;
            code.ReadOnly = true;
            code.ScrollBars = ScrollBars.Both;
            code.WordWrap = false;
            code.BackColor = SystemColors.Window;
            code.Font = new Font(FontFamily.GenericMonospace, 9f);
            code.Dock = DockStyle.Fill;
            Controls.Add(code);
        }

        /// <summary>
        /// The text shown.
        /// </summary>
        public string Code
        {
            get { return code.Text; }
        }

        /// <summary>
        /// Shows the file's text in place of what was shown.
        /// </summary>
        public void ShowFile(FileInfo file)
        {
            View = file;
            code.Text = File.ReadAllText(file.FullName);
        }
    }
}
