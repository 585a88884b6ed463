using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MELDERIX_INI_AF1250;
using NationalInstruments.UI;
using NIForms = NationalInstruments.UI.WindowsForms;

namespace SelreFen
{
	/// <summary>
	/// The schedule editor's controls. ScheduleUtility finds most of them by name and type:
	/// the panels panelScheduleInfo, panelButton and panelTab on the form, the tab pages in
	/// tcSchedule, and the group boxes on the Tack, X Pass and Y Pass pages with their
	/// NumericUpDowns directly inside.
	/// </summary>
	public partial class ScheduleDialog
	{
		private CalraBex.ScheduleUtility SchedUtility;
		private ValleVo.Graph _graph;
		private Ini _initfile;
		private bool UOM;
		private bool _varUpdate = false;
		private bool _fRightMouseClick = false;
		private const double inch2mm = 25.4;
		private decimal fValue;
		private EventArgs _eventArgs = EventArgs.Empty;
		private string m_sScheduleName = string.Empty;
		private string m_sCurrentUser = string.Empty;
		private string sCurrentMode = string.Empty;
		private string sPreviousMode = string.Empty;
		private Size _tabSize;
		private LinearGradientBrush _gradientBrush;
		private Font _bigFont = new Font("Times New Roman", 12F, FontStyle.Bold);
		private Font _smallFont = new Font("Times New Roman", 10F);
		private Brush _textBrush = Brushes.Black;

		private Panel panelScheduleInfo, panelButton, panelTab;
		private TreeView tvScheduleList, tvPlaceArray, tvPickArray;
		private TabControl tcSchedule;
		private TabPage tpSpecification, tpTack, tpXPass, tpYPass;
		private GroupBox grpbPlaceArray, grpbPickArray;
		private Label lblScheduleName, lblNoCycle, lblVarUpdate;
		private Label label7, label8, label11, label13, label15, label52, label58, label69, label71, label73, label77, label86, label103;
		private Button btnAdd, btnEdit, btnDelete, btnSelect, btnSaveAs, btnClose;
		private Button btnAddPickArray, btnEditPickArray, btnDeletePickArray, btnAddPlaceArray, btnEditPlaceArray, btnDeletePlaceArray;
		private Button btnViewPlaceArray, btnViewPickArray;
		private RadioButton rbnTackOnlyTackElect, rbnTackOnlyWeldElect, rbnWeldOnly, rbnTackAndWeld, rbnLiftArm, rbnTackWeldLiftArm;
		private RadioButton rbnFront, rbnRear, rbnShortest;
		private CheckBox ckbEnable, ckbPowerEnabled;
		private CheckBox chkbNoPickAndPlace, chkbNoVision, chkbNoWeld, chkbLidMagazin, chkbNoThetaRotation, chkbTackRollback, chkb4PassWeld;
		private CheckBox chkFixedPick, chkFirstPassPause, chkWeldArmCycle;
		private ComboBox cobAxis, cobPickArray, cmbParialWeldPercentX, cmbParialWeldPercentY;
		private NumericUpDown nudNoCycleIncrement, nudTrackSpecsMin, nudTrackSpecsMax, nudTrackSpecsIncrement;
		private NumericUpDown nudDensityX1, nudDensityX2, nudDensityY1, nudDensityY2;
		private NumericUpDown nudSpotSpacingX, nudSpotSpacingY, nudWeldSpeedX, nudWeldSpeedY, nudOverTravelX, nudOverTravelY;
		private NumericUpDown nudPulse1UpSlopeX, nudPulse1DownSlopeX, nudPulse1TimeX, nudPulse1FeedbackX;
		private NumericUpDown nudPulse2UpSlopeX, nudPulse2DownSlopeX, nudPulse2TimeX, nudPulse2FeedbackX;
		private NumericUpDown nudPulse1UpSlopeY, nudPulse1DownSlopeY, nudPulse1TimeY, nudPulse1FeedbackY;
		private NumericUpDown nudPulse2UpSlopeY, nudPulse2DownSlopeY, nudPulse2TimeY, nudPulse2FeedbackY;
		private NumericUpDown nudPulse1UpSlopeT, nudPulse1DownSlopeT, nudPulse1TimeT, nudPulse1FeedbackT;
		private NumericUpDown nudPulse2UpSlopeT, nudPulse2DownSlopeT, nudPulse2TimeT, nudPulse2FeedbackT;
		private TextBox txtLeftArmOffset, txtRightArmOffset;
		private TextBox txtPlaceArrayName, txtArraySizeX, txtArraySizeY, txtCenterArrayX, txtCenterArrayY, txtLidSizeX, txtLidSizeY, txtArrayOffsetX, txtArrayOffsetY;
		private TextBox txtPickArrayName, txtArraySizeXPick, txtArraySizeYPick, txtCenterXPick, txtCenterYPick, txtOffsetXPick, txtOffsetYPick;
		// Pulse graphs (tack, X pass, Y pass) and spot-spacing graphs (X, Y).
		private XAxis xAxisT, xAxisX, xAxisY, xAxisSX, xAxisSY;
		private YAxis yAxisT, yAxisX, yAxisY, yAxisSX, yAxisSY;
		private ScatterPlot scatterPlotT, scatterPlotX, scatterPlotY, scatterPlotSX, scatterPlotSY;

