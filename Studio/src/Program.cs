using System;
using System.Windows.Forms;

namespace Studio.Forms
{
    /// <summary>
    /// Starts the studio with its main window.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
