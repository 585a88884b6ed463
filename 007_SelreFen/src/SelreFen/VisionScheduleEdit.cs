/*
 * The two modes share one form, chosen by _utility.sVisionScheduleSelection when the form loads.
 * In teach-in mode, Load copies VisSch into number boxes and check boxes, scaling lengths by
 * fconv. OK scales them back by rconv and hands the schedule to ComputeVisSch. In lid offsets
 * mode, Load hides everything but the grid and the buttons, and fills the grid from the offset
 * file. OK tells the modes apart only by whether the grid is visible, and then rewrites that file
 * instead of touching the schedule.
 */
using System;
using System.Windows.Forms;
using DALDATIX;

namespace SelreFen
{
    /// <summary>
    /// Vision schedule teach-in editor, opened from the vision schedule option. "TEACHIN" edits the
    /// current schedule's vision settings (VisionManager.VisSch); lengths are shown in the operator's
    /// unit, and OK recomputes the vision tools from them and saves them with SaveVisSch.
    /// "LIDOFFSETS" edits the schedule's lid offsets, one X, Y (inch), R (degree) line per fixture
    /// position in Data\Lid Offsets\&lt;schedule&gt;.txt, and OK writes that file. The caller then
    /// reloads the schedule.
    /// </summary>
    public class VisionScheduleEdit : System.Windows.Forms.Form
    {
        /// <summary>
        /// Supplies the vision manager, both unit factors, the mode selection and the current
        /// schedule name.
        /// </summary>
        private WindowUtility _utility;
        private System.Windows.Forms.NumericUpDown nudImageFill;
        private System.Windows.Forms.NumericUpDown nudCaliperWidth;
        private System.Windows.Forms.NumericUpDown nudPartTol;
        private System.Windows.Forms.NumericUpDown nudNestTol;
        private System.Windows.Forms.NumericUpDown nudRotTol;
        private System.Windows.Forms.NumericUpDown nudEdgeAngTol;
        private System.Windows.Forms.NumericUpDown nudSealRingSizeX;
        private System.Windows.Forms.NumericUpDown nudSealRingSizeY;
        private System.Windows.Forms.NumericUpDown nudSealRingReveal;
        private System.Windows.Forms.NumericUpDown nudLidHeightOff;
        private System.Windows.Forms.NumericUpDown nudLidPlaceMax;
        private System.Windows.Forms.CheckBox ckbPickVis;
        private System.Windows.Forms.CheckBox ckbPlaceVis;
        private System.Windows.Forms.CheckBox ckbLidPlaceVerify;
        private System.Windows.Forms.CheckBox ckbPatternMatch;
        /// <summary>
        /// Hidden unless Load enters lid offsets mode, and btnOK_Click tests this visibility to
        /// pick its path.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvLidOffsets;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public VisionScheduleEdit(WindowUtility utility, DMC dmc)
        {
            _utility = utility;
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.nudImageFill = NewNumber("nudImageFill", "Image Fill %", 0, 0, 100);
            this.nudCaliperWidth = NewNumber("nudCaliperWidth", "Caliper Width (pixels)", 1, 0, 500);
            this.nudPartTol = NewNumber("nudPartTol", "Part Tolerance", 2, 4, 100);
            this.nudNestTol = NewNumber("nudNestTol", "Nest Allowance", 3, 4, 100);
            this.nudRotTol = NewNumber("nudRotTol", "Rotation Range (Deg.)", 4, 2, 45);
            this.nudEdgeAngTol = NewNumber("nudEdgeAngTol", "Edge Angle Tolerance (Deg.)", 5, 2, 45);
            this.nudSealRingSizeX = NewNumber("nudSealRingSizeX", "Seal Ring Size X", 6, 4, 1000);
            this.nudSealRingSizeY = NewNumber("nudSealRingSizeY", "Seal Ring Size Y", 7, 4, 1000);
            this.nudSealRingReveal = NewNumber("nudSealRingReveal", "Seal Ring Reveal", 8, 4, 100);
            this.nudLidHeightOff = NewNumber("nudLidHeightOff", "Lid Height Offset", 9, 4, 100);
            this.nudLidPlaceMax = NewNumber("nudLidPlaceMax", "Lid Place Maximum", 10, 4, 100);
            this.ckbPickVis = NewCheckBox("ckbPickVis", "Pick Vision", 20, 300);
            this.ckbPlaceVis = NewCheckBox("ckbPlaceVis", "Place Vision", 180, 300);
            this.ckbLidPlaceVerify = NewCheckBox("ckbLidPlaceVerify", "Verify Lid Place", 20, 325);
            this.ckbPatternMatch = NewCheckBox("ckbPatternMatch", "Pattern Match", 180, 325);
            // 
            // dgvLidOffsets
            // 
            this.dgvLidOffsets = new System.Windows.Forms.DataGridView();
            this.dgvLidOffsets.AllowUserToAddRows = false;
            this.dgvLidOffsets.AllowUserToDeleteRows = false;
            this.dgvLidOffsets.ColumnCount = 4;
            this.dgvLidOffsets.Columns[0].HeaderText = "Part";
            this.dgvLidOffsets.Columns[0].ReadOnly = true;
            this.dgvLidOffsets.Columns[1].HeaderText = "X (inch)";
            this.dgvLidOffsets.Columns[2].HeaderText = "Y (inch)";
            this.dgvLidOffsets.Columns[3].HeaderText = "R (degree)";
            this.dgvLidOffsets.Location = new System.Drawing.Point(10, 10);
            this.dgvLidOffsets.Name = "dgvLidOffsets";
            this.dgvLidOffsets.RowHeadersVisible = false;
            this.dgvLidOffsets.Size = new System.Drawing.Size(360, 340);
            this.dgvLidOffsets.TabIndex = 19;
            this.dgvLidOffsets.Visible = false;
            this.Controls.Add(this.dgvLidOffsets);
            // 
            // btnOK
            // 
            this.btnOK = new System.Windows.Forms.Button();
            this.btnOK.Location = new System.Drawing.Point(100, 360);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 30);
            this.btnOK.TabIndex = 20;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnCancel.Location = new System.Drawing.Point(200, 360);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 30);
            this.btnCancel.TabIndex = 21;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // VisionScheduleEdit
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(380, 400);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VisionScheduleEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Vision Schedule";
            this.Load += new System.EventHandler(this.VisionScheduleEdit_Load);
            this.ResumeLayout(false);
        }

        /// <summary>   A label and its number box on row iRow. </summary>
        private System.Windows.Forms.NumericUpDown NewNumber(string sName, string sText, int iRow, int iDecimals, int iMaximum)
        {
            System.Windows.Forms.Label lblNumber = new System.Windows.Forms.Label();
            // Rows are 26 pixels apart, with the label 2 pixels below its box, so row 10 sits at
            // y=270, above the check boxes at 300 and 325.
            lblNumber.Location = new System.Drawing.Point(20, 12 + iRow * 26);
            // Drops the three-letter prefix, so "nudPartTol" gives "lblPartTol", which means sName
            // needs at least three characters.
            lblNumber.Name = "lbl" + sName.Substring(3);
            lblNumber.Size = new System.Drawing.Size(200, 20);
            lblNumber.Text = sText;
            System.Windows.Forms.NumericUpDown nudNumber = new System.Windows.Forms.NumericUpDown();
            nudNumber.DecimalPlaces = iDecimals;
            // Whole-number boxes step by 1 and all the others by 0.001, while Minimum stays at the
            // control's default of 0. Assigning a value outside 0..iMaximum therefore throws, and
            // the Load handler's catch reports it.
            nudNumber.Increment = iDecimals == 0 ? 1 : 0.001M;
            nudNumber.Location = new System.Drawing.Point(230, 10 + iRow * 26);
            nudNumber.Maximum = iMaximum;
            nudNumber.Name = sName;
            nudNumber.Size = new System.Drawing.Size(120, 20);
            nudNumber.TabIndex = iRow;
            this.Controls.Add(lblNumber);
            this.Controls.Add(nudNumber);
            return nudNumber;
        }

        private System.Windows.Forms.CheckBox NewCheckBox(string sName, string sText, int iLeft, int iTop)
        {
            System.Windows.Forms.CheckBox ckbOption = new System.Windows.Forms.CheckBox();
            ckbOption.Location = new System.Drawing.Point(iLeft, iTop);
            ckbOption.Name = sName;
            ckbOption.Size = new System.Drawing.Size(150, 20);
            ckbOption.Text = sText;
            this.Controls.Add(ckbOption);
            return ckbOption;
        }
        #endregion

        /// <summary>   The schedule's lid offset file, which GetSchedule creates. </summary>
        private string LidOffsetFileName
        {
            // Both reading and writing use this path, so a schedule name change between Load and
            // OK would point them at different files.
            get { return Application.StartupPath + "\\Data\\Lid Offsets\\" + _utility.IWinutil.CurrentSchedule.ScheduleName + ".txt"; }
        }

        /// <summary>
        /// Fills the controls from the current vision schedule, or for lid offsets shows only the
        /// grid, filled from the lid offset file.
        /// </summary>
        private void VisionScheduleEdit_Load(object sender, EventArgs e)
        {
            GarsaRix.VisionSchedule visSch = _utility.VisionMgr.VisSch;
            double dConv = _utility.fconv;
            try
            {
                // ImageFill is held as a fraction and shown as a percent, so 0.85 becomes 85.
                nudImageFill.Value = Convert.ToDecimal(visSch.ImageFill * 100);
                nudCaliperWidth.Value = visSch.CaliperProjectionPixels;
                // Lengths are multiplied by fconv for display, and btnOK_Click multiplies by rconv
                // to go back. The two factors must be reciprocal for an unchanged value to survive
                // OK.
                nudPartTol.Value = Convert.ToDecimal(visSch.PartTol * dConv);
                nudNestTol.Value = Convert.ToDecimal(visSch.NestTol * dConv);
                // Angles are shown and stored in degrees, with no conversion.
                nudRotTol.Value = Convert.ToDecimal(visSch.RotTol);
                nudEdgeAngTol.Value = Convert.ToDecimal(visSch.EdgeAngTol);
                nudSealRingSizeX.Value = Convert.ToDecimal(visSch.SealRingSizeX * dConv);
                nudSealRingSizeY.Value = Convert.ToDecimal(visSch.SealRingSizeY * dConv);
                nudSealRingReveal.Value = Convert.ToDecimal(visSch.SealRingReveal * dConv);
                nudLidHeightOff.Value = Convert.ToDecimal(visSch.LidHeightOff * dConv);
                nudLidPlaceMax.Value = Convert.ToDecimal(visSch.LidPlaceMax * dConv);
                ckbPickVis.Checked = visSch.PickVis;
                ckbPlaceVis.Checked = visSch.PlaceVis;
                ckbLidPlaceVerify.Checked = visSch.LidPlaceVerify;
                ckbPatternMatch.Checked = visSch.PatternMatch;
                // The teach-in fields are filled first even in this mode, so an exception there
                // jumps to the catch before the grid is set up.
                if (_utility.sVisionScheduleSelection == "LIDOFFSETS")
                {
                    this.Text = "Lid Offsets";
                    foreach (Control ctlEdit in this.Controls)
                        ctlEdit.Visible = ctlEdit == btnOK || ctlEdit == btnCancel || ctlEdit == dgvLidOffsets;
                    // A missing file makes ReadAllLines throw, and the grid stays empty behind the
                    // error message.
                    foreach (string sLine in System.IO.File.ReadAllLines(LidOffsetFileName))
                    {
                        // "3:0.01,-0.02,0.5" splits into four fields: part, X, Y, R. The header
                        // line has no colon and yields three fields, so the length test skips it.
                        string[] sFields = sLine.Split(':', ',');
                        if (sFields.Length == 4)
                            dgvLidOffsets.Rows.Add(sFields);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " Error occurred at VisionScheduleEdit_Load subroutine");
            }
        }

        /// <summary>
        /// Takes the edited values into the vision schedule, recomputes the tools from them and
        /// saves the schedule (the store and Data\VisionData\&lt;schedule&gt;.zip).
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GarsaRix.VisionSchedule visSch = _utility.VisionMgr.VisSch;
            double dConv = _utility.rconv;
            try
            {
                if (dgvLidOffsets.Visible)
                {
                    System.Text.StringBuilder sbOffsets = new System.Text.StringBuilder();
                    // The header is written back first because Load skips it when reading.
                    sbOffsets.Append("X(inch),Y(inch),R(degree) - Left to right and down order on fixture. Do not delete this line." + "\r\n");
                    foreach (DataGridViewRow dgvrPart in dgvLidOffsets.Rows)
                        sbOffsets.AppendFormat("{0}:{1},{2},{3}\r\n", dgvrPart.Cells[0].Value, Convert.ToDouble(dgvrPart.Cells[1].Value),
                                               Convert.ToDouble(dgvrPart.Cells[2].Value), Convert.ToDouble(dgvrPart.Cells[3].Value));
                    System.IO.File.WriteAllText(LidOffsetFileName, sbOffsets.ToString());
                    this.Close();
                    return;
                }
                // The percent goes back to a fraction, so 85 becomes 0.85.
                visSch.ImageFill = Convert.ToDouble(nudImageFill.Value) / 100;
                // Convert.ToInt32 rounds any fractional decimal to the nearest whole number, with
                // ties going to even.
                visSch.CaliperProjectionPixels = Convert.ToInt32(nudCaliperWidth.Value);
                visSch.PartTol = Convert.ToDouble(nudPartTol.Value) * dConv;
                visSch.NestTol = Convert.ToDouble(nudNestTol.Value) * dConv;
                visSch.RotTol = Convert.ToDouble(nudRotTol.Value);
                visSch.EdgeAngTol = Convert.ToDouble(nudEdgeAngTol.Value);
                visSch.SealRingSizeX = Convert.ToDouble(nudSealRingSizeX.Value) * dConv;
                visSch.SealRingSizeY = Convert.ToDouble(nudSealRingSizeY.Value) * dConv;
                visSch.SealRingReveal = Convert.ToDouble(nudSealRingReveal.Value) * dConv;
                visSch.LidHeightOff = Convert.ToDouble(nudLidHeightOff.Value) * dConv;
                visSch.LidPlaceMax = Convert.ToDouble(nudLidPlaceMax.Value) * dConv;
                visSch.PickVis = ckbPickVis.Checked;
                visSch.PlaceVis = ckbPlaceVis.Checked;
                visSch.LidPlaceVerify = ckbLidPlaceVerify.Checked;
                visSch.PatternMatch = ckbPatternMatch.Checked;
                // SaveVisSch runs only when ComputeVisSch returns false. The dialog closes in
                // either case.
                if (!_utility.VisionMgr.ComputeVisSch(ref _utility.VisionMgr.VisSch))
                    _utility.VisionMgr.SaveVisSch();
                this.Close();
            }
            catch (Exception ex)
            {
                // Close is skipped when something throws, so the dialog stays open with the
                // entered values.
                MessageBox.Show(ex.Message + " Error occurred at btnOK_Click subroutine");
            }
        }

        /// <summary>
        /// Nothing is written back, neither to the schedule nor to the offset file.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
