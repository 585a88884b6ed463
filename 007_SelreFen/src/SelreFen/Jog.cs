using System;
using System.Windows.Forms;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    /// <summary>
    /// The operator's jog dialog, opened by the Jog button. The caller passes the schedule to copy
    /// and the tack/weld options before showing it, and stops the controller after it closes.
    /// </summary>
    public class Jog : System.Windows.Forms.Form
    {
        private object _scheduleToCopy;
        private bool _fTack;
        private bool _fTackAndWeld;
        private bool _fWeld;

        public Jog(WindowUtility utility, DMC dmc, DatabaseCentre database, Schedule schedule)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Name = "Jog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Jog";
            this.ResumeLayout(false);
        }

        public void AddScheduleToCopy(object scheduleToCopy)
        {
            this._scheduleToCopy = scheduleToCopy;
        }

        public bool Tack
        {
            set { this._fTack = value; }
        }

        public bool TackAndWeld
        {
            set { this._fTackAndWeld = value; }
        }

        public bool Weld
        {
            set { this._fWeld = value; }
        }
    }
}
