/*
 * Builds a fixed-size About dialog in code, centred on its parent, showing the title and version
 * read from the program's assembly and an OK button.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Studio.Forms
{
    /// <summary>
    /// Help > About: the program's title and version, read from its assembly.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Assembly assembly = typeof(AboutBox).Assembly;
            string title = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute))).Title;
            Text = "About " + title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 130);
            Label titleLabel = new Label();
            titleLabel.Text = title;
            // The title keeps the form's font family but is bold at 12 points.
            titleLabel.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
            titleLabel.SetBounds(12, 12, 296, 24);
            Label versionLabel = new Label();
            // The version is the assembly name's Version, printed in its four-part form such as
            // 1.0.0.0.
            versionLabel.Text = "Version " + assembly.GetName().Version;
            versionLabel.SetBounds(12, 44, 296, 20);
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(233, 95, 75, 23);
            Controls.AddRange(new Control[] { titleLabel, versionLabel, ok });
            // Setting the same button as accept and cancel makes both Enter and Escape close the
            // dialog with DialogResult.OK.
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
