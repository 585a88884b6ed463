/*
 * Shows the controller's IO banks in a twelve-row list that is refreshed every 500 ms while the
 * dialog is open. The form's Load event runs the same handler as the timer, so the first poll
 * fills the list at once and is what starts the timer. Each pass disables the timer, reads through
 * WindowUtility and the DMC API, and re-enables the timer only while DialogResult is still None.
 * The handler writes rows by fixed index, so their order in InitializeComponent must not change.
 */
using System;
using System.Windows.Forms;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    /// <summary>
    /// IO status display, opened from the IO menu: the controller's inputs and outputs as
    /// WindowUtility polls them (GetInputStatus: TI, TI2, TI3; GetOutPutStatus: _OP0, _OP2;
    /// GetInput: @IN[n]; @OUT[56]), read again at every tick of its timer while it is open.
    /// </summary>
    public class Diagnostic : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView lvIOStatus;
        private System.Windows.Forms.ColumnHeader colIO;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Timer timerRefresh;
        private WindowUtility _utility;
        private DMC _dmc;

        public Diagnostic(WindowUtility utility, DMC dmc, DatabaseCentre database, Schedule schedule)
        {
            InitializeComponent();
            _utility = utility;
            _dmc = dmc;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Each row gets an empty second subitem here, so SubItems[1] exists before the first poll
        /// writes to it. The timer is left disabled until the poll that Load triggers enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lvIOStatus = new System.Windows.Forms.ListView();
            this.colIO = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lvIOStatus
            // 
            this.lvIOStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colIO, this.colStatus });
            this.lvIOStatus.FullRowSelect = true;
            this.lvIOStatus.Location = new System.Drawing.Point(12, 12);
            this.lvIOStatus.Name = "lvIOStatus";
            this.lvIOStatus.Size = new System.Drawing.Size(376, 240);
            this.lvIOStatus.TabIndex = 0;
            this.lvIOStatus.View = System.Windows.Forms.View.Details;
            this.colIO.Text = "IO";
            this.colIO.Width = 180;
            this.colStatus.Text = "Status (bit 8 ... bit 1)";
            this.colStatus.Width = 180;
            foreach (string sIO in new string[] { "Inputs 1-8 (TI)", "Inputs 17-24 (TI2)", "Inputs 25-32 (TI3)",
                "Outputs 1-8", "Outputs 9-16", "Outputs 17-24", "IN[5]", "IN[7]", "IN[17]", "IN[28]", "IN[29]", "OUT[56]" })
                this.lvIOStatus.Items.Add(sIO).SubItems.Add(string.Empty);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(308, 262);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 30);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 500;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // Diagnostic
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(400, 304);
            this.Controls.Add(this.lvIOStatus);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Diagnostic";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IO Status Display";
            this.Load += new System.EventHandler(this.timerRefresh_Tick);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Polls the controller and shows each bank as its bits. A poll the controller does not
        /// answer (or that another poll holds) leaves the last values shown.
        /// </summary>
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            string sResponse = string.Empty;
            // The order matches rows 6 to 10 (IN[5], IN[7], IN[17], IN[28], IN[29]). A new input
            // needs a row added at the same position.
            int[] iInputs = { 5, 7, 17, 28, 29 };

            // Re-enabling at the end restarts the interval, so the 500 ms are counted from the end
            // of each poll rather than from its start.
            timerRefresh.Enabled = false;
            if (_utility.GetInputStatus())
            {
                // A bank value of 5 is shown as 00000101, with bit 8 on the left as the column
                // header states.
                for (int i = 0; i < 3; i++)
                    lvIOStatus.Items[i].SubItems[1].Text = Convert.ToString(_utility._inp[i], 2).PadLeft(8, '0');
                // Rows 3 to 5 take _out[1] to _out[3] (i + 2 maps 1 to row 3), so _out[0] is never
                // shown.
                if (!_utility.GetOutPutStatus())
                    for (int i = 1; i < 4; i++)
                        lvIOStatus.Items[i + 2].SubItems[1].Text = Convert.ToString(_utility._out[i], 2).PadLeft(8, '0');
                for (int i = 0; i < iInputs.Length; i++)
                    lvIOStatus.Items[i + 6].SubItems[1].Text = _utility.GetInput(iInputs[i]).ToString();
                // sResponse is shown only when apiCommand returns non-null, with the trailing
                // "\r\n:" removed.
                if (_dmc.GetDMCApiObject.apiCommand("MG @OUT[56]", ref sResponse) != null)
                    lvIOStatus.Items[11].SubItems[1].Text = sResponse.Replace("\r\n:", "").Trim();
            }
            // Polling stops once the dialog is closed.
            timerRefresh.Enabled = this.DialogResult == System.Windows.Forms.DialogResult.None;
        }
    }
}
