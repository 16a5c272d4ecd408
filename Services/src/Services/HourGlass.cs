using System;
using System.Windows.Forms;

namespace Services
{
    /// <summary>
    /// Shows the wait cursor while it lives: <c>using (new HourGlass()) { ... }</c>. Dispose puts
    /// back the cursor that was shown before.
    /// </summary>
    public class HourGlass : IDisposable
    {
        private readonly Cursor previousCursor;

        public HourGlass()
        {
            previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = previousCursor;
        }
    }
}