		public ScheduleDialog(string userName)
		{
			InitializeComponent();

			m_sCurrentUser = userName;
			SchedUtility = new CalraBex.ScheduleUtility(this);
			SchedUtility.UserName = userName;
			UOM = SchedUtility.UseMetric;
			_initfile = SchedUtility._initfile;
			_graph = new ValleVo.Graph(this);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.panelTab = new Panel();
			this.panelScheduleInfo = new Panel();
			this.panelButton = new Panel();
			this.panelTab.Name = "panelTab";
			this.panelTab.Dock = DockStyle.Fill;
			this.panelScheduleInfo.Name = "panelScheduleInfo";
			this.panelScheduleInfo.Dock = DockStyle.Left;
			this.panelScheduleInfo.Width = 250;
			this.panelButton.Name = "panelButton";
			this.panelButton.Dock = DockStyle.Bottom;
			this.panelButton.Height = 45;

			#region panelScheduleInfo
			this.lblScheduleName = AddLabel(panelScheduleInfo, "lblScheduleName", "", 5, 5, 240);
			this.lblScheduleName.Font = _bigFont;
			this.tvScheduleList = new TreeView();
			this.tvScheduleList.Name = "tvScheduleList";
			this.tvScheduleList.Location = new Point(5, 30);
			this.tvScheduleList.Size = new Size(240, 370);
			this.tvScheduleList.AllowDrop = true;
			this.tvScheduleList.HideSelection = false;
			this.panelScheduleInfo.Controls.Add(this.tvScheduleList);
			AddText(panelScheduleInfo, "txtCreated", "Created by", 5, 410, 240).Enabled = false;
			AddText(panelScheduleInfo, "txtDate", "Date created", 5, 450, 240).Enabled = false;
			AddText(panelScheduleInfo, "txtModified", "Date modified", 5, 490, 240).Enabled = false;
			AddText(panelScheduleInfo, "txtModifiedBy", "Modified by", 5, 530, 240).Enabled = false;
			TextBox txtDescription = AddText(panelScheduleInfo, "txtDescription", "Description", 5, 570, 240);
			txtDescription.Multiline = true;
			txtDescription.Height = 60;
			txtDescription.Enabled = false;
			this.tvScheduleList.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
			this.tvScheduleList.MouseDown += new MouseEventHandler(this.treeView1_MouseDown);
			this.tvScheduleList.ItemDrag += new ItemDragEventHandler(this.tvScheduleList_ItemDrag);
			this.tvScheduleList.DragEnter += new DragEventHandler(this.treeView1_DragEnter);
			this.tvScheduleList.DragOver += new DragEventHandler(this.treeView1_DragOver);
			this.tvScheduleList.DragDrop += new DragEventHandler(this.tvScheduleList_DragDrop);
			#endregion

			#region panelButton (Close and Delete come before New: a finished New stops at Save)
			this.btnClose = AddButton(panelButton, "btnClose", "Close", 560, 8, this.btnClose_Click);
			this.btnDelete = AddButton(panelButton, "btnDelete", "Delete", 200, 8, this.btnDelete_Click);
			this.btnAdd = AddButton(panelButton, "btnAdd", "New", 20, 8, this.btnNew_Click);
			this.btnEdit = AddButton(panelButton, "btnEdit", "Edit", 110, 8, this.btnEdit_Click);
			this.btnSelect = AddButton(panelButton, "btnSelect", "Select", 380, 8, this.btnSelect_Click);
			this.btnSaveAs = AddButton(panelButton, "btnSaveAs", "Save As", 290, 8, this.btnSaveAs_Click);
			#endregion

			this.tcSchedule = new TabControl();
			this.tcSchedule.Name = "tcSchedule";
			this.tcSchedule.Dock = DockStyle.Fill;
			this.tcSchedule.DrawItem += new DrawItemEventHandler(this.tcSchedule_DrawItem);
			this.tpSpecification = AddPage("tpSpecification", "Specification");
			this.tpTack = AddPage("tpTack", "Tack");
			this.tpXPass = AddPage("tpXPass", "X Pass");
			this.tpYPass = AddPage("tpYPass", "Y Pass");
			this.panelTab.Controls.Add(this.tcSchedule);

			#region tpSpecification
			this.chkbNoPickAndPlace = AddCheck(tpSpecification, "chkbNoPickAndPlace", "No pick and place", 10, 10, this.WeldOption_CheckedChanged);
			this.chkbNoVision = AddCheck(tpSpecification, "chkbNoVision", "No vision", 10, 35, this.WeldOption_CheckedChanged);
			this.chkbNoWeld = AddCheck(tpSpecification, "chkbNoWeld", "No weld", 10, 60, this.WeldOption_CheckedChanged);
			this.chkbLidMagazin = AddCheck(tpSpecification, "chkbLidMagazin", "Lid magazine", 10, 85, this.WeldOption_CheckedChanged);
			this.chkbNoThetaRotation = AddCheck(tpSpecification, "chkbNoThetaRotation", "No theta rotation", 10, 110, this.WeldOption_CheckedChanged);
			this.chkbTackRollback = AddCheck(tpSpecification, "chkbTackRollback", "Tack rollback", 10, 135, this.WeldOption_CheckedChanged);
			this.chkb4PassWeld = AddCheck(tpSpecification, "chkb4PassWeld", "4 pass weld", 10, 160, this.WeldOption_CheckedChanged);
			this.chkFirstPassPause = AddCheck(tpSpecification, "chkFirstPassPause", "First pass pause", 10, 185, this.WeldOption_CheckedChanged);
			this.chkFixedPick = AddCheck(tpSpecification, "chkFixedPick", "Fixed pick", 10, 210, null);
			this.chkWeldArmCycle = AddCheck(tpSpecification, "chkWeldArmCycle", "Weld arm cycle", 10, 235, this.WeldOption_CheckedChanged);
			this.chkWeldArmCycle.CheckedChanged += new EventHandler(this.WeldArmCycle_CheckedChanged);
			this.lblNoCycle = AddLabel(tpSpecification, "lblNoCycle", "Number of cycles", 10, 262, 130);
			this.nudNoCycleIncrement = AddNud(tpSpecification, "nudNoCycleIncrement", null, 10, 282, 0, 100, 1, 0);
			this.lblVarUpdate = AddLabel(tpSpecification, "lblVarUpdate", "", 10, 310, 180);

			GroupBox grpbWeldCycle = AddGroup(tpSpecification, "grpbWeldCycle", "Weld cycle", 200, 5, 540, 225);
			this.cobAxis = AddCombo(grpbWeldCycle, "cobAxis", 10, 20, 120, new object[] { "First Pass", "Second Pass" });
			this.cobAxis.SelectedIndexChanged += new EventHandler(this.cobAxis_SelectedIndexChanged);
			this.ckbEnable = AddCheck(grpbWeldCycle, "ckbEnable", "Weld enabled", 140, 20, this.WeldEnabled_CheckedChanged);
			this.ckbPowerEnabled = AddCheck(grpbWeldCycle, "ckbPowerEnabled", "Power enabled", 280, 20, this.PowerEnabled_CheckedChanged);
			GroupBox grpbWeldOption = AddGroup(grpbWeldCycle, "grpbWeldOption", "Tack and weld", 10, 45, 250, 165);
			this.rbnTackOnlyTackElect = AddRadio(grpbWeldOption, "rbnTackOnlyTackElect", "Tack only, tack electrode", 20, this.TackAndWeld_Changed);
			this.rbnTackOnlyWeldElect = AddRadio(grpbWeldOption, "rbnTackOnlyWeldElect", "Tack only, weld electrode", 44, this.TackAndWeld_Changed);
			this.rbnWeldOnly = AddRadio(grpbWeldOption, "rbnWeldOnly", "Weld only", 68, this.TackAndWeld_Changed);
			this.rbnTackAndWeld = AddRadio(grpbWeldOption, "rbnTackAndWeld", "Tack and weld", 92, this.TackAndWeld_Changed);
			this.rbnLiftArm = AddRadio(grpbWeldOption, "rbnLiftArm", "Lift weld arms", 116, this.TackAndWeld_Changed);
			this.rbnTackWeldLiftArm = AddRadio(grpbWeldOption, "rbnTackWeldLiftArm", "Tack, weld, lift arms", 140, this.TackAndWeld_Changed);
			GroupBox grpbWeldPath = AddGroup(grpbWeldCycle, "grpbWeldPath", "Weld path", 270, 45, 260, 50);
			this.rbnFront = AddRadio(grpbWeldPath, "rbnFront", "Front", 20, this.WeldPath_Changed);
			this.rbnRear = AddRadio(grpbWeldPath, "rbnRear", "Rear", 20, this.WeldPath_Changed);
			this.rbnShortest = AddRadio(grpbWeldPath, "rbnShortest", "Shortest", 20, this.WeldPath_Changed);
			this.rbnFront.Width = this.rbnRear.Width = this.rbnShortest.Width = 80;
			this.rbnRear.Left = 90;
			this.rbnShortest.Left = 170;
			this.nudTrackSpecsMin = AddNud(grpbWeldCycle, "nudTrackSpecsMin", "Min track", 270, 100, 0, 1, 0.001m, 3);
			this.nudTrackSpecsMax = AddNud(grpbWeldCycle, "nudTrackSpecsMax", "Max track", 270, 125, 0, 1, 0.001m, 3);
			this.nudTrackSpecsIncrement = AddNud(grpbWeldCycle, "nudTrackSpecsIncrement", "Track increment", 270, 150, 0, 1, 0.001m, 3);
			this.nudTrackSpecsMin.ValueChanged += new EventHandler(this.Track_Changed);
			this.nudTrackSpecsMax.ValueChanged += new EventHandler(this.Track_Changed);
			this.nudTrackSpecsIncrement.ValueChanged += new EventHandler(this.Track_Changed);
			this.label11 = AddLabel(grpbWeldCycle, "label11", "in", 482, 102, 50);
			this.label13 = AddLabel(grpbWeldCycle, "label13", "in", 482, 127, 50);
			this.txtLeftArmOffset = AddText(grpbWeldCycle, "txtLeftArmOffset", "Left arm offset", 270, 175, 60);
			this.txtRightArmOffset = AddText(grpbWeldCycle, "txtRightArmOffset", "Right arm offset", 370, 175, 60);
			this.label15 = AddLabel(grpbWeldCycle, "label15", "in", 482, 192, 50);
			this.txtLeftArmOffset.TextChanged += new EventHandler(this.txtLeftArmOffset_TextChanged);
			this.txtRightArmOffset.TextChanged += new EventHandler(this.txtRightArmOffset_TextChanged);

			this.grpbPlaceArray = AddGroup(tpSpecification, "grpbPlaceArray", "Place array", 200, 235, 540, 265);
			this.tvPlaceArray = AddTree(grpbPlaceArray, "tvPlaceArray", this.tvPlaceArray_AfterSelect);
			this.txtPlaceArrayName = AddText(grpbPlaceArray, "txtPlaceArrayName", "Name", 200, 15, 150);
			this.cobPickArray = AddCombo(grpbPlaceArray, "cobPickArray", 370, 31, 150, new object[0]);
			AddLabel(grpbPlaceArray, "lblPickArrayOfPlace", "Pick array", 370, 15, 150);
			this.cobPickArray.SelectedIndexChanged += new EventHandler(this.cobPickArray_SelectedIndexChanged);
			this.txtArraySizeX = AddText(grpbPlaceArray, "txtArraySizeX", "Columns", 200, 55, 70);
			this.txtArraySizeY = AddText(grpbPlaceArray, "txtArraySizeY", "Rows", 290, 55, 70);
			this.txtCenterArrayX = AddText(grpbPlaceArray, "txtCenterArrayX", "Center X", 200, 95, 70);
			this.txtCenterArrayY = AddText(grpbPlaceArray, "txtCenterArrayY", "Center Y", 290, 95, 70);
			this.txtLidSizeX = AddText(grpbPlaceArray, "txtLidSizeX", "Lid size X", 200, 135, 70);
			this.txtLidSizeY = AddText(grpbPlaceArray, "txtLidSizeY", "Lid size Y", 290, 135, 70);
			this.txtArrayOffsetX = AddText(grpbPlaceArray, "txtArrayOffsetX", "Offset X", 200, 175, 70);
			this.txtArrayOffsetY = AddText(grpbPlaceArray, "txtArrayOffsetY", "Offset Y", 290, 175, 70);
			this.txtArraySizeX.Leave += new EventHandler(this.txtArraySizeX_Leave);
			this.txtArraySizeY.Leave += new EventHandler(this.txtArraySizeY_Leave);
			this.btnAddPlaceArray = AddButton(grpbPlaceArray, "btnAddPlaceArray", "Add", 200, 225, this.PlaceArray_Click);
			this.btnEditPlaceArray = AddButton(grpbPlaceArray, "btnEditPlaceArray", "Edit", 285, 225, this.PlaceArray_Click);
			this.btnDeletePlaceArray = AddButton(grpbPlaceArray, "btnDeletePlaceArray", "Delete", 370, 225, this.PlaceArray_Click);
			this.btnViewPickArray = AddButton(grpbPlaceArray, "btnViewPickArray", "Pick arrays", 455, 225, this.ViewPlaceOrPickArray_Click);

			this.grpbPickArray = AddGroup(tpSpecification, "grpbPickArray", "Pick array", 200, 235, 540, 265);
			this.tvPickArray = AddTree(grpbPickArray, "tvPickArray", this.tvPickArray_AfterSelect);
			this.txtPickArrayName = AddText(grpbPickArray, "txtPickArrayName", "Name", 200, 15, 150);
			this.txtArraySizeXPick = AddText(grpbPickArray, "txtArraySizeXPick", "Columns", 200, 55, 70);
			this.txtArraySizeYPick = AddText(grpbPickArray, "txtArraySizeYPick", "Rows", 290, 55, 70);
			this.txtCenterXPick = AddText(grpbPickArray, "txtCenterXPick", "Center X", 200, 95, 70);
			this.txtCenterYPick = AddText(grpbPickArray, "txtCenterYPick", "Center Y", 290, 95, 70);
			this.txtOffsetXPick = AddText(grpbPickArray, "txtOffsetXPick", "Offset X", 200, 135, 70);
			this.txtOffsetYPick = AddText(grpbPickArray, "txtOffsetYPick", "Offset Y", 290, 135, 70);
			this.txtArraySizeXPick.Leave += new EventHandler(this.txtArraySizeXPick_Leave);
			this.txtArraySizeYPick.Leave += new EventHandler(this.txtArraySizeYPick_Leave);
			this.btnAddPickArray = AddButton(grpbPickArray, "btnAddPickArray", "Add", 200, 225, this.PickArray_Click);
			this.btnEditPickArray = AddButton(grpbPickArray, "btnEditPickArray", "Edit", 285, 225, this.PickArray_Click);
			this.btnDeletePickArray = AddButton(grpbPickArray, "btnDeletePickArray", "Delete", 370, 225, this.PickArray_Click);
			this.btnViewPlaceArray = AddButton(grpbPickArray, "btnViewPlaceArray", "Place arrays", 455, 225, this.ViewPlaceOrPickArray_Click);
			foreach (Control c in grpbPlaceArray.Controls)
				if (c is TextBox || c is ComboBox) c.Enabled = false;
			foreach (Control c in grpbPickArray.Controls)
				if (c is TextBox) c.Enabled = false;
			this.btnEditPlaceArray.Tag = this.btnDeletePlaceArray.Tag = this.btnEditPickArray.Tag = this.btnDeletePickArray.Tag = "0";
			#endregion

			#region tpTack
			GroupBox grpbTackSpecificationT = AddPulseGroup(tpTack, "T", out nudPulse1UpSlopeT, out nudPulse1TimeT, out nudPulse1DownSlopeT, out nudPulse1FeedbackT,
				out nudPulse2UpSlopeT, out nudPulse2TimeT, out nudPulse2DownSlopeT, out nudPulse2FeedbackT);
			grpbTackSpecificationT.Name = "grpbTackSpecificationT";
			AddNud(AddGroup(tpTack, "grpbTackHoldT", "Tack hold", 10, 260, 270, 50), "nudTackHoldT", "Hold", 8, 20, 0, 1000, 1, 0);
			AddNud(AddGroup(tpTack, "grpbTackForceT", "Tack force", 10, 315, 270, 50), "nudTackForceT", "Force", 8, 20, 0, 5000, 10, 0);
			AddGraph(tpTack, 290, 10, out xAxisT, out yAxisT, out scatterPlotT);
			#endregion

			AddPassPage(tpXPass, "X", out nudPulse1UpSlopeX, out nudPulse1TimeX, out nudPulse1DownSlopeX, out nudPulse1FeedbackX,
				out nudPulse2UpSlopeX, out nudPulse2TimeX, out nudPulse2DownSlopeX, out nudPulse2FeedbackX,
				out nudSpotSpacingX, out nudWeldSpeedX, out nudOverTravelX, out nudDensityX1, out nudDensityX2, out cmbParialWeldPercentX,
				out label7, out label52, out label71, out label58, out label69, out xAxisX, out yAxisX, out scatterPlotX, out xAxisSX, out yAxisSX, out scatterPlotSX);
			this.nudOverTravelX.Leave += new EventHandler(this.nudOverTravelX_Leave);
			AddPassPage(tpYPass, "Y", out nudPulse1UpSlopeY, out nudPulse1TimeY, out nudPulse1DownSlopeY, out nudPulse1FeedbackY,
				out nudPulse2UpSlopeY, out nudPulse2TimeY, out nudPulse2DownSlopeY, out nudPulse2FeedbackY,
				out nudSpotSpacingY, out nudWeldSpeedY, out nudOverTravelY, out nudDensityY1, out nudDensityY2, out cmbParialWeldPercentY,
				out label8, out label103, out label73, out label86, out label77, out xAxisY, out yAxisY, out scatterPlotY, out xAxisSY, out yAxisSY, out scatterPlotSY);
			this.nudOverTravelY.Leave += new EventHandler(this.nudOverTravelY_Leave);

			this.ClientSize = new Size(1010, 700);
			this.Controls.Add(this.panelTab);
			this.Controls.Add(this.panelScheduleInfo);
			this.Controls.Add(this.panelButton);
			this.Name = "ScheduleDialog";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Schedule";
			this.Load += new EventHandler(this.Schedule_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// One weld pass page: its pulse group, the groups ScheduleUtility reads by name, the
		/// partial weld combo and the pulse and spot-spacing graphs.
		/// </summary>
		private void AddPassPage(TabPage page, string axis, out NumericUpDown up1, out NumericUpDown time1, out NumericUpDown down1, out NumericUpDown feedback1,
			out NumericUpDown up2, out NumericUpDown time2, out NumericUpDown down2, out NumericUpDown feedback2,
			out NumericUpDown spotSpacing, out NumericUpDown weldSpeed, out NumericUpDown overTravel, out NumericUpDown density1, out NumericUpDown density2,
			out ComboBox partialWeld, out Label spotUnit, out Label speedUnit, out Label overTravelUnit, out Label density1Unit, out Label density2Unit,
			out XAxis xAxis, out YAxis yAxis, out ScatterPlot plot, out XAxis xAxisS, out YAxis yAxisS, out ScatterPlot plotS)
		{
			GroupBox grpbWeldSpecification = AddPulseGroup(page, axis, out up1, out time1, out down1, out feedback1, out up2, out time2, out down2, out feedback2);
			grpbWeldSpecification.Name = "grpbWeldSpecification" + axis;
			grpbWeldSpecification.Height = 330;
			AddNud(grpbWeldSpecification, "nudCoolTime" + axis, "Cool time", 8, 230, 0, 99.9m, 0.1m, 1);
			AddNud(grpbWeldSpecification, "nudSqueezeTime" + axis, "Squeeze time", 8, 260, 0, 99.9m, 0.1m, 1);
			AddNud(grpbWeldSpecification, "nudHoldTime" + axis, "Hold time", 8, 290, 0, 99.9m, 0.1m, 1);

			spotSpacing = AddNud(AddGroup(page, "grpbSpotSpacing" + axis, "Spot spacing", 290, 220, 270, 50), "nudSpotSpacing" + axis, "Spacing", 8, 20, 0.001m, 1, 0.001m, 4);
			spotUnit = AddLabel(spotSpacing.Parent, "", "in", 215, 22, 50);
			spotSpacing.ValueChanged += new EventHandler(this.SpotSpacing_ValueChanged);
			spotSpacing.Leave += new EventHandler(this.SpotSpacing_Leave);
			weldSpeed = AddNud(AddGroup(page, "grpbWeldSpeed" + axis, "Weld speed", 290, 275, 270, 50), "nudWeldSpeed" + axis, "Speed", 8, 20, 0, 5, 0.01m, 3);
			speedUnit = AddLabel(weldSpeed.Parent, "", "in/sec", 215, 22, 50);
			weldSpeed.ValueChanged += new EventHandler(this.WeldSpeed_ValueChanged);
			weldSpeed.Leave += new EventHandler(this.WeldSpeed_Leave);
			overTravel = AddNud(AddGroup(page, "grpbOverTravel" + axis, "Over travel", 290, 330, 270, 50), "nudOverTravel" + axis, "Over travel", 8, 20, 0, 1, 0.001m, 3);
			overTravelUnit = AddLabel(overTravel.Parent, "", "in", 215, 22, 50);
			AddNud(AddGroup(page, "grpbRollback" + axis, "Rollback", 290, 385, 270, 50), "nudRollback" + axis, "Rollback %", 8, 20, 0, 100, 1, 0);
			AddNud(AddGroup(page, "grpbWeldForce" + axis, "Weld force", 290, 440, 270, 50), "nudWeldForce" + axis, "Force", 8, 20, 0, 5000, 10, 0);
			GroupBox grpbDensity = AddGroup(page, "grpbDensity" + axis, "Corner density", 10, 345, 270, 140);
			density1 = AddNud(grpbDensity, "nudDensity" + axis + "1", "Start length", 8, 20, 0, 5, 0.01m, 3);
			density1Unit = AddLabel(grpbDensity, "", "in", 215, 22, 50);
			AddNud(grpbDensity, "nudMultiplier" + axis + "1", "Start multiplier", 8, 50, 0.1m, 5, 0.1m, 1);
			density2 = AddNud(grpbDensity, "nudDensity" + axis + "2", "End length", 8, 80, 0, 5, 0.01m, 3);
			density2Unit = AddLabel(grpbDensity, "", "in", 215, 82, 50);
			AddNud(grpbDensity, "nudMultiplier" + axis + "2", "End multiplier", 8, 110, 0.1m, 5, 0.1m, 1);
			AddLabel(page, "", "Partial weld %", 570, 445, 100);
			partialWeld = AddCombo(page, "cmbParialWeldPercent" + axis, 670, 442, 80, new object[] { "100", "90", "80", "70", "60", "50", "-50", "-40", "-30", "-20", "-10" });
			AddGraph(page, 290, 10, out xAxis, out yAxis, out plot);
			AddGraph(page, 570, 220, out xAxisS, out yAxisS, out plotS).Size = new Size(170, 160);
			yAxisS.Range = new Range(0, 1);
		}

		/// <summary>
		/// The two pulses of one axis; ValueChanged redraws that axis' pulse graph.
		/// </summary>
		private GroupBox AddPulseGroup(TabPage page, string axis, out NumericUpDown up1, out NumericUpDown time1, out NumericUpDown down1, out NumericUpDown feedback1,
			out NumericUpDown up2, out NumericUpDown time2, out NumericUpDown down2, out NumericUpDown feedback2)
		{
			GroupBox grpb = AddGroup(page, "", "Pulse specification", 10, 10, 270, 245);
			up1 = AddPulseNud(grpb, "nudPulse1UpSlope" + axis, "Pulse 1 up slope", 20, false);
			time1 = AddPulseNud(grpb, "nudPulse1Time" + axis, "Pulse 1 weld", 45, false);
			down1 = AddPulseNud(grpb, "nudPulse1DownSlope" + axis, "Pulse 1 down slope", 70, false);
			feedback1 = AddPulseNud(grpb, "nudPulse1Feedback" + axis, "Pulse 1 current", 95, true);
			up2 = AddPulseNud(grpb, "nudPulse2UpSlope" + axis, "Pulse 2 up slope", 125, false);
			time2 = AddPulseNud(grpb, "nudPulse2Time" + axis, "Pulse 2 weld", 150, false);
			down2 = AddPulseNud(grpb, "nudPulse2DownSlope" + axis, "Pulse 2 down slope", 175, false);
			feedback2 = AddPulseNud(grpb, "nudPulse2Feedback" + axis, "Pulse 2 current", 200, true);
			return grpb;
		}

		private NumericUpDown AddPulseNud(GroupBox grpb, string name, string text, int y, bool feedback)
		{
			NumericUpDown nud = feedback ? AddNud(grpb, name, text, 8, y, 0.1m, 2.4m, 0.01m, 2) : AddNud(grpb, name, text, 8, y, 0, 99, 0.1m, 1);
			nud.ValueChanged += feedback ? (EventHandler)this.Feedback_ValueChanged : this.NumericUpDown_ValueChanged;
			nud.Leave += feedback ? (EventHandler)this.Feedback_Leave : this.NumericUpDown_Leave;
			return nud;
		}

		private NIForms.ScatterGraph AddGraph(Control parent, int x, int y, out XAxis xAxis, out YAxis yAxis, out ScatterPlot plot)
		{
			NIForms.ScatterGraph graph = new NIForms.ScatterGraph();
			xAxis = new XAxis();
			yAxis = new YAxis();
			plot = new ScatterPlot();
			plot.XAxis = xAxis;
			plot.YAxis = yAxis;
			graph.XAxes.Add(xAxis);
			graph.YAxes.Add(yAxis);
			graph.Plots.Add(plot);
			graph.Location = new Point(x, y);
			graph.Size = new Size(450, 200);
			parent.Controls.Add(graph);
			return graph;
		}

		private TabPage AddPage(string name, string text)
		{
			TabPage page = new TabPage(text);
			page.Name = name;
			this.tcSchedule.Controls.Add(page);
			return page;
		}

		private GroupBox AddGroup(Control parent, string name, string text, int x, int y, int width, int height)
		{
			GroupBox grpb = new GroupBox();
			grpb.Name = name;
			grpb.Text = text;
			grpb.Location = new Point(x, y);
			grpb.Size = new Size(width, height);
			parent.Controls.Add(grpb);
			return grpb;
		}

		private Label AddLabel(Control parent, string name, string text, int x, int y, int width)
		{
			Label label = new Label();
			label.Name = name;
			label.Text = text;
			label.Location = new Point(x, y);
			label.Size = new Size(width, 18);
			parent.Controls.Add(label);
			return label;
		}

		/// <summary>
		/// A caption above the box.
		/// </summary>
		private TextBox AddText(Control parent, string name, string caption, int x, int y, int width)
		{
			AddLabel(parent, "", caption, x, y, Math.Max(width, 90));
			TextBox text = new TextBox();
			text.Name = name;
			text.Location = new Point(x, y + 18);
			text.Width = width;
			parent.Controls.Add(text);
			return text;
		}

		/// <summary>
		/// A caption (if any) to the left of the box; its limits are set before any handler is added.
		/// </summary>
		private NumericUpDown AddNud(Control parent, string name, string caption, int x, int y, decimal min, decimal max, decimal increment, int decimals)
		{
			if (caption != null)
			{
				AddLabel(parent, "", caption, x, y + 2, 130);
				x += 132;
			}
			NumericUpDown nud = new NumericUpDown();
			nud.Name = name;
			nud.Minimum = min;
			nud.Maximum = max;
			nud.Increment = increment;
			nud.DecimalPlaces = decimals;
			nud.Location = new Point(x, y);
			nud.Width = 70;
			parent.Controls.Add(nud);
			return nud;
		}

		private CheckBox AddCheck(Control parent, string name, string text, int x, int y, EventHandler checkedChanged)
		{
			CheckBox check = new CheckBox();
			check.Name = name;
			check.Text = text;
			check.Location = new Point(x, y);
			check.Width = 135;
			parent.Controls.Add(check);
			if (checkedChanged != null) check.CheckedChanged += checkedChanged;
			return check;
		}

		private RadioButton AddRadio(Control parent, string name, string text, int y, EventHandler checkedChanged)
		{
			RadioButton radio = new RadioButton();
			radio.Name = name;
			radio.Text = text;
			radio.Location = new Point(10, y);
			radio.Width = 230;
			parent.Controls.Add(radio);
			radio.CheckedChanged += checkedChanged;
			return radio;
		}

		private ComboBox AddCombo(Control parent, string name, int x, int y, int width, object[] items)
		{
			ComboBox combo = new ComboBox();
			combo.Name = name;
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.Location = new Point(x, y);
			combo.Width = width;
			combo.Items.AddRange(items);
			parent.Controls.Add(combo);
			return combo;
		}

		private Button AddButton(Control parent, string name, string text, int x, int y, EventHandler click)
		{
			Button button = new Button();
			button.Name = name;
			button.Text = text;
			button.Location = new Point(x, y);
			button.Size = new Size(80, 28);
			parent.Controls.Add(button);
			button.Click += click;
			return button;
		}

		private TreeView AddTree(Control parent, string name, TreeViewEventHandler afterSelect)
		{
			TreeView tree = new TreeView();
			tree.Name = name;
			tree.Location = new Point(10, 20);
			tree.Size = new Size(180, 235);
			tree.HideSelection = false;
			parent.Controls.Add(tree);
			tree.AfterSelect += afterSelect;
			return tree;
		}
	}
}
