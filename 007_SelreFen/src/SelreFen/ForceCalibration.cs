using System;
using System.Windows.Forms;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    /// <summary>
    /// Force calibration, opened from the IO menu. WindowUtility enables ForceTimer and checks
    /// ForceCheck when the controller reports the force test done.
    /// </summary>
    public class ForceCalibration : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Timer ForceTimer;
        public System.Windows.Forms.CheckBox ForceCheck;

        public ForceCalibration(WindowUtility utility, DMC dmc, DatabaseCentre database, Schedule schedule)
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ForceTimer = new System.Windows.Forms.Timer(this.components);
            this.ForceCheck = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // ForceCheck
            // 
            this.ForceCheck.Enabled = false;
            this.ForceCheck.Location = new System.Drawing.Point(20, 20);
            this.ForceCheck.Name = "ForceCheck";
            this.ForceCheck.Size = new System.Drawing.Size(200, 24);
            this.ForceCheck.TabIndex = 0;
            this.ForceCheck.Text = "Force Check";
            // 
            // ForceCalibration
            // 
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Controls.Add(this.ForceCheck);
            this.Name = "ForceCalibration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Force Calibration";
            this.ResumeLayout(false);
        }
    }
}
