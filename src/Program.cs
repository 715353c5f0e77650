/*
 * Starts the program by running MainForm on the STA thread that Windows Forms requires.
 */
using System;
using System.Windows.Forms;

namespace TileDownloader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
