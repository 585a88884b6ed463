namespace SelreFen
{
    partial class MainForm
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
            this.components = new System.ComponentModel.Container();
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.menuIO = new System.Windows.Forms.MenuItem("I/O Control");
            this.menuTools = new System.Windows.Forms.MenuItem("Tools");
            this.timerMain = new System.Windows.Forms.Timer(this.components);
            this.pnlParent = new System.Windows.Forms.Panel();
            this.af1250CustomControl = new MITATOR.SM8000CustomControl();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabPageParts = new System.Windows.Forms.TabPage();
            this.tabPageSetup = new System.Windows.Forms.TabPage();
            this.tabPageVision = new System.Windows.Forms.TabPage();
            this.paCustomControl = new ZalveTra.PlaceArrayCustomControl();
            this.visDisplayMain = new Cognex.VisionPro.Display.CogDisplay();
            this.visToolDisplay = new Cognex.VisionPro.CogToolDisplay();
            this.startButton = new NationalInstruments.UI.WindowsForms.Switch();
            this.ledMain = new NationalInstruments.UI.WindowsForms.Led();
            this.pnlStopWeld = NewPanel(660, 160);
            this.pnlPickPlaceAndVision = NewPanel(840, 160);
            this.pnlHomePark = NewPanel(660, 260);
            this.pnlJog = NewPanel(840, 260);
            this.pnlSchedule = NewPanel(660, 360);
            this.btnStop = NewButton("btnStop", "STOP", 5, 5, this.pnlStopWeld, new System.EventHandler(this.Control_Click));
            this.btnWeld = NewButton("btnWeld", "WELD", 90, 5, this.pnlStopWeld, new System.EventHandler(this.Control_Click));
            this.btnPickAndPlace = NewButton("btnPickAndPlace", "PICK PLACE", 5, 5, this.pnlPickPlaceAndVision, new System.EventHandler(this.Control_Click));
            this.btnVision = NewButton("btnVision", "VISION", 90, 5, this.pnlPickPlaceAndVision, new System.EventHandler(this.Control_Click));
            this.btnHome = NewButton("btnHome", "HOME", 5, 5, this.pnlHomePark, new System.EventHandler(this.Control_Click));
            this.btnPark = NewButton("btnPark", "PARK", 90, 5, this.pnlHomePark, new System.EventHandler(this.Control_Click));
            this.btnJog = NewButton("btnJog", "JOG", 5, 5, this.pnlJog, new System.EventHandler(this.Control_Click));
            this.btnCheck = NewButton("btnCheck", "CHECK", 90, 5, this.pnlJog, new System.EventHandler(this.Control_Click));
            this.btnSchedule = NewButton("btnSchedule", "SCHEDULE", 5, 5, this.pnlSchedule, new System.EventHandler(this.Control_Click));
            this.btnVisionSchedule = NewButton("btnVisionSchedule", "VISION SCHED.", 90, 5, this.pnlSchedule, new System.EventHandler(this.Control_Click));
            this.btnPower = NewButton("btnPower", "POWER", 845, 365, this.pnlParent, new System.EventHandler(this.Control_Click));
            this.btnGetBoat = NewButton("btnGetBoat", "GET BOAT", 845, 465, this.pnlParent, new System.EventHandler(this.Control_Click));
            this.btnRemoveBoat = NewButton("btnRemoveBoat", "REMOVE BOAT", 930, 465, this.pnlParent, new System.EventHandler(this.Control_Click));
            this.btnClose = NewButton("btnClose", "CLOSE", 930, 620, this.pnlParent, new System.EventHandler(this.Control_Click));
            this.btnFindLid = NewButton("btnFindLid", "FIND LID", 430, 10, this.tabPageVision, new System.EventHandler(this.Control_Click));
            this.btnFindBase = NewButton("btnFindBase", "FIND BASE", 515, 10, this.tabPageVision, new System.EventHandler(this.Control_Click));
            this.btnResetPickArray = NewButton("btnResetPickArray", "RESET PICK", 430, 95, this.tabPageVision, new System.EventHandler(this.Control_Click));
            this.btnWeldCountReset = NewButton("btnWeldCountReset", "RESET", 930, 560, this.pnlParent, new System.EventHandler(this.btnWeldCountReset_Click));
            this.btnXleft = NewButton("btnXleft", "X <", 20, 200, this.tabPageSetup, null);
            this.btnXRight = NewButton("btnXRight", "X >", 190, 200, this.tabPageSetup, null);
            this.btnTableYMoveBack = NewButton("btnTableYMoveBack", "Y ^", 105, 160, this.tabPageSetup, null);
            this.btnTableYMoveForward = NewButton("btnTableYMoveForward", "Y v", 105, 240, this.tabPageSetup, null);
            this.btnExport = NewButton("btnExport", "EXPORT", 190, 340, this.tabPageSetup, new System.EventHandler(this.btnExport_Click));
            this.btnImport = NewButton("btnImport", "IMPORT", 275, 340, this.tabPageSetup, new System.EventHandler(this.btnImport_Click));
            this.lblPower = NewLabel("lblPower", "POWER OFF", 930, 390);
            this.lblUserName = NewLabel("lblUserName", "", 660, 90);
            this.lblScheduleName = NewLabel("lblScheduleName", "", 660, 115);
            this.lblTracks = NewLabel("lblTracks", "0.000", 900, 90);
            this.lblRowMain = NewLabel("lblRowMain", "", 10, 520);
            this.lblColumnMain = NewLabel("lblColumnMain", "", 120, 520);
            this.lblElectrodeUsage = NewLabel("lblElectrodeUsage", "Electrode Usage Remaining", 660, 565);
            this.lblLidFound = NewLabel("lblLidFound", "Lid Error", 430, 180);
            this.lblBaseFound = NewLabel("lblBaseFound", "Base Error", 530, 180);
            this.txtWeldCount = new System.Windows.Forms.TextBox();
            this.ckbNoWeldPower = NewCheckBox("ckbNoWeldPower", "No Weld Power", 20, 20);
            this.ckbHaltOnError = NewCheckBox("ckbHaltOnError", "Halt On Error", 20, 45);
            this.chkAutoLoad = NewCheckBox("chkAutoLoad", "Auto Load", 20, 70);
            this.chkStopOnVisionError = NewCheckBox("chkStopOnVisionError", "Stop On Vision Error", 430, 230);
            this.chkSaveImages = NewCheckBox("chkSaveImages", "Save Images", 430, 255);
            this.ckbAutoMode = NewRadioButton("ckbAutoMode", "Auto", 200, 20);
            this.ckbManualMode = NewRadioButton("ckbManualMode", "Manual", 200, 45);
            this.ckbStepMode = NewRadioButton("ckbStepMode", "Step", 200, 70);
            this.cboSpeed = new System.Windows.Forms.ComboBox();
            this.cbSchedule = new System.Windows.Forms.ComboBox();
            this.pnlParent.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.menuIO, this.menuTools });
            foreach (string sItem in new string[] { "IO Status Display", "Vacuum SetPoint", "Motion Limit Setting", "Force Calibration", "System Configuration" })
                this.menuIO.MenuItems.Add(sItem, new System.EventHandler(this.MenuIO_Click));
            this.menuTools.MenuItems.Add("DMC Diagnostic", new System.EventHandler(this.MenuDMC_Click));
            this.menuTools.MenuItems.Add("Jog Positions", new System.EventHandler(this.MenuJog2_Click));
            this.menuTools.MenuItems.Add("HF25 Settings", new System.EventHandler(this.MenuXML_Click));
            this.menuTools.MenuItems.Add("Configuration", new System.EventHandler(this.MenuXML_Click));
            // 
            // timerMain
            // 
            this.timerMain.Interval = 1000;
            this.timerMain.Tick += new System.EventHandler(this.timerMain_Tick);
            // 
            // pnlParent
            // 
            this.pnlParent.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlParent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParent.Name = "pnlParent";
            this.pnlParent.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.af1250CustomControl, this.tabMain, this.pnlStopWeld, this.pnlPickPlaceAndVision, this.pnlHomePark,
                this.pnlJog, this.pnlSchedule, this.startButton, this.ledMain, this.lblPower, this.lblUserName,
                this.lblScheduleName, this.lblTracks, this.lblElectrodeUsage, this.txtWeldCount });
            // 
            // af1250CustomControl
            // 
            this.af1250CustomControl.Location = new System.Drawing.Point(10, 10);
            this.af1250CustomControl.Name = "af1250CustomControl";
            this.af1250CustomControl.Size = new System.Drawing.Size(1000, 60);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabPageParts);
            this.tabMain.Controls.Add(this.tabPageSetup);
            this.tabMain.Controls.Add(this.tabPageVision);
            this.tabMain.Location = new System.Drawing.Point(10, 80);
            this.tabMain.Name = "tabMain";
            this.tabMain.Size = new System.Drawing.Size(640, 580);
            // 
            // tabPageParts
            // 
            this.tabPageParts.Controls.Add(this.paCustomControl);
            this.tabPageParts.Controls.Add(this.lblRowMain);
            this.tabPageParts.Controls.Add(this.lblColumnMain);
            this.tabPageParts.Name = "tabPageParts";
            this.tabPageParts.Text = "Parts";
            // 
            // paCustomControl
            // 
            this.paCustomControl.Location = new System.Drawing.Point(10, 10);
            this.paCustomControl.Name = "paCustomControl";
            this.paCustomControl.Size = new System.Drawing.Size(610, 500);
            this.paCustomControl._delUpdatePartStatus += new ZalveTra.PlaceArrayCustomControl.__delUpdatePartStatus(this.paCustomControl_PartStatus);
            // 
            // tabPageSetup
            // 
            this.tabPageSetup.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.ckbNoWeldPower, this.ckbHaltOnError, this.chkAutoLoad, this.ckbAutoMode, this.ckbManualMode,
                this.ckbStepMode, this.cboSpeed, this.cbSchedule });
            this.ckbHaltOnError.Click += new System.EventHandler(this.Control_Click);
            this.tabPageSetup.Name = "tabPageSetup";
            this.tabPageSetup.Text = "Setup";
            // 
            // tabPageVision
            // 
            this.tabPageVision.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.visDisplayMain, this.visToolDisplay, this.lblLidFound, this.lblBaseFound,
                this.chkStopOnVisionError, this.chkSaveImages });
            this.chkStopOnVisionError.Click += new System.EventHandler(this.Control_Click);
            this.chkSaveImages.Click += new System.EventHandler(this.Control_Click);
            this.tabPageVision.Name = "tabPageVision";
            this.tabPageVision.Text = "Vision";
            // 
            // visDisplayMain
            // 
            this.visDisplayMain.Location = new System.Drawing.Point(10, 10);
            this.visDisplayMain.Name = "visDisplayMain";
            this.visDisplayMain.Size = new System.Drawing.Size(400, 320);
            // 
            // visToolDisplay
            // 
            this.visToolDisplay.Location = new System.Drawing.Point(10, 340);
            this.visToolDisplay.Name = "visToolDisplay";
            this.visToolDisplay.Size = new System.Drawing.Size(400, 200);
            // 
            // startButton
            // 
            this.startButton.Location = new System.Drawing.Point(665, 465);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(60, 80);
            this.startButton.Tag = 0;
            this.startButton.Click += new System.EventHandler(this.Control_Click);
            // 
            // ledMain
            // 
            this.ledMain.Location = new System.Drawing.Point(745, 485);
            this.ledMain.Name = "ledMain";
            this.ledMain.Size = new System.Drawing.Size(40, 40);
            // 
            // txtWeldCount
            // 
            this.txtWeldCount.Location = new System.Drawing.Point(845, 590);
            this.txtWeldCount.Name = "txtWeldCount";
            this.txtWeldCount.ReadOnly = true;
            this.txtWeldCount.Size = new System.Drawing.Size(75, 20);
            this.txtWeldCount.Visible = false;
            this.lblElectrodeUsage.Visible = false;
            this.btnWeldCountReset.Visible = false;
            // 
            // jog XY buttons
            // 
            foreach (System.Windows.Forms.Button btnJogXY in new System.Windows.Forms.Button[] { this.btnXleft, this.btnXRight, this.btnTableYMoveBack, this.btnTableYMoveForward })
            {
                btnJogXY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.JogXY_MouseDown);
                btnJogXY.MouseUp += new System.Windows.Forms.MouseEventHandler(this.JogXY_MouseUp);
            }
            // 
            // cboSpeed
            // 
            this.cboSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSpeed.Location = new System.Drawing.Point(300, 200);
            this.cboSpeed.Name = "cboSpeed";
            this.cboSpeed.Size = new System.Drawing.Size(150, 21);
            this.cboSpeed.SelectedIndexChanged += new System.EventHandler(this.cboSpeed_SelectedIndexChanged);
            // 
            // cbSchedule, export and import
            // 
            this.cbSchedule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSchedule.Location = new System.Drawing.Point(20, 345);
            this.cbSchedule.Name = "cbSchedule";
            this.cbSchedule.Size = new System.Drawing.Size(160, 21);
            this.cbSchedule.DropDown += new System.EventHandler(this.cbSchedule_DropDown);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(1024, 680);
            this.Controls.Add(this.pnlParent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AF1250 Operator Station";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.tabMain.ResumeLayout(false);
            this.pnlParent.ResumeLayout(false);
            this.pnlParent.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel NewPanel(int x, int y)
        {
            System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel();
            panel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            panel.Location = new System.Drawing.Point(x, y);
            panel.Size = new System.Drawing.Size(175, 90);
            return panel;
        }

        private System.Windows.Forms.Button NewButton(string sName, string sText, int x, int y, System.Windows.Forms.Control parent, System.EventHandler click)
        {
            System.Windows.Forms.Button button = new System.Windows.Forms.Button();
            button.Location = new System.Drawing.Point(x, y);
            button.Name = sName;
            button.Size = new System.Drawing.Size(80, 80);
            button.Text = sText;
            if (click != null)
                button.Click += click;
            parent.Controls.Add(button);
            return button;
        }

        private System.Windows.Forms.Label NewLabel(string sName, string sText, int x, int y)
        {
            System.Windows.Forms.Label label = new System.Windows.Forms.Label();
            label.AutoSize = true;
            label.BackColor = System.Drawing.Color.Transparent;
            label.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            label.Location = new System.Drawing.Point(x, y);
            label.Name = sName;
            label.Text = sText;
            return label;
        }

        private System.Windows.Forms.CheckBox NewCheckBox(string sName, string sText, int x, int y)
        {
            System.Windows.Forms.CheckBox checkBox = new System.Windows.Forms.CheckBox();
            checkBox.Location = new System.Drawing.Point(x, y);
            checkBox.Name = sName;
            checkBox.Size = new System.Drawing.Size(170, 22);
            checkBox.Text = sText;
            return checkBox;
        }

        private System.Windows.Forms.RadioButton NewRadioButton(string sName, string sText, int x, int y)
        {
            System.Windows.Forms.RadioButton radioButton = new System.Windows.Forms.RadioButton();
            radioButton.Location = new System.Drawing.Point(x, y);
            radioButton.Name = sName;
            radioButton.Size = new System.Drawing.Size(120, 22);
            radioButton.Text = sText;
            radioButton.Click += new System.EventHandler(this.Control_Click);
            return radioButton;
        }

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuIO;
        private System.Windows.Forms.MenuItem menuTools;
        private System.Windows.Forms.Timer timerMain;
        private System.Windows.Forms.Panel pnlParent;
        private System.Windows.Forms.Panel pnlStopWeld;
        private System.Windows.Forms.Panel pnlPickPlaceAndVision;
        private System.Windows.Forms.Panel pnlHomePark;
        private System.Windows.Forms.Panel pnlJog;
        private System.Windows.Forms.Panel pnlSchedule;
        private MITATOR.SM8000CustomControl af1250CustomControl;
        private ZalveTra.PlaceArrayCustomControl paCustomControl;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabPageParts;
        private System.Windows.Forms.TabPage tabPageSetup;
        private System.Windows.Forms.TabPage tabPageVision;
        private Cognex.VisionPro.Display.CogDisplay visDisplayMain;
        private Cognex.VisionPro.CogToolDisplay visToolDisplay;
        private NationalInstruments.UI.WindowsForms.Switch startButton;
        private NationalInstruments.UI.WindowsForms.Led ledMain;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnWeld;
        private System.Windows.Forms.Button btnPickAndPlace;
        private System.Windows.Forms.Button btnVision;
        private System.Windows.Forms.Button btnHome;
        private System.Windows.Forms.Button btnPark;
        private System.Windows.Forms.Button btnJog;
        private System.Windows.Forms.Button btnCheck;
        private System.Windows.Forms.Button btnSchedule;
        private System.Windows.Forms.Button btnVisionSchedule;
        private System.Windows.Forms.Button btnPower;
        private System.Windows.Forms.Button btnGetBoat;
        private System.Windows.Forms.Button btnRemoveBoat;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnFindLid;
        private System.Windows.Forms.Button btnFindBase;
        private System.Windows.Forms.Button btnResetPickArray;
        private System.Windows.Forms.Button btnWeldCountReset;
        private System.Windows.Forms.Button btnXleft;
        private System.Windows.Forms.Button btnXRight;
        private System.Windows.Forms.Button btnTableYMoveBack;
        private System.Windows.Forms.Button btnTableYMoveForward;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Label lblPower;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblScheduleName;
        private System.Windows.Forms.Label lblTracks;
        private System.Windows.Forms.Label lblRowMain;
        private System.Windows.Forms.Label lblColumnMain;
        private System.Windows.Forms.Label lblElectrodeUsage;
        private System.Windows.Forms.Label lblLidFound;
        private System.Windows.Forms.Label lblBaseFound;
        private System.Windows.Forms.TextBox txtWeldCount;
        private System.Windows.Forms.CheckBox ckbNoWeldPower;
        private System.Windows.Forms.CheckBox ckbHaltOnError;
        private System.Windows.Forms.CheckBox chkAutoLoad;
        private System.Windows.Forms.CheckBox chkStopOnVisionError;
        private System.Windows.Forms.CheckBox chkSaveImages;
        private System.Windows.Forms.RadioButton ckbAutoMode;
        private System.Windows.Forms.RadioButton ckbManualMode;
        private System.Windows.Forms.RadioButton ckbStepMode;
        private System.Windows.Forms.ComboBox cboSpeed;
        private System.Windows.Forms.ComboBox cbSchedule;
    }
}
