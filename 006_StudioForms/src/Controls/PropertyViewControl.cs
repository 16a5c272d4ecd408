using System.Windows.Forms;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Properties window: the properties of the item clicked last.
    /// </summary>
    public class PropertyViewControl : BaseControl
    {
        private readonly PropertyGrid grid = new PropertyGrid();

        public PropertyViewControl()
        {
            grid.Dock = DockStyle.Fill;
            Controls.Add(grid);
        }

        /// <summary>
        /// The subject of the events that tell which item was clicked.
        /// </summary>
        public string ViewModelClickedSubject { get; set; }
    }
}
