// Stand-in for the commercial UI suite ActiproSoftware.* (not served by any registry): the panel of a
// navigation bar, here a plain panel that holds its controls.
using System.ComponentModel;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.NavigationBar
{
    /// <summary>
    /// One page of a navigation bar.
    /// </summary>
    public class NavigationBarPanel : Panel, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
