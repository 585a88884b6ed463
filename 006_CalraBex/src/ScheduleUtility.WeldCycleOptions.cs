/*
 * Connects the schedule form's WinForms controls to the `_weldCycle` entries and `_schedule`
 * flags, in both directions. The event handlers read a control, pick the `_weldCycle` entry by the
 * pass shown in `ISchedUtil.CobAxis`, and store the value: "First Pass" uses `Xindex` and any
 * other text uses `Yindex`. `PopulateDataWhenSideChanged` goes the other way and writes the chosen
 * entry's stored values back into the same controls. While it writes the track up-downs it holds
 * `fDonotUpdate` true, so `TrackChange` returns at once and does not store them again. Track
 * lengths are multiplied by `rconv` when stored and by `fconv` when shown.
 */
using System;
using System.Windows.Forms;
using GarsaRix;
namespace CalraBex
{
	public partial class ScheduleUtility
	{
		#region METHODS

		/// <summary>
		/// This function is used to update TACK and WELDING SCHEDULE on RadioButton Event
		/// </summary>
		/// <param name="sender"> Radio button clicked</param>
		/// <param name="formObject">This General Purpose Object is ether CHAINSCHED's instance or It's all controls</param>
		public void UpdateTackAndWeldOption(Object sender, Object formObject)
        {
            // Senders are matched by runtime type name, so any other control type, or a subclass
            // of `RadioButton`, falls through and changes nothing.
            if (sender.GetType().Name.Equals("RadioButton"))
            {
				// The button's `Name` picks the option constant; a name not listed here leaves
				// `WeldOptions` unchanged.
				switch (((RadioButton)sender).Name)
				{
					case ("rbnTackOnlyTackElect"):
						// Only the button being checked stores its option; the event from the
						// button losing its check is ignored, so it cannot overwrite the new
						// choice.
						if (((RadioButton)sender).Checked.Equals(true))
                        {
							// Exact, case-sensitive text match: "First Pass" writes the `Xindex`
							// entry, and every other combo text writes the `Yindex` entry.
							if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
								_weldCycle[Xindex].WeldOptions = (Int32)ScheduleUtility.TACKONLYTACKELECT;
							else
								_weldCycle[Yindex].WeldOptions = (Int32)ScheduleUtility.TACKONLYTACKELECT;
						}
						break;
					case ("rbnTackOnlyWeldElect"):
						if (((RadioButton)sender).Checked.Equals(true))
						{
							if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
								_weldCycle[Xindex].WeldOptions = (Int32)ScheduleUtility.TACKONLYWELDELECT;
							else
								_weldCycle[Yindex].WeldOptions = (Int32)ScheduleUtility.TACKONLYWELDELECT;
						}
						break;
					case ("rbnWeldOnly"):
						if (((RadioButton)sender).Checked.Equals(true))
						{
							if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
								_weldCycle[Xindex].WeldOptions = (Int32)ScheduleUtility.WELDONLY;
							else
								_weldCycle[Yindex].WeldOptions = (Int32)ScheduleUtility.WELDONLY;
						}
						break;
					case ("rbnTackAndWeld"):
						if (((RadioButton)sender).Checked.Equals(true))
						{
							if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
								_weldCycle[Xindex].WeldOptions = (Int32)ScheduleUtility.WELDTACK;
							else
								_weldCycle[Yindex].WeldOptions = (Int32)ScheduleUtility.WELDTACK;
						}
						break;
					// This case stores `LIFTWELDARMS` on every event from this button, whether it
					// is being checked or unchecked.
					case ("rbnLiftArm"):
						if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
							_weldCycle[Xindex].WeldOptions = (Int32)ScheduleUtility.LIFTWELDARMS;
						else
							_weldCycle[Yindex].WeldOptions = (Int32)ScheduleUtility.LIFTWELDARMS;
						break;
					// Like the lift-arm case, this stores on any event from the button without
					// testing `Checked`.
					case ("rbnTackWeldLiftArm"):
						if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
							_weldCycle[Xindex].WeldOptions = (Int32)ScheduleUtility.WELDTACKLIFTWELDARMS;
						else
							_weldCycle[Yindex].WeldOptions = (Int32)ScheduleUtility.WELDTACKLIFTWELDARMS;
						break;
				}
			}
		}
		/// <summary>
		/// This function is for RUNWELD Page.
		/// It updates weld options when the check box changed is been checked
		/// </summary>
		/// <param name="sender">Check Box clicked</param>
		/// <param name="formObject">This General Purpose Object is ether CHAINSCHED's instance or It's all controls</param>
		public void UpdateWeldOptions(Object sender, Object formObject)
        {
            // Only senders whose runtime type name is exactly `CheckBox` are handled; each case
            // copies the box's `Checked` state straight into one `_schedule` flag.
            if (sender.GetType().Name.Equals("CheckBox"))
            {
				switch (((CheckBox)sender).Name)
				{
					case("chkbNoPickAndPlace"):
						if (((CheckBox)sender).Checked.Equals(true))
							_schedule.NOPickAndPlace = true;
						else
							_schedule.NOPickAndPlace = false;
						break;
					case ("chkbNoVision"):
						if (((CheckBox)sender).Checked.Equals(true))
							_schedule.NOVision = true;
						else
							_schedule.NOVision = false;
						break;
					case ("chkbNoWeld"):
						if (((CheckBox)sender).Checked.Equals(true))
							_schedule.NOWeld = true;
						else
							_schedule.NOWeld = false;
						break;
					case ("chkbLidMagazin"):
						if (((CheckBox)sender).Checked.Equals(true))
							_schedule.IsLidMagazin = true;
						else
							_schedule.IsLidMagazin = false;
						break;
					case ("chkbNoThetaRotation"):
						if (((CheckBox)sender).Checked.Equals(true))
							_schedule.NOThetaRotation = true;
						else
							_schedule.NOThetaRotation = false;
						break;
					// Checking this box sets `NOTackRollback` true, with the same sense as the
					// other boxes.
					case ("chkbTackRollback"):
						if (((CheckBox)sender).Checked.Equals(true))
							_schedule.NOTackRollback = true;
						else
							_schedule.NOTackRollback = false;
						break;
					case ("chkb4PassWeld"):
						if (((CheckBox)sender).Checked.Equals(true))
							_schedule.Is4PassWeld = true;
						else
							_schedule.Is4PassWeld = false;
						break;
					case ("chkWeldArmCycle"):
						if (((CheckBox)sender).Checked.Equals(true))
							_schedule.WeldArmCycle = true;
						else
							_schedule.WeldArmCycle = false;
						break;
					// Unknown check box names fall out of the switch and leave `_schedule`
					// unchanged.
					case ("chkFirstPassPause"):
						if (((CheckBox)sender).Checked.Equals(true))
							_schedule.FirstPassPause = true;
						else
							_schedule.FirstPassPause = false;
						break;
				}
			}
		}
		/// <summary>
		/// This function updates schedule values when track specs are being changed
		/// </summary>
		/// <param name="sName">NumericUpDown Control Name</param>
		private void TrackChange(string sName)
		{
            // `PopulateDataWhenSideChanged` sets this flag while it loads stored values, so those
            // writes are not saved back.
            if (fDonotUpdate.Equals(true))
                return;
			if (sName.Equals("nudTrackSpecsMin"))
			{
				// Raising Min above Max pushes Max up to match, with no message; for example Min 5
				// with Max 3 makes Max 5, and the step at the end of this method then stores that
				// new Max.
				if (ISchedUtil.NudTrackSpecsMin.Value > ISchedUtil.NudTrackSpecsMax.Value)
				{
					ISchedUtil.NudTrackSpecsMax.Value = ISchedUtil.NudTrackSpecsMin.Value;
				}
				// Min is stored multiplied by `rconv`; for example an up-down value of 2 with
				// `rconv` 10 stores 20.
				if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
					_weldCycle[Xindex].MinTrack = (Double)ISchedUtil.NudTrackSpecsMin.Value * rconv;
				else
					_weldCycle[Yindex].MinTrack = (Double)ISchedUtil.NudTrackSpecsMin.Value * rconv;
			}
			else if (sName.Equals("nudTrackSpecsMax"))
			{
				// Lowering Max below Min shows an error, then pulls Min down to Max. This branch
				// stores only `MaxTrack`, so the entry's `MinTrack` keeps its old value here.
				if (ISchedUtil.NudTrackSpecsMax.Value < ISchedUtil.NudTrackSpecsMin.Value)
				{
					MessageBox.Show("Max Track cannot smaller than Min Track", "TRACK ERROR",
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
					ISchedUtil.NudTrackSpecsMin.Value = ISchedUtil.NudTrackSpecsMax.Value;
				}
			}
			else if (sName.Equals("nudTrackSpecsIncrement"))
			{
				// The increment is stored as shown, without the `rconv` scaling applied to Min and
				// Max.
				if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
					_weldCycle[Xindex].TrackIncrement = (Double)ISchedUtil.NudTrackSpecsIncrement.Value;
				else
					_weldCycle[Yindex].TrackIncrement = (Double)ISchedUtil.NudTrackSpecsIncrement.Value;
			}
			// Runs after every branch, including for names matching none of them, so `MaxTrack`
			// always follows the control.
			if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
				_weldCycle[Xindex].MaxTrack = (Double)ISchedUtil.NudTrackSpecsMax.Value * rconv;
			else
				_weldCycle[Yindex].MaxTrack = (Double)ISchedUtil.NudTrackSpecsMax.Value * rconv;
		}
		/// <summary>
		/// This function updates left and right offset on TextChanged Event
		/// </summary>
		private void UpdateLeftRightArmOffset(Object sender, Object formObject)
        {
			String sTemp;
            // The text is first checked and, in a few partial-entry cases, rewritten. It is stored
            // only once it parses as a `Double`.
            if (sender.GetType().Name.Equals("TextBox"))
            {
				sTemp = ((TextBox)sender).Text;
				if (sTemp.Length > 0)
                {
					// A lone "-" is left alone so a negative number can be typed; a lone "."
					// becomes "0.".
					if (sTemp.Length <= 1 && (sTemp[0] == '-' || sTemp[0] == '.'))
                    {
						if (sTemp[0] == '-')
							return;
						((TextBox)sender).Text = "0.";
						return;
					} //len = 1
                    else if (sTemp.Length == 2)
                    {
                        // "-." becomes "-0.", matching the leading-dot case above.
                        if (sTemp[0] == '-')
                        {
							if(sTemp[1] == '.')
                            {
								((TextBox)sender).Text = "-0.";
								return;
							}
						}
                    }//len == 2
                    else if (sTemp.Length > 1)
                    {
                        // Reached only for three or more characters: any text whose second
                        // character is '-', such as "0-5", is cleared.
                        if (sTemp[1] == '-')
						{
							((TextBox)sender).Text = ""; //prevent - to be first letter AFTER default 0. was placed
							return;
						}
					}//len >2
					// Text that is not yet a complete number stores nothing.
					Double dParsed;
					// Parsing uses the current culture; text such as "-" or "1e" returns here
					// without changing any offset.
					if (!Double.TryParse(sTemp, out dParsed))
						return;

					// The box's `Name` picks the left or right offset; other names store nothing.
					switch (((TextBox)sender).Name)
					{
						case ("txtLeftArmOffset"):
							if (((TextBox)sender).Text.Length > 0)
                            {
								if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
								{
									// With `UseMetric` the value is stored as typed; otherwise it
									// is multiplied by `mm2inch` first.
									if (UseMetric)
										_weldCycle[Xindex].LArmOff = Double.Parse(sTemp);
									else
										_weldCycle[Xindex].LArmOff = Double.Parse(sTemp) * mm2inch;
								}
								else
                                {
									if (UseMetric)
										_weldCycle[Yindex].LArmOff = Double.Parse(sTemp);
									else
										_weldCycle[Yindex].LArmOff = Double.Parse(sTemp) * mm2inch;
								}
							}
							break;

						case ("txtRightArmOffset"):
							if (((TextBox)sender).Text.Length > 0)
							{
								if (ISchedUtil.CobAxis.Text.Equals("First Pass"))
								{
									// Same unit rule as the left offset, applied to `RArmOff`.
									if (UseMetric)
										_weldCycle[Xindex].RArmOff = Double.Parse(sTemp);
									else
										_weldCycle[Xindex].RArmOff = Double.Parse(sTemp) * mm2inch;
								}
								else
								{
									if (UseMetric)
										_weldCycle[Yindex].RArmOff = Double.Parse(sTemp);
									else
										_weldCycle[Yindex].RArmOff = Double.Parse(sTemp) * mm2inch;
								}
							}
							break;
					}
				}
			}
		}
		/// <summary>
		/// This function populates chain schedule in their related combo box
		/// </summary>
		private void AddScheduleChain()
		{
			// Finds `cboSchedule` by walking the tree by name: panel `panelTab`, then any
			// `TabControl` in it, then tab page `tpSpecification`, then group `grpbChainSched`.
			TabControl tabTabControl = null;
			TabPage tpSpec = null;
			// Only direct children are searched at each level, so a control nested one level
			// deeper than this path is not found.
			for (int i = 0; i < _FormParent.Controls.Count; i++)
			{
				if (_FormParent.Controls[i].GetType().Name.Equals("Panel"))
				{
					if (_FormParent.Controls[i].Name.Equals("panelTab"))
					{
						Panel _panelTab = (Panel)_FormParent.Controls[i];
						for (int j = 0; j < _panelTab.Controls.Count; j++)
						{
							if (_panelTab.Controls[j].GetType().Name.Equals("TabControl"))
							{
								tabTabControl = (TabControl)_panelTab.Controls[j];
								for (int h = 0; h < tabTabControl.Controls.Count; h++)
								{
									if (tabTabControl.Controls[h].Name.Equals("tpSpecification"))
									{
										tpSpec = (TabPage)tabTabControl.Controls[h];
										for (int k = 0; k < tpSpec.Controls.Count; k++)
										{
											if (tpSpec.Controls[k].Name.Equals("grpbChainSched"))
											{
												for (int p = 0; p < tpSpec.Controls[k].Controls.Count; p++)
												{
													//loading cycle schedule names
													if (tpSpec.Controls[k].Controls[p].GetType().Name.Equals("ComboBox"))
													{
														if (tpSpec.Controls[k].Controls[p].Name.Equals("cboSchedule"))
														{

															// Names are loaded only into an empty combo.
															// `_arrScheduleName` is then cleared and set to
															// null, so the list is used for one fill.
															if (((ComboBox)tpSpec.Controls[k].Controls[p]).Items.Count <= 0)
															{
																for (int q = 0; q < _arrScheduleName.Count; q++)
																	((ComboBox)tpSpec.Controls[k].Controls[p]).Items.Add(_arrScheduleName[q].ToString());
																_arrScheduleName.Clear();
																_arrScheduleName = null;
															}
														}
													}//end cboSchedule
												}
											}//end grpbChainSched
										}
									}//end tpSpecification
								}
							}//end tabMain
						}
					}//end of panelTab
				}//end of panel
			}//end of for loop
		}
		/// <summary>
		/// This function populates schedule values on course axis index change
		/// </summary>
		/// <param name="side">Course Axis text</param>
		public void PopulateDataWhenSideChanged(String side)
		{
			// The side text picks the entry; a string other than the two cases leaves every
			// control unchanged.
			switch (side)
			{
				case ("First Pass"):
					// Flags are tested in a fixed order, and the first whose bits are all set
					// wins. `WeldOptions` is then overwritten with that single constant, dropping
					// any other bits that were set.
					if ((_weldCycle[Xindex].WeldOptions & ScheduleUtility.TACKONLYTACKELECT) == (Int32)ScheduleUtility.TACKONLYTACKELECT)
					{
						ISchedUtil.RbnTackOnlyTackElect.Checked = true;
						_weldCycle[Xindex].WeldOptions = (Int32)ScheduleUtility.TACKONLYTACKELECT;
					}
					else if ((_weldCycle[Xindex].WeldOptions & ScheduleUtility.TACKONLYWELDELECT) == (Int32)ScheduleUtility.TACKONLYWELDELECT)
					{
						ISchedUtil.RbnTackOnlyWeldElect.Checked = true;
						_weldCycle[Xindex].WeldOptions = (Int32)ScheduleUtility.TACKONLYWELDELECT;
					}
					else if ((_weldCycle[Xindex].WeldOptions & ScheduleUtility.WELDTACK) == (Int32)ScheduleUtility.WELDTACK)
					{
						ISchedUtil.RbnTackAndWeld.Checked = true;
						_weldCycle[Xindex].WeldOptions = (Int32)ScheduleUtility.WELDTACK;
					}
					else if ((_weldCycle[Xindex].WeldOptions & ScheduleUtility.LIFTWELDARMS) == (Int32)ScheduleUtility.LIFTWELDARMS)
					{
						ISchedUtil.RbnLiftArm.Checked = true;
						_weldCycle[Xindex].WeldOptions = (Int32)ScheduleUtility.LIFTWELDARMS;
					}
					else if ((_weldCycle[Xindex].WeldOptions & ScheduleUtility.WELDTACKLIFTWELDARMS) == (Int32)ScheduleUtility.WELDTACKLIFTWELDARMS)
					{
						ISchedUtil.RbnTackWeldLiftArm.Checked = true;
						_weldCycle[Xindex].WeldOptions = (Int32)ScheduleUtility.WELDTACKLIFTWELDARMS;
					}
					else
					{
						// If no listed flag matches, Weld Only is checked and `WeldOptions` keeps
						// its stored value.
						ISchedUtil.RbnWeldOnly.Checked = true;
						
					}
					// The guard stays set across both up-down writes, so `TrackChange` neither
					// saves these values nor runs its Min/Max correction. `NumericUpDown.Value`
					// throws `ArgumentOutOfRangeException` when the scaled value lies outside the
					// control's `Minimum`–`Maximum`.
					fDonotUpdate = true;
					ISchedUtil.NudTrackSpecsMax.Value = (decimal)(_weldCycle[Xindex].MaxTrack * fconv);
					ISchedUtil.NudTrackSpecsMin.Value = (decimal)(_weldCycle[Xindex].MinTrack * fconv);
					fDonotUpdate = false;
					// "F" selects front and "R" selects rear; any other path, including null,
					// falls to default and selects shortest.
					switch (_weldCycle[Xindex].WeldPath)
					{
						case ("F"):
							ISchedUtil.RbnFront.Checked = true;
							ISchedUtil.RbnRear.Checked = false;
							ISchedUtil.RbnShortest.Checked = false;
							break;
						case ("R"):
							ISchedUtil.RbnFront.Checked = false;
							ISchedUtil.RbnRear.Checked = true;
							ISchedUtil.RbnShortest.Checked = false;
							break;
						default:
							ISchedUtil.RbnFront.Checked = false;
							ISchedUtil.RbnRear.Checked = false;
							ISchedUtil.RbnShortest.Checked = true;
							break;
					}
					ISchedUtil.CkbEnable.Checked = _weldCycle[Xindex].WeldEnable;
					ISchedUtil.CkbPowerEnabled.Checked = _weldCycle[Xindex].PowerEnabled;
					// Offsets are shown multiplied by `fconv`, while `UpdateLeftRightArmOffset`
					// stores typed text either as is or times `mm2inch`, depending on `UseMetric`.
					ISchedUtil.TxtLeftArmOffset.Text = (_weldCycle[Xindex].LArmOff * fconv).ToString();
					ISchedUtil.TxtRightArmOffset.Text = (_weldCycle[Xindex].RArmOff * fconv).ToString();
					break;
				// Mirrors the First Pass case step for step, reading and rewriting the `Yindex`
				// entry.
				case ("Second Pass"):
					if ((_weldCycle[Yindex].WeldOptions & ScheduleUtility.TACKONLYTACKELECT) == (Int32)ScheduleUtility.TACKONLYTACKELECT)
					{
						ISchedUtil.RbnTackOnlyTackElect.Checked = true;
						_weldCycle[Yindex].WeldOptions = (Int32)ScheduleUtility.TACKONLYTACKELECT;
					}
					else if ((_weldCycle[Yindex].WeldOptions & ScheduleUtility.TACKONLYWELDELECT) == (Int32)ScheduleUtility.TACKONLYWELDELECT)
					{
						ISchedUtil.RbnTackOnlyWeldElect.Checked = true;
						_weldCycle[Yindex].WeldOptions = (Int32)ScheduleUtility.TACKONLYWELDELECT;
					}
					else if ((_weldCycle[Yindex].WeldOptions & ScheduleUtility.WELDTACK) == (Int32)ScheduleUtility.WELDTACK)
					{
						ISchedUtil.RbnTackAndWeld.Checked = true;
						_weldCycle[Yindex].WeldOptions = (Int32)ScheduleUtility.WELDTACK;
					}
					else if ((_weldCycle[Yindex].WeldOptions & ScheduleUtility.LIFTWELDARMS) == (Int32)ScheduleUtility.LIFTWELDARMS)
					{
						ISchedUtil.RbnLiftArm.Checked = true;
						_weldCycle[Yindex].WeldOptions = (Int32)ScheduleUtility.LIFTWELDARMS;
					}
					else if ((_weldCycle[Yindex].WeldOptions & ScheduleUtility.WELDTACKLIFTWELDARMS) == (Int32)ScheduleUtility.WELDTACKLIFTWELDARMS)
					{
						ISchedUtil.RbnTackWeldLiftArm.Checked = true;
						_weldCycle[Yindex].WeldOptions = (Int32)ScheduleUtility.WELDTACKLIFTWELDARMS;
					}
					else
					{
						ISchedUtil.RbnWeldOnly.Checked = true;
					}
					// Same guard as for the first pass; both up-down writes must stay between the
					// set and the clear.
					fDonotUpdate = true;
					ISchedUtil.NudTrackSpecsMax.Value = (decimal)(_weldCycle[Yindex].MaxTrack * fconv);
					ISchedUtil.NudTrackSpecsMin.Value = (decimal)(_weldCycle[Yindex].MinTrack * fconv);
					fDonotUpdate = false;
					switch (_weldCycle[Yindex].WeldPath)
					{
						case ("F"):
							ISchedUtil.RbnFront.Checked = true;
							ISchedUtil.RbnRear.Checked = false;
							ISchedUtil.RbnShortest.Checked = false;
							break;
						case ("R"):
							ISchedUtil.RbnFront.Checked = false;
							ISchedUtil.RbnRear.Checked = true;
							ISchedUtil.RbnShortest.Checked = false;
							break;
						default:
							ISchedUtil.RbnFront.Checked = false;
							ISchedUtil.RbnRear.Checked = false;
							ISchedUtil.RbnShortest.Checked = true;
							break;
					}
					ISchedUtil.CkbEnable.Checked = _weldCycle[Yindex].WeldEnable;
					ISchedUtil.CkbPowerEnabled.Checked = _weldCycle[Yindex].PowerEnabled;
					ISchedUtil.TxtLeftArmOffset.Text = (_weldCycle[Yindex].LArmOff * fconv).ToString();
					ISchedUtil.TxtRightArmOffset.Text = (_weldCycle[Yindex].RArmOff * fconv).ToString();
					break;
			}
		}
		#endregion
	}
}
