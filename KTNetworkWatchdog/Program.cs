/*
 * Turns on visual styles and TextRenderer-based text drawing, then runs TinyForm as the main form
 * until it closes.
 */
using System;
using System.Windows.Forms;
namespace KTNetworkWatchdog
{
    /// <summary>
    /// Program class for KTNetworkWatchdog
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new TinyForm());
        }
    }
}
