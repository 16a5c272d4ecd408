using System.Windows.Forms;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Database Explorer: the tree of the connected database's objects.
    /// </summary>
    public class DatabaseExplorerControl : BaseControl
    {
        private readonly TreeView tree = new TreeView();

        public DatabaseExplorerControl()
        {
            tree.Dock = DockStyle.Fill;
            Controls.Add(tree);
        }
    }
}
