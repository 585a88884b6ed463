namespace SelreFen
{
    partial class Jog2
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Jog2));
            this.RefPointDropDown = new System.Windows.Forms.ComboBox();
            this.ReferencePointTitle = new System.Windows.Forms.TextBox();
            this.GoToRefButton = new System.Windows.Forms.Button();
            this.XLeftAbsPosDisplay = new System.Windows.Forms.TextBox();
            this.YAbsPosDisplay = new System.Windows.Forms.TextBox();
            this.XRightAbsPosDisplay = new System.Windows.Forms.TextBox();
            this.XLeftRelPosDisplay = new System.Windows.Forms.TextBox();
            this.YRelPosDisplay = new System.Windows.Forms.TextBox();
            this.XRightRelPosDisplay = new System.Windows.Forms.TextBox();
            this.ToolSelTitle = new System.Windows.Forms.TextBox();
            this.ToolDropDown = new System.Windows.Forms.ComboBox();
            this.RotateTableButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.ParkButton = new System.Windows.Forms.Button();
            this.HomeButton = new System.Windows.Forms.Button();
            this.RAbsPosDisplay = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // RefPointDropDown
            // 
            this.RefPointDropDown.AllowDrop = true;
            this.RefPointDropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RefPointDropDown.FormattingEnabled = true;
            this.RefPointDropDown.Location = new System.Drawing.Point(36, 180);
            this.RefPointDropDown.Name = "RefPointDropDown";
            this.RefPointDropDown.Size = new System.Drawing.Size(165, 21);
            this.RefPointDropDown.TabIndex = 0;
            this.RefPointDropDown.TabStop = false;
            this.RefPointDropDown.SelectedIndexChanged += new System.EventHandler(this.RefPointDropDown_SelectedIndexChanged);
            // 
            // ReferencePointTitle
            // 
            this.ReferencePointTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ReferencePointTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.ReferencePointTitle.Enabled = false;
            this.ReferencePointTitle.HideSelection = false;
            this.ReferencePointTitle.Location = new System.Drawing.Point(36, 161);
            this.ReferencePointTitle.Name = "ReferencePointTitle";
            this.ReferencePointTitle.ReadOnly = true;
            this.ReferencePointTitle.Size = new System.Drawing.Size(165, 13);
            this.ReferencePointTitle.TabIndex = 1;
            this.ReferencePointTitle.TabStop = false;
            this.ReferencePointTitle.Text = "Reference Points";
            this.ReferencePointTitle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // GoToRefButton
            // 
            this.GoToRefButton.Location = new System.Drawing.Point(36, 315);
            this.GoToRefButton.Name = "GoToRefButton";
            this.GoToRefButton.Size = new System.Drawing.Size(165, 23);
            this.GoToRefButton.TabIndex = 2;
            this.GoToRefButton.TabStop = false;
            this.GoToRefButton.Text = "Go To Reference";
            this.GoToRefButton.UseVisualStyleBackColor = true;
            this.GoToRefButton.Click += new System.EventHandler(this.GoToRefButtonClick);
            // 
            // XLeftAbsPosDisplay
            // 
            this.XLeftAbsPosDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.XLeftAbsPosDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            this.XLeftAbsPosDisplay.Enabled = false;
            this.XLeftAbsPosDisplay.HideSelection = false;
            this.XLeftAbsPosDisplay.Location = new System.Drawing.Point(36, 12);
            this.XLeftAbsPosDisplay.Name = "XLeftAbsPosDisplay";
            this.XLeftAbsPosDisplay.ReadOnly = true;
            this.XLeftAbsPosDisplay.ShortcutsEnabled = false;
            this.XLeftAbsPosDisplay.Size = new System.Drawing.Size(100, 20);
            this.XLeftAbsPosDisplay.TabIndex = 3;
            this.XLeftAbsPosDisplay.TabStop = false;
            this.XLeftAbsPosDisplay.Text = "0.0000";
            this.XLeftAbsPosDisplay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // YAbsPosDisplay
            // 
            this.YAbsPosDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.YAbsPosDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            this.YAbsPosDisplay.Enabled = false;
            this.YAbsPosDisplay.HideSelection = false;
            this.YAbsPosDisplay.Location = new System.Drawing.Point(36, 38);
            this.YAbsPosDisplay.Name = "YAbsPosDisplay";
            this.YAbsPosDisplay.ReadOnly = true;
            this.YAbsPosDisplay.ShortcutsEnabled = false;
            this.YAbsPosDisplay.Size = new System.Drawing.Size(100, 20);
            this.YAbsPosDisplay.TabIndex = 4;
            this.YAbsPosDisplay.TabStop = false;
            this.YAbsPosDisplay.Text = "0.0000";
            this.YAbsPosDisplay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // XRightAbsPosDisplay
            // 
            this.XRightAbsPosDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.XRightAbsPosDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            this.XRightAbsPosDisplay.Enabled = false;
            this.XRightAbsPosDisplay.HideSelection = false;
            this.XRightAbsPosDisplay.Location = new System.Drawing.Point(36, 64);
            this.XRightAbsPosDisplay.Name = "XRightAbsPosDisplay";
            this.XRightAbsPosDisplay.ReadOnly = true;
            this.XRightAbsPosDisplay.ShortcutsEnabled = false;
            this.XRightAbsPosDisplay.Size = new System.Drawing.Size(100, 20);
            this.XRightAbsPosDisplay.TabIndex = 5;
            this.XRightAbsPosDisplay.TabStop = false;
            this.XRightAbsPosDisplay.Text = "0.0000";
            this.XRightAbsPosDisplay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // XLeftRelPosDisplay
            // 
            this.XLeftRelPosDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.XLeftRelPosDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            this.XLeftRelPosDisplay.Enabled = false;
            this.XLeftRelPosDisplay.HideSelection = false;
            this.XLeftRelPosDisplay.Location = new System.Drawing.Point(36, 207);
            this.XLeftRelPosDisplay.Name = "XLeftRelPosDisplay";
            this.XLeftRelPosDisplay.ReadOnly = true;
            this.XLeftRelPosDisplay.ShortcutsEnabled = false;
            this.XLeftRelPosDisplay.Size = new System.Drawing.Size(100, 20);
            this.XLeftRelPosDisplay.TabIndex = 6;
            this.XLeftRelPosDisplay.TabStop = false;
            this.XLeftRelPosDisplay.Text = "0.0000";
            this.XLeftRelPosDisplay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // YRelPosDisplay
            // 
            this.YRelPosDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.YRelPosDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            this.YRelPosDisplay.Enabled = false;
            this.YRelPosDisplay.HideSelection = false;
            this.YRelPosDisplay.Location = new System.Drawing.Point(36, 233);
            this.YRelPosDisplay.Name = "YRelPosDisplay";
            this.YRelPosDisplay.ReadOnly = true;
            this.YRelPosDisplay.ShortcutsEnabled = false;
            this.YRelPosDisplay.Size = new System.Drawing.Size(100, 20);
            this.YRelPosDisplay.TabIndex = 7;
            this.YRelPosDisplay.TabStop = false;
            this.YRelPosDisplay.Text = "0.0000";
            this.YRelPosDisplay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // XRightRelPosDisplay
            // 
            this.XRightRelPosDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.XRightRelPosDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            this.XRightRelPosDisplay.Enabled = false;
            this.XRightRelPosDisplay.HideSelection = false;
            this.XRightRelPosDisplay.Location = new System.Drawing.Point(36, 259);
            this.XRightRelPosDisplay.Name = "XRightRelPosDisplay";
            this.XRightRelPosDisplay.ReadOnly = true;
            this.XRightRelPosDisplay.ShortcutsEnabled = false;
            this.XRightRelPosDisplay.Size = new System.Drawing.Size(100, 20);
            this.XRightRelPosDisplay.TabIndex = 8;
            this.XRightRelPosDisplay.TabStop = false;
            this.XRightRelPosDisplay.Text = "0.0000";
            this.XRightRelPosDisplay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ToolSelTitle
            // 
            this.ToolSelTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ToolSelTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.ToolSelTitle.Enabled = false;
            this.ToolSelTitle.HideSelection = false;
            this.ToolSelTitle.Location = new System.Drawing.Point(36, 115);
            this.ToolSelTitle.Name = "ToolSelTitle";
            this.ToolSelTitle.ReadOnly = true;
            this.ToolSelTitle.Size = new System.Drawing.Size(165, 13);
            this.ToolSelTitle.TabIndex = 9;
            this.ToolSelTitle.TabStop = false;
            this.ToolSelTitle.Text = "Tools";
            this.ToolSelTitle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ToolDropDown
            // 
            this.ToolDropDown.AllowDrop = true;
            this.ToolDropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolDropDown.FormattingEnabled = true;
            this.ToolDropDown.Location = new System.Drawing.Point(36, 134);
            this.ToolDropDown.Name = "ToolDropDown";
            this.ToolDropDown.Size = new System.Drawing.Size(165, 21);
            this.ToolDropDown.TabIndex = 10;
            this.ToolDropDown.TabStop = false;
            this.ToolDropDown.SelectedIndexChanged += new System.EventHandler(this.ToolDropDown_SelectedIndexChanged);
            // 
            // RotateTableButton
            // 
            this.RotateTableButton.Location = new System.Drawing.Point(244, 12);
            this.RotateTableButton.Name = "RotateTableButton";
            this.RotateTableButton.Size = new System.Drawing.Size(75, 23);
            this.RotateTableButton.TabIndex = 11;
            this.RotateTableButton.Text = "RotateTable";
            this.RotateTableButton.UseVisualStyleBackColor = true;
            this.RotateTableButton.MouseClick += new System.Windows.Forms.MouseEventHandler(this.RotateTable_MouseClick);
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(244, 315);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 12;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // ParkButton
            // 
            this.ParkButton.Location = new System.Drawing.Point(244, 41);
            this.ParkButton.Name = "ParkButton";
            this.ParkButton.Size = new System.Drawing.Size(75, 23);
            this.ParkButton.TabIndex = 13;
            this.ParkButton.Text = "Park";
            this.ParkButton.UseVisualStyleBackColor = true;
            this.ParkButton.Click += new System.EventHandler(this.ParkButton_Click);
            // 
            // HomeButton
            // 
            this.HomeButton.Location = new System.Drawing.Point(244, 70);
            this.HomeButton.Name = "HomeButton";
            this.HomeButton.Size = new System.Drawing.Size(75, 23);
            this.HomeButton.TabIndex = 14;
            this.HomeButton.Text = "Home";
            this.HomeButton.UseVisualStyleBackColor = true;
            this.HomeButton.Click += new System.EventHandler(this.HomeButton_Click);
            // 
            // RAbsPosDisplay
            // 
            this.RAbsPosDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RAbsPosDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            this.RAbsPosDisplay.Enabled = false;
            this.RAbsPosDisplay.HideSelection = false;
            this.RAbsPosDisplay.Location = new System.Drawing.Point(36, 90);
            this.RAbsPosDisplay.Name = "RAbsPosDisplay";
            this.RAbsPosDisplay.ReadOnly = true;
            this.RAbsPosDisplay.ShortcutsEnabled = false;
            this.RAbsPosDisplay.Size = new System.Drawing.Size(100, 20);
            this.RAbsPosDisplay.TabIndex = 15;
            this.RAbsPosDisplay.TabStop = false;
            this.RAbsPosDisplay.Text = "0.0000";
            this.RAbsPosDisplay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Jog2
            // 
            this.AcceptButton = this.GoToRefButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(331, 350);
            this.Controls.Add(this.RAbsPosDisplay);
            this.Controls.Add(this.HomeButton);
            this.Controls.Add(this.ParkButton);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.RotateTableButton);
            this.Controls.Add(this.ToolDropDown);
            this.Controls.Add(this.ToolSelTitle);
            this.Controls.Add(this.XRightRelPosDisplay);
            this.Controls.Add(this.YRelPosDisplay);
            this.Controls.Add(this.XLeftRelPosDisplay);
            this.Controls.Add(this.XRightAbsPosDisplay);
            this.Controls.Add(this.YAbsPosDisplay);
            this.Controls.Add(this.XLeftAbsPosDisplay);
            this.Controls.Add(this.GoToRefButton);
            this.Controls.Add(this.ReferencePointTitle);
            this.Controls.Add(this.RefPointDropDown);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Jog2";
            this.Text = "Jog Menu";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox RefPointDropDown;
        private System.Windows.Forms.TextBox ReferencePointTitle;
        private System.Windows.Forms.Button GoToRefButton;
        private System.Windows.Forms.TextBox XLeftAbsPosDisplay;
        private System.Windows.Forms.TextBox YAbsPosDisplay;
        private System.Windows.Forms.TextBox XRightAbsPosDisplay;
        private System.Windows.Forms.TextBox XLeftRelPosDisplay;
        private System.Windows.Forms.TextBox YRelPosDisplay;
        private System.Windows.Forms.TextBox XRightRelPosDisplay;
        private System.Windows.Forms.TextBox ToolSelTitle;
        private System.Windows.Forms.ComboBox ToolDropDown;
        private System.Windows.Forms.Button RotateTableButton;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.Button ParkButton;
        private System.Windows.Forms.Button HomeButton;
        private System.Windows.Forms.TextBox RAbsPosDisplay;
    }
}
