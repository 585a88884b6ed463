/*
 * Hosts the manual motion, IO and force-test controls and passes each user action to one
 * JogUtility together with the DMC. The form is built in code by small helpers that set each
 * control's Name. JogUtility is created after InitializeComponent, so those controls already exist
 * when it is given the form. Initial radio states are set before their events are wired, so no
 * handler reaches JogUtility while it is still null. FormClosed hands the stop of the IO display
 * updates back to JogUtility.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.UI.WindowsForms;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    /// <summary>
    /// The operator's jog dialog, opened by the Jog button. The caller passes the schedule to copy
    /// and the tack/weld options before showing it, and stops the controller after it closes.
    /// JogUtility finds its controls by name; the controller's IO poll fills its lamps and labels.
    /// </summary>
    public class Jog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Stored as object; it is used only as a Schedule, through the cast in
        /// ckbLoop_CheckedChanged.
        /// </summary>
        private object _scheduleToCopy;
        private bool _fTack;
        private bool _fTackAndWeld;
        private bool _fWeld;
        private DMC _dmc;
        private DatabaseCentre _database;
        private JogUtility _jogUtility;

        public Jog(WindowUtility utility, DMC dmc, DatabaseCentre database, Schedule schedule)
        {
            InitializeComponent();
            _dmc = dmc;
            _database = database;
            _jogUtility = new JogUtility(this, dmc);
            _jogUtility.RetrieveTruckSpeed(cbTruckSpeed, database);
            // The controller's IO poll raises the displays again while this dialog is open.
            if (dmc._CaptureMessage != null)
                dmc._CaptureMessage.StopRecordForJogDialog = false;
        }

        public void AddScheduleToCopy(object scheduleToCopy)
        {
            this._scheduleToCopy = scheduleToCopy;
        }

        /// <summary>
        /// Set-only; a flag the caller leaves unset stays false when the loop starts.
        /// </summary>
        public bool Tack
        {
            set { this._fTack = value; }
        }

        public bool TackAndWeld
        {
            set { this._fTackAndWeld = value; }
        }

        public bool Weld
        {
            set { this._fWeld = value; }
        }

        /// <summary>
        /// The button itself is passed as sender, so one handler serves all five jog buttons,
        /// btnTheta included. DOWN is sent on press and UP on release.
        /// </summary>
        private void JogButton_MouseDown(object sender, MouseEventArgs e)
        {
            _jogUtility.ExecuteJogCommand(sender, "DOWN", _dmc);
        }

        private void JogButton_MouseUp(object sender, MouseEventArgs e)
        {
            _jogUtility.ExecuteJogCommand(sender, "UP", _dmc);
        }

        private void Direction_CheckedChanged(object sender, EventArgs e)
        {
            // Switching direction raises CheckedChanged on both radio buttons; this test lets only
            // the newly checked one change the theta image.
            if (((RadioButton)sender).Checked)
                _jogUtility.ChangeImageForRotationButton(sender, btnTheta);
        }

        private void Motor_CheckedChanged(object sender, EventArgs e)
        {
            // There is no Checked test here, so one switch between Motor On and Motor Off calls
            // TurnOnOffMotor for both buttons.
            _jogUtility.TurnOnOffMotor(sender, _dmc);
        }

        private void Bit_CheckedChanged(object sender, EventArgs e)
        {
            _jogUtility.SetBits(sender, _dmc);
        }

        private void cbTruckSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards against a selection change arriving before _jogUtility is assigned in the
            // constructor.
            if (_jogUtility != null)
                _jogUtility.SetTruckSpeed(_dmc, cbTruckSpeed.SelectedIndex, _database);
        }

        private void btnSetPark_Click(object sender, EventArgs e)
        {
            _jogUtility.SetPark(_dmc);
        }

        private void btnTableCenter_Click(object sender, EventArgs e)
        {
            _jogUtility.TableCenter(_dmc);
        }

        private void btnForceTest_Click(object sender, EventArgs e)
        {
            _jogUtility.StartMeasureForce(txtDistance.Text, cbForce.Text, _database.GetForceCalibration(), _dmc);
        }

        private void btnOneInch_Click(object sender, EventArgs e)
        {
            _jogUtility.MoveToOneInch(_dmc);
        }

        private void btnZeroDegree_Click(object sender, EventArgs e)
        {
            _jogUtility.MoveToZeroDegree(_dmc);
        }

        /// <summary>
        /// Cycles the weld arms with the main window's tack / weld option and the shape of the
        /// schedule to copy (four-pass or quad); clearing the box stops the loop.
        /// </summary>
        private void ckbLoop_CheckedChanged(object sender, EventArgs e)
        {
            Schedule schedule = _scheduleToCopy as Schedule;
            // Is4PassWeld gives shape 3. No schedule, a non-Schedule object or any other schedule
            // gives 1.
            int iShape = (schedule != null && schedule.Is4PassWeld) ? 3 : 1;
            // Runs on both ticking and clearing, passing ckbLoop.Checked so the same call starts
            // and stops the loop.
            _dmc.Loop(ckbLoop.Checked, _fTack, _fWeld, _fTackAndWeld, iShape, 0, 0, 0);
        }

        private void Jog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Mirrors the constructor: StopRecordForJogDialog is called only when a capture object
            // exists.
            if (_dmc._CaptureMessage != null)
                _jogUtility.StopRecordForJogDialog(_dmc);
        }

        #region Windows Form Designer generated code

        private GroupBox AddGroup(string sName, string sText, int x, int y, int iWidth, int iHeight)
        {
            GroupBox grpb = new GroupBox();
            grpb.Name = sName;
            grpb.Text = sText;
            grpb.Location = new Point(x, y);
            grpb.Size = new Size(iWidth, iHeight);
            this.Controls.Add(grpb);
            return grpb;
        }

        /// <summary>
        /// The generic form of AddGroup adds to any parent, so controls can nest in group boxes and
        /// in the theta panel.
        /// </summary>
        private T Add<T>(Control parent, string sName, string sText, int x, int y, int iWidth, int iHeight) where T : Control, new()
        {
            T control = new T();
            control.Name = sName;
            control.Text = sText;
            control.Location = new Point(x, y);
            control.Size = new Size(iWidth, iHeight);
            parent.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Every jog button starts at 60 by 40 and shares the two mouse handlers; btnTheta is
        /// resized to 80 by 80 afterwards.
        /// </summary>
        private Button AddJogButton(Control parent, string sName, string sText, int x, int y)
        {
            Button btn = Add<Button>(parent, sName, sText, x, y, 60, 40);
            btn.MouseDown += new MouseEventHandler(this.JogButton_MouseDown);
            btn.MouseUp += new MouseEventHandler(this.JogButton_MouseUp);
            return btn;
        }

        /// <summary>
        /// rbnOne and rbnCounterClockwise are checked before any CheckedChanged handler is
        /// attached, so no handler runs during layout. Each pair in sLeds is a Name followed by a
        /// caption, and the lamps are placed 27 px apart: the R Home lamp (index 5) sits at y = 20
        /// + 27 × 5 = 155, with its label 3 px lower.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // grpbVelocity
            // 
            this.grpbVelocity = AddGroup("grpbVelocity", "Speed (in/s)", 10, 10, 150, 150);
            this.rbnTwo = Add<RadioButton>(grpbVelocity, "rbnTwo", "2", 15, 20, 120, 22);
            this.rbnOne = Add<RadioButton>(grpbVelocity, "rbnOne", "1", 15, 45, 120, 22);
            this.rbnPoint5 = Add<RadioButton>(grpbVelocity, "rbnPoint5", "0.5", 15, 70, 120, 22);
            this.rbnPoint1 = Add<RadioButton>(grpbVelocity, "rbnPoint1", "0.1", 15, 95, 120, 22);
            this.rbnPoint01 = Add<RadioButton>(grpbVelocity, "rbnPoint01", "0.01", 15, 120, 120, 22);
            this.rbnOne.Checked = true;
            // 
            // grpbJog: X and Y jogs, and the theta panel
            // 
            this.grpbJog = AddGroup("grpbJog", "Jog", 170, 10, 310, 220);
            this.btnTableYAwayFromCenter = AddJogButton(grpbJog, "btnTableYAwayFromCenter", "Y ^", 75, 20);
            this.btnArmXLeft = AddJogButton(grpbJog, "btnArmXLeft", "X <", 10, 65);
            this.btnArmXRight = AddJogButton(grpbJog, "btnArmXRight", "X >", 140, 65);
            this.btnTableYTowardCenter = AddJogButton(grpbJog, "btnTableYTowardCenter", "Y v", 75, 110);
            this.lblXCaption = Add<Label>(grpbJog, "lblXCaption", "X:", 10, 165, 20, 20);
            this.lblXCoordinate = Add<Label>(grpbJog, "lblXCoordinate", "0", 30, 165, 80, 20);
            this.lblYCaption = Add<Label>(grpbJog, "lblYCaption", "Y:", 10, 190, 20, 20);
            this.lblYCoordinate = Add<Label>(grpbJog, "lblYCoordinate", "0", 30, 190, 80, 20);
            this.pnlTheta = Add<Panel>(grpbJog, "pnlTheta", "", 210, 15, 95, 200);
            this.rbnClockwise = Add<RadioButton>(pnlTheta, "rbnClockwise", "CW", 5, 5, 85, 22);
            this.rbnCounterClockwise = Add<RadioButton>(pnlTheta, "rbnCounterClockwise", "CCW", 5, 30, 85, 22);
            this.btnTheta = AddJogButton(pnlTheta, "btnTheta", "", 5, 60);
            this.btnTheta.Size = new Size(80, 80);
            this.btnTheta.Image = new Bitmap(typeof(Jog), "Resource.R3.jpg");
            this.lblRCaption = Add<Label>(pnlTheta, "lblRCaption", "R:", 5, 150, 20, 20);
            this.lblRCoordinate = Add<Label>(pnlTheta, "lblRCoordinate", "0", 25, 150, 65, 20);
            this.rbnCounterClockwise.Checked = true;
            this.rbnClockwise.CheckedChanged += new EventHandler(this.Direction_CheckedChanged);
            this.rbnCounterClockwise.CheckedChanged += new EventHandler(this.Direction_CheckedChanged);
            // 
            // grpbIOTest: inputs 5, 6 and 8, the home switches and analog input 1
            // 
            this.grpbIOTest = AddGroup("grpbIOTest", "I/O", 490, 10, 180, 220);
            string[] sLeds = { "ledStartInput", "Start", "ledStopInput", "Stop", "ledEStop", "E-Stop", "ledXHome", "X Home", "ledYHome", "Y Home", "ledRHome", "R Home" };
            Led[] leds = new Led[6];
            for (int iLed = 0; iLed < 6; iLed++)
            {
                leds[iLed] = Add<Led>(grpbIOTest, sLeds[2 * iLed], "", 10, 20 + 27 * iLed, 22, 22);
                Add<Label>(grpbIOTest, "lbl" + sLeds[2 * iLed], sLeds[2 * iLed + 1], 40, 23 + 27 * iLed, 120, 20);
            }
            this.ledStartInput = leds[0];
            this.ledStopInput = leds[1];
            this.ledEStop = leds[2];
            this.ledXHome = leds[3];
            this.ledYHome = leds[4];
            this.ledRHome = leds[5];
            this.lblAnalogCaption = Add<Label>(grpbIOTest, "lblAnalogCaption", "Analog:", 10, 190, 60, 20);
            this.lblAnalog = Add<Label>(grpbIOTest, "lblAnalog", "", 70, 190, 100, 20);
            // 
            // grpbArmDown
            // 
            this.grpbArmDown = AddGroup("grpbArmDown", "Arm down time", 10, 170, 150, 60);
            this.lblTime = Add<Label>(grpbArmDown, "lblTime", "", 15, 25, 120, 20);
            // 
            // grpbForceTest
            // 
            this.grpbForceTest = AddGroup("grpbForceTest", "Force test", 10, 240, 330, 80);
            Add<Label>(grpbForceTest, "lblDistance", "Arm distance", 10, 22, 90, 20);
            this.txtDistance = Add<TextBox>(grpbForceTest, "txtDistance", "", 100, 20, 70, 20);
            Add<Label>(grpbForceTest, "lblForce", "Force", 10, 50, 90, 20);
            this.cbForce = Add<ComboBox>(grpbForceTest, "cbForce", "", 100, 48, 70, 21);
            this.cbForce.Items.AddRange(new object[] { "100", "200", "300", "400", "500", "1000", "2000" });
            this.btnForceTest = Add<Button>(grpbForceTest, "btnForceTest", "Force Test", 200, 30, 110, 30);
            this.btnForceTest.Click += new EventHandler(this.btnForceTest_Click);
            // 
            // grpbAlignment
            // 
            this.grpbAlignment = AddGroup("grpbAlignment", "Alignment", 350, 240, 320, 80);
            this.nud1Inch = Add<NumericUpDown>(grpbAlignment, "nud1Inch", "1", 10, 20, 60, 20);
            this.btnOneInch = Add<Button>(grpbAlignment, "btnOneInch", "X to inch", 80, 17, 90, 26);
            this.nudLeft = Add<NumericUpDown>(grpbAlignment, "nudLeft", "1", 10, 50, 60, 20);
            this.nudRight = Add<NumericUpDown>(grpbAlignment, "nudRight", "1", 80, 50, 60, 20);
            this.btnZeroDegree = Add<Button>(grpbAlignment, "btnZeroDegree", "Zero degree", 150, 47, 100, 26);
            foreach (NumericUpDown nud in new NumericUpDown[] { nud1Inch, nudLeft, nudRight })
            {
                nud.DecimalPlaces = 1;
                nud.Increment = 0.1M;
                nud.Maximum = 10;
                nud.Value = 1;
            }
            this.btnOneInch.Click += new EventHandler(this.btnOneInch_Click);
            this.btnZeroDegree.Click += new EventHandler(this.btnZeroDegree_Click);
            // 
            // motor, bits, truck speed, loop, park, table centre, close
            // 
            this.rbnMotorOn = Add<RadioButton>(this, "rbnMotorOn", "Motor On", 10, 335, 100, 22);
            this.rbnMotorOff = Add<RadioButton>(this, "rbnMotorOff", "Motor Off", 10, 360, 100, 22);
            this.rbnMotorOn.CheckedChanged += new EventHandler(this.Motor_CheckedChanged);
            this.rbnMotorOff.CheckedChanged += new EventHandler(this.Motor_CheckedChanged);
            this.ckbBitOne = Add<CheckBox>(this, "ckbBitOne", "Bit 1", 120, 335, 70, 22);
            this.ckbBitTwo = Add<CheckBox>(this, "ckbBitTwo", "Bit 2", 120, 360, 70, 22);
            this.ckbBitThree = Add<CheckBox>(this, "ckbBitThree", "Bit 3", 120, 385, 70, 22);
            foreach (CheckBox ckb in new CheckBox[] { ckbBitOne, ckbBitTwo, ckbBitThree })
                ckb.CheckedChanged += new EventHandler(this.Bit_CheckedChanged);
            Add<Label>(this, "lblTruckSpeed", "Truck speed", 200, 338, 80, 20);
            this.cbTruckSpeed = Add<ComboBox>(this, "cbTruckSpeed", "", 280, 335, 100, 21);
            this.cbTruckSpeed.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbTruckSpeed.Items.AddRange(new object[] { "Slow", "Medium", "Fast" });
            this.cbTruckSpeed.SelectedIndexChanged += new EventHandler(this.cbTruckSpeed_SelectedIndexChanged);
            this.ckbLoop = Add<CheckBox>(this, "ckbLoop", "Loop", 200, 365, 80, 22);
            this.ckbLoop.CheckedChanged += new EventHandler(this.ckbLoop_CheckedChanged);
            this.btnSetPark = Add<Button>(this, "btnSetPark", "Set Park", 400, 335, 85, 35);
            this.btnSetPark.Click += new EventHandler(this.btnSetPark_Click);
            this.btnTableCenter = Add<Button>(this, "btnTableCenter", "Table Center", 490, 335, 85, 35);
            this.btnTableCenter.Click += new EventHandler(this.btnTableCenter_Click);
            this.btnClose = Add<Button>(this, "btnClose", "Close", 580, 335, 85, 35);
            this.btnClose.DialogResult = DialogResult.Cancel;
            // 
            // Jog
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(680, 420);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Jog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Jog";
            this.FormClosed += new FormClosedEventHandler(this.Jog_FormClosed);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Each field's control is given a Name equal to the field name in InitializeComponent;
        /// keep the two in step when renaming.
        /// </summary>
        private GroupBox grpbVelocity, grpbJog, grpbIOTest, grpbArmDown, grpbForceTest, grpbAlignment;
        private RadioButton rbnTwo, rbnOne, rbnPoint5, rbnPoint1, rbnPoint01;
        private Button btnArmXLeft, btnArmXRight, btnTableYTowardCenter, btnTableYAwayFromCenter, btnTheta;
        private Label lblXCaption, lblXCoordinate, lblYCaption, lblYCoordinate, lblRCaption, lblRCoordinate;
        private Panel pnlTheta;
        private RadioButton rbnClockwise, rbnCounterClockwise;
        private Led ledStartInput, ledStopInput, ledEStop, ledXHome, ledYHome, ledRHome;
        private Label lblAnalogCaption, lblAnalog, lblTime;
        private TextBox txtDistance;
        private ComboBox cbForce, cbTruckSpeed;
        private Button btnForceTest, btnOneInch, btnZeroDegree, btnSetPark, btnTableCenter, btnClose;
        private NumericUpDown nud1Inch, nudLeft, nudRight;
        private RadioButton rbnMotorOn, rbnMotorOff;
        private CheckBox ckbBitOne, ckbBitTwo, ckbBitThree, ckbLoop;

        #endregion
    }
}
