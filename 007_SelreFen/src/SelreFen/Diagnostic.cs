using System;
using System.Windows.Forms;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    /// <summary>
    /// IO status display, opened from the IO menu.
    /// </summary>
    public class Diagnostic : System.Windows.Forms.Form
    {

        public Diagnostic(WindowUtility utility, DMC dmc, DatabaseCentre database, Schedule schedule)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Name = "Diagnostic";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IO Status Display";
            this.ResumeLayout(false);
        }
    }
}
