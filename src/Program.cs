using System;
using System.Windows.Forms;

namespace PointAndShoot
{
    /// <summary>
    /// The application entry point. It hosts MainForm on an STA thread, which Windows Forms
    /// requires.
    /// </summary>
    sealed class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
