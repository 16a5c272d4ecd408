using System.Windows.Forms;

namespace Studio.Controls.Base
{
    /// <summary>
    /// The base of the studio's controls: a control shows a view, tells whether its content was
    /// modified, and is cleared when the window holding it is closed.
    /// </summary>
    public class BaseControl : UserControl
    {
        /// <summary>
        /// True once the content differs from what was last loaded or saved.
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// What the control shows; null shows nothing.
        /// </summary>
        public object View { get; set; }

        /// <summary>
        /// Empties the control and forgets its view.
        /// </summary>
        public virtual void ClearControl()
        {
            View = null;
            IsModified = false;
        }
    }
}
