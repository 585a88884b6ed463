using System;
using System.Windows.Forms;

namespace SelreFen
{
    /// <summary>
    /// Shows a weld or system error in large text. The caller sets ErrorMessage's text (and
    /// sometimes its font) and shows the form modally; closing it continues.
    /// </summary>
    public class WeldMonitorErrorMessage : System.Windows.Forms.Form
    {
        public System.Windows.Forms.Label ErrorMessage;

        public WeldMonitorErrorMessage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.ErrorMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ErrorMessage
            // 
            this.ErrorMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ErrorMessage.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.ErrorMessage.Name = "ErrorMessage";
            this.ErrorMessage.TabIndex = 0;
            this.ErrorMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // WeldMonitorErrorMessage
            // 
            this.ClientSize = new System.Drawing.Size(800, 400);
            this.Controls.Add(this.ErrorMessage);
            this.Name = "WeldMonitorErrorMessage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Error";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
