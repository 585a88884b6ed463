/*
 * Runs a schedule editing dialog that forwards almost every user action to
 * SchedUtility.SendScheduleCommand, tagged with a mode string, the mode sent before it, the
 * sender, the event args, the form and usually the sender's parent control. After each send,
 * PreviousMode takes the value of CurrentMode, so every command can see which mode came before it.
 * Numeric edits go instead to _graph, which redraws a graph or checks a weld speed. The fValue
 * field lets each Leave handler replay a change that was not yet handled. Load converts unit
 * bounds, sends LOAD and then EDIT when a schedule name is preset. It also owner-draws the tab
 * headers and lets the user drag nodes in the schedule tree, renumbering their levels and saving
 * the tree.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Imaging;

namespace SelreFen
{
	/// <summary>
	/// Summary description for Schedule.
	/// </summary>


	public partial class ScheduleDialog : System.Windows.Forms.Form, CalraBex.IScheduleUtility,ValleVo.IScheduleControl
	{
		/// <summary>
		/// Reads and writes m_sScheduleName. If this is set before the form loads, Schedule_Load
		/// opens that schedule in EDIT mode. Select and Close copy the utility's chosen name back
		/// into it.
		/// </summary>
		public string ScheduleName
		{
			get { return m_sScheduleName; }
			set { m_sScheduleName = value; }
		}
		/// <summary>
		/// Reads and writes m_sCurrentUser. Schedule_Load hands it to SchedUtility.UserName only
		/// when a schedule name was preset.
		/// </summary>
		public string UserName
		{
			get { return m_sCurrentUser; }
			set { m_sCurrentUser = value; }
		}

		/// <summary>
		/// The debugger steps over this handler and the others that carry this attribute.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void btnSelect_Click(object sender, System.EventArgs e)
		{
			Control pControl=((Button)sender).Parent;
			CurrentMode="SELECT";			
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;

			// Copies back the name the utility now holds, so the ScheduleName property reports the
			// selection.
			m_sScheduleName=SchedUtility.ScheduleName;
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void btnEdit_Click(object sender, System.EventArgs e)
		{			
			Control pControl=((Button)sender).Parent;
			CurrentMode="EDIT";		
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void btnNew_Click(object sender, System.EventArgs e)
		{
			// A right-click flag is used only once and then cleared. In that case the command is
			// ADDNODE with no parent control; otherwise it is a plain ADD.
			if (_fRightMouseClick)
			{
				_fRightMouseClick=false;
				CurrentMode="ADDNODE";
				SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,null);
			}
			else
			{
				CurrentMode="ADD";		
				Control pControl=((Button)sender).Parent;
				SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			}
			PreviousMode=CurrentMode;			
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			Control pControl=((Button)sender).Parent;
			CurrentMode="DELETE";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void btnSaveAs_Click(object sender, System.EventArgs e)
		{
			Control pControl=((Button)sender).Parent;
			CurrentMode="SAVEAS";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void scheduleListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Control pControl=((ListBox)sender).Parent;
			CurrentMode="LISTCHANGE";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			Control pControl=((TreeView)sender).Parent;

			// Compares the runtime type name exactly, so a control derived from TreeView does not
			// pass this test.
			if (  sender.GetType().Name.Equals("TreeView") )
			{
				if ((((TreeView)sender).SelectedNode != null )&& (((TreeView)sender).SelectedNode.Tag != null ))
				{
					// Sends NODECHANGE only for nodes whose TreeInfo.ItemData is "SCHEDULENAME".
					// Selecting a container or a node with no tag sends nothing.
					if (((GarsaRix.TreeInfo)(((TreeView)sender).SelectedNode.Tag)).ItemData.Equals("SCHEDULENAME"))
					{
						CurrentMode="NODECHANGE";
						SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
						PreviousMode=CurrentMode;
					}
				}
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Control pControl=((Button)sender).Parent;
			CurrentMode="CLOSE";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;

			// As with Select, the name chosen in the utility is mirrored into m_sScheduleName.
			m_sScheduleName=SchedUtility.ScheduleName;
		}
		/// <summary>
		/// All six feedback checkboxes send the same CHECKEDCHANGED mode. The utility can tell them
		/// apart only through sender.
		/// </summary>
		private void cbCurrentFeedbackX1_CheckedChanged(object sender, System.EventArgs e)
		{
			Control pControl=((CheckBox)sender).Parent;
			CurrentMode="CHECKEDCHANGED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;									
		}

		private void cbCurrentFeedbackX2_CheckedChanged(object sender, System.EventArgs e)
		{
			Control pControl=((CheckBox)sender).Parent;
			CurrentMode="CHECKEDCHANGED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;								
		}

		private void cbCurrentFeedbackY1_CheckedChanged(object sender, System.EventArgs e)
		{
			Control pControl=((CheckBox)sender).Parent;
			CurrentMode="CHECKEDCHANGED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;		
		}

		private void cbCurrentFeedbackY2_CheckedChanged(object sender, System.EventArgs e)
		{
			Control pControl=((CheckBox)sender).Parent;
			CurrentMode="CHECKEDCHANGED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;								
		}

		private void cbCurrentFeedbackR1_CheckedChanged(object sender, System.EventArgs e)
		{
			Control pControl=((CheckBox)sender).Parent;
			CurrentMode="CHECKEDCHANGED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;												
		}

		private void cbCurrentFeedbackR2_CheckedChanged(object sender, System.EventArgs e)
		{
			Control pControl=((CheckBox)sender).Parent;
			CurrentMode="CHECKEDCHANGED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;												
		}

		private void btnOption_Click(object sender, System.EventArgs e)
		{
			Control pControl=((Button)sender).Parent;
			CurrentMode="CLICK";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;									
		}
		
		private void Schedule_Load(object sender, System.EventArgs e)
		{
			try
			{
				//FM50
				cmbParialWeldPercentY.SelectedIndex = 0;
				// Both partial weld percent combo boxes start on their first entry. This needs at
				// least one item in each list, or the setter throws and the catch below ends the
				// load.
				cmbParialWeldPercentX.SelectedIndex = 0;

				//FM50
				if( UOM == false )
				{
					// Raises _varUpdate while the bounds are rescaled. Changing Minimum or Maximum
					// can move Value and fire ValueChanged, and this flag makes
					// SpotSpacing_ValueChanged return at once instead of clamping and redrawing
					// partway through.
					_varUpdate = true;

					label11.Text = "mm";
					label13.Text = "mm";
					label15.Text = "mm";
					label7.Text = "mm";
					label58.Text = "mm";
					label69.Text = "mm";
					label71.Text = "mm";
					label52.Text = "mm/sec";
					label8.Text = "mm";
					label86.Text = "mm";
					label77.Text = "mm";
					label73.Text = "mm";
					label103.Text = "mm/sec";

					// Each bound is rescaled by inch2mm through double and back to decimal. Only
					// Maximum is rescaled for track, density and overtravel. Spot spacing and weld
					// speed have both bounds rescaled.
					this.nudTrackSpecsMin.Maximum = (decimal)((double)this.nudTrackSpecsMin.Maximum*inch2mm);
					this.nudTrackSpecsMax.Maximum = (decimal)((double)this.nudTrackSpecsMax.Maximum*inch2mm);
					this.nudDensityY1.Maximum = (decimal)((double)this.nudDensityY1.Maximum*inch2mm);
					this.nudDensityY2.Maximum = (decimal)((double)this.nudDensityY2.Maximum*inch2mm);
					this.nudSpotSpacingY.Minimum = (decimal)((double)this.nudSpotSpacingY.Minimum*inch2mm);
					this.nudSpotSpacingY.Maximum = (decimal)((double)this.nudSpotSpacingY.Maximum*inch2mm);
					this.nudWeldSpeedY.Minimum = (decimal)((double)this.nudWeldSpeedY.Minimum*inch2mm);
					this.nudWeldSpeedY.Maximum = (decimal)((double)this.nudWeldSpeedY.Maximum*inch2mm);
					this.nudOverTravelY.Maximum = (decimal)((double)this.nudOverTravelY.Maximum*inch2mm);
					this.nudDensityX1.Maximum = (decimal)((double)this.nudDensityX1.Maximum*inch2mm);
					this.nudDensityX2.Maximum = (decimal)((double)this.nudDensityX2.Maximum*inch2mm);
					this.nudSpotSpacingX.Minimum = (decimal)((double)this.nudSpotSpacingX.Minimum*inch2mm);
					this.nudSpotSpacingX.Maximum = (decimal)((double)this.nudSpotSpacingX.Maximum*inch2mm);
					this.nudWeldSpeedX.Minimum = (decimal)((double)this.nudWeldSpeedX.Minimum*inch2mm);
					this.nudWeldSpeedX.Maximum = (decimal)((double)this.nudWeldSpeedX.Maximum*inch2mm);
					this.nudOverTravelX.Maximum = (decimal)((double)this.nudOverTravelX.Maximum*inch2mm);

					_varUpdate = false;

				}
				// The form's own Parent is sent as the parent control for LOAD and for the EDIT
				// that may follow.
				Control pControl=((Form)sender).Parent;	

				CurrentMode="LOAD";							
				SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
				PreviousMode=CurrentMode;

				// A non-empty preset name primes the utility with the user, an initial flag and
				// the name, then sends EDIT right after LOAD. m_sScheduleName must not be null
				// here.
				if (m_sScheduleName.Length>0)
				{
					CurrentMode="EDIT";
					SchedUtility.UserName=m_sCurrentUser;
					SchedUtility.Initial=true;
					SchedUtility.CurrentScheduleInUse=m_sScheduleName;
					// Chained assignment: ScheduleName is set first, then ScheduleNameFromTree
					// takes the same value.
					SchedUtility.ScheduleNameFromTree=SchedUtility.ScheduleName=m_sScheduleName;
					SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
					PreviousMode=CurrentMode;
				}
				
				// Owner drawing makes tcSchedule_DrawItem paint every tab. Fixed size mode is what
				// lets the ItemSize below take effect.
				tcSchedule.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
				tcSchedule.SizeMode= TabSizeMode.Fixed ;
				_tabSize = tcSchedule.ItemSize;
				// Tabs become 180 pixels wide and 25 pixels taller than the current item size. For
				// example, a default height of 18 becomes 43.
				_tabSize.Width = 180;
				_tabSize.Height += 25;
				tcSchedule.ItemSize = _tabSize;

				// Sends the pick array group to the back so the place array group shows first. The
				// pick combo box is then filled, with cobPickArray as sender and no parent.
				grpbPickArray.SendToBack();
				CurrentMode="LOADPICKARRAYINTOCOMBOBOX";
				SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, cobPickArray, e, this,null);
				PreviousMode=CurrentMode;
				tvScheduleList.Sorted=true;

				// The ini value is converted to an integer. Text that is not a number, or a value
				// outside the control's range, throws into the catch below. Because this is the
				// last step, only this setting is lost.
				nudNoCycleIncrement.Value=Convert.ToInt32(_initfile.ReadIni("NumberOfCycle","WeldArmCycle"));
			}
			catch (Exception ex1)
			{
				// Any failure in loading shows the exception message and skips every step after
				// the one that threw.
				MessageBox.Show(ex1.Message);
			}
		}
		private void NumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Ignored while the utility is re-initialising controls, so values it fills in do not
			// cause redraws.
			if (SchedUtility.IsControlsReInitialize)	
				return;
			this.fValue = ((NumericUpDown)sender).Value;
			// The axis comes from the first capital letter found in the control name, checking X,
			// then Y, then T. For example, "nudDensityY1" has no "X" but has "Y", so it draws the
			// Y graph. A name with none of the three letters draws nothing.
			if (((NumericUpDown)sender).Name.IndexOf("X")>-1)
				DrawGraph(sender,"X");
			else if (((NumericUpDown)sender).Name.IndexOf("Y")>-1)
				DrawGraph(sender,"Y");
			else if (((NumericUpDown)sender).Name.IndexOf("T")>-1)
				DrawGraph(sender,"T");
		}

		private void NumericUpDown_Leave(object sender, System.EventArgs e)
		{
			// fValue holds the value last handled by any numeric handler. Leaving a control whose
			// value differs from it replays the change handler.
			if( this.fValue != ((NumericUpDown)sender).Value)
				this.NumericUpDown_ValueChanged(sender,e);
		}

		private void Feedback_ValueChanged(object sender, System.EventArgs e)
		{
			// Uses the same guard and the same axis-by-name routing as NumericUpDown_ValueChanged,
			// for the feedback inputs.
			if (SchedUtility.IsControlsReInitialize)	
				return;
			this.fValue = ((NumericUpDown)sender).Value;
			if (((NumericUpDown)sender).Name.IndexOf("X")>-1)
				DrawGraph(sender,"X");
			else if (((NumericUpDown)sender).Name.IndexOf("Y")>-1)
				DrawGraph(sender,"Y");
			else if (((NumericUpDown)sender).Name.IndexOf("T")>-1)
				DrawGraph(sender,"T");
		}

		private void Feedback_Leave(object sender, System.EventArgs e)
		{
			if( this.fValue != ((NumericUpDown)sender).Value)
				this.Feedback_ValueChanged(sender,e);
		}

		private void TackAndWeld_Changed(object sender, System.EventArgs e)
		{
			// SchedUtility.CurrentMode is checked, not the form's own CurrentMode. While the
			// utility is in any mode containing "SAVE", such as "SAVEAS", changes made as values
			// are written back send no command.
			if (SchedUtility.CurrentMode.IndexOf("SAVE")>-1)
				return;		
			Control pControl=((RadioButton)sender).Parent;		
			CurrentMode="TACKANDWELDCHANGED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;

		}

		private void cobAxis_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (SchedUtility.CurrentMode.IndexOf("SAVE")>-1)
				return;		
			Control pControl=((ComboBox)sender).Parent;		
			CurrentMode="SIDECHANGED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void cobPickArray_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Unlike the other selection handlers, this one has no SAVE guard, so it sends
			// PICKARRAYCHANGED even during a save.
			Control pControl=((ComboBox)sender).Parent;		
			CurrentMode="PICKARRAYCHANGED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;	

		}

		private void Track_Changed(object sender, System.EventArgs e)
		{
			Control pControl=((NumericUpDown)sender).Parent;		
			CurrentMode="TRACKCHANGE";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void SpotSpacing_ValueChanged(object sender, System.EventArgs e)
		{
			// Returns during the unit rescaling in Schedule_Load.
			if (this._varUpdate == true)
				return;

			// To limit the Max. and Min. Spot Spacing of X and Y directions
			if( Convert.ToDecimal(this.nudSpotSpacingX.Value) > this.nudSpotSpacingX.Maximum)
				this.nudSpotSpacingX.Value = this.nudSpotSpacingX.Maximum;
			else if( Convert.ToDecimal(this.nudSpotSpacingX.Value) < this.nudSpotSpacingX.Minimum)
				this.nudSpotSpacingX.Value = this.nudSpotSpacingX.Minimum;
			// Both axes are clamped on every call, whichever spot spacing control raised the
			// event.
			if( Convert.ToDecimal(this.nudSpotSpacingY.Value) > this.nudSpotSpacingY.Maximum)
				this.nudSpotSpacingY.Value = this.nudSpotSpacingY.Maximum;	
			else if( Convert.ToDecimal(this.nudSpotSpacingY.Value) < this.nudSpotSpacingY.Minimum)
				this.nudSpotSpacingY.Value = this.nudSpotSpacingY.Minimum;	

			// The clamp above still runs during re-initialisation. Only the redraw is skipped.
			if (SchedUtility.IsControlsReInitialize)	
				return;
			this.fValue = ((NumericUpDown)sender).Value;
			DrawSpotSpacing(sender);
		}

		private void SpotSpacing_Leave(object sender, System.EventArgs e)
		{
			// To limit the Max. and Min. Spot Spacing of X and Y directions
			if( Convert.ToDecimal(this.nudSpotSpacingX.Value) > this.nudSpotSpacingX.Maximum)
				this.nudSpotSpacingX.Value = this.nudSpotSpacingX.Maximum;
			else if( Convert.ToDecimal(this.nudSpotSpacingX.Value) < this.nudSpotSpacingX.Minimum)
				this.nudSpotSpacingX.Value = this.nudSpotSpacingX.Minimum;
			if( Convert.ToDecimal(this.nudSpotSpacingY.Value) > this.nudSpotSpacingY.Maximum)
				this.nudSpotSpacingY.Value = this.nudSpotSpacingY.Maximum;	
			else if( Convert.ToDecimal(this.nudSpotSpacingY.Value) < this.nudSpotSpacingY.Minimum)
				this.nudSpotSpacingY.Value = this.nudSpotSpacingY.Minimum;	
			
			// Replays the change handler, which clamps again and redraws, when the value moved
			// since it was last handled.
			if( this.fValue != ((NumericUpDown)sender).Value)
				this.SpotSpacing_ValueChanged(sender,e);
		}

		private void WeldSpeed_ValueChanged(object sender, System.EventArgs e)
		{
			// Weld speed edits are not clamped here. They go to the graph object's speed check,
			// routed by axis letter as in NumericUpDown_ValueChanged.
			if (SchedUtility.IsControlsReInitialize)
				return;	
			
			this.fValue = ((NumericUpDown)sender).Value;
			if (((NumericUpDown)sender).Name.IndexOf("X")>-1)
				CheckWeldSpeed(sender,"X");
			else if (((NumericUpDown)sender).Name.IndexOf("Y")>-1)
				CheckWeldSpeed(sender,"Y");
			else if (((NumericUpDown)sender).Name.IndexOf("T")>-1)
				CheckWeldSpeed(sender,"T");

		}

		private void WeldSpeed_Leave(object sender, System.EventArgs e)
		{
			if( this.fValue != ((NumericUpDown)sender).Value)
				this.WeldSpeed_ValueChanged(sender,e);
		}
	
		private void WeldPath_Changed(object sender, System.EventArgs e)
		{
			if (SchedUtility.CurrentMode.IndexOf("SAVE")>-1)
				return;		
			Control pControl=((RadioButton)sender).Parent;		
			CurrentMode="WELDPATH";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;


		}

		private void WeldEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (SchedUtility.CurrentMode.IndexOf("SAVE")>-1)
				return;	
			Control pControl=((CheckBox)sender).Parent;		
			CurrentMode="WELDENABLED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void PowerEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (SchedUtility.CurrentMode.IndexOf("SAVE")>-1)
				return;	
			Control pControl=((CheckBox)sender).Parent;		
			CurrentMode="POWERENABLED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void WeldOption_CheckedChanged(object sender, System.EventArgs e)
		{
			if (SchedUtility.CurrentMode.IndexOf("SAVE")>-1)
				return;	
			// Weld option changes are sent only while the utility holds no schedule name. Once a
			// name is set, toggling the options sends nothing.
			if (SchedUtility.ScheduleName.Length>0)
				return;
			Control pControl=((CheckBox)sender).Parent;		
			CurrentMode="WELDOPTIONS";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void WeldArmCycle_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only a fully checked state enables the cycle count input and its label. Unchecked
			// and indeterminate both disable them.
			if (((CheckBox)sender).CheckState==CheckState.Checked)
			{
				nudNoCycleIncrement.Enabled=true;
				lblNoCycle.Enabled=true;
			}
			else
			{
				nudNoCycleIncrement.Enabled=false;
				lblNoCycle.Enabled=false;
			}

		}
	
		private void txtLeftArmOffset_TextChanged(object sender, System.EventArgs e)
		{
			if (SchedUtility.CurrentMode.IndexOf("SAVE")>-1)
				return;	
			Control pControl=((TextBox)sender).Parent;		
			// Both arm offset boxes share the LRARMOFFSETCHANGED mode, and the sender identifies
			// which one changed.
			CurrentMode="LRARMOFFSETCHANGED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void txtRightArmOffset_TextChanged(object sender, System.EventArgs e)
		{
			if (SchedUtility.CurrentMode.IndexOf("SAVE")>-1)
				return;	
			Control pControl=((TextBox)sender).Parent;		
			CurrentMode="LRARMOFFSETCHANGED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void PlaceArray_Click(object sender, System.EventArgs e)
		{
			Control pControl=((Button)sender).Parent;		

			// The mode is chosen by button name. Any other button wired here sends EDITPLACEARRAY.
			if (((Button)sender).Name.Equals("btnAddPlaceArray"))
				CurrentMode="ADDPLACEARRAY";
			else if (((Button)sender).Name.Equals("btnDeletePlaceArray"))
				CurrentMode="DELETEPLACEARRAY";
			else
				CurrentMode="EDITPLACEARRAY";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void tvPlaceArray_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			Control pControl=((TreeView)sender).Parent;	
			CurrentMode="PLACEARRAYSELECTED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void PickArray_Click(object sender, System.EventArgs e)
		{
			Control pControl=((Button)sender).Parent;		

			// Uses the same name-based choice as PlaceArray_Click, so any other button sends
			// EDITPICKARRAY.
			if (((Button)sender).Name.Equals("btnAddPickArray"))
				CurrentMode="ADDPICKARRAY";
			else if (((Button)sender).Name.Equals("btnDeletePickArray"))
				CurrentMode="DELETEPICKARRAY";
			else
				CurrentMode="EDITPICKARRAY";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void tvPickArray_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			Control pControl=((TreeView)sender).Parent;	
			CurrentMode="PICKARRAYSELECTED";
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, e, this,pControl);
			PreviousMode=CurrentMode;
		}

		private void ViewPlaceOrPickArray_Click(object sender, System.EventArgs e)
		{
			// Sending the other group box to the back leaves the chosen one in front. Choosing the
			// pick view also reloads the pick tree, with tvPickArray as sender and no parent.
			if (((Button)sender).Name.Equals("btnViewPlaceArray"))
				grpbPickArray.SendToBack();				
			else if (((Button)sender).Name.Equals("btnViewPickArray"))
			{
				grpbPlaceArray.SendToBack();				
				CurrentMode="LOADPICKARRAYTREE";
				SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, tvPickArray, e, this,null);
				PreviousMode=CurrentMode;				
			}			
		}

		private void TrackChange(object sender)
		{
			// Sends TRACKCHANGE with the stored _eventArgs and no parent control, so it can be
			// called without an event.
			CurrentMode="TRACKCHANGE";						
			SchedUtility.SendScheduleCommand(CurrentMode, PreviousMode, sender, _eventArgs , this,null);
			PreviousMode=CurrentMode;
		}

		private void CheckWeldSpeed(object sender, string Axis)
		{
			bool AxisChange=false;
			// The graph is named after the sender's grandparent control before the check runs.
			_graph.Name=((Control)sender).Parent.Parent.Name;
			_graph.CheckWeldSpeed(sender,true,ref AxisChange,Axis);
		}

		private void DrawSpotSpacing(object sender)
		{
			_graph.Name=((Control)sender).Parent.Parent.Name;
			// Dispatches on the name of the sender's parent group box, passing that axis's plot
			// objects and lid size. Senders in any other group draw nothing.
			switch (((NumericUpDown)sender).Parent.Name)
			{
				case "grpbSpotSpacingX":
					_graph.DrawSpotSpacing(sender,this.xAxisSX, this.yAxisSX, this.scatterPlotSX, SchedUtility.LidSizeX,"X");
					break;
				case "grpbSpotSpacingY":
					_graph.DrawSpotSpacing(sender,this.xAxisSY, this.yAxisSY, this.scatterPlotSY, SchedUtility.LidSizeY,"Y");
					break;
			}
		}

		private void DrawGraph(object sender, string Axis)
		{
			_graph.Name=((Control)sender).Parent.Parent.Name;
			// Picks the tack, X weld or Y weld plot set from the parent group box name. The Axis
			// argument chosen by the caller is passed through unchanged.
			switch (((NumericUpDown)sender).Parent.Name)
			{
				case "grpbTackSpecificationT":
					_graph.DrawGraph(sender, this.xAxisT, this.yAxisT, this.scatterPlotT, Axis);
					break;
				case "grpbWeldSpecificationX":
					_graph.DrawGraph(sender,this.xAxisX, this.yAxisX, this.scatterPlotX, Axis);
					break;
				case "grpbWeldSpecificationY":
					_graph.DrawGraph(sender,this.xAxisY, this.yAxisY, this.scatterPlotY, Axis);
					break;
			}
		}

		private void tcSchedule_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			
			StringFormat sf = new StringFormat(StringFormat.GenericDefault);			
			// The text area is inset 3 pixels on every side. For example, a 180 by 43 tab gives a
			// text rectangle of 174 by 37.
			Rectangle _tabBounds = tcSchedule.GetTabRect(e.Index);
			RectangleF _tabTextArea = new RectangleF((float)(_tabBounds.Left + 3),(float)(_tabBounds.Y + 3), (float)(_tabBounds.Width - 6), (float)(_tabBounds.Height - 6));
			
			//Set format of string.
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			
			//If we are currently painting the Selected TabItem we'll
			//change the brush colors and the font.
			if (e.State == DrawItemState.Selected)
			{
				//Set the Background color of the current TabItem.
				_gradientBrush = new LinearGradientBrush(_tabBounds,Color.GhostWhite,Color.Salmon,45f);
				e.Graphics.FillRectangle(_gradientBrush,_tabBounds);
				//Use our own font baby!
				e.Graphics.DrawString(this.tcSchedule.TabPages[e.Index].Text,_bigFont ,_textBrush,_tabTextArea,sf);
				// A new brush is made for each tab painted and released right after filling and
				// drawing, so none outlives the call.
				_gradientBrush.Dispose();
			}
			else
			{
				//..and the Background of all the rest of the TabItems.
				_gradientBrush = new LinearGradientBrush(_tabBounds,Color.GhostWhite,Color.DarkGray,45f);
				e.Graphics.FillRectangle(_gradientBrush,_tabBounds);
				//Use our own font.
				e.Graphics.DrawString(this.tcSchedule.TabPages[e.Index].Text,_smallFont,_textBrush,_tabTextArea,sf);
				_gradientBrush.Dispose();
			}

			//Draw border 
			Rectangle _tmpRect = new Rectangle(_tabBounds.Left,_tabBounds.Y,_tabBounds.Width, _tabBounds.Height);
			// Only the left and top edges get a 2-pixel outset border. The right and bottom widths
			// are 0 with no style.
			ControlPaint.DrawBorder(e.Graphics,_tmpRect,
				Color.Gray,2,ButtonBorderStyle.Outset, //left
				Color.Gray,2,ButtonBorderStyle.Outset, //top
				Color.LightGray,0,ButtonBorderStyle.None, //right
				Color.Gray,0,ButtonBorderStyle.None); //bottom

			sf.Dispose();
		}

		private void tvScheduleList_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			try
			{
				// Enabling drop on the tree here lets it accept the drag that is starting.
				tvScheduleList.AllowDrop=true;
				if (e.Button == MouseButtons.Left)
				{
					// Checks the selected node's tag, and a container node is never dragged. Any
					// exception in this handler, such as a null tag, is swallowed, so no drag
					// starts.
					if (((GarsaRix.TreeInfo)this.tvScheduleList.SelectedNode.Tag).ItemData == "CONTAINER" )
						return;
					DoDragDrop(e.Item, DragDropEffects.Move);					
				}
			}
			catch{}
		}

		private void treeView1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Accepts whatever effect the source allows. ItemDrag offers only Move, but the drop
			// handler also has a Copy branch.
			e.Effect = e.AllowedEffect;
		}

		private void treeView1_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Point screenPoint = new Point(e.X,e.Y);
			Point destPoint = tvScheduleList.PointToClient(screenPoint);		
			
			TreeNode destNode = tvScheduleList.GetNodeAt(destPoint);
			
			// Highlights the node under the pointer only when it could take a drop: a container,
			// or a node with no children. This mirrors the rule in tvScheduleList_DragDrop.
			if (destNode != null && ((GarsaRix.TreeInfo)destNode.Tag).ItemData == "CONTAINER")
			{
				tvScheduleList.SelectedNode = tvScheduleList.GetNodeAt(destPoint);
			}
			else if (destNode != null)
			{				
				if (!(tvScheduleList.GetNodeAt(destPoint).Nodes.Count>0))
					tvScheduleList.SelectedNode = tvScheduleList.GetNodeAt(destPoint);
			}
			
		}

		private void tvScheduleList_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				int ItemLevel = 0;
				TreeNode TmpNode = null;
			
				Point screenPoint = new Point(e.X,e.Y);
				Point destPoint = tvScheduleList.PointToClient(screenPoint);		
			
				// A drop over empty space leaves destNode null, and the error that follows is
				// caught and shown below.
				TreeNode destNode = tvScheduleList.GetNodeAt(destPoint);
			
				// Drops onto a non-container node that already has children are ignored. Only
				// containers and leaf nodes accept a dragged node.
				if (((GarsaRix.TreeInfo)destNode.Tag).ItemData != "CONTAINER" && destNode.Nodes.Count>0)					
					return;

				TreeNode NewNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");

				// Refuses to drop a node onto itself or into its own subtree, which would detach
				// it from the tree.
				if (!NewNode.Equals(destNode) && !ContainsNode(NewNode, destNode))
				{
					if (e.Effect == DragDropEffects.Move)
					{
						// The node is removed before its level is recomputed and before it is
						// added under the target.
						NewNode.Remove();
						GarsaRix.TreeInfo newNodeInfo = (GarsaRix.TreeInfo)NewNode.Tag;
						GarsaRix.TreeInfo destNodeInfo = (GarsaRix.TreeInfo)destNode.Tag;

						// A node dropped on a container goes to level 1. Otherwise it goes one
						// below the target: dropping onto a level 2 leaf makes it level 3.
						if (destNodeInfo.ItemData.Equals("CONTAINER"))
							ItemLevel = newNodeInfo.ItemIdentLevel = 1;
						else 
							ItemLevel = newNodeInfo.ItemIdentLevel = destNodeInfo.ItemIdentLevel + 1;															

						// Every descendant is renumbered, one level per step of depth. For example,
						// a node moved to level 1 gives its children level 2 and their children
						// level 3.
						TmpNode=NewNode.FirstNode;
						while (TmpNode!=null)
						{
							SetNodeLevels(TmpNode, ItemLevel + 1);
							TmpNode=TmpNode.NextNode;
						}							
					
						NewNode.Tag = null;
						NewNode.Tag = newNodeInfo;
						destNode.Nodes.Add(NewNode);
					}                  
					else if (e.Effect == DragDropEffects.Copy)
					{
						destNode.Nodes.Add((TreeNode)NewNode.Clone());
					}
					// The target is expanded and the moved node selected. The whole tree is then
					// saved through the utility, on both the Move and Copy paths.
					destNode.Expand();
					tvScheduleList.SelectedNode = NewNode;
					SchedUtility.SaveTreeSchedule(this);				
				}
				
			}
			catch (Exception ex)
			{
				// Any failure in the drop shows its message, and the tree is not saved.
				MessageBox.Show(ex.Message);
			}
			
		}

		/// <summary>
		/// Walks up node2's ancestors and returns true if node1 is one of them. For example, for A
		/// holding B holding C, ContainsNode(A, C) checks B and then finds A. A root node2 gives
		/// false.
		/// </summary>
		private bool ContainsNode(TreeNode node1, TreeNode node2)
		{            
			//check the parent node of node2
			if (node2.Parent == null) 
				return false;
			if (node2.Parent.Equals(node1)) 
				return true;
                        
			//use recursion to check the rest nodes
			return ContainsNode(node1, node2.Parent);
		}

		/// <summary>
		/// Sets the level on this node and gives each child level + 1, recursing depth first. Every
		/// node in the subtree must carry a TreeInfo tag, or the cast throws.
		/// </summary>
		private void SetNodeLevels(TreeNode tnNode, int iLevel)
		{
			((GarsaRix.TreeInfo)tnNode.Tag).ItemIdentLevel = iLevel;
			foreach (TreeNode tnChild in tnNode.Nodes)
				SetNodeLevels(tnChild, iLevel + 1);
		}
	}
}
