using System;
using System.Drawing;
using System.Windows.Forms;
using DbCommon.Interfaces;
using IxvaTro.DomainViewModel;
using Services;
using Services.Interfaces;

namespace Studio.Forms
{
    /// <summary>
    /// The project's database connection: its name, database engine, provider and connection
    /// string. The engines and their providers are those the database connection service supports;
    /// OK writes the values into the connection it was opened on.
    /// </summary>
    public class DatabaseConnectionForm : Form
    {
        private readonly IDatabaseConnectionInfo connectionInfo;
        private readonly TextBox connectionName = new TextBox();
        private readonly ComboBox engine = new ComboBox();
        private readonly ComboBox provider = new ComboBox();
        private readonly TextBox connectionString = new TextBox();

        public DatabaseConnectionForm(IDatabaseConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
            IDatabaseConnectionService service = ServiceManager.GetService<IDatabaseConnectionService>("DatabaseConnectionService");

            Text = "Database Connection";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 250);

            AddLabel("Name:", 15);
            connectionName.SetBounds(130, 12, 318, 20);
            connectionName.Text = connectionInfo.ConnectionName;
            AddLabel("Database engine:", 45);
            engine.SetBounds(130, 42, 318, 21);
            engine.DropDownStyle = ComboBoxStyle.DropDownList;
            engine.DisplayMember = "Text";
            AddLabel("Provider:", 75);
            provider.SetBounds(130, 72, 318, 21);
            provider.DropDownStyle = ComboBoxStyle.DropDownList;
            provider.DisplayMember = "Text";
            AddLabel("Connection string:", 105);
            connectionString.SetBounds(130, 102, 318, 100);
            connectionString.Multiline = true;
            connectionString.ScrollBars = ScrollBars.Vertical;
            connectionString.Text = connectionInfo.ConnectionString;

            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(292, 215, 75, 23);
            ok.Click += new EventHandler(Ok_Click);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(373, 215, 75, 23);
            Controls.AddRange(new Control[] { connectionName, engine, provider, connectionString, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;

            engine.SelectedIndexChanged += delegate
            {
                provider.Items.Clear();
                provider.Items.AddRange(service.GetSupportedProvidersForDatabaseEngine((DatabaseEngineViewModel)engine.SelectedItem).GetAll());
                SelectProvider();
            };
            foreach (DatabaseEngineViewModel supported in service.GetSupportedDatabaseEngines().GetAll())
            {
                engine.Items.Add(supported);
                if (supported.DatabaseType == connectionInfo.DatabaseType)
                {
                    engine.SelectedItem = supported;
                }
            }
        }

        private void AddLabel(string text, int top)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(12, top, 112, 20);
            Controls.Add(label);
        }

        /// <summary>
        /// Selects the connection's provider when the engine offers it, else the engine's first.
        /// </summary>
        private void SelectProvider()
        {
            foreach (DatabaseProvidersViewModel offered in provider.Items)
            {
                if (connectionInfo.ConnectionProvider != null
                    && offered.DBProvider.DbMetadata.ProviderId == connectionInfo.ConnectionProvider.DbMetadata.ProviderId)
                {
                    provider.SelectedItem = offered;
                    return;
                }
            }
            if (provider.Items.Count > 0)
            {
                provider.SelectedIndex = 0;
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            if (engine.SelectedItem == null || provider.SelectedItem == null)
            {
                MessageBox.Show(this, "Choose a database engine and a provider.", Text);
                return;
            }
            connectionInfo.ConnectionName = connectionName.Text;
            connectionInfo.DatabaseType = ((DatabaseEngineViewModel)engine.SelectedItem).DatabaseType;
            connectionInfo.ConnectionProvider = ((DatabaseProvidersViewModel)provider.SelectedItem).DBProvider;
            connectionInfo.ConnectionString = connectionString.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
