/*
 * Borderless, always-on-top dialog whose three radio buttons pick one vision job, reported as a
 * string in SelectedOption. OK, or Enter, maps the checked button to "CALIBRATE", "LIDOFFSETS" or
 * "TEACHIN". Teach-in starts checked, so it is the default. Cancel, or Escape, sets "CANCEL". Both
 * close the form, and the caller reads SelectedOption afterwards.
 */
using System;
using System.Windows.Forms;

namespace SelreFen
{
    /// <summary>
    /// Picks the vision job: teach-in, calibrate or lid offsets. The caller places it beside the
    /// vision schedule button and reads SelectedOption ("TEACHIN", "CALIBRATE", "LIDOFFSETS" or
    /// "CANCEL").
    /// </summary>
    public class VisionScheduleOption : System.Windows.Forms.Form
    {
        private System.Windows.Forms.RadioButton rbnTeachIn;
        private System.Windows.Forms.RadioButton rbnCalibrate;
        private System.Windows.Forms.RadioButton rbnLidOffsets;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Starts as "CANCEL", so a form closed without either button reports a cancel.
        /// </summary>
        private string sSelectOption = "CANCEL";
        private int _iAccessLevel = -1;

        public VisionScheduleOption()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.rbnTeachIn = new System.Windows.Forms.RadioButton();
            this.rbnCalibrate = new System.Windows.Forms.RadioButton();
            this.rbnLidOffsets = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rbnTeachIn
            // 
            this.rbnTeachIn.Checked = true;
            this.rbnTeachIn.ForeColor = System.Drawing.Color.Yellow;
            this.rbnTeachIn.Location = new System.Drawing.Point(20, 12);
            this.rbnTeachIn.Name = "rbnTeachIn";
            this.rbnTeachIn.Size = new System.Drawing.Size(150, 21);
            this.rbnTeachIn.TabIndex = 0;
            this.rbnTeachIn.TabStop = true;
            this.rbnTeachIn.Text = "Teach-in";
            // 
            // rbnCalibrate
            // 
            this.rbnCalibrate.ForeColor = System.Drawing.Color.Yellow;
            this.rbnCalibrate.Location = new System.Drawing.Point(20, 36);
            this.rbnCalibrate.Name = "rbnCalibrate";
            this.rbnCalibrate.Size = new System.Drawing.Size(150, 21);
            this.rbnCalibrate.TabIndex = 1;
            this.rbnCalibrate.Text = "Calibrate";
            // 
            // rbnLidOffsets
            // 
            this.rbnLidOffsets.ForeColor = System.Drawing.Color.Yellow;
            this.rbnLidOffsets.Location = new System.Drawing.Point(20, 60);
            this.rbnLidOffsets.Name = "rbnLidOffsets";
            this.rbnLidOffsets.Size = new System.Drawing.Size(150, 21);
            this.rbnLidOffsets.TabIndex = 2;
            this.rbnLidOffsets.Text = "Lid Offsets";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(30, 92);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(65, 30);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(105, 92);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(65, 30);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // VisionScheduleOption
            // 
            this.AcceptButton = this.btnOK;
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(200, 132);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.rbnLidOffsets);
            this.Controls.Add(this.rbnCalibrate);
            this.Controls.Add(this.rbnTeachIn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "VisionScheduleOption";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Vision Schedule Option";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Calibrate and Lid Offsets are tested first, so any other state falls through to
            // "TEACHIN".
            if (this.rbnCalibrate.Checked)
                SelectedOption = "CALIBRATE";
            else if (this.rbnLidOffsets.Checked)
                SelectedOption = "LIDOFFSETS";
            else
                SelectedOption = "TEACHIN";
            this.Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            SelectedOption = "CANCEL";
            this.Close();
        }

        public string SelectedOption
        {
            get { return this.sSelectOption; }
            set { this.sSelectOption = value; }
        }

        public int AccessLevel
        {
            get { return this._iAccessLevel; }
            set { this._iAccessLevel = value; }
        }
    }
}
