/*
 * Starts the Windows Forms application with visual styles and GDI text rendering as the default,
 * then runs Form1 until it closes.
 */
using System;
using System.Windows.Forms;

namespace Secure_SD_Key
{
    internal static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
