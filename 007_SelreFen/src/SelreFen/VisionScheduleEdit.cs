using System;
using System.Windows.Forms;
using DALDATIX;

namespace SelreFen
{
    /// <summary>
    /// Vision schedule teach-in editor, opened from the vision schedule option.
    /// </summary>
    public class VisionScheduleEdit : System.Windows.Forms.Form
    {

        public VisionScheduleEdit(WindowUtility utility, DMC dmc)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Name = "VisionScheduleEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Vision Schedule";
            this.ResumeLayout(false);
        }
    }
}
