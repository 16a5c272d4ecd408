using System.Windows.Forms;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Project Explorer: the tree of the open project.
    /// </summary>
    public class SolutionExplorerControl : BaseControl
    {
        private readonly TreeView tree = new TreeView();

        public SolutionExplorerControl(string explorerName)
        {
            ExplorerName = explorerName;
            tree.Dock = DockStyle.Fill;
            Controls.Add(tree);
        }

        /// <summary>
        /// The name the explorer was created with.
        /// </summary>
        public string ExplorerName { get; private set; }
    }
}
