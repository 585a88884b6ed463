/*
 * Drives the pick-array and place-array panels of the schedule utility form.
 * AddDeleteOrEditPickArray turns Add, Edit and Delete clicks into a small state machine: the state
 * lives in the Tag strings of the Edit and Delete buttons ("0" browsing, "1" editing) and in the
 * _sModePick field. Saving a new pick array validates the text boxes, scales centers and offsets
 * by rconv, and inserts a row through _database. When ScheduleName is non-empty, a Schedule copy
 * is also held in _arrHoldPickArray so later edits and deletes can act on it in memory. Edits
 * either update that held copy or write the shared _schedule back to the database, and deletes
 * remove the held copy, the database row and the tree node. DisabledEnabledPickArrayControl and
 * DisableEnablePlaceArrayControls return each panel to browse or editing state; the place-array
 * method also clears _sMode, which the pick-array edit path reads.
 */
using System;
using System.Collections;
using GarsaRix;
using System.Windows.Forms;

namespace CalraBex
{
    public partial class ScheduleUtility
    {
        #region PickArray

        /// <summary>
        /// Add, Edit or delete data for PickArray table
        /// thru Schedule Utility
        /// </summary>
        /// <param name="mode">Add, Edit or Delete</param>
        private void AddDeleteOrEditPickArray(string mode)
        {
            // Filled by the out parameter of InsertDataForPickArrayTable or
            // UpdateDataForPickArrayTable.
            string errMsg = string.Empty;

            // mode is matched as an exact, case-sensitive string, so any value other than Add,
            // Edit or Delete matches no case and the method changes nothing.
            switch (mode)
            {
                // Puts the panel into editing state for a new record. The Edit button becomes Save
                // and the Delete button becomes Cancel, both tagged "1", so the next click on
                // either goes to the save or cancel branch below.
                case "Add":
                    // SaveItemAdd tells the later Save click to run the insert path rather than
                    // the update path.
                    _sModePick = "SaveItemAdd";
                    ISchedUtil.BtnEditPickArray.Tag = "1";
                    ISchedUtil.BtnEditPickArray.Text = "Save";
                    ISchedUtil.BtnAddPickArray.Visible = false;
                    ISchedUtil.BtnDeletePickArray.Text = "Cancel";
                    ISchedUtil.BtnDeletePickArray.Tag = "1";
                    // Unlike Edit, Add enables the name box because a new record needs a name.
                    // Every box is cleared so no values from the previously shown record carry
                    // over.
                    ISchedUtil.TxtPickArrayName.Enabled = true;
                    ISchedUtil.TxtPickArrayName.Text = string.Empty;
                    ISchedUtil.TxtArraySizeXPick.Enabled = true;
                    ISchedUtil.TxtArraySizeXPick.Text = string.Empty;
                    ISchedUtil.TxtArraySizeYPick.Enabled = true;
                    ISchedUtil.TxtArraySizeYPick.Text = string.Empty;
                    ISchedUtil.TxtCenterXPick.Enabled = true;
                    ISchedUtil.TxtCenterXPick.Text = string.Empty;
                    ISchedUtil.TxtCenterYPick.Enabled = true;
                    ISchedUtil.TxtCenterYPick.Text = string.Empty;
                    ISchedUtil.TxtOffsetXPick.Enabled = true;
                    ISchedUtil.TxtOffsetXPick.Text = string.Empty;
                    ISchedUtil.TxtOffsetYPick.Enabled = true;
                    ISchedUtil.TxtOffsetYPick.Text = string.Empty;
                    // The tree stays disabled until the save branch or the Cancel branch
                    // re-enables it, so the selection cannot change while a new record is being
                    // typed.
                    ISchedUtil.TVPickArray.Enabled = false;
                    break;
                case "Edit":
                    // Tag "0" means the panel is browsing, so this click enters edit mode. Tag "1"
                    // means the button currently reads Save, and the click commits the pending add
                    // or edit.
                    if (ISchedUtil.BtnEditPickArray.Tag.ToString().Equals("0"))
                    {
                        //Vefiry if there is a selection made in tree view
                        if (ISchedUtil.TVPickArray.SelectedNode == null)
                        {
                            // Edit needs an existing record, so without a selected node no state
                            // is changed.
                            MessageBox.Show("Please select PickArray from the list.");
                            return;
                        }

                        // Any _sModePick value other than SaveItemAdd sends the next Save through
                        // the update branch.
                        _sModePick = "SaveItemEdit";
                        ISchedUtil.BtnEditPickArray.Tag = "1";
                        ISchedUtil.BtnEditPickArray.Text = "Save";
                        ISchedUtil.BtnAddPickArray.Visible = false;
                        ISchedUtil.BtnDeletePickArray.Text = "Cancel";
                        ISchedUtil.BtnDeletePickArray.Tag = "1";
                        ISchedUtil.TxtArraySizeXPick.Enabled = true;
                        ISchedUtil.TxtArraySizeYPick.Enabled = true;
                        ISchedUtil.TxtCenterXPick.Enabled = true;
                        ISchedUtil.TxtCenterYPick.Enabled = true;
                        ISchedUtil.TxtOffsetXPick.Enabled = true;
                        ISchedUtil.TxtOffsetYPick.Enabled = true;
                        // The name box stays disabled during an edit because the update branch
                        // matches held copies by this name.
                        ISchedUtil.TxtPickArrayName.Enabled = false;
                    }
                    else
                    {
                        // Save for a new record. The checks run in a fixed order, and the first
                        // empty box stops the save with its own message. The panel stays in
                        // editing state so the user can correct the entry.
                        if (_sModePick.Equals("SaveItemAdd"))
                        {
                            if (ISchedUtil.TxtPickArrayName.Text.Length <= 0)
                            {
                                MessageBox.Show("Please enter PickArray name");
                                return;
                            }
                            else if (ISchedUtil.TxtArraySizeXPick.Text.Length <= 0)
                            {
                                MessageBox.Show("Please enter PickArray Columns");
                                return;
                            }
                            else if (ISchedUtil.TxtArraySizeYPick.Text.Length <= 0)
                            {
                                MessageBox.Show("Please enter PickArray Rows");
                                return;
                            }
                            else if (ISchedUtil.TxtCenterXPick.Text.Length <= 0)
                            {
                                MessageBox.Show("Please enter PickArray Columns center");
                                return;
                            }
                            else if (ISchedUtil.TxtCenterYPick.Text.Length <= 0)
                            {
                                MessageBox.Show("Please enter PickArray Rows center");
                                return;
                            }
                            else if (ISchedUtil.TxtOffsetXPick.Text.Length <= 0)
                            {
                                MessageBox.Show("Please enter PickArray Offset for X");
                                return;
                            }
                            else if (ISchedUtil.TxtOffsetYPick.Text.Length <= 0)
                            {
                                MessageBox.Show("Please enter PickArray Offset for Y");
                                return;
                            }
                            else if (!ArrayFieldsAreNumeric(ISchedUtil.TxtArraySizeXPick, ISchedUtil.TxtArraySizeYPick, ISchedUtil.TxtCenterXPick, ISchedUtil.TxtCenterYPick,
                                ISchedUtil.TxtOffsetXPick, ISchedUtil.TxtOffsetYPick))
                            {
                                // Reached only after all six boxes are non-empty. A false result
                                // from ArrayFieldsAreNumeric stops the save before the Convert
                                // calls below run on the text.
                                MessageBox.Show("Please enter numeric values for PickArray");
                                return;
                            }
                            else
                            {
                                // A non-empty ScheduleName selects the path that also keeps an
                                // in-memory Schedule in _arrHoldPickArray. With an empty name, the
                                // values go into the shared _schedule object instead.
                                if (ScheduleName.Length > 0)
                                {
                                    // The hold list is created on the first new pick array saved
                                    // this way.
                                    if (_arrHoldPickArray == null)
                                        _arrHoldPickArray = new ArrayList();

                                    //verify whether there is PickArray Name in database or not.
                                    if (_database.PickArrayName_Exist(ISchedUtil.TxtPickArrayName.Text))
                                    {
                                        MessageBox.Show("Pick Array name already exist in database");
                                        ISchedUtil.TxtPickArrayName.Text = string.Empty;
                                        ISchedUtil.TxtPickArrayName.Focus();
                                        return;
                                    }
                                    else
                                    {
                                        // Besides the database, the name is compared with every
                                        // non-empty item in CobPickArray, which
                                        // LoadAllPickArrayNameIntoCombobox fills. The match is
                                        // exact, using Equals against the name box text.
                                        for (int i = 0; i < ISchedUtil.CobPickArray.Items.Count; i++)
                                        {
                                            if (!ISchedUtil.CobPickArray.Items[i].Equals(""))
                                            {
                                                if (ISchedUtil.CobPickArray.Items[i].Equals(ISchedUtil.TxtPickArrayName.Text))
                                                {
                                                    MessageBox.Show("PickArray name already exist in database.");
                                                    ISchedUtil.TxtPickArrayName.Text =
                                                    string.Empty;
                                                    ISchedUtil.TxtPickArrayName.Focus();
                                                    return;
                                                }
                                            }
                                        }

                                        // A fresh Schedule is created for each saved pick array,
                                        // so each held entry is a separate object. Columns come
                                        // from the X size box and rows from the Y size box: X "4"
                                        // and Y "3" give PaCols 4 and PaRows 3.
                                        _schedTemp = new Schedule();

                                        _schedTemp.PaRows = Convert.ToInt32(ISchedUtil.TxtArraySizeYPick.Text);
                                        _schedTemp.PaCols = Convert.ToInt32(ISchedUtil.TxtArraySizeXPick.Text);
                                        // Centers and offsets are stored after multiplying by
                                        // rconv, the same factor the database insert below uses.
                                        // PickArrayRecordShow multiplies by fconv when showing
                                        // them.
                                        _schedTemp.ColCtr = Convert.ToDouble(ISchedUtil.TxtCenterXPick.Text) * rconv;
                                        _schedTemp.RowCtr = Convert.ToDouble(ISchedUtil.TxtCenterYPick.Text) * rconv;
                                        _schedTemp.ArrayOffsetX = Convert.ToDouble(ISchedUtil.TxtOffsetXPick.Text) * rconv;
                                        _schedTemp.ArrayOffsetY = Convert.ToDouble(ISchedUtil.TxtOffsetYPick.Text) * rconv;
                                        _schedTemp.PickArrayNameOfPickArray = Convert.ToString(ISchedUtil.TxtPickArrayName.Text);
                                        // Later Edit and Delete clicks look this entry up by
                                        // PickArrayNameOfPickArray.
                                        _arrHoldPickArray.Add(_schedTemp);
                                    }
                                }
                                else
                                {
                                    // On this path the shared _schedule also records the
                                    // place-array name from the place panel, alongside the pick
                                    // values.
                                    _schedule.PaRows = Convert.ToInt32(ISchedUtil.TxtArraySizeYPick.Text);
                                    _schedule.PaCols = Convert.ToInt32(ISchedUtil.TxtArraySizeXPick.Text);
                                    _schedule.ColCtr = Convert.ToDouble(ISchedUtil.TxtCenterXPick.Text) * rconv;
                                    _schedule.RowCtr = Convert.ToDouble(ISchedUtil.TxtCenterYPick.Text) * rconv;
                                    _schedule.ArrayOffsetX = Convert.ToDouble(ISchedUtil.TxtOffsetXPick.Text) * rconv;
                                    _schedule.ArrayOffsetY = Convert.ToDouble(ISchedUtil.TxtOffsetYPick.Text) * rconv;
                                    _schedule.PickArrayNameOfPickArray = Convert.ToString(ISchedUtil.TxtPickArrayName.Text);
                                    _schedule.PlaceArrayName = Convert.ToString(ISchedUtil.TxtPlaceArrayName.Text);
                                }
                                //verify whether there is PickArray Name in database or not.
                                if (_database.PickArrayName_Exist(ISchedUtil.TxtPickArrayName.Text))
                                {
                                    // For the ScheduleName path this repeats the database check
                                    // made above. For the other path it is the only duplicate
                                    // check, and the combobox is not consulted.
                                    MessageBox.Show("PickArray name already exist in database.");
                                    ISchedUtil.TxtPickArrayName.Text = string.Empty;
                                    ISchedUtil.TxtPickArrayName.Focus();
                                    return;
                                }
                                else
                                {
                                    // Unit sizes come from the place panel's lid size boxes and
                                    // default to 0.25 when a box is empty; they are scaled by
                                    // rconv like the centers. For example, with TxtLidSizeX empty
                                    // and TxtLidSizeY "0.5", the insert receives 0.25 * rconv and
                                    // 0.5 * rconv as text.
                                    double _unitx;
                                    double _unity;

                                    _unitx = 0;
                                    _unity = 0;

                                    //Retrieve data for x and y values.
                                    if (ISchedUtil.TxtLidSizeX.Text.Length > 0)
                                        _unitx = Convert.ToDouble(ISchedUtil.TxtLidSizeX.Text);
                                    else
                                        _unitx = 0.25f;

                                    if (ISchedUtil.TxtLidSizeY.Text.Length > 0)
                                        _unity = Convert.ToDouble(ISchedUtil.TxtLidSizeY.Text);
                                    else
                                        _unity = 0.25f;

                                    // The insert takes every value as a string. The array sizes
                                    // pass the raw box text, while the center, offset and unit
                                    // values are parsed, scaled by rconv and turned back into text
                                    // by Convert.ToString, which formats with the current culture.
                                    if (_database.InsertDataForPickArrayTable(ISchedUtil.TxtPickArrayName.Text,
                                                                              ISchedUtil.TxtArraySizeXPick.Text,
                                                                              ISchedUtil.TxtArraySizeYPick.Text,
                                                                              Convert.ToString(Convert.ToDouble(ISchedUtil.TxtCenterXPick.Text) * rconv),
                                                                              Convert.ToString(Convert.ToDouble(ISchedUtil.TxtCenterYPick.Text) * rconv),
                                                                              Convert.ToString(Convert.ToDouble(ISchedUtil.TxtOffsetXPick.Text) * rconv),
                                                                              Convert.ToString(Convert.ToDouble(ISchedUtil.TxtOffsetYPick.Text) * rconv),
                                                                              Convert.ToString(_unitx * rconv),
                                                                              Convert.ToString(_unity * rconv),
                                                                              ISchedUtil.TxtPlaceArrayName.Text,
                                                                              out errMsg))
                                    {
                                        // After a successful insert, the panel returns to browse
                                        // state and both the tree and the combobox are reloaded.
                                        // The new name then appears in each, and the next
                                        // duplicate check sees it.
                                        DisabledEnabledPickArrayControl();
                                        LoadPickArrayAndPopulatePickArrayTree();
                                        LoadAllPickArrayNameIntoCombobox();
                                        _sModePick = string.Empty;
                                    }
                                    // The tree is re-enabled whether or not the insert succeeded.
                                    // On failure the buttons keep their Save and Cancel state,
                                    // because DisabledEnabledPickArrayControl was not called.
                                    ISchedUtil.TVPickArray.Enabled = true;
                                }
                            }
                        }
                        else
                        {
                            // Save for an edit. Only the numeric check guards this path before the
                            // Convert calls below.
                            if (!ArrayFieldsAreNumeric(ISchedUtil.TxtArraySizeXPick, ISchedUtil.TxtArraySizeYPick, ISchedUtil.TxtCenterXPick, ISchedUtil.TxtCenterYPick,
                                ISchedUtil.TxtOffsetXPick, ISchedUtil.TxtOffsetYPick))
                            {
                                MessageBox.Show("Please enter numeric values for PickArray");
                                return;
                            }
                            //For add new data to exist PickArrayName only
                            if (ScheduleName.Length > 0 && _arrHoldPickArray != null)
                            {
                                // While a new schedule is being added, this matches the held copy
                                // by name and updates it in memory only, then refreshes the
                                // controls and returns. Otherwise the block below updates the
                                // database.
                                for (int i = 0; i < _arrHoldPickArray.Count; i++)
                                {
                                    // Matching is by exact name against the name box, which cannot
                                    // be changed during an edit.
                                    if (((Schedule)_arrHoldPickArray[i]).PickArrayNameOfPickArray.Equals(ISchedUtil.TxtPickArrayName.Text))
                                    {
                                        // This reads _sMode, the place-array panel's mode, not
                                        // _sModePick. When _sMode holds SaveItemAdd, the matching
                                        // held copy is treated as a duplicate and nothing is
                                        // changed.
                                        if (_sMode.Equals("SaveItemAdd"))
                                        {
                                            MessageBox.Show("PickArray name already exist in database.");
                                            ISchedUtil.TxtPickArrayName.Text = string.Empty;
                                            ISchedUtil.TxtPickArrayName.Focus();
                                            return;
                                        }
                                        else
                                        {
                                            ((Schedule)_arrHoldPickArray[i]).PickArrayNameOfPickArray = ISchedUtil.TxtPickArrayName.Text;
                                            ((Schedule)_arrHoldPickArray[i]).PaCols = Convert.ToInt32(ISchedUtil.TxtArraySizeXPick.Text);
                                            ((Schedule)_arrHoldPickArray[i]).PaRows = Convert.ToInt32(ISchedUtil.TxtArraySizeYPick.Text);
                                            ((Schedule)_arrHoldPickArray[i]).ColCtr = Convert.ToDouble(ISchedUtil.TxtCenterXPick.Text) * rconv;
                                            ((Schedule)_arrHoldPickArray[i]).RowCtr = Convert.ToDouble(ISchedUtil.TxtCenterYPick.Text) * rconv;
                                            ((Schedule)_arrHoldPickArray[i]).ArrayOffsetX = Convert.ToDouble(ISchedUtil.TxtOffsetXPick.Text) * rconv;
                                            ((Schedule)_arrHoldPickArray[i]).ArrayOffsetY = Convert.ToDouble(ISchedUtil.TxtOffsetYPick.Text) * rconv;

                                            // Resetting the panel first clears the boxes that were
                                            // just read into the held copy. The tree and combobox
                                            // are then rebuilt from their loaders.
                                            DisabledEnabledPickArrayControl();
                                            LoadAllPickArrayNameIntoCombobox();
                                            LoadPickArrayAndPopulatePickArrayTree();
                                            _sModePick = string.Empty;
                                            return;
                                        }
                                    }
                                }
                            }
                            // Reached when no held copy took the edit above.
                            {
                                // With no held copy taking the edit, the values go into the shared
                                // _schedule and then to the database. The name written here is the
                                // read-only name box text.
                                _schedule.PickArrayNameOfPickArray = ISchedUtil.TxtPickArrayName.Text;
                                _schedule.PaCols = Convert.ToInt32(ISchedUtil.TxtArraySizeXPick.Text);
                                _schedule.PaRows = Convert.ToInt32(ISchedUtil.TxtArraySizeYPick.Text);
                                _schedule.ColCtr = Convert.ToDouble(ISchedUtil.TxtCenterXPick.Text) * rconv;
                                _schedule.RowCtr = Convert.ToDouble(ISchedUtil.TxtCenterYPick.Text) * rconv;

                                // The pick lid sizes are copied from the part dimensions already
                                // held in _schedule, not from the lid size boxes that the add path
                                // reads.
                                _schedule.LidSizeXPick = _schedule.PartXDim;
                                _schedule.LidSizeYPick = _schedule.PartYDim;

                                _schedule.ArrayOffsetX = Convert.ToDouble(ISchedUtil.TxtOffsetXPick.Text) * rconv;
                                _schedule.ArrayOffsetY = Convert.ToDouble(ISchedUtil.TxtOffsetYPick.Text) * rconv;
                                //Update data of PickArray with new data
                                if (_database.UpdateDataForPickArrayTable(_schedule, out errMsg))
                                {
                                    DisabledEnabledPickArrayControl();
                                    ArrayList arrPickData = new ArrayList();
                                    // Unlike the add path, the tree is rebuilt from a fresh name
                                    // list read from the database, and the combobox is not
                                    // reloaded here.
                                    _database.RetrieveAllPickArrayName(ref arrPickData);
                                    PopulateDataForPickArrayTree(ref arrPickData, ISchedUtil.TVPickArray);
                                    _sModePick = string.Empty;
                                }
                            }
                        }
                    }
                    break;
                case "Delete":
                    // With Tag "0" the button reads Delete. With "1" it reads Cancel, and the
                    // click abandons the pending add or edit instead.
                    if (ISchedUtil.BtnEditPickArray.Tag.ToString().Equals("0"))
                    {
                        TreeNode selectedNode = ISchedUtil.TVPickArray.SelectedNode;

                        if (selectedNode == null)
                        {
                            // Nothing is deleted and the panel state is unchanged.
                            MessageBox.Show("Please select the PickArray in the tree");
                        }
                        else
                        {
                            //Verify whether the selected PickArray is being used in any PlaceArray options before deletion
                            if (_database.IsPickArrayAssociatedWithPlaceArray(selectedNode.Text))
                            {
                                // A pick array still referenced by a place array is refused before
                                // anything is removed from the hold list, the database or the
                                // tree.
                                MessageBox.Show(
                                    string.Format(
                                        "Cannot delete this PickArray: '{0}'\r\nIt is currently in used.",
                                        selectedNode.Text),
                                    "Delete PickArray Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                ISchedUtil.TVPickArray.Focus();
                                return;
                            }
                            else
                            {
                                // The held copy is removed first, matched by the node text. Only
                                // the first matching entry is removed, and a missing list or no
                                // match is simply passed over.
                                if (ScheduleName.Length > 0)
                                {
                                    if (_arrHoldPickArray != null)
                                    {
                                        for (int i = 0; i < _arrHoldPickArray.Count; i++)
                                        {
                                            if (((Schedule)_arrHoldPickArray[i]).PickArrayNameOfPickArray.Equals(selectedNode.Text))
                                            {
                                                _arrHoldPickArray.RemoveAt(i);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // The database row and the tree node are removed. The combobox is
                                // then reloaded so the deleted name no longer appears among the
                                // pick arrays offered to the place panel.
                                _database.DeletePickArray(selectedNode.Text);
                                ISchedUtil.TVPickArray.Nodes.Remove(selectedNode);
                                LoadAllPickArrayNameIntoCombobox();
                            }
                        }
                    }
                    else
                    {
                        // Cancel clears and disables the boxes and resets the buttons. It then
                        // re-enables the tree that Add disabled and clears the selection, so the
                        // next Edit needs a fresh pick.
                        DisabledEnabledPickArrayControl();
                        ISchedUtil.TVPickArray.Enabled = true;
                        ISchedUtil.TVPickArray.SelectedNode = null;
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears and refills ISchedUtil.TVPickArray with one root node per list item, in list
        /// order. Items may be Schedule objects, which show their pick array name, or plain values,
        /// which show through ToString, so one list can mix both.
        /// </summary>
        private void PopulateDataForPickArrayTree(ref ArrayList picklist, TreeView tvPicklist)
        {
            if (ISchedUtil.TVPickArray.Nodes != null && ISchedUtil.TVPickArray.Nodes.Count > 0)
                ISchedUtil.TVPickArray.Nodes.Clear();

            TreeNode node = null;
            for (int i = 0; i < picklist.Count; i++)
            {
                // The test looks for "Schedule" in the full type name text. A string item, whose
                // type name is System.String, takes the ToString branch.
                if(picklist[i].GetType().ToString().IndexOf("Schedule") > -1)
                    node = new TreeNode(((Schedule)picklist[i]).PickArrayNameOfPickArray.ToString());
                else
                    node = new TreeNode(picklist[i].ToString());
                ISchedUtil.TVPickArray.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Copies one Schedule into the pick-array boxes for display. Columns go to the X size box
        /// and rows to the Y size box, matching how the save paths read them back. Centers and
        /// offsets are multiplied by fconv, where the save paths multiply by rconv.
        /// </summary>
        private void PickArrayRecordShow(Schedule sched, Control parentControl)
        {
            ISchedUtil.TxtPickArrayName.Text = sched.PickArrayNameOfPickArray;
            ISchedUtil.TxtArraySizeXPick.Text = sched.PaCols.ToString();
            ISchedUtil.TxtArraySizeYPick.Text = sched.PaRows.ToString();
            ISchedUtil.TxtCenterYPick.Text = Convert.ToString(sched.RowCtr * fconv);
            ISchedUtil.TxtCenterXPick.Text = Convert.ToString(sched.ColCtr * fconv);
            ISchedUtil.TxtOffsetYPick.Text = Convert.ToString(sched.ArrayOffsetY * fconv);
            ISchedUtil.TxtOffsetXPick.Text = Convert.ToString(sched.ArrayOffsetX * fconv);
        }

        /// <summary>
        /// Returns the pick-array panel to browse state: the value boxes are cleared and disabled,
        /// and the buttons go back to Edit, Add and Delete with Tags "0", which the Edit and Delete
        /// cases read to choose their branch. The name box is disabled but keeps its text. Neither
        /// the tree's enabled state nor _sModePick is touched, so callers handle those.
        /// </summary>
        private void DisabledEnabledPickArrayControl()
        {
            ISchedUtil.TxtArraySizeXPick.Enabled = false;
            ISchedUtil.TxtArraySizeXPick.Text = string.Empty;
            ISchedUtil.TxtArraySizeYPick.Enabled = false;
            ISchedUtil.TxtArraySizeYPick.Text = string.Empty;
            ISchedUtil.TxtCenterXPick.Enabled = false;
            ISchedUtil.TxtCenterXPick.Text = string.Empty;
            ISchedUtil.TxtCenterYPick.Enabled = false;
            ISchedUtil.TxtCenterYPick.Text = string.Empty;
            ISchedUtil.TxtOffsetXPick.Enabled = false;
            ISchedUtil.TxtOffsetXPick.Text = string.Empty;
            ISchedUtil.TxtOffsetYPick.Enabled = false;
            ISchedUtil.TxtOffsetYPick.Text = string.Empty;
            ISchedUtil.TxtPickArrayName.Enabled = false;
            ISchedUtil.BtnEditPickArray.Tag = "0";
            ISchedUtil.BtnEditPickArray.Text = "Edit";
            ISchedUtil.BtnAddPickArray.Visible = true;
            ISchedUtil.BtnDeletePickArray.Text = "Delete";
            ISchedUtil.BtnDeletePickArray.Tag = "0";
        }
        #endregion

        #region PlaceArray

        /// <summary>
        /// Switches the place-array panel between editing (fDisabled false) and browse (fDisabled
        /// true), using the same "1" and "0" button Tags as the pick panel. Editing also reloads
        /// the pick-array names into CobPickArray, so a place array chooses from the current list.
        /// </summary>
        public void DisableEnablePlaceArrayControls(bool fDisabled)
        {
            if (!fDisabled)
            {
                ISchedUtil.BtnAddPlaceArray.Visible = false;
                ISchedUtil.BtnEditPlaceArray.Text = "Save";
                ISchedUtil.BtnEditPlaceArray.Tag = "1";
                ISchedUtil.BtnDeletePlaceArray.Text = "Cancel";
                ISchedUtil.BtnDeletePlaceArray.Tag = "1";
                ISchedUtil.TxtArraySizeX.Enabled = true;
                ISchedUtil.TxtArraySizeY.Enabled = true;
                ISchedUtil.TxtCenterArrayX.Enabled = true;
                ISchedUtil.TxtCenterArrayY.Enabled = true;
                ISchedUtil.TxtLidSizeX.Enabled = true;
                ISchedUtil.TxtLidSizeY.Enabled = true;
                ISchedUtil.TxtArrayOffsetX.Enabled = true;
                ISchedUtil.TxtArrayOffsetY.Enabled = true;
                ISchedUtil.TxtPlaceArrayName.Enabled = true;
                ISchedUtil.CobPickArray.Enabled = true;
                LoadAllPickArrayNameIntoCombobox();
                // The boxes are cleared only when _sMode is SaveItemAdd. Any other value leaves
                // their current text in place for editing.
                if (_sMode.Equals("SaveItemAdd"))
                {
                    ISchedUtil.TxtArraySizeX.Text = string.Empty;
                    ISchedUtil.TxtArraySizeY.Text = string.Empty;
                    ISchedUtil.TxtCenterArrayX.Text = string.Empty;
                    ISchedUtil.TxtCenterArrayY.Text = string.Empty;
                    ISchedUtil.TxtLidSizeX.Text = string.Empty;
                    ISchedUtil.TxtLidSizeY.Text = string.Empty;
                    ISchedUtil.TxtArrayOffsetX.Text = string.Empty;
                    ISchedUtil.TxtArrayOffsetY.Text = string.Empty;
                    ISchedUtil.TxtPlaceArrayName.Text = string.Empty;
                }
                // While IsAppLoading is true, the place tree is left enabled even in editing
                // state.
                if (!IsAppLoading)
                    ISchedUtil.TVPlaceArray.Enabled = false;
            }
            else
            {
                ISchedUtil.BtnEditPlaceArray.Tag = "0";
                ISchedUtil.BtnEditPlaceArray.Text = "Edit";
                ISchedUtil.BtnDeletePlaceArray.Text = "Delete";
                ISchedUtil.BtnDeletePlaceArray.Tag = "0";
                ISchedUtil.BtnAddPlaceArray.Visible = true;
                ISchedUtil.TxtArraySizeX.Enabled = false;
                ISchedUtil.TxtArraySizeY.Enabled = false;
                ISchedUtil.TxtCenterArrayX.Enabled = false;
                ISchedUtil.TxtCenterArrayY.Enabled = false;
                ISchedUtil.TxtLidSizeX.Enabled = false;
                ISchedUtil.TxtLidSizeY.Enabled = false;
                ISchedUtil.TxtArrayOffsetX.Enabled = false;
                ISchedUtil.TxtArrayOffsetY.Enabled = false;
                ISchedUtil.TxtPlaceArrayName.Enabled = false;
                ISchedUtil.CobPickArray.Enabled = false;
                // The boxes are cleared only when the tree holds more than one node. With zero or
                // one node, for example a single place array, the last values stay on screen.
                if (ISchedUtil.TVPlaceArray.Nodes.Count > 1)
                {
                    ISchedUtil.TxtArraySizeX.Text = string.Empty;
                    ISchedUtil.TxtArraySizeY.Text = string.Empty;
                    ISchedUtil.TxtCenterArrayX.Text = string.Empty;
                    ISchedUtil.TxtCenterArrayY.Text = string.Empty;
                    ISchedUtil.TxtLidSizeX.Text = string.Empty;
                    ISchedUtil.TxtLidSizeY.Text = string.Empty;
                    ISchedUtil.TxtArrayOffsetX.Text = string.Empty;
                    ISchedUtil.TxtArrayOffsetY.Text = string.Empty;
                    ISchedUtil.TxtPlaceArrayName.Text = string.Empty;
                }
                ISchedUtil.TVPlaceArray.Enabled = true;

                // Clearing _sMode here also ends the SaveItemAdd state that the pick-array edit
                // path checks when matching held copies.
                _sMode = string.Empty;
            }
        }
        #endregion
    }
}
