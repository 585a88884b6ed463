namespace DALDATIX
{
    partial class frmDMCDiagnostic
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
 
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDMCDiagnostic));
            this.grpbSubRoutineName = new System.Windows.Forms.GroupBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnExecuteSubroutine = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbSubRoutine = new System.Windows.Forms.ListBox();
            this.btnSubroutine = new System.Windows.Forms.Button();
            this.grpbSubroutineContent = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancelEdit = new System.Windows.Forms.Button();
            this.panel18 = new System.Windows.Forms.Panel();
            this.btnEditContent = new System.Windows.Forms.Button();
            this.btnShowAllContent = new System.Windows.Forms.Button();
            this.panel17 = new System.Windows.Forms.Panel();
            this.rtxtSubroutineContent = new System.Windows.Forms.RichTextBox();
            this.btnDownload = new System.Windows.Forms.Button();
            this.grpbVariable = new System.Windows.Forms.GroupBox();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnEditVariable = new System.Windows.Forms.Button();
            this.panel19 = new System.Windows.Forms.Panel();
            this.lvVariable = new System.Windows.Forms.ListView();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.panel16 = new System.Windows.Forms.Panel();
            this.panel15 = new System.Windows.Forms.Panel();
            this.panel20 = new System.Windows.Forms.Panel();
            this.panel21 = new System.Windows.Forms.Panel();
            this.panel22 = new System.Windows.Forms.Panel();
            this.panel23 = new System.Windows.Forms.Panel();
            this.panel24 = new System.Windows.Forms.Panel();
            this.panel25 = new System.Windows.Forms.Panel();
            this.panel26 = new System.Windows.Forms.Panel();
            this.panel27 = new System.Windows.Forms.Panel();
            this.panel28 = new System.Windows.Forms.Panel();
            this.grpbEditVariable = new System.Windows.Forms.GroupBox();
            this.btnUpdateVariableValue = new System.Windows.Forms.Button();
            this.txtVariableValue = new System.Windows.Forms.TextBox();
            this.lblVariableName = new System.Windows.Forms.Label();
            this.grpbRestoreDefault = new System.Windows.Forms.GroupBox();
            this.btnRestoreDefault = new System.Windows.Forms.Button();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.grpbSendDMCCommand = new System.Windows.Forms.GroupBox();
            this.txtDMCCommand = new System.Windows.Forms.TextBox();
            this.btnSendDMCCommand = new System.Windows.Forms.Button();
            this.grpbSubRoutineName.SuspendLayout();
            this.grpbSubroutineContent.SuspendLayout();
            this.grpbVariable.SuspendLayout();
            this.grpbEditVariable.SuspendLayout();
            this.grpbRestoreDefault.SuspendLayout();
            this.grpbSendDMCCommand.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpbSubRoutineName
            // 
            this.grpbSubRoutineName.Controls.Add(this.btnBrowse);
            this.grpbSubRoutineName.Controls.Add(this.panel2);
            this.grpbSubRoutineName.Controls.Add(this.btnExecuteSubroutine);
            this.grpbSubRoutineName.Controls.Add(this.panel1);
            this.grpbSubRoutineName.Controls.Add(this.lbSubRoutine);
            this.grpbSubRoutineName.Controls.Add(this.btnSubroutine);
            this.grpbSubRoutineName.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpbSubRoutineName.ForeColor = System.Drawing.Color.Blue;
            this.grpbSubRoutineName.Location = new System.Drawing.Point(24, 25);
            this.grpbSubRoutineName.Name = "grpbSubRoutineName";
            this.grpbSubRoutineName.Size = new System.Drawing.Size(240, 317);
            this.grpbSubRoutineName.TabIndex = 0;
            this.grpbSubRoutineName.TabStop = false;
            this.grpbSubRoutineName.Text = "SubRoutines Name";
            // 
            // btnBrowse
            // 
            this.btnBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowse.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnBrowse.BackgroundImage")));
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowse.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowse.ForeColor = System.Drawing.Color.Transparent;
            this.btnBrowse.Location = new System.Drawing.Point(184, 22);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(42, 42);
            this.btnBrowse.TabIndex = 7;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel2.Location = new System.Drawing.Point(62, 259);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(108, 4);
            this.panel2.TabIndex = 6;
            // 
            // btnExecuteSubroutine
            // 
            this.btnExecuteSubroutine.Enabled = false;
            this.btnExecuteSubroutine.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExecuteSubroutine.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnExecuteSubroutine.Location = new System.Drawing.Point(19, 269);
            this.btnExecuteSubroutine.Name = "btnExecuteSubroutine";
            this.btnExecuteSubroutine.Size = new System.Drawing.Size(202, 34);
            this.btnExecuteSubroutine.TabIndex = 5;
            this.btnExecuteSubroutine.Text = "Execute Subroutine";
            this.btnExecuteSubroutine.Click += new System.EventHandler(this.ExecuteSubroutine_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel1.Location = new System.Drawing.Point(62, 66);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(108, 4);
            this.panel1.TabIndex = 4;
            // 
            // lbSubRoutine
            // 
            this.lbSubRoutine.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSubRoutine.ItemHeight = 19;
            this.lbSubRoutine.Location = new System.Drawing.Point(19, 76);
            this.lbSubRoutine.Name = "lbSubRoutine";
            this.lbSubRoutine.Size = new System.Drawing.Size(201, 175);
            this.lbSubRoutine.Sorted = true;
            this.lbSubRoutine.TabIndex = 3;
            this.lbSubRoutine.SelectedIndexChanged += new System.EventHandler(this.ShowSubroutineContent_SelectedIndexChanged);
            // 
            // btnSubroutine
            // 
            this.btnSubroutine.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSubroutine.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSubroutine.Location = new System.Drawing.Point(19, 25);
            this.btnSubroutine.Name = "btnSubroutine";
            this.btnSubroutine.Size = new System.Drawing.Size(160, 34);
            this.btnSubroutine.TabIndex = 2;
            this.btnSubroutine.Text = "Show All Subroutine";
            this.btnSubroutine.Click += new System.EventHandler(this.ParseSubroutineName_Click);
            // 
            // grpbSubroutineContent
            // 
            this.grpbSubroutineContent.Controls.Add(this.btnSave);
            this.grpbSubroutineContent.Controls.Add(this.btnCancelEdit);
            this.grpbSubroutineContent.Controls.Add(this.panel18);
            this.grpbSubroutineContent.Controls.Add(this.btnEditContent);
            this.grpbSubroutineContent.Controls.Add(this.btnShowAllContent);
            this.grpbSubroutineContent.Controls.Add(this.panel17);
            this.grpbSubroutineContent.Controls.Add(this.rtxtSubroutineContent);
            this.grpbSubroutineContent.Controls.Add(this.btnDownload);
            this.grpbSubroutineContent.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpbSubroutineContent.ForeColor = System.Drawing.Color.Maroon;
            this.grpbSubroutineContent.Location = new System.Drawing.Point(323, 24);
            this.grpbSubroutineContent.Name = "grpbSubroutineContent";
            this.grpbSubroutineContent.Size = new System.Drawing.Size(376, 318);
            this.grpbSubroutineContent.TabIndex = 1;
            this.grpbSubroutineContent.TabStop = false;
            this.grpbSubroutineContent.Text = "Subroutine Content";
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSave.Location = new System.Drawing.Point(194, 272);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(139, 34);
            this.btnSave.TabIndex = 19;
            this.btnSave.Text = "Save Change";
            this.btnSave.Click += new System.EventHandler(this.SaveDMCFile_Click);
            // 
            // btnCancelEdit
            // 
            this.btnCancelEdit.Enabled = false;
            this.btnCancelEdit.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancelEdit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancelEdit.Location = new System.Drawing.Point(134, 25);
            this.btnCancelEdit.Name = "btnCancelEdit";
            this.btnCancelEdit.Size = new System.Drawing.Size(110, 34);
            this.btnCancelEdit.TabIndex = 9;
            this.btnCancelEdit.Text = "Cancel Edit";
            this.btnCancelEdit.Click += new System.EventHandler(this.CancelEdit_Click);
            // 
            // panel18
            // 
            this.panel18.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel18.Location = new System.Drawing.Point(83, 66);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(217, 4);
            this.panel18.TabIndex = 8;
            // 
            // btnEditContent
            // 
            this.btnEditContent.Enabled = false;
            this.btnEditContent.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditContent.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnEditContent.Location = new System.Drawing.Point(19, 25);
            this.btnEditContent.Name = "btnEditContent";
            this.btnEditContent.Size = new System.Drawing.Size(110, 34);
            this.btnEditContent.TabIndex = 7;
            this.btnEditContent.Text = "Edit Content";
            this.btnEditContent.Click += new System.EventHandler(this.EditContent_Click);
            // 
            // btnShowAllContent
            // 
            this.btnShowAllContent.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnShowAllContent.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnShowAllContent.Location = new System.Drawing.Point(48, 272);
            this.btnShowAllContent.Name = "btnShowAllContent";
            this.btnShowAllContent.Size = new System.Drawing.Size(139, 34);
            this.btnShowAllContent.TabIndex = 6;
            this.btnShowAllContent.Text = "Show All Content";
            this.btnShowAllContent.Click += new System.EventHandler(this.btnShowAllContent_Click);
            // 
            // panel17
            // 
            this.panel17.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel17.Location = new System.Drawing.Point(135, 260);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(108, 4);
            this.panel17.TabIndex = 1;
            // 
            // rtxtSubroutineContent
            // 
            this.rtxtSubroutineContent.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtxtSubroutineContent.Location = new System.Drawing.Point(18, 76);
            this.rtxtSubroutineContent.Name = "rtxtSubroutineContent";
            this.rtxtSubroutineContent.Size = new System.Drawing.Size(339, 176);
            this.rtxtSubroutineContent.TabIndex = 0;
            this.rtxtSubroutineContent.Text = "";
            this.rtxtSubroutineContent.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rtxtSubroutineContent_MouseDown);
            this.rtxtSubroutineContent.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rtxtSubroutineContent_KeyPress);
            this.rtxtSubroutineContent.MouseEnter += new System.EventHandler(this.rtxtSubroutineContent_MouseEnter);
            this.rtxtSubroutineContent.MouseLeave += new System.EventHandler(this.rtxtSubroutineContent_MouseLeave);
            // 
            // btnDownload
            // 
            this.btnDownload.Enabled = false;
            this.btnDownload.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownload.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnDownload.Location = new System.Drawing.Point(249, 25);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(110, 34);
            this.btnDownload.TabIndex = 18;
            this.btnDownload.Text = "Download";
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // grpbVariable
            // 
            this.grpbVariable.Controls.Add(this.btnPrint);
            this.grpbVariable.Controls.Add(this.btnRefresh);
            this.grpbVariable.Controls.Add(this.btnEditVariable);
            this.grpbVariable.Controls.Add(this.panel19);
            this.grpbVariable.Controls.Add(this.lvVariable);
            this.grpbVariable.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpbVariable.ForeColor = System.Drawing.Color.DarkOrange;
            this.grpbVariable.Location = new System.Drawing.Point(323, 362);
            this.grpbVariable.Name = "grpbVariable";
            this.grpbVariable.Size = new System.Drawing.Size(376, 252);
            this.grpbVariable.TabIndex = 2;
            this.grpbVariable.TabStop = false;
            this.grpbVariable.Text = "Variable\'s Name And Value";
            // 
            // btnPrint
            // 
            this.btnPrint.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnPrint.Location = new System.Drawing.Point(298, 204);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(58, 34);
            this.btnPrint.TabIndex = 10;
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.Print_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRefresh.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnRefresh.Location = new System.Drawing.Point(133, 204);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(160, 34);
            this.btnRefresh.TabIndex = 9;
            this.btnRefresh.Text = "Refresh All Variable";
            this.btnRefresh.Click += new System.EventHandler(this.Refresh_Click);
            // 
            // btnEditVariable
            // 
            this.btnEditVariable.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditVariable.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnEditVariable.Location = new System.Drawing.Point(18, 204);
            this.btnEditVariable.Name = "btnEditVariable";
            this.btnEditVariable.Size = new System.Drawing.Size(111, 34);
            this.btnEditVariable.TabIndex = 8;
            this.btnEditVariable.Text = "Edit Variable";
            this.btnEditVariable.Click += new System.EventHandler(this.EditListItem_Click);
            // 
            // panel19
            // 
            this.panel19.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.panel19.Location = new System.Drawing.Point(135, 193);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(108, 4);
            this.panel19.TabIndex = 7;
            // 
            // lvVariable
            // 
            this.lvVariable.AutoArrange = false;
            this.lvVariable.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvVariable.FullRowSelect = true;
            this.lvVariable.GridLines = true;
            this.lvVariable.HideSelection = false;
            this.lvVariable.Location = new System.Drawing.Point(18, 32);
            this.lvVariable.Name = "lvVariable";
            this.lvVariable.Size = new System.Drawing.Size(339, 151);
            this.lvVariable.TabIndex = 0;
            this.lvVariable.View = System.Windows.Forms.View.Details;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel3.Location = new System.Drawing.Point(267, 101);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(4, 175);
            this.panel3.TabIndex = 3;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel4.Location = new System.Drawing.Point(273, 109);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(4, 159);
            this.panel4.TabIndex = 4;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel5.Location = new System.Drawing.Point(279, 119);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(4, 142);
            this.panel5.TabIndex = 5;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel6.Location = new System.Drawing.Point(285, 131);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(4, 120);
            this.panel6.TabIndex = 6;
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel7.Location = new System.Drawing.Point(291, 140);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(4, 102);
            this.panel7.TabIndex = 7;
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel8.Location = new System.Drawing.Point(297, 149);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(4, 84);
            this.panel8.TabIndex = 8;
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel9.Location = new System.Drawing.Point(303, 159);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(4, 65);
            this.panel9.TabIndex = 9;
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel10.Location = new System.Drawing.Point(309, 168);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(4, 47);
            this.panel10.TabIndex = 10;
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel11.Location = new System.Drawing.Point(315, 178);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(3, 29);
            this.panel11.TabIndex = 11;
            // 
            // panel12
            // 
            this.panel12.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel12.Location = new System.Drawing.Point(25, 352);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(238, 4);
            this.panel12.TabIndex = 12;
            // 
            // panel13
            // 
            this.panel13.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel13.Location = new System.Drawing.Point(272, 352);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(41, 4);
            this.panel13.TabIndex = 13;
            // 
            // panel14
            // 
            this.panel14.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel14.Location = new System.Drawing.Point(323, 352);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(156, 4);
            this.panel14.TabIndex = 14;
            // 
            // panel16
            // 
            this.panel16.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel16.Location = new System.Drawing.Point(491, 352);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(41, 4);
            this.panel16.TabIndex = 16;
            // 
            // panel15
            // 
            this.panel15.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel15.Location = new System.Drawing.Point(542, 352);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(156, 4);
            this.panel15.TabIndex = 17;
            // 
            // panel20
            // 
            this.panel20.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel20.Location = new System.Drawing.Point(268, 460);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(4, 29);
            this.panel20.TabIndex = 26;
            // 
            // panel21
            // 
            this.panel21.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel21.Location = new System.Drawing.Point(274, 450);
            this.panel21.Name = "panel21";
            this.panel21.Size = new System.Drawing.Size(4, 47);
            this.panel21.TabIndex = 25;
            // 
            // panel22
            // 
            this.panel22.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel22.Location = new System.Drawing.Point(280, 441);
            this.panel22.Name = "panel22";
            this.panel22.Size = new System.Drawing.Size(4, 65);
            this.panel22.TabIndex = 24;
            // 
            // panel23
            // 
            this.panel23.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel23.Location = new System.Drawing.Point(286, 431);
            this.panel23.Name = "panel23";
            this.panel23.Size = new System.Drawing.Size(4, 84);
            this.panel23.TabIndex = 23;
            // 
            // panel24
            // 
            this.panel24.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel24.Location = new System.Drawing.Point(292, 422);
            this.panel24.Name = "panel24";
            this.panel24.Size = new System.Drawing.Size(4, 102);
            this.panel24.TabIndex = 22;
            // 
            // panel25
            // 
            this.panel25.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel25.Location = new System.Drawing.Point(298, 413);
            this.panel25.Name = "panel25";
            this.panel25.Size = new System.Drawing.Size(4, 120);
            this.panel25.TabIndex = 21;
            // 
            // panel26
            // 
            this.panel26.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel26.Location = new System.Drawing.Point(304, 401);
            this.panel26.Name = "panel26";
            this.panel26.Size = new System.Drawing.Size(4, 142);
            this.panel26.TabIndex = 20;
            // 
            // panel27
            // 
            this.panel27.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel27.Location = new System.Drawing.Point(310, 391);
            this.panel27.Name = "panel27";
            this.panel27.Size = new System.Drawing.Size(4, 159);
            this.panel27.TabIndex = 19;
            // 
            // panel28
            // 
            this.panel28.BackColor = System.Drawing.SystemColors.HotTrack;
            this.panel28.Location = new System.Drawing.Point(316, 383);
            this.panel28.Name = "panel28";
            this.panel28.Size = new System.Drawing.Size(4, 175);
            this.panel28.TabIndex = 18;
            // 
            // grpbEditVariable
            // 
            this.grpbEditVariable.Controls.Add(this.btnUpdateVariableValue);
            this.grpbEditVariable.Controls.Add(this.txtVariableValue);
            this.grpbEditVariable.Controls.Add(this.lblVariableName);
            this.grpbEditVariable.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpbEditVariable.ForeColor = System.Drawing.Color.ForestGreen;
            this.grpbEditVariable.Location = new System.Drawing.Point(22, 362);
            this.grpbEditVariable.Name = "grpbEditVariable";
            this.grpbEditVariable.Size = new System.Drawing.Size(243, 150);
            this.grpbEditVariable.TabIndex = 27;
            this.grpbEditVariable.TabStop = false;
            this.grpbEditVariable.Text = "Edit Variable\'s Value";
            // 
            // btnUpdateVariableValue
            // 
            this.btnUpdateVariableValue.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpdateVariableValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnUpdateVariableValue.Location = new System.Drawing.Point(26, 95);
            this.btnUpdateVariableValue.Name = "btnUpdateVariableValue";
            this.btnUpdateVariableValue.Size = new System.Drawing.Size(192, 34);
            this.btnUpdateVariableValue.TabIndex = 9;
            this.btnUpdateVariableValue.Text = "Update Variable\'s Value";
            this.btnUpdateVariableValue.Click += new System.EventHandler(this.UpdateVariableValue_Click);
            // 
            // txtVariableValue
            // 
            this.txtVariableValue.BackColor = System.Drawing.SystemColors.Control;
            this.txtVariableValue.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVariableValue.Location = new System.Drawing.Point(138, 62);
            this.txtVariableValue.Name = "txtVariableValue";
            this.txtVariableValue.Size = new System.Drawing.Size(80, 29);
            this.txtVariableValue.TabIndex = 1;
            this.txtVariableValue.Text = "";
            // 
            // lblVariableName
            // 
            this.lblVariableName.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVariableName.Location = new System.Drawing.Point(20, 67);
            this.lblVariableName.Name = "lblVariableName";
            this.lblVariableName.Size = new System.Drawing.Size(118, 20);
            this.lblVariableName.TabIndex = 0;
            this.lblVariableName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpbRestoreDefault
            // 
            this.grpbRestoreDefault.Controls.Add(this.btnRestoreDefault);
            this.grpbRestoreDefault.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpbRestoreDefault.Location = new System.Drawing.Point(22, 522);
            this.grpbRestoreDefault.Name = "grpbRestoreDefault";
            this.grpbRestoreDefault.Size = new System.Drawing.Size(243, 92);
            this.grpbRestoreDefault.TabIndex = 28;
            this.grpbRestoreDefault.TabStop = false;
            this.grpbRestoreDefault.Text = "Restore Default ";
            // 
            // btnRestoreDefault
            // 
            this.btnRestoreDefault.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRestoreDefault.Location = new System.Drawing.Point(7, 30);
            this.btnRestoreDefault.Name = "btnRestoreDefault";
            this.btnRestoreDefault.Size = new System.Drawing.Size(229, 48);
            this.btnRestoreDefault.TabIndex = 0;
            this.btnRestoreDefault.Text = "Restore Default Manufactoring DMC";
            this.btnRestoreDefault.Click += new System.EventHandler(this.btnRestoreDefault_Click);
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            // 
            // grpbSendDMCCommand
            // 
            this.grpbSendDMCCommand.Controls.Add(this.txtDMCCommand);
            this.grpbSendDMCCommand.Controls.Add(this.btnSendDMCCommand);
            this.grpbSendDMCCommand.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpbSendDMCCommand.Location = new System.Drawing.Point(22, 621);
            this.grpbSendDMCCommand.Name = "grpbSendDMCCommand";
            this.grpbSendDMCCommand.Size = new System.Drawing.Size(243, 75);
            this.grpbSendDMCCommand.TabIndex = 29;
            this.grpbSendDMCCommand.TabStop = false;
            this.grpbSendDMCCommand.Text = "Send DMC Command";
            // 
            // txtDMCCommand
            // 
            this.txtDMCCommand.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDMCCommand.Location = new System.Drawing.Point(86, 31);
            this.txtDMCCommand.Name = "txtDMCCommand";
            this.txtDMCCommand.Size = new System.Drawing.Size(147, 26);
            this.txtDMCCommand.TabIndex = 1;
            this.txtDMCCommand.Text = "";
            // 
            // btnSendDMCCommand
            // 
            this.btnSendDMCCommand.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSendDMCCommand.Location = new System.Drawing.Point(16, 28);
            this.btnSendDMCCommand.Name = "btnSendDMCCommand";
            this.btnSendDMCCommand.Size = new System.Drawing.Size(64, 34);
            this.btnSendDMCCommand.TabIndex = 0;
            this.btnSendDMCCommand.Text = "Send";
            this.btnSendDMCCommand.Click += new System.EventHandler(this.btnSendDMCCommand_Click);
            // 
            // frmDMCDiagnostic
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(728, 701);
            this.Controls.Add(this.grpbSendDMCCommand);
            this.Controls.Add(this.grpbRestoreDefault);
            this.Controls.Add(this.grpbEditVariable);
            this.Controls.Add(this.panel20);
            this.Controls.Add(this.panel21);
            this.Controls.Add(this.panel22);
            this.Controls.Add(this.panel23);
            this.Controls.Add(this.panel24);
            this.Controls.Add(this.panel25);
            this.Controls.Add(this.panel26);
            this.Controls.Add(this.panel27);
            this.Controls.Add(this.panel28);
            this.Controls.Add(this.panel15);
            this.Controls.Add(this.panel16);
            this.Controls.Add(this.panel14);
            this.Controls.Add(this.panel13);
            this.Controls.Add(this.panel12);
            this.Controls.Add(this.panel11);
            this.Controls.Add(this.panel10);
            this.Controls.Add(this.panel9);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.grpbVariable);
            this.Controls.Add(this.grpbSubroutineContent);
            this.Controls.Add(this.grpbSubRoutineName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmDMCDiagnostic";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DMC Diagnostic";
            this.Load += new System.EventHandler(this.frmDMCDiagnostic_Load);
            this.grpbSubRoutineName.ResumeLayout(false);
            this.grpbSubroutineContent.ResumeLayout(false);
            this.grpbVariable.ResumeLayout(false);
            this.grpbEditVariable.ResumeLayout(false);
            this.grpbRestoreDefault.ResumeLayout(false);
            this.grpbSendDMCCommand.ResumeLayout(false);
            this.ResumeLayout(false);

        }

       #endregion

        private System.Windows.Forms.GroupBox grpbSubRoutineName;
        private System.Windows.Forms.ListBox lbSubRoutine;
        private System.Windows.Forms.Button btnSubroutine;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnExecuteSubroutine;
        private System.Windows.Forms.GroupBox grpbSubroutineContent;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.RichTextBox rtxtSubroutineContent;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel14;
        
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.ListView lvVariable;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.Panel panel18;
        private System.Windows.Forms.Button btnEditContent;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.GroupBox grpbVariable;
        private System.Windows.Forms.Button btnShowAllContent;
        private System.Windows.Forms.Button btnEditVariable;
        private System.Windows.Forms.Panel panel19;
        private System.Windows.Forms.Button btnCancelEdit;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Panel panel20;
        private System.Windows.Forms.Panel panel21;
        private System.Windows.Forms.Panel panel22;
        private System.Windows.Forms.Panel panel23;
        private System.Windows.Forms.Panel panel24;
        private System.Windows.Forms.Panel panel25;
        private System.Windows.Forms.Panel panel26;
        private System.Windows.Forms.Panel panel27;
        private System.Windows.Forms.Panel panel28;
        private System.Windows.Forms.GroupBox grpbEditVariable;
        private System.Windows.Forms.Label lblVariableName;
        private System.Windows.Forms.TextBox txtVariableValue;
        private System.Windows.Forms.Button btnUpdateVariableValue;
        private System.Windows.Forms.GroupBox grpbRestoreDefault;
        private System.Windows.Forms.Button btnRestoreDefault;
        private System.Windows.Forms.Button btnRefresh;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.GroupBox grpbSendDMCCommand;
        private System.Windows.Forms.Button btnSendDMCCommand;
        private System.Windows.Forms.TextBox txtDMCCommand;
       

    }
}
