/*
 * Manages the place arrays of the schedule editor: adding, editing and deleting them, linking each
 * one to a pick array, and showing them in a tree with the linked pick array as a child node.
 * AddDeleteOrEditPlaceArray handles the Add, Edit and Delete buttons and sets _sMode.
 * AddPlaceArrayToDatabase reads _sMode to choose between insert and update, and clears it once
 * validation passes. When ScheduleName is non-empty, changes go into _arrHoldPlaceArray and
 * _arrHoldPickArray, which are paired by index. Otherwise they go to the database through
 * _database, using the fields of _schedule. The properties at the end expose state fields of the
 * class.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using GarsaRix;
using System.Linq;

namespace CalraBex
{
    public partial class ScheduleUtility
    { 
        /// <summary>
        /// Handles the Add, Edit and Delete buttons of the place array panel. Edit and Delete each
        /// take two presses, told apart by the edit button's Tag. When Tag is "0", the press starts
        /// the action; otherwise Edit saves and Delete ends the edit without saving. Any other mode
        /// string does nothing.
        /// </summary>
        void AddDeleteOrEditPlaceArray(string mode, Control parentControl)
        {
            string sError = string.Empty;
            int n = 0;

            switch (mode)
            {
                case "Add":
                    {
                        // AddPlaceArrayToDatabase reads this mode later, so the next save inserts
                        // a new place array instead of updating one, and it refuses names that
                        // already exist.
                        _sMode = "SaveItemAdd";
                        // The field is nulled first so that, if the retrieval assigns nothing, no
                        // array from an earlier lookup is left in place.
                        _placeArray = null;
                        _database.RetrievePlaceArrayRecord(_schedule.ScheduleName, ref n, ref _placeArray);
                        DisableEnablePlaceArrayControls(false);
                        // The pick array list is filled only when it is empty, so a list that is
                        // already loaded, and its selection, are kept between presses.
                        if (!(ISchedUtil.CobPickArray.Items.Count > 0))
                            LoadAllPickArrayNameIntoCombobox();
                        break;
                    }
                case "Edit":
                    {
                        // Tag "0" marks the first press, which puts the panel into edit state; any
                        // other value is the second press, which saves.
                        if (ISchedUtil.BtnEditPlaceArray.Tag.ToString().Equals("0"))
                        {
                            // The record to edit comes from the tree selection, so with no node
                            // selected nothing changes.
                            if (ISchedUtil.TVPlaceArray.SelectedNode == null)
                            {
                                MessageBox.Show("Please select PlaceArray from the list.");
                                return;
                            }

                                // If the list is empty and there is no schedule name, only the
                                // pick arrays tied to the place array named in the text box are
                                // offered. In every other case all pick array names are loaded,
                                // with the blank entry first.
                                if (!(ISchedUtil.CobPickArray.Items.Count > 0))
                                {
                                    if (!(ScheduleName.Length > 0))
                                    {
                                        _database.RetrievePickArraysRecordBaseOnPlaceArrayName(ISchedUtil.TxtPlaceArrayName.Text, ref _pickArray);
                                        // A null result leaves the list empty.
                                        if (_pickArray != null)
                                            for (int i = 0; i <= _pickArray.GetUpperBound(0); i++)
                                                ISchedUtil.CobPickArray.Items.Add(_pickArray[i].ToString());
                                    }
                                    else
                                        LoadAllPickArrayNameIntoCombobox();
                                }
                                else
                                    LoadAllPickArrayNameIntoCombobox();

                            _sMode = "SaveItemEdit";
                            DisableEnablePlaceArrayControls(false);
                            // The name box is locked during an edit because the in-memory save
                            // finds the held entry to change by this name, and a changed name
                            // would match no entry.
                            ISchedUtil.TxtPlaceArrayName.Enabled = false;
                        }
                        else
                        {
                            #region "SaveItemEdit"

                            // This is the second press: a name is required before the pick link
                            // and the other fields are saved.
                            if (!(ISchedUtil.TxtPlaceArrayName.Text.Length > 0))
                            {
                                MessageBox.Show("Please enter name for PlaceArray.");
                                ISchedUtil.TxtPlaceArrayName.Focus();
                                return;
                            }

                            // The pick selection is applied before AddPlaceArrayToDatabase runs;
                            // when no item is selected, the link is decided by the combobox text
                            // read there.
                            if (ISchedUtil.CobPickArray.SelectedItem != null)
                            {
                                    if (ScheduleName.Length > 0)
                                    {
                                        if (_arrHoldPlaceArray != null)
                                        {
                                            for (int i = 0; i < _arrHoldPlaceArray.Count; i++)
                                            {
                                                // Only the held entry whose name equals the typed
                                                // text is changed.
                                                if (((Arrays)_arrHoldPlaceArray[i]).PlaceArrayName.Equals(ISchedUtil.TxtPlaceArrayName.Text))
                                                {
                                                    ((Arrays)_arrHoldPlaceArray[i]).PickArrayName = ISchedUtil.CobPickArray.SelectedItem.ToString();
                                                    ((Arrays)_arrHoldPlaceArray[i]).ArrayType = 1;
                                                    if (_arrHoldPickArray != null)
                                                    {
                                                        for (int j = 0; j < _arrHoldPickArray.Count; j++)
                                                        {
                                                            if (_arrHoldPickArray[j].GetType().Equals(typeof(Schedule)))
                                                            {
                                                                if (((PickArray)_arrHoldPickArray[j]).PickArrayNameOfPickArray.Equals(((Arrays)_arrHoldPlaceArray[i]).PickArrayName))
                                                                {
                                                                    ((Schedule)_arrHoldPickArray[j]).PlaceArrayName = ((Arrays)_arrHoldPlaceArray[i]).PlaceArrayName;
                                                                    break;
                                                                }

                                                                ((PickArray)_arrHoldPickArray[j]).PickArrayNameOfPickArray = ISchedUtil.CobPickArray.Text;
                                                            }
                                                            else
                                                                _arrHoldPickArray[j] = ISchedUtil.CobPickArray.Text;
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                        _schedule.PickArrayNameOfPickArray = ISchedUtil.CobPickArray.SelectedItem.ToString();
                            }

                            // Validation and the update path chosen by _sMode "SaveItemEdit"
                            // happen inside this call. The panel leaves edit state only when the
                            // call reports success, so after a failed check the user can correct
                            // the fields and press again.
                            if (AddPlaceArrayToDatabase())
                            {
                                DisableEnablePlaceArrayControls(true);
                                ISchedUtil.TVPlaceArray.SelectedNode = null;
                            }

                            #endregion
                        }
                        break;
                    }
                case "Delete":
                    {
                        // The first press deletes the selected node; any other Tag value ends the
                        // edit without saving.
                        if (ISchedUtil.BtnEditPlaceArray.Tag.ToString().Equals("0"))
                        {
                            TreeNode tnSelected = ISchedUtil.TVPlaceArray.SelectedNode;
                            if (tnSelected == null)
                            {
                                MessageBox.Show("Please select a PickArray in tree.");
                                break;
                            }

                                // With a schedule name, only the held lists change and no database
                                // call is made.
                                if (ScheduleName.Length > 0)
                                {
                                    if (_arrHoldPlaceArray != null)
                                    {
                                        for (int i = 0; i < _arrHoldPlaceArray.Count; i++)
                                        {
                                            // As in Edit, the held entry whose name equals the
                                            // node text is removed.
                                            if (((Arrays)_arrHoldPlaceArray[i]).PlaceArrayName.Equals(tnSelected.Text))
                                            {
                                                // The pick entry at the same index is removed as
                                                // well, because the tree pairs place i with pick i.
                                                // The Count check covers a shorter pick list: with
                                                // places [A, B, C] and picks [P1, P2], deleting C at
                                                // index 2 removes no pick.
                                                _arrHoldPlaceArray.RemoveAt(i);
                                                if ((_arrHoldPickArray != null) && (_arrHoldPickArray.Count > i))
                                                    _arrHoldPickArray.RemoveAt(i);
                                                ISchedUtil.TxtPlaceArrayName.Text = string.Empty;
                                                ISchedUtil.TxtArraySizeX.Text = string.Empty;
                                                ISchedUtil.TxtArraySizeY.Text = string.Empty;
                                                ISchedUtil.TxtCenterArrayX.Text = string.Empty;
                                                ISchedUtil.TxtCenterArrayY.Text = string.Empty;
                                                ISchedUtil.TxtLidSizeX.Text = string.Empty;
                                                ISchedUtil.TxtLidSizeY.Text = string.Empty;
                                                ISchedUtil.TxtArrayOffsetX.Text = string.Empty;
                                                ISchedUtil.TxtArrayOffsetY.Text = string.Empty;
                                                ISchedUtil.TxtArrayOffsetX.Enabled = false;
                                                ISchedUtil.TxtArrayOffsetY.Enabled = false;
                                                ISchedUtil.TxtPlaceArrayName.Enabled = false;
                                                ISchedUtil.CobPickArray.Enabled = false;
                                                // The tree is rebuilt from the shortened lists
                                                // instead of removing one node, so the remaining
                                                // place and pick pairs line up again by index.
                                                PopulateDataForPlaceArrayTree(_arrHoldPickArray, _arrHoldPlaceArray, ISchedUtil.TVPlaceArray);
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a schedule name, the node text is first tried as a
                                    // place array name. If that delete succeeds and the node has a
                                    // child, the child pick array is deleted too. If it fails, the
                                    // node is taken as a pick array node, deleted as one, and the
                                    // link type on _schedule is set to 0.
                                    if (_database.DeletePlaceArray(tnSelected.Text))
                                    {
                                        if (tnSelected.Nodes.Count > 0)
                                            _database.DeletePickArray(tnSelected.Nodes[0].Text);
                                    }
                                    else
                                    {
                                        if (_database.DeletePickArray(tnSelected.Text))
                                            _schedule.ArrayType = 0;
                                    }

                                    // The pick list is reloaded because the deleted pick array may
                                    // be one of its names, and only the selected node is removed
                                    // instead of rebuilding the tree.
                                    LoadAllPickArrayNameIntoCombobox();
                                    ISchedUtil.TVPlaceArray.Nodes.Remove(tnSelected);
                                    ISchedUtil.TxtArraySizeX.Text = string.Empty;
                                    ISchedUtil.TxtArraySizeY.Text = string.Empty;
                                    ISchedUtil.TxtCenterArrayX.Text = string.Empty;
                                    ISchedUtil.TxtCenterArrayY.Text = string.Empty;
                                    ISchedUtil.TxtLidSizeX.Text = string.Empty;
                                    ISchedUtil.TxtLidSizeY.Text = string.Empty;
                                    ISchedUtil.TxtArrayOffsetX.Text = string.Empty;
                                    ISchedUtil.TxtArrayOffsetY.Text = string.Empty;
                                }
                        }
                        else
                        {
                            // This second press ends edit state the same way a successful save
                            // does, but nothing is written and the fields keep their text.
                            DisableEnablePlaceArrayControls(true);
                            ISchedUtil.TVPlaceArray.SelectedNode = null;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Checks the place array fields and saves them, returning true on success. The mode set by
        /// AddDeleteOrEditPlaceArray chooses add or edit, and ScheduleName chooses between the held
        /// lists and the database. Each failed check shows a message and returns false before
        /// _sMode is cleared, so the same save can be retried.
        /// </summary>
        bool AddPlaceArrayToDatabase()
        {
            string sPickArrayName = string.Empty;
            string sError = string.Empty;
            bool bRes = false;

            // These checks test that each field is not empty. A later check tests that each
            // field holds a number.
            if (!(ISchedUtil.TxtArraySizeX.Text.Length > 0))
            {
                MessageBox.Show("Please enter Array Size for X-Axis");
                ISchedUtil.TxtArraySizeX.Focus();
                return false;
            }
            if (!(ISchedUtil.TxtArraySizeY.Text.Length > 0))
            {
                MessageBox.Show("Please enter Array Size for Y-Axis");
                ISchedUtil.TxtArraySizeY.Focus();
                return false;
            }
            if (!(ISchedUtil.TxtCenterArrayX.Text.Length > 0))
            {
                MessageBox.Show("Please enter Array Center for X-Axis");
                ISchedUtil.TxtCenterArrayX.Focus();
                return false;
            }
            if (!(ISchedUtil.TxtCenterArrayY.Text.Length > 0))
            {
                MessageBox.Show("Please enter Array Center for Y-Axis");
                ISchedUtil.TxtCenterArrayY.Focus();
                return false;
            }
            if (!(ISchedUtil.TxtLidSizeX.Text.Length > 0))
            {
                MessageBox.Show("Please enter Lidsize of size X");
                ISchedUtil.TxtLidSizeX.Focus();
                return false;
            }
            if (!(ISchedUtil.TxtLidSizeY.Text.Length > 0))
            {
                MessageBox.Show("Please enter Lidsize of size Y");
                ISchedUtil.TxtLidSizeY.Focus();
                return false;
            }
            if (!(ISchedUtil.TxtArrayOffsetX.Text.Length > 0))
            {
                MessageBox.Show("Please enter Place Array Offset X-Axis");
                ISchedUtil.TxtArrayOffsetX.Focus();
                return false;
            }
            if (!(ISchedUtil.TxtArrayOffsetY.Text.Length > 0))
            {
                MessageBox.Show("Please enter Place Array Offset Y-Axis");
                ISchedUtil.TxtArrayOffsetY.Focus();
                return false;
            }
            // This is reached only when every box has text, and it ensures the Convert calls below
            // get parseable text. For example, an X size of "3.5" fails here, while a lid size of
            // "3.5" passes.
            if (!ArrayFieldsAreNumeric(ISchedUtil.TxtArraySizeX, ISchedUtil.TxtArraySizeY, ISchedUtil.TxtCenterArrayX, ISchedUtil.TxtCenterArrayY,
                ISchedUtil.TxtLidSizeX, ISchedUtil.TxtLidSizeY, ISchedUtil.TxtArrayOffsetX, ISchedUtil.TxtArrayOffsetY))
            {
                MessageBox.Show("Please enter numeric values for Place Array");
                return false;
            }


                // A non-empty ScheduleName keeps the place arrays in _arrHoldPlaceArray instead of
                // writing them to the database.
                if (ScheduleName.Length > 0)
                {
                    // The list is created on first use so that the loop and the Add below have a
                    // list to work on.
                    if (_arrHoldPlaceArray == null)
                        _arrHoldPlaceArray = new ArrayList();

                    // This database check runs in both modes, so neither an added nor an edited
                    // held name may match a place array that is already stored.
                    if (_database.PlaceArrayName_Exist(ISchedUtil.TxtPlaceArrayName.Text))
                    {
                        MessageBox.Show("PlaceArray name already exist in database.");
                        ISchedUtil.TxtPlaceArrayName.Text = string.Empty;
                        ISchedUtil.TxtPlaceArrayName.Focus();
                        return false;
                    }

                    for (int i = 0; i < _arrHoldPlaceArray.Count; i++)
                    {
                        // Here the match is exact, as in the button
                        // handler. This loop does not break, so every entry with this name is
                        // updated.
                        if (((Arrays)_arrHoldPlaceArray[i]).PlaceArrayName.Equals(ISchedUtil.TxtPlaceArrayName.Text))
                        {
                            // Add mode refuses a name that is already held; edit mode instead
                            // rewrites that entry from the fields, multiplying lengths and offsets
                            // by rconv.
                            if (_sMode.Equals("SaveItemAdd"))
                            {
                                MessageBox.Show("PlaceArray name already exist in database.");
                                ISchedUtil.TxtPlaceArrayName.Text = string.Empty;
                                ISchedUtil.TxtPlaceArrayName.Focus();
                                return false;
                            }
                            else
                            {
                                ((Arrays)_arrHoldPlaceArray[i]).PlaceArrayName = ISchedUtil.TxtPlaceArrayName.Text;
                                ((Schedule)_arrHoldPlaceArray[i]).XarraySiz = Convert.ToInt32(ISchedUtil.TxtArraySizeX.Text);
                                ((Schedule)_arrHoldPlaceArray[i]).YarraySiz = Convert.ToInt32(ISchedUtil.TxtArraySizeY.Text);
                                ((Schedule)_arrHoldPlaceArray[i]).XctrDist = Convert.ToDouble(ISchedUtil.TxtCenterArrayX.Text) * rconv;
                                ((Schedule)_arrHoldPlaceArray[i]).YctrDist = Convert.ToDouble(ISchedUtil.TxtCenterArrayY.Text) * rconv;
                                ((Schedule)_arrHoldPlaceArray[i]).PartXDim = Convert.ToDouble(ISchedUtil.TxtLidSizeX.Text) * rconv;
                                ((Schedule)_arrHoldPlaceArray[i]).PartYDim = Convert.ToDouble(ISchedUtil.TxtLidSizeY.Text) * rconv;
                                ((Arrays)_arrHoldPlaceArray[i]).ASoffX = Convert.ToDouble(ISchedUtil.TxtArrayOffsetX.Text) * rconv;
                                ((Arrays)_arrHoldPlaceArray[i]).ASoffY = Convert.ToDouble(ISchedUtil.TxtArrayOffsetY.Text) * rconv;
                                // Empty combobox text means the entry links to no pick array, so
                                // ArrayType becomes 0 and the pick name is cleared; any text links
                                // it with ArrayType 1.
                                sPickArrayName = ISchedUtil.CobPickArray.Text;

                                if (sPickArrayName.Length > 0)
                                {
                                    ((Arrays)_arrHoldPlaceArray[i]).ArrayType = 1;
                                    ((Arrays)_arrHoldPlaceArray[i]).PickArrayName = sPickArrayName;
                                }
                                else
                                {
                                    ((Arrays)_arrHoldPlaceArray[i]).ArrayType = 0;
                                    ((Arrays)_arrHoldPlaceArray[i]).PickArrayName = string.Empty;
                                }

                                bRes = true;
                            }
                        }
                    }

                    // Only add mode appends a new entry; edit mode has already changed the held
                    // entry above.
                    if (_sMode.Equals("SaveItemAdd"))
                    {
                        // A pick array is required unless either the no pick and place box or the
                        // fixed pick box is checked; when one of them is checked, the held pick
                        // list is left as it was.
                        if (ISchedUtil.ChkbNoPickAndPlace.Checked.Equals(false))
                        {
                            if (!(ISchedUtil.ChkFixedPick.Checked.Equals(true)))
                            {
                                if (!(ISchedUtil.CobPickArray.Text.Length > 0))
                                {
                                    MessageBox.Show("Please create Pick Array\r\nor select Pick Array\r\nfrom the list");
                                    return false;
                                }
                                else
                                {
                                    if (_arrHoldPickArray != null)
                                        _arrHoldPickArray = null;

                                    // The held pick list is rebuilt with the pick name of each
                                    // held place array, in the same order, and the chosen name
                                    // for the new one last, so the tree pairs them by index.
                                    _arrHoldPickArray = new ArrayList();
                                    foreach (Arrays arrPlace in _arrHoldPlaceArray)
                                        _arrHoldPickArray.Add(arrPlace.PickArrayName);
                                    _arrHoldPickArray.Add(ISchedUtil.CobPickArray.Text);
                                }
                            }
                        }

                        // The new entry is a fresh Schedule. The two sizes are stored as whole
                        // numbers, and centres, lid sizes and offsets are multiplied by rconv.
                        // PopulateDataForPlaceArrayTree recognises this entry by its type name and
                        // shows its PlaceArrayName.
                        _schedTemp = new Schedule();
                        _schedTemp.PlaceArrayName = ISchedUtil.TxtPlaceArrayName.Text;
                        _schedTemp.XarraySiz = Convert.ToInt32(ISchedUtil.TxtArraySizeX.Text);
                        _schedTemp.YarraySiz = Convert.ToInt32(ISchedUtil.TxtArraySizeY.Text);
                        _schedTemp.XctrDist = Convert.ToDouble(ISchedUtil.TxtCenterArrayX.Text) * rconv;
                        _schedTemp.YctrDist = Convert.ToDouble(ISchedUtil.TxtCenterArrayY.Text) * rconv;
                        _schedTemp.PartXDim = Convert.ToDouble(ISchedUtil.TxtLidSizeX.Text) * rconv;
                        _schedTemp.PartYDim = Convert.ToDouble(ISchedUtil.TxtLidSizeY.Text) * rconv;
                        _schedTemp.ASoffX = Convert.ToDouble(ISchedUtil.TxtArrayOffsetX.Text) * rconv;
                        _schedTemp.ASoffY = Convert.ToDouble(ISchedUtil.TxtArrayOffsetY.Text) * rconv;
                        sPickArrayName = ISchedUtil.CobPickArray.Text;

                        if (sPickArrayName.Length > 0)
                        {
                            _schedTemp.ArrayType = 1;
                            _schedTemp.PickArrayName = sPickArrayName;
                        }
                        else
                        {
                            _schedTemp.ArrayType = 0;
                            _schedTemp.PickArrayName = string.Empty;
                        }

                        _arrHoldPlaceArray.Add(_schedTemp);
                    }

                    // The in-memory path counts as saved once it gets here; no database call is
                    // made on it.
                    bRes = true;
                }
                else
                {
                    // Without a schedule name, the fields are copied onto _schedule, which the
                    // database calls below read.
                    _schedule.PlaceArrayName = ISchedUtil.TxtPlaceArrayName.Text;
                    _schedule.XarraySiz = Convert.ToInt32(ISchedUtil.TxtArraySizeX.Text);
                    _schedule.YarraySiz = Convert.ToInt32(ISchedUtil.TxtArraySizeY.Text);
                    _schedule.XctrDist = Convert.ToDouble(ISchedUtil.TxtCenterArrayX.Text) * rconv;
                    _schedule.YctrDist = Convert.ToDouble(ISchedUtil.TxtCenterArrayY.Text) * rconv;
                    _schedule.PartXDim = Convert.ToDouble(ISchedUtil.TxtLidSizeX.Text) * rconv;
                    _schedule.PartYDim = Convert.ToDouble(ISchedUtil.TxtLidSizeY.Text) * rconv;
                    _schedule.ASoffX = Convert.ToDouble(ISchedUtil.TxtArrayOffsetX.Text) * rconv;
                    _schedule.ASoffY = Convert.ToDouble(ISchedUtil.TxtArrayOffsetY.Text) * rconv;
                    sPickArrayName = ISchedUtil.CobPickArray.Text;
                    // An empty pick name leaves ArrayType and PickArrayName as they were on
                    // _schedule, unless the blank item itself is chosen: that means no pick array
                    // is linked, as in the in-memory path. The list reloaded by Edit selects none.
                    if (sPickArrayName.Length > 0)
                    {
                        _schedule.ArrayType = 1;
                        _schedule.PickArrayName = sPickArrayName;
                    }
                    else if (ISchedUtil.CobPickArray.SelectedItem != null)
                    {
                        _schedule.ArrayType = 0;
                        _schedule.PickArrayName = string.Empty;
                    }

                    // In add mode the name is checked against the database first. Then the
                    // schedule row must update and the place array row must insert; both must
                    // succeed for a true result.
                    if (_sMode.Equals("SaveItemAdd"))
                    {
                        if (_database.PlaceArrayName_Exist(ISchedUtil.TxtPlaceArrayName.Text))
                        {
                            MessageBox.Show("Place Array name already exist in database");
                            ISchedUtil.TxtPlaceArrayName.Text = string.Empty;
                            ISchedUtil.TxtPlaceArrayName.Focus();
                            return false;
                        }
                        else
                        {
                            if (_database.UpdateDataForScheduleTable(ref _schedule, out sError))
                            {
                                if (_database.InsertDataForPlaceArrayTable(_schedule, out sError))
                                    bRes = true;
                            }
                        }
                    }
                    else
                    {
                        // Edit mode skips the name check, because the first Edit press locked the
                        // name box. Both the schedule row and the place array row are updated, and
                        // either failure gives false.
                        if (_database.UpdateDataForScheduleTable(ref _schedule, out sError))
                        {
                            if (_database.UpdateDataForPlaceArrayTable(_schedule, out sError))
                                bRes = true;
                            else
                                bRes = false;
                        }
                        else
                            bRes = false;
                    }
                }

                // On success the fields are cleared and locked and the tree is rebuilt. With a
                // schedule name it is rebuilt from the held lists; otherwise from the place and
                // pick names read back from the database for _schedule.ScheduleName.
                if (bRes)
                {
                    ISchedUtil.TxtPlaceArrayName.Text = string.Empty;
                    ISchedUtil.TxtArraySizeX.Text = string.Empty;
                    ISchedUtil.TxtArraySizeY.Text = string.Empty;
                    ISchedUtil.TxtCenterArrayX.Text = string.Empty;
                    ISchedUtil.TxtCenterArrayY.Text = string.Empty;
                    ISchedUtil.TxtLidSizeX.Text = string.Empty;
                    ISchedUtil.TxtLidSizeY.Text = string.Empty;
                    ISchedUtil.TxtArrayOffsetX.Text = string.Empty;
                    ISchedUtil.TxtArrayOffsetY.Text = string.Empty;
                    ISchedUtil.TxtArrayOffsetX.Enabled = false;
                    ISchedUtil.TxtArrayOffsetY.Enabled = false;
                    ISchedUtil.TxtPlaceArrayName.Enabled = false;
                    ISchedUtil.CobPickArray.Enabled = false;
                    if (ScheduleName.Length > 0)
                    {
                        PopulateDataForPlaceArrayTree(_arrHoldPickArray, _arrHoldPlaceArray, ISchedUtil.TVPlaceArray);
                    }
                    else
                    {
                        ArrayList arrPicks = new ArrayList();
                        ArrayList arrPlaces = new ArrayList();
                        _database.RetrieveAllPlaceArrayName(ref arrPicks, ref arrPlaces, _schedule.ScheduleName);
                        PopulateDataForPlaceArrayTree(arrPicks, arrPlaces, ISchedUtil.TVPlaceArray);
                    }
                }

            // This runs after validation passes, whatever the save result, so the next save needs
            // a new Add or Edit press to set the mode again.
            _sMode = string.Empty;
            return bRes;
        }

        /// <summary>
        /// True when both size boxes hold whole numbers and every other box holds a number, as
        /// the Convert calls of the place and pick array saves need.
        /// </summary>
        private bool ArrayFieldsAreNumeric(TextBox txtSizeX, TextBox txtSizeY, params TextBox[] arrTxtValues)
        {
            int iValue;
            double dValue;
            // Both sizes parse with the current culture, like the Convert.ToInt32 calls they
            // guard, so text accepted here converts the same way there. "12" passes and "12.0"
            // fails, and a value beyond the int range fails here just as it would make the
            // conversion throw.
            if (!int.TryParse(txtSizeX.Text, out iValue) || !int.TryParse(txtSizeY.Text, out iValue))
                return false;
            foreach (TextBox txtValue in arrTxtValues)
            {
                // The check stops at the first box that does not parse as a double; an empty list
                // of boxes passes.
                if (!double.TryParse(txtValue.Text, out dValue))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds ISchedUtil.TVPlaceArray from the two lists, paired by index. Place entry i
        /// becomes a root node, and pick entry i, when present, becomes its only child. For
        /// example, places [A, B] with picks ["P1"] give A with the child P1 and B with no child.
        /// </summary>
        void PopulateDataForPlaceArrayTree(ArrayList picklist, ArrayList placelist, TreeView tvPlacelist)
        {
            if (ISchedUtil.TVPlaceArray.Nodes != null)
            {
                if (ISchedUtil.TVPlaceArray.Nodes.Count > 0)
                    ISchedUtil.TVPlaceArray.Nodes.Clear();
            }

            TreeNode tnNodePlaceArray = null;
            TreeNode tnNodePickArray = null;

            for (int i = 0; i < placelist.Count; i++)
            {
                // An entry whose type name contains "Schedule" is shown by its PlaceArrayName; any
                // other entry is shown by its ToString text.
                if (placelist[i].GetType().ToString().IndexOf("Schedule") > -1)
                    tnNodePlaceArray = new TreeNode(((Arrays)placelist[i]).PlaceArrayName.ToString());
                else
                    tnNodePlaceArray = new TreeNode(placelist[i].ToString());

                // A null or shorter pick list leaves the remaining place nodes without children.
                if ((picklist != null) && (picklist.Count > i))
                {
                    if (picklist[i].GetType().Equals(typeof(String)))
                        tnNodePickArray = new TreeNode(picklist[i].ToString());
                    else
                    {
                        // A non-string pick entry also writes its name into the paired place
                        // entry, and the place name into the pick entry, so building the tree
                        // links the two objects.
                        tnNodePickArray = new TreeNode(((PickArray)picklist[i]).PickArrayNameOfPickArray.ToString());
                        ((Arrays)placelist[i]).PickArrayName = ((PickArray)picklist[i]).PickArrayNameOfPickArray.ToString();
                        ((Schedule)picklist[i]).PlaceArrayName = ((Arrays)placelist[i]).PlaceArrayName.ToString();
                    }

                    tnNodePlaceArray.Nodes.Add(tnNodePickArray);
                }

                ISchedUtil.TVPlaceArray.Nodes.Add(tnNodePlaceArray);
            }
        }

        /// <summary>
        /// Fills the panel from one record, the reverse of the save. Sizes are shown as stored, and
        /// the other values are multiplied by fconv where the save multiplied by rconv. The
        /// combobox text is set directly, so a pick name that is not in the list still shows.
        /// </summary>
        void PlaceArrayRecordShow(Schedule sched)
        {
            ISchedUtil.CobPickArray.Text = sched.PickArrayName;
            ISchedUtil.TxtPlaceArrayName.Text = sched.PlaceArrayName;
            ISchedUtil.TxtArraySizeX.Text = sched.XarraySiz.ToString();
            ISchedUtil.TxtArraySizeY.Text = sched.YarraySiz.ToString();
            ISchedUtil.TxtCenterArrayX.Text = Convert.ToString((sched.XctrDist * fconv));
            ISchedUtil.TxtCenterArrayY.Text = Convert.ToString((sched.YctrDist * fconv));
            ISchedUtil.TxtLidSizeX.Text = Convert.ToString((sched.PartXDim * fconv));
            ISchedUtil.TxtLidSizeY.Text = Convert.ToString((sched.PartYDim * fconv));
            ISchedUtil.TxtArrayOffsetX.Text = Convert.ToString((sched.ASoffX * fconv));
            ISchedUtil.TxtArrayOffsetY.Text = Convert.ToString((sched.ASoffY * fconv));
        }

        /// <summary>
        /// Reloads the pick array choices with a blank first item, so the user can link no pick
        /// array: names P1 and P2 give the items "", P1, P2. The database save reads a selected
        /// blank item as unlinking.
        /// </summary>
        void LoadAllPickArrayNameIntoCombobox()
        {
            ISchedUtil.CobPickArray.Items.Clear();
            ArrayList arrList = new ArrayList();
            _database.RetrieveAllPickArrayName(ref arrList);
            ISchedUtil.CobPickArray.Items.Add(string.Empty);
            for (int i = 0; i < arrList.Count; i++)
                ISchedUtil.CobPickArray.Items.Add(arrList[i].ToString());
        }


        /// <summary>
        /// Reads every pick array name and passes the list to PopulateDataForPickArrayTree to fill
        /// the pick array tree.
        /// </summary>
        void LoadPickArrayAndPopulatePickArrayTree()
        {
            ArrayList arrList = new ArrayList();
            _database.RetrieveAllPickArrayName(ref arrList);
            PopulateDataForPickArrayTree(ref arrList, ISchedUtil.TVPickArray);
        }


        /// <summary>
        /// Removes the records tied to a schedule: its place array, the pick array linked to that
        /// place array, and its weld cycle and vision records. The names found are written into
        /// _schedule first, because the delete calls take the names from there.
        /// </summary>
        void DeletePlaceAndPickArray(string scheduleName)
        {
            int nCount = 0;
            _placeArray = null;
            _pickArray = null;

            // Only a successful lookup updates the names on _schedule; otherwise the deletes below
            // use whatever names _schedule already holds.
            if (_database.RetrievePlaceArrayRecord(scheduleName, ref nCount, ref _placeArray))
            {
                if (_placeArray[0] != null)
                {
                    if (_placeArray[0].PlaceArrayName.Length > 0)
                        _schedule.PlaceArrayName = _placeArray[0].PlaceArrayName;
                    else
                        _schedule.PlaceArrayName = string.Empty;
                }

                if (_database.RetrievePickArraysRecordBaseOnPlaceArrayName(_placeArray[0].PlaceArrayName, ref _pickArray))
                    _schedule.PickArrayName = _pickArray[0].PickArrayNameOfPickArray;
            }

            // Each of these two deletes runs only if its lookup left an array in the field.
            if (_pickArray != null)
                _database.DeletePickArray(_schedule.PickArrayName);
            if (_placeArray != null)
                _database.DeletePlaceArray(_schedule.PlaceArrayName);

            // The weld cycle and vision deletes run whatever the lookups found.
            _database.DeleteWeldCyc(scheduleName);
            _database.DeleteVision(scheduleName);

            // Both fields are reset so that no other method reads the arrays of the deleted
            // schedule.
            _placeArray = null;
            _pickArray = null;
        }

        /// <summary>
        /// Gives other code the same database object that this class uses for every place and pick
        /// array call.
        /// </summary>
        public DatabaseCentre DatabaseObject
        {
            get { return _database; }
        }

        /// <summary>
        /// A non-empty value sends the place array saves and deletes in this file to the held
        /// lists; an empty value writes through _database.
        /// </summary>
        public string ScheduleName
        {
            get { return _scheduleName; }
            set { _scheduleName = value; }
        }

        public string ScheduleNameFromTree
        {
            get { return _scheduleNameFromTree; }
            set { _scheduleNameFromTree = value; }
        }

        public string UserName
        {
            get { return _sUserName; }
            set { _sUserName = value; }
        }

        public bool Initial
        {
            get { return _bInitial; }
            set { _bInitial = value; }
        }

        public bool AddTabToContainer
        {
            get { return _bAddTab; }
            set { _bAddTab = value; }
        }

        public bool IsControlsReInitialize
        {
            get { return _fReinitializeAllControl; }
            set { _fReinitializeAllControl = value; }
        }

        public bool IsAppLoading
        {
            get { return _fAppLoading; }
            set { _fAppLoading = value; }
        }

        public double LidSizeX
        {
            get { return _lidSizeX; }
            set { _lidSizeX = value; }
        }

        public double LidSizeY
        {
            get { return _lidSizeY; }
            set { _lidSizeY = value; }
        }

        public int Xindex
        {
            get { return _xindex; }
            set { _xindex = value; }
        }

        public int Yindex
        {
            get { return _yindex; }
            set { _yindex = value; }
        }

        /// <summary>
        /// This property is read-only and reports _sCurrentMode, a separate field from the _sMode
        /// used by the place array save.
        /// </summary>
        public string CurrentMode
        {
            get { return _sCurrentMode; }
        }

        public string CurrentScheduleInUse
        {
            get { return m_sCurrentScheduleInUse; }
            set { m_sCurrentScheduleInUse = value; }
        }
    }
}
