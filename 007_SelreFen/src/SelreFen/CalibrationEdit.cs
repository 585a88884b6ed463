using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cognex.VisionPro;
using Cognex.VisionPro.Controls;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.PMAlign;
using Cognex.VisionPro.ToolGroup;

namespace SelreFen {
    /// <summary>
    /// Summary description for frmCalibrationEdit.
    /// </summary>
    public class CalibrationEdit : System.Windows.Forms.Form
    {
		/// <summary>
		/// The tool group editor fills the whole window and stays at least 489 pixels wide.
		/// </summary>
		private Cognex.VisionPro.ToolGroup.CogToolGroupEditV2 cogToolGroupEdit1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The window is a fixed-size tool window, 912 by 798, that hosts only the VisionPro tool
		/// group editor.
		/// </summary>
		public CalibrationEdit()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only when called from Dispose(), not from the
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.cogToolGroupEdit1 = new Cognex.VisionPro.ToolGroup.CogToolGroupEditV2();
			((System.ComponentModel.ISupportInitialize)(this.cogToolGroupEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// cogToolGroupEdit1
			// 
			this.cogToolGroupEdit1.AllowDrop = true;
			this.cogToolGroupEdit1.ContextMenuCustomizer = null;
			this.cogToolGroupEdit1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cogToolGroupEdit1.Location = new System.Drawing.Point(0, 0);
			this.cogToolGroupEdit1.MinimumSize = new System.Drawing.Size(489, 0);
			this.cogToolGroupEdit1.Name = "cogToolGroupEdit1";
			this.cogToolGroupEdit1.ShowNodeToolTips = true;
			this.cogToolGroupEdit1.Size = new System.Drawing.Size(912, 798);
			this.cogToolGroupEdit1.SuspendElectricRuns = false;
			this.cogToolGroupEdit1.TabIndex = 0;
			// 
			// CalibrationEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(912, 798);
			this.Controls.Add(this.cogToolGroupEdit1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "CalibrationEdit";
			this.Text = "CalibrationEdit";
			((System.ComponentModel.ISupportInitialize)(this.cogToolGroupEdit1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
