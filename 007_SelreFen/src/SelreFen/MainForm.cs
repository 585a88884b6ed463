/*
 * Hands the main window's events to WindowUtility and exposes its controls through the
 * IWindowUtility properties. Load reads the schedule name last stored for the user, builds
 * WindowUtility on this form, opens the motion controller, sets up the control images, links the
 * part grid back to this form and builds the grid. The timer then rebuilds the grid whenever
 * WindowUtility raises IsNeedToCreatePlaceArrayControl, and updates the emergency stop display.
 * _fRedrawControl is set true when a grid is built and false when a part status arrives from the
 * grid. Closing stops the timer before the controller is disconnected.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GarsaRix;
using ZalveTra;
using MITATOR;
using NationalInstruments.UI.WindowsForms;
using Cognex.VisionPro;
using Cognex.VisionPro.Display;

namespace SelreFen
{
    /// <summary>
    /// The operator's main window. WindowUtility drives every control through IWindowUtility; the
    /// window hands it the clicks and joins what only the window can join: the part grid, the user
    /// and the schedule the user last selected.
    /// </summary>
    public partial class MainForm : Form, IWindowUtility, ICallbackClickEvent
    {
        /// <summary>
        /// Stays null until MainForm_Load runs; handlers other than FormClosing use it without a
        /// null check, so they rely on Load having run.
        /// </summary>
        private WindowUtility _utility = null;
        /// <summary>
        /// Null when no schedule name is stored for the user; CreatePlaceArrayControl then builds
        /// no grid.
        /// </summary>
        private Schedule _currentSchedule = null;
        private UserInfo _currentUserInfo = new UserInfo();
        /// <summary>
        /// True right after a grid is built and false once a part status comes back from the grid;
        /// read through RedrawControl.
        /// </summary>
        private bool _fRedrawControl = false;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>   The WindowUtility this window drives. </summary>
        public WindowUtility Utility
        {
            get { return _utility; }
        }

        #region IWindowUtility
        public Schedule CurrentSchedule
        {
            get { return _currentSchedule; }
            set { _currentSchedule = value; }
        }
        public UserInfo CurrentUserInfo { get { return _currentUserInfo; } }
        /// <summary>
        /// Returns the same object as CurrentSchedule.
        /// </summary>
        public object IScheduleToCopy { get { return _currentSchedule; } }
        public bool RedrawControl { get { return _fRedrawControl; } }

        public SM8000CustomControl AF1250CustomControl { get { return af1250CustomControl; } }
        public PlaceArrayCustomControl PACustomControl { get { return paCustomControl; } }
        public Switch StartButton { get { return startButton; } }
        public Led LEDMain { get { return ledMain; } }
        public CogDisplay VisDisplayMain { get { return visDisplayMain; } }
        public CogToolDisplay VisToolDisplay { get { return visToolDisplay; } }

        public Button BtnWeld { get { return btnWeld; } }
        public Button BtnStop { get { return btnStop; } }
        public Button BtnJog { get { return btnJog; } }
        public Button BtnClose { get { return btnClose; } }
        public Button BtnPark { get { return btnPark; } }
        public Button BtnHome { get { return btnHome; } }
        public Button BtnSchedule { get { return btnSchedule; } }
        public Button BtnCheck { get { return btnCheck; } }
        public Button BtnPower { get { return btnPower; } }
        public Button BtnPickAndPlace { get { return btnPickAndPlace; } }
        public Button BtnVision { get { return btnVision; } }
        public Button BtnVisionSchedule { get { return btnVisionSchedule; } }
        public Button ButtonGetBoat { get { return btnGetBoat; } }
        public Button ButtonRemoveBoat { get { return btnRemoveBoat; } }
        public Button ButtonWeldCountReset { get { return btnWeldCountReset; } }

        public Label LabelPower { get { return lblPower; } }
        public Label LabelScheduleName { get { return lblScheduleName; } }
        public Label LabelUserName { get { return lblUserName; } }
        public Label LabelTracks { get { return lblTracks; } }
        public Label LabelRowMain { get { return lblRowMain; } }
        public Label LabelColumnMain { get { return lblColumnMain; } }
        public Label LabelElectrodeUsage { get { return lblElectrodeUsage; } }
        public Label LidFound { get { return lblLidFound; } }
        public Label BaseFound { get { return lblBaseFound; } }

        public Panel PanelParent { get { return pnlParent; } }
        public Panel PanelStopWeld { get { return pnlStopWeld; } }
        public Panel PanelPickPlaceAndVision { get { return pnlPickPlaceAndVision; } }
        public Panel PanelJog { get { return pnlJog; } }
        public Panel PanelHomePark { get { return pnlHomePark; } }
        public Panel PanelSchedule { get { return pnlSchedule; } }

        public CheckBox CkbNoWeldPower { get { return ckbNoWeldPower; } }
        public CheckBox CkbHaltOnError { get { return ckbHaltOnError; } }
        public CheckBox ChkStopOnVisionError { get { return chkStopOnVisionError; } }
        public CheckBox ChkSaveImages { get { return chkSaveImages; } }
        public CheckBox AutoLoad { get { return chkAutoLoad; } }

        public TextBox TextboxtWeldCount { get { return txtWeldCount; } }
        public ComboBox CboSpeed { get { return cboSpeed; } }
        /// <summary>
        /// Returns the same combo box as CboSpeed.
        /// </summary>
        public ComboBox JogSpeed { get { return cboSpeed; } }
        public TabControl TabcontrolMain { get { return tabMain; } }
        public TabPage TabpageVision { get { return tabPageVision; } }
        public MenuItem MenuIO { get { return menuIO; } }

        public void EnabledFindLidFindBaseButton()
        {
            btnFindLid.UIThread(() => btnFindLid.Enabled = true);
            btnFindBase.UIThread(() => btnFindBase.Enabled = true);
        }

        public void DisabledFindLidFindBaseButton()
        {
            btnFindLid.UIThread(() => btnFindLid.Enabled = false);
            btnFindBase.UIThread(() => btnFindBase.Enabled = false);
        }

        /// <summary>   The vision display follows the camera only while no cycle runs. </summary>
        public void EnableDisableLiveImage()
        {
            // RunFlag true disables the display and false enables it, so the two always hold
            // opposite values.
            visDisplayMain.UIThread(() => visDisplayMain.Enabled = !_utility.RunFlag);
        }

        /// <summary>   Adds one part's line to the batch report while a report is running. </summary>
        public void AddRecordToBatchData(DateTime start, DateTime end, int part, string pass, int row, int col, int kind)
        {
            // With no report started or an empty path, nothing is written and the total count is
            // left unchanged.
            if (!WindowUtility.BatchReportStarted || WindowUtility._BatchReportFilePath.Length == 0)
                return;
            // The part index is written one-based. Part 4, row 2, column 3 gives
            // "name,start,end,5,pass,2,3,kind" ending in CRLF. File.AppendAllText creates the file
            // if it is missing.
            File.AppendAllText(WindowUtility._BatchReportFilePath, string.Format("{0},{1},{2},{3},{4},{5},{6},{7}\r\n",
                _currentSchedule.ScheduleName, start, end, part + 1, pass, row, col, kind));
            // Runs only after the append returns, so a write that throws leaves the count
            // unchanged.
            WindowUtility._BatchReport_TotCount++;
        }
        #endregion

        private void MainForm_Load(object sender, EventArgs e)
        {
            // An empty name leaves _currentSchedule null. Otherwise the new Schedule carries only
            // its name at this point.
            string sScheduleName = new DatabaseCentre().RetrieveSelectedSchedule(_currentUserInfo.UserName);
            if (sScheduleName.Length > 0)
                _currentSchedule = new Schedule() { ScheduleName = sScheduleName };

            _utility = new WindowUtility(this);
            _utility.SetFormObject(this);
            // The controller is opened (program downloaded) before the start-up checks it.
            _utility.dmcObject.OpenMotionController();
            _utility.InitializeControlsImage();
            paCustomControl.SetInterfaceobject(this);
            // Passing true skips the IsNeedToCreatePlaceArrayControl check, but the null checks on
            // the schedule and its arrays still apply.
            CreatePlaceArrayControl(true);
            // Started last, so no tick can run before _utility and the grid exist.
            timerMain.Start();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopped first, so no tick calls _utility while the controller is being disconnected.
            timerMain.Stop();
            if (_utility != null)
                _utility.DisconnectWithMotionController();
        }

        /// <summary>
        /// Builds the part grid for the current schedule's place array at start and whenever
        /// WindowUtility asks for it (a new schedule), and clears the flag START waits on.
        /// </summary>
        private void CreatePlaceArrayControl(bool bStart)
        {
            Schedule schedule = _currentSchedule;
            // Proceeds when this is the start call or WindowUtility has asked for a rebuild, and
            // only when both the schedule and its arrays are non-null. On a timer tick with the
            // flag false, it returns at once.
            if (!(bStart || _utility.IsNeedToCreatePlaceArrayControl) || schedule == null || schedule.arrays == null)
                return;
            // Only the first array's offsets are used, so arrays must hold at least one entry.
            paCustomControl.CreatePlaceArrayControl(schedule.PartXDim, schedule.PartYDim, schedule.XctrDist, schedule.YctrDist,
                schedule.arrays[0].ASoffX, schedule.arrays[0].ASoffY, schedule.YarraySiz, schedule.XarraySiz, _utility.PlaceArrays);
            // Clearing the flag keeps the next tick from rebuilding the grid again.
            _utility.IsNeedToCreatePlaceArrayControl = false;
            _fRedrawControl = true;
        }

        private void paCustomControl_PartStatus(int index, int partStatus)
        {
            // Clears the redraw flag without passing the status on to WindowUtility.
            _fRedrawControl = false;
        }

        #region ICallbackClickEvent
        /// <summary>
        /// The grid's clicks and its select / clear all pass here on their way to WindowUtility: a
        /// part chosen on the new grid is the operator's choice, so START runs only the chosen parts.
        /// </summary>
        public void SetPartStatus(int iIndex, int iPartStatus)
        {
            // Cleared before the status is forwarded, so RedrawControl already reads false while
            // WindowUtility handles the click.
            _fRedrawControl = false;
            _utility.SetPartStatus(iIndex, iPartStatus);
        }

        public void CreateVisZipFile()
        {
            _utility.CreateVisZipFile();
        }
        #endregion

        private void timerMain_Tick(object sender, EventArgs e)
        {
            // On every tick the rebuild check runs first, then the emergency stop display is
            // updated.
            CreatePlaceArrayControl(false);
            _utility.ShowEmgStop();
        }

        private void Control_Click(object sender, EventArgs e)
        {
            // One handler serves many controls; WindowUtility tells them apart by sender.
            _utility.SetControlImage(sender, e, lblPower, this);
        }

        private void MenuIO_Click(object sender, EventArgs e)
        {
            _utility.IOControlMenuMemberClick(sender, e);
        }

        private void MenuDMC_Click(object sender, EventArgs e)
        {
            _utility.OpenDMCDialogBox();
        }

        private void MenuJog2_Click(object sender, EventArgs e)
        {
            _utility.StartJog2();
        }

        /// <summary>   The HF25 serial settings or the configuration XML, edited in Notepad and stored. </summary>
        private void MenuXML_Click(object sender, EventArgs e)
        {
            // Only a menu item whose text is exactly "HF25 Settings" passes true; every other item
            // passes false.
            _utility.OpenXMLFile(string.Empty, ((MenuItem)sender).Text == "HF25 Settings", true);
        }

        private void JogXY_MouseDown(object sender, MouseEventArgs e)
        {
            // Every jog button shares this handler and the mouse-up one; the sender names the
            // button and the string names the edge.
            _utility.JogXYButton(sender, "Mouse_Down");
        }

        private void JogXY_MouseUp(object sender, MouseEventArgs e)
        {
            _utility.JogXYButton(sender, "Mouse_Up");
        }

        private void cboSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            _utility.JogXYButtonSpeed(sender, e);
        }

        private void cbSchedule_DropDown(object sender, EventArgs e)
        {
            _utility.RetriveAllScheduleName(sender);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // With no schedule name in the box, no dialog opens and nothing is exported.
            if (cbSchedule.Text.Length == 0)
                return;
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            if (folderDialog.ShowDialog(this) == DialogResult.OK)
                _utility.ScheduleExport(folderDialog.SelectedPath, cbSchedule.Text);
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            // Only files with the .afm extension are offered.
            fileDialog.Filter = "Schedule (*.afm)|*.afm";
            if (fileDialog.ShowDialog(this) == DialogResult.OK)
                _utility.ScheduleImport(fileDialog.FileName);
        }

        /// <summary>   A new set of electrodes: the count starts again from the maximum. </summary>
        private void btnWeldCountReset_Click(object sender, EventArgs e)
        {
            string sMessage;
            // The in-memory count and the stored ElectrodeUsageCount are both reset to zero, and
            // the write's message is ignored. The box then shows the maximum: for example, a
            // maximum of 5000 displays "5000".
            _utility.iTotalPartsCnt = 0;
            _utility._initfile.WriteIni("0", "ElectrodeUsageCount", "ElectrodeUsage", out sMessage);
            txtWeldCount.Text = string.Format("{0}", _utility.iElectrodeUsageMax);
        }
    }
}
