/*
 * A small fixed dialog with one text box and OK and Cancel buttons. Each button handler records
 * the outcome in the two private fields and then closes the form, and the caller reads OKClick and
 * ScheduleName after it closes.
 */
using System;
using System.Windows.Forms;

namespace CalraBex
{
    /// <summary>
    /// Asks for the name of a new schedule (or, with its caption changed, of a new folder).
    /// OKClick tells whether OK closed it; ScheduleName is empty after Cancel.
    /// </summary>
    public class NewSchedule : Form
    {
        public GroupBox GroupBoxSchedule;
        private TextBox txtScheduleName;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Stays false when the form is closed any other way, such as with the title-bar close box.
        /// Only OK, or Enter through AcceptButton, sets it to true.
        /// </summary>
        private bool _bOKClick = false;
        private string _sScheduleName = string.Empty;

        public NewSchedule(ScheduleUtility scheduleUtility)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.GroupBoxSchedule = new GroupBox();
            this.txtScheduleName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.GroupBoxSchedule.SuspendLayout();
            this.SuspendLayout();

            this.txtScheduleName.Location = new System.Drawing.Point(10, 20);
            this.txtScheduleName.Name = "txtScheduleName";
            this.txtScheduleName.Size = new System.Drawing.Size(200, 20);

            this.GroupBoxSchedule.Controls.Add(this.txtScheduleName);
            this.GroupBoxSchedule.Location = new System.Drawing.Point(5, 5);
            this.GroupBoxSchedule.Name = "GroupBoxSchedule";
            this.GroupBoxSchedule.Size = new System.Drawing.Size(220, 50);
            this.GroupBoxSchedule.Text = "SCHEDULE NAME";

            this.btnOK.Location = new System.Drawing.Point(70, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Location = new System.Drawing.Point(150, 60);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(230, 90);
            this.Controls.Add(this.GroupBoxSchedule);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewSchedule";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "New Schedule";
            this.GroupBoxSchedule.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _bOKClick = true;
            _sScheduleName = txtScheduleName.Text.Trim();
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _bOKClick = false;
            _sScheduleName = string.Empty;
            this.Close();
        }

        public bool OKClick
        {
            get { return _bOKClick; }
        }

        public string ScheduleName
        {
            get { return _sScheduleName; }
        }
    }
}
