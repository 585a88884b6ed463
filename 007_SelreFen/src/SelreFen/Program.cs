using System;
using System.Windows.Forms;

namespace SelreFen
{
    static class Program
    {
        /// <summary>   The operator station starts here, on its main window. </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
