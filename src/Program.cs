using System;
using System.Windows.Forms;

namespace CPS_NoneDisplay
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // Throws if called after any window exists, so it precedes Run.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormSystemInfo());
        }
    }
}
