using System;
using System.Windows.Forms;

namespace SelreFen
{
    /// <summary>
    /// System configuration, opened from the IO menu; the caller reloads the offsets after it closes.
    /// </summary>
    public class SystemConfig : System.Windows.Forms.Form
    {

        public SystemConfig(WindowUtility utility)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Name = "SystemConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "System Configuration";
            this.ResumeLayout(false);
        }
    }
}
