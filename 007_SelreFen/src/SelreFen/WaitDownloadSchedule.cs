/*
 * Empty 400 x 300 "Please Wait" form centred on its parent, with no controls or logic of its own.
 */
using System;
using System.Windows.Forms;

namespace SelreFen
{
    /// <summary>
    /// Shown while a schedule is downloaded.
    /// </summary>
    public class WaitDownloadSchedule : System.Windows.Forms.Form
    {
        public WaitDownloadSchedule()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Name = "WaitDownloadSchedule";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Please Wait";
            this.ResumeLayout(false);
        }
    }
}
