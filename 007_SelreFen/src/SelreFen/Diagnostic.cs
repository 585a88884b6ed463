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
        private WindowUtility _utility;
        private DMC _dmc;
        private DatabaseCentre _database;
        private Schedule _schedule;

        public Diagnostic(WindowUtility utility, DMC dmc, DatabaseCentre database, Schedule schedule)
        {
            this._utility = utility;
            this._dmc = dmc;
            this._database = database;
            this._schedule = schedule;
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
