/*
 * Drives a schedule-editing dialog, switching on a mode string sent in from the form's event
 * handlers. The constructor creates the database helper, an empty schedule, a root tree node and
 * the tree icons, and reads the unit system from the ini file. SendScheduleCommand then loads
 * schedule names, edits, selects, deletes or copies schedules, adds tree folders, and hands
 * pick-array, place-array and weld-option events to their handlers. Most cases record their mode
 * in _sCurrentMode. _schedule holds the loaded record and ScheduleNameFromTree the tree selection;
 * EDIT and NODECHANGE reload _schedule from the database when the two names differ. Controls are
 * reached through the IScheduleUtility interface passed to the constructor or found on the form by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using GarsaRix;
using MELDERIX_INI_AF1250;
using System.Collections;
using System.Drawing;

namespace CalraBex
{
    public partial class ScheduleUtility
    {
        private DatabaseCentre _database;
        /// <summary>
        /// Record currently loaded and shown in the dialog; EDIT, NODECHANGE and the
        /// array-selection cases overwrite it, and DELETE replaces it with an empty instance.
        /// </summary>
        private GarsaRix.Schedule _schedule;
        private GarsaRix.Schedule _schedTemp;
        private GarsaRix.ScheduleAF1250[] _weldCycle;
        private GarsaRix.PickArray[] _pickArray;
        private GarsaRix.Arrays[] _placeArray;
        /// <summary>
        /// Cached place-array entries, each cast to GarsaRix.Schedule; PLACEARRAYSELECTED searches
        /// this list instead of the database when ScheduleName is set.
        /// </summary>
        private System.Collections.ArrayList _arrHoldPlaceArray;
        private System.Collections.ArrayList _arrHoldPickArray;
        private NumericUpDown _nudSpotSpacingX;
        private NumericUpDown _nudSpotSpacingY;
        private NumericUpDown _nudPulse1UpSlopeX;
        private NumericUpDown _nudPulse1UpSlopeY;
        private NumericUpDown _nudPulse1UpSlopeT;
        /// <summary>
        /// Static, so every instance shares one lid size; each new instance resets both values to
        /// 0.
        /// </summary>
        private static double _lidSizeY;
        private static double _lidSizeX;
        /// <summary>
        /// Cleared at the start of every DELETE; while it stays false, the user must confirm the
        /// deletion.
        /// </summary>
        private bool _fDeleteLinkSchedule = false;
        private bool _fAppLoading = false;
        private IScheduleUtility ISchedUtil;

        /// <summary>
        /// Each constant is a single distinct bit (0x40, 0x80, 0x100, 0x200, 0x400, 0x8000), so
        /// several can be ORed into one value and tested separately.
        /// </summary>
        public const int WELDONLY = 0x00000040;
        public const int WELDTACK = 0x00000080;
        public const int TACKONLYWELDELECT = 0x00000100;
        public const int LIFTWELDARMS = 0x00000200;
        public const int WELDTACKLIFTWELDARMS = 0x00000400;
        public const int TACKONLYTACKELECT = 0x00008000;

        //Schedule Name field
        private string _scheduleName = string.Empty;
        private string _sUserName = string.Empty;
        private string _sMessage = string.Empty;
        private string _scheduleNameFromTree = string.Empty;
        /// <summary>
        /// DELETE refuses to remove the schedule whose name equals this value.
        /// </summary>
        private string m_sCurrentScheduleInUse = string.Empty;

        /// <summary>
        /// Set by SetParent, or by the first SendScheduleCommand call if still null; the default
        /// (cancel) case uses this form rather than the form passed in.
        /// </summary>
        private Form _FormParent = null;
        /// <summary>
        /// Replaced through an out parameter by the name lookup in LOAD; the tree is built only
        /// when it holds at least one name.
        /// </summary>
        private ArrayList _arrScheduleName = null;
        private ArrayList _arrTabPages = null;

        /// <summary>
        /// Mode of the latest command; EDIT reads it after its helper calls to decide whether to
        /// enable the tab controls.
        /// </summary>
        private string _sCurrentMode = string.Empty;
        private string _sMode = string.Empty;
        private string _sModePick = string.Empty;

        private Boolean _bInitial = false;
        private Boolean _bAddTab = true;
        private Boolean _fReinitializeAllControl = false;
        private Boolean fTabRotary = false;
        private Boolean fDonotUpdate = false;
        private int _xindex = 0, _yindex = 0;

        /// <summary>
        /// Root "Schedule" node, tagged as a level-0 CONTAINER like the folder nodes that ADDNODE
        /// creates.
        /// </summary>
        private TreeNode _nodeParent = null;
        public Ini _initfile;
        /// <summary>
        /// Icon order sets the indexes: 0 Schedule, 1 List, 2 Attribute, 3 OpenFolder, 4
        /// CloseFolder, 5 Tab, 6 SingleItem, 7 General.
        /// </summary>
        private ImageList _imageList = new ImageList();

        /// <summary>
        /// 1 / 25.4 is evaluated in double arithmetic because 25.4 is a double, giving about
        /// 0.03937 rather than an integer 0.
        /// </summary>
        public const double mm2inch = (1 / 25.4);
        public const double inch2mm = 25.4;
        public bool UseMetric = true;
        /// <summary>
        /// Both factors are 1 in metric mode. In inch mode, multiplying by fconv turns inches into
        /// millimetres (2 × 25.4 = 50.8) and multiplying by rconv turns them back (50.8 × 0.03937 ≈
        /// 2).
        /// </summary>
        public double fconv = 0;
        public double rconv = 0;
        /// <summary>
        /// With # before the point, a zero integer part is dropped, so 0.5 shows only its fraction
        /// digits and no leading 0.
        /// </summary>
        public const string inchFmt = "#.0000 in.";
        public const string mmFmt = "###.000 mm";
        
        
        /// <summary>
        /// Needs all eight icon files under StartupPath\Resource; Image.FromFile throws if any is
        /// missing, so construction fails.
        /// </summary>
        public ScheduleUtility(IScheduleUtility iSchedUtil)
        {
            //****** private variables declaration
            _arrTabPages = new System.Collections.ArrayList();
            _FormParent = null;

            _database = new DatabaseCentre();
            _schedule = new GarsaRix.Schedule();

            _nodeParent = new TreeNode("Schedule");
            TreeInfo ti = new TreeInfo();
            ti.ItemData = "CONTAINER";
            ti.ItemIdentLevel = 0;
            ti.ItemName = "Schedule";
            _nodeParent.Tag = ti;
            // Resets the static lid sizes shared by all instances, not just this one.
            _lidSizeY = _lidSizeX = 0;


            _imageList.Images.Add(Image.FromFile(Path.Combine(Application.StartupPath, "Resource", "Schedule.ico")));
            _imageList.Images.Add(Image.FromFile(Path.Combine(Application.StartupPath, "Resource", "List.ico")));
            _imageList.Images.Add(Image.FromFile(Path.Combine(Application.StartupPath, "Resource", "Attribute.ico")));
            _imageList.Images.Add(Image.FromFile(Path.Combine(Application.StartupPath, "Resource", "OpenFolder.ico")));
            _imageList.Images.Add(Image.FromFile(Path.Combine(Application.StartupPath, "Resource", "CloseFolder.ico")));
            _imageList.Images.Add(Image.FromFile(Path.Combine(Application.StartupPath, "Resource", "Tab.ico")));
            _imageList.Images.Add(Image.FromFile(Path.Combine(Application.StartupPath, "Resource", "SingleItem.ico")));
            _imageList.Images.Add(Image.FromFile(Path.Combine(Application.StartupPath, "Resource", "General.ico")));

            //***** assign passing interface to local interface variable *******
            ISchedUtil = iSchedUtil;

            //******  global variable declaration
            _schedTemp = null;
            
            //***** instantiation of instace variable ***** 

            _initfile = new Ini(Application.StartupPath);
            // Metric is on when the UOM/System value contains "True" anywhere; the match is
            // case-sensitive, so "true" selects inches.
            UseMetric = (_initfile.ReadIni("UOM", "System").IndexOf("True") > -1) ? true : false;
            if (UseMetric)
            {
                fconv = rconv = 1;
            }
            else
            {
                fconv = inch2mm;
                rconv = mm2inch;
            }

        }
        
        /// <summary>
        /// Casts to Form, which throws if another type is passed. Only the stored reference has an
        /// effect, because the loop over the named panels changes nothing.
        /// </summary>
        public void SetParent(Object formParent)
        {
            _FormParent = (Form)formParent;
            for (int i = 0; i < _FormParent.Controls.Count; i++)
            {
                if (_FormParent.Controls[i].Name.Equals("panelScheduleInfo"))
                { 
                   
                }
                else if (_FormParent.Controls[i].Name.Equals("panelButton"))
                {
                }
                else if (_FormParent.Controls[i].Name.Equals("panelTab"))
                {

                }
            }
        }

        /// <summary>
        /// Entry point for all dialog events. sender is cast to the type each case expects (Button,
        /// ComboBox, NumericUpDown or TreeView), so a mismatch throws InvalidCastException. e is
        /// read only by ADDNODE, and controlRelated only by the pick- and place-array cases.
        /// </summary>
        public void SendScheduleCommand(string sMode, string sPreviousMode, Object sender, EventArgs e, Object frmObject, Object controlRelated)
        {
            string sScheduleName = string.Empty;
            string sErrMsg = string.Empty;
            Button btn = null;

            // Lets callers skip SetParent; the first form passed in becomes the parent for later
            // default-case calls.
            if (_FormParent == null)_FormParent = (Form)frmObject;

            switch (sMode)
            {
                // Fills the tree with the user's schedule names. It then sets default lid sizes of
                // 0.5 and 1, resets all controls, locks the edit and tab controls and unlocks the
                // list controls.
                case "LOAD":
                    _sCurrentMode = "LOAD";

                    _database.RetrieveScheduleNameOnly(UserName, out _arrScheduleName);

                    if (_arrScheduleName.Count > 0)
                    {
                        PopulateScheduleTree(_arrScheduleName, frmObject);
                    }
                    LidSizeX = 0.5;
                    LidSizeY = 1;
                    ReInitializeAllControls(frmObject);
                    DisableEnableEditControl(false, frmObject);
                    DisableEnableListControl(true, frmObject);
                    DisabledAndEnabledTabControlControls(false, frmObject);

                    // Sets the label through the UI-thread helper, and only when a tree selection
                    // already exists.
                    if (ScheduleNameFromTree.Length > 0) ControlExtensions.UIThread(ISchedUtil.LabelScheduleName, () => ISchedUtil.LabelScheduleName.Text = ScheduleNameFromTree);

                    break;

                // ADD only changes button states; the schedule data is untouched.
                case "ADD":
                    _sCurrentMode = "ADD";
                    btn = (Button)sender;
                    SetDisabledEnabledScheduleButtons(sMode, sPreviousMode, btn, frmObject);
                    break;

                case "EDIT":
                    _sCurrentMode = "EDIT";
                    if (ScheduleNameFromTree.Length > 0)
                    {
                        // Reloads only when the tree name differs from the loaded one, so editing
                        // the same schedule again keeps the object already in memory.
                        if (_schedule.ScheduleName != ScheduleNameFromTree) 
                        {
                            _schedule = null;
                            _schedule = new GarsaRix.Schedule();
                            // If the load fails, the error is shown but the fresh empty Schedule
                            // is still passed on to populate the controls.
                            if (!_database.RetriveScheduleForEdit(ScheduleNameFromTree, ref _schedule, out sErrMsg)) MessageBox.Show(sErrMsg);
                        }
                        // When the form itself is the sender, the edit button is looked up on the
                        // form; otherwise the sender must be that Button.
                        if (sender.Equals((Form)frmObject)) btn = (Button)GetEditButtonControl(frmObject);
                        else btn = (Button)sender;

                        SetDisabledEnabledScheduleButtons(sMode, sPreviousMode, btn, frmObject);

                        PopulateDataForAllControlsOfScheduleDialog(_schedule, frmObject);

                        // _sCurrentMode was set to EDIT on entry, so it contains SAVE only if one
                        // of the calls above changed it.
                        if (_sCurrentMode.IndexOf("SAVE") < 0 )DisabledAndEnabledTabControlControls(true, frmObject);
                        else { ISchedUtil.TVScheduleList.Focus();}

                        ControlExtensions.UIThread(ISchedUtil.LabelScheduleName, () => ISchedUtil.LabelScheduleName.Text = ScheduleNameFromTree);
                        // During start-up, also locates the schedule in the tree, then clears the
                        // flag so later EDITs skip this step.
                        if (IsAppLoading) {
                            FindScheduleFromTreeSchedule(ScheduleNameFromTree);
                            IsAppLoading = false;
                        }
                        // Leaves the mode as EDIT, whatever the helper calls above stored.
                        _sCurrentMode = "EDIT";
                    }
                    else
                    {
                        MessageBox.Show("Please select a schedule in the tree", "SELECTION ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    break;

                case "SELECT":

                    if (ScheduleNameFromTree.Length > 0)
                    {
                        // DialogResult is set to Yes before Close, so the code that opened the
                        // dialog sees Yes.
                        SaveTreeSchedule(frmObject);
                        ((Form)frmObject).DialogResult = DialogResult.Yes;
                        _database.UpdateUserTableWithSelectedSchedule(_schedule.ScheduleName, UserName);
                        // Uses the name of the loaded _schedule, which comes from the last EDIT or
                        // NODECHANGE load, not straight from the tree text.
                        _scheduleName = _schedule.ScheduleName;
                        ((Form)frmObject).Close();
                    }
                    else
                    {
                        MessageBox.Show("Please select a schedule in the tree", "SELECTION ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }

                    break;

                case "DELETE":
                    TreeNode nSelect = null;
                    string sParentText = string.Empty;
                    bool bFind = false;
                    DialogResult dlgResult = DialogResult.No;
                    _fDeleteLinkSchedule = false;

                    // Also returns the selected node's parent text, which is used after deletion
                    // to reselect the folder.
                    sScheduleName = GetSelectedScheduleFromTree(frmObject, ref nSelect, true, out sParentText);
                    if (sScheduleName.Length > 0)
                    {
                        if (sScheduleName.Equals(m_sCurrentScheduleInUse))
                        {
                            MessageBox.Show(string.Format("Cannot delete current schedule: {0}.\r\nSelect another schedule first, then delete {0}.", sScheduleName), "DELETE SCHEDULE ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            // Returns before any deletion; the schedule in use stays intact.
                            ISchedUtil.TVPickArray.Focus();
                            return;
                        }

                        if (sScheduleName.Equals("DELETED")) return;


                        // Any name containing "Default" is protected (case-sensitive), e.g.
                        // "Default_2" as well as "Default".
                        if (sScheduleName.IndexOf("Default") > -1)
                        {
                            MessageBox.Show("Not allow to delete the Default schedule", "Delete Schedule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            ISchedUtil.TVScheduleList.Focus();
                            return;
                        }


                        // The flag was cleared at the start of this case, so the prompt appears
                        // unless a call in between set it.
                        if (!_fDeleteLinkSchedule)
                        {
                            string sMessage = string.Format("Would you like to delete: \"{0}\" schedule ?", sScheduleName);
                            dlgResult = MessageBox.Show((IWin32Window)null, sMessage, "DELETE SCHEDULE", MessageBoxButtons.YesNo);
                        }
                        else dlgResult = DialogResult.Yes;

                        if (dlgResult == DialogResult.Yes)
                        {
                            _sCurrentMode = "DELETE";
                            btn = (Button)sender;
                            // Order of removal: the schedule's place and pick arrays, the schedule
                            // record, its tree node, the tree record, then the vision-data zip
                            // named after the schedule.
                            DeletePlaceAndPickArray(sScheduleName);
                            _database.DeleteSchedule(sScheduleName);
                            InsertOrDeleteScheduleTree(false, sScheduleName, frmObject);
                            _database.DeleteTreeSchedule(sScheduleName);

                            if (File.Exists(Application.StartupPath + "\\Data\\VisionData\\" + sScheduleName + ".zip"))
                            {
                                File.Delete(Application.StartupPath + "\\Data\\VisionData\\" + sScheduleName + ".zip");
                            }

                            _schedule = null;

                            // Cleared so a following EDIT or SELECT asks for a new selection
                            // instead of using the deleted name.
                            ScheduleNameFromTree = string.Empty;

                            // Reselects the folder of the deleted schedule. It scans the top-level
                            // CONTAINER nodes for the first child whose text contains the parent
                            // text (text "A" also matches "AB"), then selects and expands it.
                            // bFind stops the outer loop.
                            if (sParentText != null && sParentText.Length > 0)
                            {
                                for (int i = 0; i < ISchedUtil.TVScheduleList.Nodes.Count; i++)
                                {
                                    // Casting Tag to TreeInfo throws if a top-level node has no
                                    // TreeInfo tag.
                                    if (ISchedUtil.TVScheduleList.Nodes[i] != null && ((TreeInfo)ISchedUtil.TVScheduleList.Nodes[i].Tag).ItemData.Equals("CONTAINER"))
                                    {
                                        for (int k = 0; k < ISchedUtil.TVScheduleList.Nodes[i].Nodes.Count; k++)
                                        {
                                            if (ISchedUtil.TVScheduleList.Nodes[i].Nodes[k].Text.IndexOf(sParentText) > -1)
                                            {
                                                ISchedUtil.TVScheduleList.Focus();
                                                ISchedUtil.TVScheduleList.SelectedNode = ISchedUtil.TVScheduleList.Nodes[i].Nodes[k];
                                                ISchedUtil.TVScheduleList.Nodes[i].Nodes[k].Expand();
                                                bFind = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (bFind) break;
                                }
                            }

                            _schedule = new GarsaRix.Schedule(); //***** Add this statement to prevent when schedule are deleted, 
                                                                                      //***** but "a select change event" was fired.  The pick and place array
                                                                                      //***** are still bound to the previous Schedule info *****
                        }
                    }
                    else
                    {
                        MessageBox.Show("Please select a schedule in the tree", "SELECTION ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    break;
 
                case "SAVEAS":
                    _sCurrentMode = "SAVEAS";

                    // Copying is done by the helper, using the current tree selection as the
                    // source name.
                    CreateNewScheduleBaseOnExistingSchedule(ScheduleNameFromTree, sender, frmObject);

                    break;

                case "NODECHANGE":
                    int jj = 0;
                    TreeNode nSelect2 = null;
                    string sParentText2 = string.Empty;
                    string sScheduleName2 = GetSelectedScheduleFromTree(frmObject, ref nSelect2, false, out sParentText2);
                    // Runs only for a non-empty selection that differs from the current one, so
                    // clicking the same node again does not reload.
                    if (sScheduleName2.Length > 0 && ScheduleNameFromTree != sScheduleName2)
                    {
                        ControlExtensions.UIThread(ISchedUtil.LabelScheduleName, () => ISchedUtil.LabelScheduleName.Text = sScheduleName2);

                        // The tree name is updated before the load, so it changes even if the load
                        // below fails.
                        ScheduleNameFromTree = sScheduleName2;
                        _schedule = null;
                        _schedule = new GarsaRix.Schedule();
                        if (!_database.RetriveScheduleForEdit(sScheduleName2, ref _schedule, out sErrMsg))
                        {
                            MessageBox.Show(sErrMsg);
                        }
                        else
                        {
                            PopulateDataForAllControlsOfScheduleDialog(_schedule, frmObject);

                            // Nulled first so that a schedule without place arrays does not keep
                            // the previous schedule's array.
                            _placeArray = null;
                            _database.RetrievePlaceArrayRecord(_schedule.ScheduleName, ref jj, ref _placeArray);
                            ISchedUtil.TVPlaceArray.Nodes.Clear();
                            if (_placeArray != null)
                            {
                                ArrayList arrKeyPickArray = new ArrayList();
                                ArrayList arrKeyPlaceArray = new ArrayList();

                                // GetUpperBound(0) is the last index, so the loop is inclusive: 3
                                // records give an upper bound of 2 and i runs 0 to 2. The two
                                // lists stay parallel by index.
                                for (int i = 0; i <= _placeArray.GetUpperBound(0); i++)
                                {
                                    arrKeyPlaceArray.Add(_placeArray[i].PlaceArrayName);
                                    arrKeyPickArray.Add(_placeArray[i].PickArrayName);
                                }
                                if (arrKeyPlaceArray.Count > 0) PopulateDataForPlaceArrayTree(arrKeyPickArray, arrKeyPlaceArray, ISchedUtil.TVPlaceArray);

                                // Copies the first place array's link, offsets, type and order
                                // into the schedule as the default shown.
                                _schedule.PlaceArrayName = _placeArray[0].PlaceArrayName;
                                _schedule.PickArrayName = _placeArray[0].PickArrayName;
                                _schedule.ASoffX = _placeArray[0].ASoffX;
                                _schedule.ASoffY = _placeArray[0].ASoffY;
                                _schedule.ArrayType = _placeArray[0].ArrayType;
                                _schedule.ArrayOrder = _placeArray[0].ArrayOrder;
                            }
                            // The place-array controls stay unchanged during start-up and are
                            // enabled otherwise.
                            if(!IsAppLoading) DisableEnablePlaceArrayControls(true);
                            
                            // Clears the place-array fields so values from the previously selected
                            // schedule do not stay on screen.
                            ISchedUtil.TxtArraySizeX.Text = string.Empty;
                            ISchedUtil.TxtArraySizeY.Text = string.Empty;
                            ISchedUtil.TxtCenterArrayX.Text = string.Empty;
                            ISchedUtil.TxtCenterArrayY.Text = string.Empty;
                            ISchedUtil.TxtLidSizeX.Text = string.Empty;
                            ISchedUtil.TxtLidSizeY.Text = string.Empty;
                            ISchedUtil.TxtArrayOffsetX.Text = string.Empty;
                            ISchedUtil.TxtArrayOffsetY.Text = string.Empty;
                            ISchedUtil.TxtPlaceArrayName.Text = string.Empty;
                            ISchedUtil.CobPickArray.Text = string.Empty;
                        }
                        // The schedule tab control is enabled only while the app is loading; after
                        // start-up a node change disables it.
                        if (IsAppLoading) DisabledOrEnabledTabControl(true, frmObject);
                        else DisabledOrEnabledTabControl(false, frmObject);
                    }
                    break;

                case "ADDNODE":
                    // Reuses the new-schedule dialog to ask for a folder name; e must be
                    // MouseEventArgs. Example: mouse X 100 with width 300 gives Left 428; Y 50
                    // with height 200 gives Top 222.
                    NewSchedule ns = new NewSchedule(this);
                    ns.Left = ((MouseEventArgs)e).X + ns.Width + 28;
                    ns.Top = ((MouseEventArgs)e).Y + ns.Height - 28;
                    ns.GroupBoxSchedule.Text = "FOLDER NAME";
                    ns.ShowDialog();

                    if (ns.OKClick.Equals(true))
                    {
                        Form frm = (Form)frmObject;
                        // Finds the panel named panelScheduleInfo and adds a top-level folder node
                        // to each TreeView directly inside it. GetType().Name must match exactly,
                        // so subclasses of Panel or TreeView are skipped.
                        for (int i = 0; i < frm.Controls.Count; i++)
                        {
                            if (frm.Controls[i].GetType().Name.Equals("Panel"))
                            {
                                if (frm.Controls[i].Name.Equals("panelScheduleInfo"))
                                {
                                    Panel pn = (Panel)frm.Controls[i];
                                    for (int j = 0; j < pn.Controls.Count; j++)
                                    {
                                        if (pn.Controls[j].GetType().Name.Equals("TreeView"))
                                        {
                                            TreeInfo tInfo = new TreeInfo();
                                            tInfo.ItemData = "CONTAINER";
                                            tInfo.ItemName = ns.ScheduleName;
                                            tInfo.ItemIdentLevel = 0;
                                            TreeNode nd = ((TreeView)pn.Controls[j]).Nodes.Add(ns.ScheduleName);
                                            nd.Tag = tInfo;
                                            // Index 4 is CloseFolder and 3 is OpenFolder in
                                            // _imageList, so a folder shows as open when selected.
                                            nd.ImageIndex = 4;
                                            nd.SelectedImageIndex = 3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;

                case "SIDECHANGED":
                    string sTackSide = string.Empty;
                    _sCurrentMode = "SIDECHANGED";
                    // The combo box text is the tack side that the refresh uses.
                    sTackSide = ((ComboBox)sender).Text;
                    PopulateDataWhenSideChanged(sTackSide);
                    break;

                case "CHECKEDCHANGED":
                    _sCurrentMode = "CHECKEDCHANGED";
                    UpdatePulseFeedBack(sender, frmObject);
                    break;

                case "TRACKCHANGE":
                    // Passes the spinner's control name; unlike most cases, this one leaves
                    // _sCurrentMode unchanged.
                    TrackChange(((NumericUpDown)sender).Name);
                    break;

                case "TACKANDWELDCHANGED":
                    // The mode is stored as TACKANDWELDOPTION, not under the command's own name.
                    _sCurrentMode = "TACKANDWELDOPTION";
                    UpdateTackAndWeldOption(sender, frmObject);
                    break;

                case "ADD_CHAIN_SCHEDULE":
                    AddScheduleChain();
                    break;

                case "REMOVE_CHAIN_SCHEDULE":
                    break;

                case "ADDPICKARRAY":
                    // The same handler serves add, delete and edit, selected by the verb string.
                    AddDeleteOrEditPickArray("Add");
                    break;

                case "DELETEPICKARRAY":
                    AddDeleteOrEditPickArray("Delete");
                    break;

                case "EDITPICKARRAY":
                    AddDeleteOrEditPickArray("Edit");
                    break;

                case "LOADPICKARRAYTREE":
                    LoadPickArrayAndPopulatePickArrayTree();
                    break;

                case "LOADPICKARRAYINTOCOMBOBOX":
                    LoadAllPickArrayNameIntoCombobox();
                    break;

                case "PICKARRAYSELECTED":

                    TreeView tvPickArray = (TreeView)sender;
                    // Only root nodes count; their text is the pick-array name looked up in the
                    // database.
                    if (tvPickArray.SelectedNode != null && tvPickArray.SelectedNode.Parent == null)
                    {
                        if (_database.RetrievePickArraySingleRecord(tvPickArray.SelectedNode.Text, ref _schedule))
                        {
                            // On success, the selected name is stored on the schedule before the
                            // record is shown in the related control.
                            _schedule.PickArrayNameOfPickArray = tvPickArray.SelectedNode.Text;
                            PickArrayRecordShow(_schedule, (Control)controlRelated);
                        }
                    }
                    break;

                case "ADDPLACEARRAY":
                    AddDeleteOrEditPlaceArray("Add", (Control)controlRelated);
                    break;

                case "DELETEPLACEARRAY":
                    AddDeleteOrEditPlaceArray("Delete", (Control)controlRelated);
                    break;

                case "EDITPLACEARRAY":
                    AddDeleteOrEditPlaceArray("Edit", (Control)controlRelated);
                    break;

                case "WELDOPTIONS":
                    _sCurrentMode = "WELDOPTIONS";
                    UpdateWeldOptions(sender, frmObject);

                    break;

                case "WELDENABLED":
                    _sCurrentMode = "WELDENABLED";
                    UpdateWeldEnabled(sender, frmObject);
                    break;

                case "POWERENABLED":
                    _sCurrentMode = "POWERENABLED";
                    UpdatePowerEnabled(sender, frmObject);
                    break;

                case "WELDPATH":
                    _sCurrentMode = "WELDPATH";
                    UpdateWeldPath(sender, frmObject);
                    break;
                case "PLACEARRAYSELECTED":
                    TreeView tvPlaceArray = (TreeView)sender;

                    // Only root nodes are handled; child nodes name the linked pick array.
                    if (tvPlaceArray.SelectedNode != null && tvPlaceArray.SelectedNode.Parent == null)
                    {
                        // While a schedule name is set, the record comes from the cached list
                        // (first match by name); otherwise it is read from the database into
                        // _schedule.
                        if (ScheduleName.Length > 0)
                        {
                            if (_arrHoldPlaceArray != null)
                            {
                                for (int i = 0; i < _arrHoldPlaceArray.Count; i++)
                                {
                                    if (tvPlaceArray.SelectedNode.Text == ((GarsaRix.Schedule)_arrHoldPlaceArray[i]).PlaceArrayName)
                                    {
                                        PlaceArrayRecordShow((GarsaRix.Schedule)_arrHoldPlaceArray[i]);
                                        break;
                                    }
                                }
                            }   
                        }
                        else
                        {
                            if (_database.RetrieveSingleRecordPlaceArray(tvPlaceArray.SelectedNode.Text, ref _schedule))
                            {
                                _schedule.PlaceArrayName = tvPlaceArray.SelectedNode.Text;
                                //***** place array belongs to pick array? *****

                                if (tvPlaceArray.SelectedNode.Nodes.Count > 0)
                                {
                                    // ArrayType 1 means the place array is linked to a pick array
                                    // that exists, taken from its first child node. The child count
                                    // is checked first because the Nodes[0] indexer throws if the
                                    // node has no children.
                                    if (_database.RetrievePickArraySingleRecord(tvPlaceArray.SelectedNode.Nodes[0].Text, ref _schedule)) _schedule.ArrayType = 1;
                                    else _schedule.ArrayType = 0;
                                }
                                else _schedule.ArrayType = 0;

                                PlaceArrayRecordShow(_schedule);
                            }
                        }
                    }
                    break;

                case "LRARMOFFSETCHANGED":
                    _sCurrentMode = "LRARMOFFSETCHANGED";
                    UpdateLeftRightArmOffset(sender, frmObject);
                    break;

                default:

                    // Any unknown mode from a Button is treated as a cancel: the buttons are reset
                    // against _FormParent and the tree is re-enabled. Other senders are ignored.
                    if (sender.GetType().Name.Equals("Button"))
                    {
                        _sCurrentMode = "CANCEL";
                        btn = (Button)sender;
                        SetDisabledEnabledScheduleButtons(sMode, sPreviousMode, btn, _FormParent);

                        DisableEnableTreeControl(true, _FormParent);
                    }
                    break;
            }

            return;
        }

        /// <summary>
        /// Sets Enabled to bEnable on the control named tcSchedule inside the panel named panelTab.
        /// Only direct children at those two levels are searched, so a nested or renamed control is
        /// left unchanged; frmObject must be a Form.
        /// </summary>
        private void DisabledOrEnabledTabControl(bool bEnable, Object frmObject)
        {
            for (int i = 0; i < ((Form)frmObject).Controls.Count; i++)
            {
                if (((Form)frmObject).Controls[i].Name.Equals("panelTab"))
                {
                    for (int j = 0; j < ((Form)frmObject).Controls[i].Controls.Count; j++)
                    {
                        if (((Form)frmObject).Controls[i].Controls[j].Name.Equals("tcSchedule"))
                        {
                            if (bEnable) ((Form)frmObject).Controls[i].Controls[j].Enabled = true;
                            else ((Form)frmObject).Controls[i].Controls[j].Enabled = false;
                        }
                    }
                }
            }
        }
    }

}
