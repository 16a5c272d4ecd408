using System.Drawing;
using System.Windows.Forms;
using Common.Types;
using DBCommon.Common;
using DbCommon.Interfaces;
using IxvaTro.DomainViewModel;
using Services;
using Services.Interfaces;

namespace Studio.Controls
{
    /// <summary>
    /// The rows of a database connection on a form: its database engine, provider, name and
    /// connection string. The engines and their providers are those the database connection
    /// service supports; choosing an engine selects the provider of the connection shown when
    /// the engine offers it, else the engine's first.
    /// </summary>
    public class DatabaseConnectionControl : UserControl
    {
        private readonly ComboBox engineBox = new ComboBox();
        private readonly ComboBox providerBox = new ComboBox();
        private readonly TextBox connectionNameBox = new TextBox();
        private readonly TextBox connectionStringBox = new TextBox();
        private string providerId;
        private int top;

        public DatabaseConnectionControl()
        {
            IDatabaseConnectionService service = ServiceManager.GetService<IDatabaseConnectionService>("DatabaseConnectionService");
            AddRow(this, ref top, "Database engine:", engineBox);
            AddRow(this, ref top, "Provider:", providerBox);
            AddRow(this, ref top, "Connection name:", connectionNameBox);
            AddRow(this, ref top, "Connection string:", connectionStringBox);
            Size = new Size(480, top);

            engineBox.DropDownStyle = ComboBoxStyle.DropDownList;
            engineBox.DisplayMember = "DatabaseName";
            engineBox.Items.AddRange(service.GetSupportedDatabaseEngines().GetAll());
            engineBox.SelectedIndexChanged += delegate
            {
                providerBox.Items.Clear();
                providerBox.Items.AddRange(service.GetSupportedProvidersForDatabaseEngine(Engine).GetAll());
                if (providerBox.Items.Count > 0)
                    providerBox.SelectedIndex = 0;
                foreach (DatabaseProvidersViewModel offered in providerBox.Items)
                {
                    if (ProviderIdOf(offered.DBProvider) == providerId)
                        providerBox.SelectedItem = offered;
                }
            };
            providerBox.DropDownStyle = ComboBoxStyle.DropDownList;
            providerBox.DisplayMember = "ProviderName";
        }

        /// <summary>
        /// Selects the engine of the database type; null when none is selected.
        /// </summary>
        public DatabaseType? DatabaseType
        {
            get { return Engine == null ? (DatabaseType?)null : Engine.DatabaseType; }
            set
            {
                engineBox.SelectedItem = null;
                foreach (DatabaseEngineViewModel engine in engineBox.Items)
                {
                    if (engine.DatabaseType == value)
                        engineBox.SelectedItem = engine;
                }
            }
        }

        public string ConnectionString
        {
            get { return connectionStringBox.Text.Trim(); }
            set { connectionStringBox.Text = value; }
        }

        /// <summary>
        /// Whether an engine and one of its providers are selected.
        /// </summary>
        public bool HasProvider
        {
            get { return Engine != null && Provider != null; }
        }

        private DatabaseEngineViewModel Engine
        {
            get { return engineBox.SelectedItem as DatabaseEngineViewModel; }
        }

        private DatabaseProvidersViewModel Provider
        {
            get { return providerBox.SelectedItem as DatabaseProvidersViewModel; }
        }

        /// <summary>
        /// Shows the connection's engine, provider, name and connection string.
        /// </summary>
        public void ShowConnection(IDatabaseConnectionInfo connection)
        {
            providerId = ProviderIdOf(connection.ConnectionProvider);
            DatabaseType = connection.DatabaseType;
            connectionNameBox.Text = connection.ConnectionName;
            ConnectionString = connection.ConnectionString;
        }

        /// <summary>
        /// Writes the selected engine and provider and the name (defaultName when none is given)
        /// and connection string into the connection (HasProvider must hold); true when the rows
        /// differ from its values.
        /// </summary>
        public bool WriteConnection(IDatabaseConnectionInfo connection, string defaultName)
        {
            string name = connectionNameBox.Text.Trim();
            bool changed = connection.DatabaseType != Engine.DatabaseType || connection.ConnectionName != name
                || ProviderIdOf(connection.ConnectionProvider) != ProviderIdOf(Provider.DBProvider)
                || connection.ConnectionString != ConnectionString;
            connection.ConnectionName = name.Length > 0 ? name : defaultName;
            connection.DatabaseType = Engine.DatabaseType;
            connection.ConnectionProvider = Provider.DBProvider;
            connection.ConnectionString = ConnectionString;
            return changed;
        }

        private static string ProviderIdOf(IDbProvider provider)
        {
            return provider == null ? null : provider.DbMetadata.ProviderId;
        }

        /// <summary>
        /// Adds a labelled field to the parent at top and moves top below it; the project form
        /// lays out its own rows with it, so that they line up with these.
        /// </summary>
        internal static void AddRow(Control parent, ref int top, string label, Control field)
        {
            Label caption = new Label();
            caption.Text = label;
            caption.SetBounds(12, top + 3, 115, 20);
            field.SetBounds(130, top, 340, 23);
            parent.Controls.Add(caption);
            parent.Controls.Add(field);
            top += 30;
        }
    }
}
