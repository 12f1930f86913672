/*
 * Starts the Windows Forms application with visual styles and GDI+ text rendering, running
 * MainDialog until it closes.
 */
using System;
using System.Windows.Forms;

namespace FenroTia
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainDialog());
        }
    }
}
