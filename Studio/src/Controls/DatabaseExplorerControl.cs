/*
 * On construction the control subscribes to the connected and closed events through the
 * publish-subscribe service, and it unsubscribes from both in Dispose. Either handler may run on a
 * thread other than the one that owns the tree, so each passes its work through BeginInvoke when
 * InvokeRequired is true. A connection rebuilds the whole tree in ShowDatabase from the metadata
 * that the database connection service holds at that moment. A close event or ClearControl simply
 * removes every node.
 */
using System;
using System.Windows.Forms;
using ActiveDatabaseSoftware.ActiveQueryBuilder;
using Controls.ImageLists;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using Services;
using Services.Interfaces;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Database Explorer: the tree of the connected database's objects. On "Database.Connected"
    /// it shows the connection with its tables and each table's columns and types, as the database
    /// connection service loaded them; on "Database.Closed" it empties.
    /// </summary>
    public class DatabaseExplorerControl : BaseControl
    {
        private readonly TreeView tree = new TreeView();
        /// <summary>
        /// Both events are kept in fields so that Dispose can hand the same objects to UnSubscribe.
        /// </summary>
        private readonly SystemEvent connectedEvent = new SystemEvent(EventSubjectNames.DatabaseConnectedSubject);
        private readonly SystemEvent closedEvent = new SystemEvent(EventSubjectNames.DatabaseClosed);

        public DatabaseExplorerControl()
        {
            tree.Dock = DockStyle.Fill;
            tree.ImageList = DatabaseExplorerImageList.GetImageList();
            Controls.Add(tree);
            PublishSubscribeManager.GetService().Subscribe(connectedEvent, new EnterpriseEventDelegate.ProcessEnterpriseEvent(DatabaseConnected));
            PublishSubscribeManager.GetService().Subscribe(closedEvent, new EnterpriseEventDelegate.ProcessEnterpriseEvent(DatabaseClosed));
        }

        private void DatabaseConnected(SystemEvent anEvent)
        {
            DatabaseConnectionSystemEvent connected = anEvent as DatabaseConnectionSystemEvent;
            // The metadata is read from the service when the event arrives, not from the event
            // itself, which supplies only the connection name; an event that is not a
            // DatabaseConnectionSystemEvent gives the root node an empty name.
            MetadataContainer metadata = ServiceManager.GetService<IDatabaseConnectionService>("DatabaseConnectionService").MetadataContainer;
            string connectionName = connected != null ? connected.ConnectionName : string.Empty;
            if (InvokeRequired)
            {
                // BeginInvoke queues ShowDatabase on the control's thread and returns at once; the
                // name and metadata are captured now and passed along as arguments.
                BeginInvoke(new Action<string, MetadataContainer>(ShowDatabase), connectionName, metadata);
            }
            else
            {
                ShowDatabase(connectionName, metadata);
            }
        }

        private void DatabaseClosed(SystemEvent anEvent)
        {
            if (InvokeRequired)
            {
                // The Clear method of the tree's node collection is bound here and runs later, on
                // the control's thread.
                BeginInvoke(new Action(tree.Nodes.Clear));
            }
            else
            {
                tree.Nodes.Clear();
            }
        }

        private void ShowDatabase(string connectionName, MetadataContainer metadata)
        {
            // BeginUpdate and EndUpdate must stay paired so repainting resumes, and clearing first
            // makes a second connection replace the tree rather than add a second root.
            tree.BeginUpdate();
            tree.Nodes.Clear();
            TreeNode database = CreateNode(connectionName, DatabaseExplorerImageList.DATABASE);
            for (int i = 0; i < metadata.Count; i++)
            {
                // Container entries that are not MetadataTable are skipped, so only tables become
                // child nodes of the root.
                MetadataTable table = metadata[i] as MetadataTable;
                if (table == null)
                {
                    continue;
                }
                TreeNode tableNode = CreateNode(table.NameStrNotQuoted, DatabaseExplorerImageList.TABLE);
                for (int f = 0; f < table.Fields.Count; f++)
                {
                    MetadataField field = table.Fields[f];
                    // Each column reads as its unquoted name followed by its type in brackets; a
                    // field named Id whose FieldType prints as Int32 appears as "Id (Int32)".
                    tableNode.Nodes.Add(CreateNode(field.NameStrNotQuoted + " (" + field.FieldType + ")", DatabaseExplorerImageList.COLUMN));
                }
                database.Nodes.Add(tableNode);
            }
            tree.Nodes.Add(database);
            // Only the root is expanded, so the tables show but their columns stay folded.
            database.Expand();
            tree.EndUpdate();
        }

        private static TreeNode CreateNode(string text, int imageIndex)
        {
            TreeNode node = new TreeNode(text);
            node.ImageIndex = imageIndex;
            // Giving the selected image the same index keeps a node's icon unchanged when it is
            // selected.
            node.SelectedImageIndex = imageIndex;
            return node;
        }

        public override void ClearControl()
        {
            base.ClearControl();
            tree.Nodes.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PublishSubscribeManager.GetService().UnSubscribe(connectedEvent);
                PublishSubscribeManager.GetService().UnSubscribe(closedEvent);
            }
            base.Dispose(disposing);
        }
    }
}
