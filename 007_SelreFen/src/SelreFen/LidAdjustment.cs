using System;
using System.Windows.Forms;

namespace SelreFen
{
    /// <summary>
    /// Lid adjustment, opened by the remove boat button when there is no Auer boat loader.
    /// </summary>
    public class LidAdjustment : System.Windows.Forms.Form
    {

        public LidAdjustment(WindowUtility utility)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Name = "LidAdjustment";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Lid Adjustment";
            this.ResumeLayout(false);
        }
    }
}
