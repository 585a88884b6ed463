/*
 * Runs one force test through a throwaway JogUtility, waits for code outside the form to tick
 * ForceCheck, then turns the gauge reading into a new calibration factor. ForceTimer and
 * ForceCheck are public, which lets that code set them. ForceCheck is disabled, so the operator
 * cannot tick it, and its change event is the only thing that enables OK. Cancel closes the dialog
 * without storing anything.
 */
using System;
using System.Windows.Forms;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    /// <summary>
    /// Force calibration, opened from the IO menu. Force Test sends the arm distance and the force
    /// setting to the controller (JogUtility.StartMeasureForce: XDIS, FRCTST, XQ#ELEC5,5). When the
    /// controller reports the force reached (ERROR 103), WindowUtility checks ForceCheck and starts
    /// ForceTimer, which holds the force one interval and raises the arms. The operator enters the
    /// force the gauge measured; OK stores the calibration under which the setting gives the force
    /// it names (DatabaseCentre, read back by GetForceCalibration for Utility.GetWeldForce).
    /// </summary>
    public class ForceCalibration : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Timer ForceTimer;
        public System.Windows.Forms.CheckBox ForceCheck;
        private System.Windows.Forms.Label lblForce;
        private System.Windows.Forms.NumericUpDown nudForce;
        private System.Windows.Forms.Label lblDistance;
        private System.Windows.Forms.NumericUpDown nudDistance;
        private System.Windows.Forms.Button btnForceTest;
        private System.Windows.Forms.Label lblMeasuredForce;
        private System.Windows.Forms.NumericUpDown nudMeasuredForce;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private DMC _dmc;
        private DatabaseCentre _database;

        public ForceCalibration(WindowUtility utility, DMC dmc, DatabaseCentre database, Schedule schedule)
        {
            InitializeComponent();
            _dmc = dmc;
            _database = database;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ForceTimer = new System.Windows.Forms.Timer(this.components);
            this.ForceCheck = new System.Windows.Forms.CheckBox();
            this.lblForce = new System.Windows.Forms.Label();
            this.nudForce = new System.Windows.Forms.NumericUpDown();
            this.lblDistance = new System.Windows.Forms.Label();
            this.nudDistance = new System.Windows.Forms.NumericUpDown();
            this.btnForceTest = new System.Windows.Forms.Button();
            this.lblMeasuredForce = new System.Windows.Forms.Label();
            this.nudMeasuredForce = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ForceTimer
            // 
            this.ForceTimer.Interval = 1000;
            this.ForceTimer.Tick += new System.EventHandler(this.ForceTimer_Tick);
            // 
            // lblForce
            // 
            this.lblForce.Location = new System.Drawing.Point(12, 15);
            this.lblForce.Name = "lblForce";
            this.lblForce.Size = new System.Drawing.Size(200, 21);
            this.lblForce.Text = "Force setting";
            // 
            // nudForce
            // 
            this.nudForce.Location = new System.Drawing.Point(220, 12);
            this.nudForce.Maximum = 10000;
            this.nudForce.Name = "nudForce";
            this.nudForce.Size = new System.Drawing.Size(120, 21);
            this.nudForce.TabIndex = 0;
            this.nudForce.Value = 1000;
            // 
            // lblDistance
            // 
            this.lblDistance.Location = new System.Drawing.Point(12, 45);
            this.lblDistance.Name = "lblDistance";
            this.lblDistance.Size = new System.Drawing.Size(200, 21);
            this.lblDistance.Text = "Arm distance (0 = default)";
            // 
            // nudDistance
            // 
            this.nudDistance.DecimalPlaces = 3;
            this.nudDistance.Increment = 0.1M;
            this.nudDistance.Location = new System.Drawing.Point(220, 42);
            this.nudDistance.Name = "nudDistance";
            this.nudDistance.Size = new System.Drawing.Size(120, 21);
            this.nudDistance.TabIndex = 1;
            // 
            // btnForceTest
            // 
            this.btnForceTest.Location = new System.Drawing.Point(220, 72);
            this.btnForceTest.Name = "btnForceTest";
            this.btnForceTest.Size = new System.Drawing.Size(120, 30);
            this.btnForceTest.TabIndex = 2;
            this.btnForceTest.Text = "Force Test";
            this.btnForceTest.Click += new System.EventHandler(this.btnForceTest_Click);
            // 
            // ForceCheck
            // 
            this.ForceCheck.Enabled = false;
            this.ForceCheck.Location = new System.Drawing.Point(12, 112);
            this.ForceCheck.Name = "ForceCheck";
            this.ForceCheck.Size = new System.Drawing.Size(200, 24);
            this.ForceCheck.TabIndex = 3;
            this.ForceCheck.Text = "Force reached";
            this.ForceCheck.CheckedChanged += new System.EventHandler(this.ForceCheck_CheckedChanged);
            // 
            // lblMeasuredForce
            // 
            this.lblMeasuredForce.Location = new System.Drawing.Point(12, 145);
            this.lblMeasuredForce.Name = "lblMeasuredForce";
            this.lblMeasuredForce.Size = new System.Drawing.Size(200, 21);
            this.lblMeasuredForce.Text = "Measured force";
            // 
            // nudMeasuredForce
            // 
            this.nudMeasuredForce.Location = new System.Drawing.Point(220, 142);
            this.nudMeasuredForce.Maximum = 10000;
            this.nudMeasuredForce.Name = "nudMeasuredForce";
            this.nudMeasuredForce.Size = new System.Drawing.Size(120, 21);
            this.nudMeasuredForce.TabIndex = 4;
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(170, 180);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 30);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(260, 180);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 30);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // ForceCalibration
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(352, 222);
            this.Controls.Add(this.lblForce);
            this.Controls.Add(this.nudForce);
            this.Controls.Add(this.lblDistance);
            this.Controls.Add(this.nudDistance);
            this.Controls.Add(this.btnForceTest);
            this.Controls.Add(this.ForceCheck);
            this.Controls.Add(this.lblMeasuredForce);
            this.Controls.Add(this.nudMeasuredForce);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ForceCalibration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Force Calibration";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Passes the distance and the setting as decimal text, together with the stored
        /// calibration; a distance of 0 is what the label calls the default.
        /// </summary>
        private void btnForceTest_Click(object sender, EventArgs e)
        {
            // Clearing the check disables OK again through ForceCheck_CheckedChanged, so a
            // calibration can be stored only after this new test reports the force reached.
            ForceCheck.Checked = false;
            // No form for JogUtility: its IO-poll handlers look their controls up in the Jog dialog alone.
            new JogUtility(null, _dmc).StartMeasureForce(nudDistance.Value.ToString(), nudForce.Value.ToString(),
                _database.GetForceCalibration(), _dmc);
        }

        private void ForceTimer_Tick(object sender, EventArgs e)
        {
            // Disabling first makes the 1000 ms timer fire once per start, so the arms go up one
            // second after the timer is enabled.
            ForceTimer.Enabled = false;
            _dmc.ArmsUp();
        }

        private void ForceCheck_CheckedChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = ForceCheck.Checked;
        }

        /// <summary>
        /// The force follows the setting times the calibration (Utility.GetWeldForce), so the
        /// calibration under which the setting gives its own force is old * setting / measured.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The Minimum is left at 0, so this keeps a zero reading out of the division
                // below.
                if (nudMeasuredForce.Value <= 0)
                {
                    MessageBox.Show("Please enter the measured force.", "FORCE ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Example: a stored 1.0, a setting of 1000 and a gauge reading of 800 give 1.0 ×
                // 1000 / 800 = 1.25. A setting of 0 stores 0.
                _database.UpdateForceCalibration(_database.GetForceCalibration() * (double)nudForce.Value / (double)nudMeasuredForce.Value);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception exc)
            {
                // A failure in the database calls is reported with the method name and leaves the
                // dialog open.
                MessageBox.Show(exc.Message + " at ForceCalibration::btnOK_Click Subroutine");
            }
        }
    }
}
