using System.Windows.Forms;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Types Explorer: the tree of the types a project can map.
    /// </summary>
    public class TypesControl : BaseControl
    {
        private readonly TreeView tree = new TreeView();

        public TypesControl()
        {
            tree.Dock = DockStyle.Fill;
            Controls.Add(tree);
        }

        /// <summary>
        /// The subject published when an item of the tree is clicked.
        /// </summary>
        public string EventClickNotification { get; set; }
    }
}
