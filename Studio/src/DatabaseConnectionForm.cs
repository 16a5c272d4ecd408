/*
 * Modal dialog that edits an IDatabaseConnectionInfo through a DatabaseConnectionControl. The
 * control is filled from that object when the form is built, and OK writes the values back only
 * after a provider is chosen. Cancel closes through its DialogResult without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DbCommon.Interfaces;
using Studio.Controls;

namespace Studio.Forms
{
    /// <summary>
    /// The project's database connection: its database engine, provider, name and connection
    /// string (see DatabaseConnectionControl); OK writes the values into the connection it was
    /// opened on.
    /// </summary>
    public class DatabaseConnectionForm : Form
    {
        /// <summary>
        /// The object OK writes into; the form holds the caller's reference, so the caller sees the
        /// new values after OK.
        /// </summary>
        private readonly IDatabaseConnectionInfo connectionInfo;
        private readonly DatabaseConnectionControl connection = new DatabaseConnectionControl();

        public DatabaseConnectionForm(IDatabaseConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
            Text = "Database Connection";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 177);

            connection.Top = 12;
            // Filled before the form is shown so the current values appear for editing.
            connection.ShowConnection(connectionInfo);
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(314, 142, 75, 23);
            // OK has no DialogResult, so the form stays open until Ok_Click sets one; this lets
            // the provider check keep the dialog open.
            ok.Click += new EventHandler(Ok_Click);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(395, 142, 75, 23);
            Controls.AddRange(new Control[] { connection, ok, cancel });
            // Enter runs Ok_Click and Esc closes as Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            if (!connection.HasProvider)
            {
                // The form stays open after the message so the user can pick a provider.
                MessageBox.Show(this, "Choose a database engine and a provider.", Text);
                return;
            }
            // Written before DialogResult is set, so a caller that gets OK finds the connection
            // already updated.
            connection.WriteConnection(connectionInfo, string.Empty);
            // Setting DialogResult closes the modal form and returns OK from ShowDialog.
            DialogResult = DialogResult.OK;
        }
    }
}
