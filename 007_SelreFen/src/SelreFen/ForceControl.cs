using System;
using System.Windows.Forms;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    /// <summary>
    /// Vacuum set points, opened from the IO menu.
    /// </summary>
    public class ForceControl : System.Windows.Forms.Form
    {

        public ForceControl(WindowUtility utility, DMC dmc, DatabaseCentre database, Schedule schedule)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Name = "ForceControl";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Vacuum SetPoint";
            this.ResumeLayout(false);
        }
    }
}
