/*
 * Connects a WinForms jog and calibration form to a DALDATIX.DMC motion controller. Instance
 * methods turn button, radio button, check box and combo box events into controller and database
 * calls. Static methods write status strings coming back from the controller into labels and LEDs
 * on that form. Controls are found by walking the form's control tree, matching exact type names
 * and control names, and are then cached in static fields. The constructor must run first: it
 * stores the form that the static status methods check before doing anything, and clears the
 * cache, so each new instance resets the lookups for every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.UI.WindowsForms;
using GarsaRix;


namespace SelreFen
{
	public class JogUtility
	{
		/// <summary>
		/// Because every field is static, this assignment replaces the form for all instances and
		/// static callers. Nulling each cached control forces the next status or calibration call
		/// to search the new form again instead of using controls from an earlier one.
		/// </summary>
		public JogUtility(Object frmParent, DALDATIX.DMC objDMC)
		{
			_formParent = frmParent;
			_lblXPosition = null;
            _lblYPosition = null;
            _lblRPosition = null;
            _ledStartInput = null;
            _ledStopInput = null;
            _ledEStop = null;
            _ledXHome = null;
            _ledYHome = null;
            _ledRHome = null;
            _lblTime = null;
            _nud1Inch = null;
            _nudLeft = null;
            _nudRight = null;
            _lblAnalog = null;
            _cbForce = null;

            _dmc = objDMC;
		}

		/// <summary>
		/// Handles press ("DOWN") and release ("UP") of the five jog buttons. The sender's exact
		/// runtime type name must be "Button", so a control derived from Button is ignored. Any
		/// other stage string or button name leaves only the ElectrodeUp call below in effect.
		/// </summary>
		public void ExecuteJogCommand(object sender, string sStage, DALDATIX.DMC dmc)
		{
			Button btnTemp = null;
			int iSpeed = 0;

			if (sender.GetType().Name.Equals("Button"))
				btnTemp = ((Button)sender);
			if (null != btnTemp)
			{
				// Runs before the button and stage are examined, so it is sent on release as well
				// as on press, and even for a button name that matches no case.
				dmc.ElectrodeUp();
				// iSpeed stays 0 when no speed radio button is found checked, and that 0 is passed
				// on to the move commands.
				GetSpeedSelected(ref iSpeed);
				switch (btnTemp.Name)
				{
					case "btnArmXLeft":
						switch (sStage)
						{
							case ("UP"):
								{
									dmc.StopAxesMotion("X");
									break;
								}
							case ("DOWN"):
								dmc.ArmXGoAwayFromCenter(iSpeed);
								break;
						}
						break;

					case "btnArmXRight":
						switch (sStage)
						{
							case ("UP"):
								{
									// Release of the right X button stops through StopJogXAxes,
									// while release of the left X button uses StopAxesMotion("X").
									dmc.StopJogXAxes();
									break;
								}
							case ("DOWN"):
								dmc.JoggingXAxis(iSpeed);
								break;
						}
						break;

					case "btnTableYTowardCenter":
						switch (sStage)
						{
							case ("UP"):
								dmc.StopAxesMotion("Y");
								break;
							case ("DOWN"):
								dmc.TableYGoTowardCenter(iSpeed);
								break;
						}
						break;

					case "btnTableYAwayFromCenter":
						switch (sStage)
						{
							case ("UP"):
								dmc.StopAxesMotion("Y");
								break;
							case ("DOWN"):
								dmc.TableYGoAwayFromCenter(iSpeed);
								break;
						}
						break;

					case "btnTheta":
						switch (sStage)
						{
							case ("UP"):
								// The rotation axis is stopped under the letter "Z", although the
								// position display in GetAxesPosition labels the same axis "R".
								dmc.StopAxesMotion("Z");
								break;
							case ("DOWN"):
								// Direction is read from the form at press time, so changing the
								// direction radio buttons during a jog does not affect a move
								// already started.
								if (IsClockwise())
									dmc.ThetaRotationClockWise(iSpeed);
								else
									dmc.ThetaRotationCounterClockWise(iSpeed);
								break;
						}
						break;
				}
			}

		}

		/// <summary>
		/// Looks only at direct children of the form for a GroupBox named grpbVelocity, then at
		/// that group's direct RadioButton children. The first checked one decides the speed and
		/// ends the search. The casts throw InvalidCastException if the stored parent is not a
		/// Form.
		/// </summary>
		private void GetSpeedSelected(ref int ispeed)
		{
			for (int iForm = 0; iForm < ((Form)_formParent).Controls.Count; iForm++)
			{
				if (((Form)_formParent).Controls[iForm].GetType().Name.Equals("GroupBox") &&
					((Form)_formParent).Controls[iForm].Name.Equals("grpbVelocity"))
				{
					//this control get the group first

					for (int iControl = 0; iControl < ((Form)_formParent).Controls[iForm].Controls.Count; iControl++)
					{
						if (((Form)_formParent).Controls[iForm].Controls[iControl].GetType().Name.Equals("RadioButton"))
						{
							if (((RadioButton)((Form)_formParent).Controls[iForm].Controls[iControl]).Checked.Equals(true))
							{
								switch (((RadioButton)((Form)_formParent).Controls[iForm].Controls[iControl]).Name)
								{
									// Each step up doubles or multiplies the value: rbnPoint01
									// gives 200, rbnPoint1 gives 2000, rbnPoint5 gives 10000,
									// rbnOne gives 20000 and rbnTwo gives 40000.
									case ("rbnTwo"):
										ispeed = 40000;
										return;
									case ("rbnOne"):
										ispeed = 20000;
										return;
									case ("rbnPoint5"):
										ispeed = 10000;
										return;
									case ("rbnPoint1"):
										ispeed = 2000;
										return;
									case ("rbnPoint01"):
										ispeed = 200;
										return;
									// A checked radio button with any other name stops the search
									// and leaves ispeed unchanged. A later checked button is
									// therefore never consulted.
									default:
										return;
								}
							}
						}
					}

				}
			}
		}

		/// <summary>
		/// Walks form to grpbJog to pnlTheta to that panel's checked radio buttons. A checked
		/// button with another name is skipped and the scan continues.
		/// </summary>
		private bool IsClockwise()
		{
			for (int iForm = 0; iForm < ((Form)_formParent).Controls.Count; iForm++)
			{
				if (((Form)_formParent).Controls[iForm].GetType().Name.Equals("GroupBox") &&
					((Form)_formParent).Controls[iForm].Name.Equals("grpbJog"))
				{
					//this control get the group first

					for (int iControl = 0; iControl < ((Form)_formParent).Controls[iForm].Controls.Count; iControl++)
					{
						if (((Form)_formParent).Controls[iForm].Controls[iControl].GetType().Name.Equals("Panel") &&
							((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("pnlTheta"))
						{
							for (int iTheta = 0; iTheta < ((Form)_formParent).Controls[iForm].Controls[iControl].Controls.Count; iTheta++)
							{
								if (((Form)_formParent).Controls[iForm].Controls[iControl].Controls[iTheta].GetType().Name.Equals("RadioButton"))
								{
									if (((RadioButton)((Form)_formParent).Controls[iForm].Controls[iControl].Controls[iTheta]).Checked.Equals(true))
									{
										switch (((Form)_formParent).Controls[iForm].Controls[iControl].Controls[iTheta].Name)
										{
											case ("rbnClockwise"):
												return true;
											case ("rbnCounterClockwise"):
												return false;
										}
									}
								}
							}
						}
					}
				}
			}

			// Reached when no direction button is found checked, so the jog then rotates
			// counterclockwise.
			return false;
		}

		/// <summary>
		/// Only the radio button that ends up checked sends a command. A call made for the button
		/// being unchecked does nothing, so switching from on to off sends MotorOff once.
		/// </summary>
		public void TurnOnOffMotor(Object sender, DALDATIX.DMC dmc)
		{
			if (sender.GetType().Name.Equals("RadioButton"))
			{
				RadioButton rbnTemp = (RadioButton)sender;
				switch (rbnTemp.Name)
				{
					case ("rbnMotorOff"):
						// MotorOff(true) turns the motor off, and rbnMotorOn sends
						// MotorOff(false).
						if (rbnTemp.Checked.Equals(true)) dmc.MotorOff(true);
						break;

					case ("rbnMotorOn"):
						if (rbnTemp.Checked.Equals(true)) dmc.MotorOff(false);
						break;
				}
			}
		}

		/// <summary>
		/// Swaps the rotation button's picture to match the chosen direction. Bitmap(Type, string)
		/// loads an embedded resource named relative to this class's namespace and throws
		/// ArgumentException if it is missing.
		/// </summary>
		public void ChangeImageForRotationButton(Object sender, Object btnTheta)
		{
			if (sender.GetType().Name.Equals("RadioButton") &&
				btnTheta.GetType().Name.Equals("Button"))
			{
				switch (((RadioButton)sender).Name)
				{
					case ("rbnClockwise"):
						// The old image is disposed before replacement to release its GDI
						// resources. Both branches end with the same assignment; the null test
						// only decides whether there is anything to dispose.
						if (((Button)btnTheta).Image != null)
						{
							((Button)btnTheta).Image.Dispose();
							((Button)btnTheta).Image = null;
							((Button)btnTheta).Image = new System.Drawing.Bitmap(GetType(), "Resource.R.jpg");
						}
						else
							((Button)btnTheta).Image = new System.Drawing.Bitmap(GetType(), "Resource.R.jpg");
						break;

                    case ("rbnCounterClockwise"):
                        if (((Button)btnTheta).Image != null)
                        {
                            ((Button)btnTheta).Image.Dispose();
                            ((Button)btnTheta).Image = null;
                            ((Button)btnTheta).Image = new System.Drawing.Bitmap(GetType(), "Resource.R3.jpg");
                        }
                        else
                            ((Button)btnTheta).Image = new System.Drawing.Bitmap(GetType(), "Resource.R3.jpg");
                        break;
				}
			}
		}

		/// <summary>
		/// Writes a position string from the controller into the matching coordinate label. Axis
		/// letters other than "X", "Y" and "R" are ignored. It returns quietly until a constructor
		/// has stored a form.
		/// </summary>
		public static void GetAxesPosition(string sPosition, string sAxes)
		{
			if (_formParent == null) return;
			// Only the X label serves as the cache marker. If it is found but the Y or R label is
			// not, those two stay null and are not searched for again.
			if (_lblXPosition == null) GetLabelControls();

			switch (sAxes)
			{
				case ("X") :
					_lblXPosition.UIThread(() => _lblXPosition.Text = sPosition);
					break;
				case ("Y"):
					_lblYPosition.UIThread(() => _lblYPosition.Text = sPosition);
					break;
				case ("R"):
					_lblRPosition.UIThread(() => _lblRPosition.Text = sPosition);
					break;
			}
		}

		/// <summary>
		/// Sets one home LED from a status string. Any '1' anywhere in the string counts as set.
		/// For example, "0" lights the LED and "1" turns it off, because of the inversion in
		/// SetOnOff.
		/// </summary>
		public static void GetAxesStatus(string sStatus, string Axes)
		{
			bool bTemp = false;

			if (_formParent == null) return;
			// The test is on the presence of the character '1', not on the whole value, so "10"
			// and "01" both count as set.
			if (sStatus.IndexOf("1") > -1) bTemp = true;
			else bTemp = false;

			if (_ledXHome == null) GetLEDAndTextBoxControls();
			switch (Axes)
			{
				case ("X"):
					SetOnOff(bTemp, _ledXHome);
					break;
				case ("Y"):
					SetOnOff(bTemp, _ledYHome);
					break;
				case ("R"):
					SetOnOff(bTemp, _ledRHome);
					break;
			}
		}

		/// <summary>
		/// The flag is inverted: true writes Value = false (LED dark) and false writes Value = true
		/// (LED lit). Every LED update in this class goes through here via the UIThread helper.
		/// </summary>
		static void SetOnOff(bool bOff, Led ledControl)
		{
			if (bOff)
			{
                ledControl.UIThread(() => ledControl.Value = false);
			}
			else
			{
                ledControl.UIThread(() => ledControl.Value = true);
			}
		}

		/// <summary>
		/// I/O numbers 5, 6 and 8 select the start, stop and emergency-stop LEDs. Any other number
		/// is ignored. It uses the same '1' test and inversion as GetAxesStatus, so an input
		/// reading "1" shows as a dark LED.
		/// </summary>
		public static void ShowIOStatus(string sStatus, int iIONum)
		{
			bool bOff = false;

			if (_formParent == null) return;
			if (sStatus.IndexOf("1") > -1) bOff = true;
			else bOff = false;

			// This cache check uses _ledStartInput, while GetAxesStatus uses _ledXHome and
			// GetAnalogStatus uses _lblAnalog. Each caller refills the whole set from grpbIOTest
			// when its own marker is null.
			if (_ledStartInput == null) GetLEDAndTextBoxControls();
			switch (iIONum)
			{
				case 5:
					SetOnOff(bOff, _ledStartInput);
					break;
				case 6:
					SetOnOff(bOff, _ledStopInput);
					break;
				case 8:
					SetOnOff(bOff, _ledEStop);
					break;
			}
		}

		/// <summary>
		/// Fills the three coordinate-label fields from grpbJog. The X and Y labels are direct
		/// children of the group. The R label sits one level deeper, inside pnlTheta. A label that
		/// is not found leaves its field as it was.
		/// </summary>
		public static void GetLabelControls()
		{
			for (int iForm = 0; iForm < ((Form)_formParent).Controls.Count; iForm++)
			{
				if (((Form)_formParent).Controls[iForm].GetType().Name.Equals("GroupBox") &&
					((Form)_formParent).Controls[iForm].Name.Equals("grpbJog"))
				{
					//this control get the group first

					for (int iControl = 0; iControl < ((Form)_formParent).Controls[iForm].Controls.Count; iControl++)
					{
						// Only pnlTheta is opened. Labels inside any other panel in the group are
						// not reached.
						if (((Form)_formParent).Controls[iForm].Controls[iControl].GetType().Name.Equals("Panel") &&
							((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("pnlTheta"))
						{
							for (int iTheta = 0; iTheta < ((Form)_formParent).Controls[iForm].Controls[iControl].Controls.Count; iTheta++)
							{
								if (((Form)_formParent).Controls[iForm].Controls[iControl].Controls[iTheta].GetType().Name.Equals("Label"))
								{
									if (((Label)((Form)_formParent).Controls[iForm].Controls[iControl].Controls[iTheta]).Name.Equals("lblRCoordinate"))
									{
										_lblRPosition = ((Label)((Form)_formParent).Controls[iForm].Controls[iControl].Controls[iTheta]);
									}
								}
							}
						}
						else if (((Form)_formParent).Controls[iForm].Controls[iControl].GetType().Name.Equals("Label"))
						{
							if (((Label)((Form)_formParent).Controls[iForm].Controls[iControl]).Name.Equals("lblXCoordinate"))
							{
								_lblXPosition = ((Label)((Form)_formParent).Controls[iForm].Controls[iControl]);
							}
							else if (((Label)((Form)_formParent).Controls[iForm].Controls[iControl]).Name.Equals("lblYCoordinate"))
							{
								_lblYPosition = ((Label)((Form)_formParent).Controls[iForm].Controls[iControl]);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Scans the direct children of grpbIOTest. It matches the NationalInstruments Led type by
		/// its short type name and fills all six LED fields, plus the analog label, in one pass.
		/// </summary>
		public static void GetLEDAndTextBoxControls()
		{
			for (int iForm = 0; iForm < ((Form)_formParent).Controls.Count; iForm++)
			{
				if (((Form)_formParent).Controls[iForm].GetType().Name.Equals("GroupBox") &&
					((Form)_formParent).Controls[iForm].Name.Equals("grpbIOTest"))
				{
					//this control get the group first

					for (int iControl = 0; iControl < ((Form)_formParent).Controls[iForm].Controls.Count; iControl++)
					{
						if (((Form)_formParent).Controls[iForm].Controls[iControl].GetType().Name.Equals("Led"))
						{
							if (((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("ledStartInput"))
							{
								_ledStartInput = ((Led)((Form)_formParent).Controls[iForm].Controls[iControl]);
							}
							else if (((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("ledStopInput"))
							{
								_ledStopInput = ((Led)((Form)_formParent).Controls[iForm].Controls[iControl]);
							}
							else if (((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("ledEStop"))
							{
								_ledEStop = ((Led)((Form)_formParent).Controls[iForm].Controls[iControl]);
							}
							else if (((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("ledXHome"))
							{
								_ledXHome = ((Led)((Form)_formParent).Controls[iForm].Controls[iControl]);
							}
							else if (((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("ledYHome"))
							{
								_ledYHome = ((Led)((Form)_formParent).Controls[iForm].Controls[iControl]);
							}
							else if (((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("ledRHome"))
							{
								_ledRHome = ((Led)((Form)_formParent).Controls[iForm].Controls[iControl]);
							}
						}
						else if (((Form)_formParent).Controls[iForm].Controls[iControl].GetType().Name.Equals("Label"))
						{
							if (((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("lblAnalog"))
							{
								_lblAnalog = ((Label)((Form)_formParent).Controls[iForm].Controls[iControl]);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only raises a flag on the controller's capture-message object. Whatever stops recording
		/// reads that flag elsewhere.
		/// </summary>
		public void StopRecordForJogDialog(DALDATIX.DMC dmc)
		{
			dmc._CaptureMessage.StopRecordForJogDialog = true;
		}

        /// <summary>
        /// A false result from the controller is reported to the user; there is no retry here.
        /// </summary>
        public void SetPark(DALDATIX.DMC dmc)
        {
            if (!dmc.SetPark())
                MessageBox.Show("Couldn't set Park, please try again");
        }

        public void TableCenter(DALDATIX.DMC dmc)
        {
            dmc.TableCenter();
        }

        /// <summary>
        /// The speed is an index from 0 to 2 and is sent to the controller first. The database is
        /// updated only if the controller accepts it. A negative index returns without any call and
        /// without a message.
        /// </summary>
        public void SetTruckSpeed(DALDATIX.DMC dmc, int iSpeed, DatabaseCentre db)
        {
            if (iSpeed < 0) return;
            if (!dmc.SetTruckSpeed(iSpeed))
                MessageBox.Show("Cannot set Truck Speed, please try again");
            else
            {
                // Maps each index to the profile value stored in AXES_PROFILE: 0 becomes "100000",
                // 1 becomes "1000000" and 2 becomes "2000000". An accepted index above 2 reaches
                // the controller, but nothing is written to the database.
                switch (iSpeed)
                {
                    case 0:
                        {
                            if (db.UpdateTruckSpeedInAXES_PROFILETable("100000").Equals(false))
                                MessageBox.Show("Cannot update truck speed", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }
                    case 1:
                        {
                            if (db.UpdateTruckSpeedInAXES_PROFILETable("1000000").Equals(false))
                                MessageBox.Show("Cannot update truck speed", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }
                    case 2:
                        {
                            if (db.UpdateTruckSpeedInAXES_PROFILETable("2000000").Equals(false))
                                MessageBox.Show("Cannot update truck speed", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The reverse of SetTruckSpeed: it reads the stored profile value and selects the matching
        /// combo box entry. It acts only on a ComboBox named cbTruckSpeed and only when a database
        /// object is given.
        /// </summary>
        public void RetrieveTruckSpeed(Object sender, DatabaseCentre db)
        {
            if (sender.GetType().Name.Equals("ComboBox"))
            {
                if (((ComboBox)sender).Name.Equals("cbTruckSpeed"))
                {
                    if (null != db)
                    {
                        // A stored value that is none of the three strings leaves the current
                        // selection unchanged.
                        switch (db.RetrieveTruckSpeedFromAXES_PROFILETables())
                        {
                            case ("100000"):
                                {
                                    ((ComboBox)sender).SelectedIndex = 0;
                                    break;
                                }
                            case ("1000000"):
                                {
                                    ((ComboBox)sender).SelectedIndex = 1;
                                    break;
                                }
                            case ("2000000"):
                                {
                                    ((ComboBox)sender).SelectedIndex = 2;
                                    break;
                                }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Forwards a bit check box's new checked state to the matching controller output. The text
        /// returned through sTemp is not used. A sender that is not a CheckBox is ignored silently,
        /// while a check box with an unknown name raises a message.
        /// </summary>
        public void SetBits(Object sender, DALDATIX.DMC dmc)
        {
			string sTemp = string.Empty;
			
			if (sender.GetType().Name.Equals("CheckBox"))
			{
				switch(GetBits(sender))
				{
					case (1):
						dmc.SetBitOne(((CheckBox)sender).Checked, out sTemp); break;
					case (2):
						dmc.SetBitTwo(((CheckBox)sender).Checked, out sTemp); break;
					case (3):
						dmc.SetBitThree(((CheckBox)sender).Checked, out sTemp); break;
					default:
						MessageBox.Show("Invalid Value from Invalid Control"); break;
				}
			}
        }

		/// <summary>
		/// Maps the three bit check box names to 1, 2 and 3. Every other sender gives -1, which
		/// SetBits treats as invalid.
		/// </summary>
		private int GetBits(Object sender)
		{
			if(sender.GetType().Name.Equals("CheckBox"))
			{
				switch(((CheckBox)sender).Name)
				{
					case "ckbBitOne":
						return 1;
					case "ckbBitTwo":
						return 2;
					case "ckbBitThree":
						return 3;
					default :
						return -1;
				}
			}

			return -1;
		}

		/// <summary>
		/// Shows an analog reading in lblAnalog after dropping its last three characters.
		/// </summary>
		public static void GetAnalogStatus(string sStatus)
		{
			string sTemp = string.Empty;

			if (_formParent == null) return;
			if (_lblAnalog == null) GetLEDAndTextBoxControls();

			sTemp = sStatus;
			// The string must have at least three characters; otherwise Remove throws
			// ArgumentOutOfRangeException. For example, "2.50xyz" would display as "2.50x".
			sTemp = sTemp.Remove(sTemp.Length - 3, 3);
			
			_lblAnalog.UIThread(() => _lblAnalog.Text = sTemp);
		}

        /// <summary>
        /// Trims the last three characters exactly as GetAnalogStatus does, but before the label
        /// lookup. The time label is looked up lazily through GetForceCalibrateDisplayControls,
        /// using _lblTime as the marker.
        /// </summary>
        public static void GetCalibrateInfoStatus(string sStatus)
        {
			string sTemp;
			
			if (_formParent == null) return;
			sTemp = sStatus;
			sTemp = sTemp.Remove(sTemp.Length - 3, 3);

            if (_lblTime == null) GetForceCalibrateDisplayControls();

            _lblTime.UIThread(() => _lblTime.Text = sTemp);
        }

        /// <summary>
        /// One pass over the form fills the time label from grpbArmDown, the force combo box from
        /// grpbForceTest, and the three alignment NumericUpDowns from grpbAlignment. Callers use
        /// different fields (_lblTime, _nudLeft, _nud1Inch) to decide whether this pass is needed.
        /// </summary>
        private static void GetForceCalibrateDisplayControls()
        {
            for (int iForm = 0; iForm < ((Form)_formParent).Controls.Count; iForm++)
            {
                if (((Form)_formParent).Controls[iForm].GetType().Name.Equals("GroupBox") &&
                    ((Form)_formParent).Controls[iForm].Name.Equals("grpbArmDown"))
                {
                    //this control get the group first

                    for (int iControl = 0; iControl < ((Form)_formParent).Controls[iForm].Controls.Count; iControl++)
                    {
                        if (((Form)_formParent).Controls[iForm].Controls[iControl].GetType().Name.Equals("Label") &&
                            ((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("lblTime"))
                        {
                            _lblTime = ((Label)((Form)_formParent).Controls[iForm].Controls[iControl]);
                        }
                    }
                }
                else if (((Form)_formParent).Controls[iForm].GetType().Name.Equals("GroupBox") &&
                    ((Form)_formParent).Controls[iForm].Name.Equals("grpbForceTest"))
                {
                    //this control get the group first

                    for (int iControl = 0; iControl < ((Form)_formParent).Controls[iForm].Controls.Count; iControl++)
                    {
                        // Any ComboBox in grpbForceTest matches, whatever its name, so with
                        // several of them the last one in the collection is kept.
                        if (((Form)_formParent).Controls[iForm].Controls[iControl].GetType().Name.Equals("ComboBox"))
                        {
                            _cbForce = ((ComboBox)((Form)_formParent).Controls[iForm].Controls[iControl]);
                        }
                    }
                }
                else if (((Form)_formParent).Controls[iForm].GetType().Name.Equals("GroupBox") &&
                    ((Form)_formParent).Controls[iForm].Name.Equals("grpbAlignment"))
                {
                    for (int iControl = 0; iControl < ((Form)_formParent).Controls[iForm].Controls.Count; iControl++)
                    {
                        if (((Form)_formParent).Controls[iForm].Controls[iControl].GetType().Name.Equals("NumericUpDown") &&
                            ((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("nud1Inch"))
                        {
                            _nud1Inch = ((NumericUpDown)((Form)_formParent).Controls[iForm].Controls[iControl]);
                        }
                        else if (((Form)_formParent).Controls[iForm].Controls[iControl].GetType().Name.Equals("NumericUpDown") &&
                                ((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("nudLeft"))
                        {
                            _nudLeft = ((NumericUpDown)((Form)_formParent).Controls[iForm].Controls[iControl]);
                        }
                        else if (((Form)_formParent).Controls[iForm].Controls[iControl].GetType().Name.Equals("NumericUpDown") &&
                                ((Form)_formParent).Controls[iForm].Controls[iControl].Name.Equals("nudRight"))
                        {
                            _nudRight = ((NumericUpDown)((Form)_formParent).Controls[iForm].Controls[iControl]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First sends the arm distance as "XDIS=&lt;text&gt;", then starts the force measurement.
        /// </summary>
        public void StartMeasureForce(string sDistance, string sForce, double dForceFactor, DALDATIX.DMC dmc)
        {
			string sTemp = string.Empty;
			
			if (sDistance.Length <= 0)
			{
				// An empty distance asks whether to use the default. Yes sends "XDIS=0"; No
				// returns before anything is sent.
				if (MessageBox.Show("Would you like to use the default arm distance?" + "\n"
                                    + "Otherwise please enter the arm distance.",
					"CALIBRATION ERROR", MessageBoxButtons.YesNo, MessageBoxIcon.Information).Equals(DialogResult.Yes))
				{
					//do nothing, let it auto force measure
					sTemp = string.Format("XDIS={0}", "0");
					dmc.SetForceCalibrationDistance(sTemp);
				}
				else
					return;
			}
			else
			{
				sTemp = string.Format("XDIS={0}", sDistance);
				dmc.SetForceCalibrationDistance(sTemp);
			}

			// A missing force range stops before the measurement, but the distance has already
			// been sent. Otherwise the value passed is dForceFactor * 1.4432 + 0.0004 * force. For
			// example, a factor of 1 and force "500" give 1.4432 + 0.2 = 1.6432. Force text that
			// is not a whole number makes Convert.ToInt32 throw FormatException.
			if(sForce.Length<=0)
			{
				MessageBox.Show("Please select the force range.",
						"FORCE ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            else if (!dmc.StartMeasureForce(dForceFactor * 1.4432 + 0.0004 * Convert.ToInt32(sForce)))
                MessageBox.Show("Cannot start measure force, please try again.",
					"ERROR MEASURE FORCE", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Moves only when both nudLeft and nudRight lie in the range 0.1 to 4. Otherwise it clamps
        /// the first offending value and shows a message without moving, so the user must trigger
        /// it again. The values reach the controller as culture-formatted decimal strings.
        /// </summary>
        public void MoveToZeroDegree(DALDATIX.DMC dmc) 
        {
            if (_nudLeft == null) GetForceCalibrateDisplayControls();

            // The checks are an else-if chain, so each call reports and clamps one value. For
            // example, left 5 and right 0 first set left to 4; only a second call sets right to
            // 0.1.
            if (_nudLeft.Value > 4)
            {
                MessageBox.Show("Value cannot be greater than 4");
                _nudLeft.Value = 4;
            }
            else if (_nudLeft.Value < 0.1M)
            {
                MessageBox.Show("Value cannot be smaller than 0.1");
                _nudLeft.Value = 0.1M;
            }
            else if (_nudRight.Value > 4)
            {
                MessageBox.Show("Value cannot be greater than 4");
                _nudRight.Value = 4;
            }
            else if (_nudRight.Value < 0.1M)
            {
                MessageBox.Show("Value cannot be smaller than 0.1");
                _nudRight.Value = 0.1M;
            }
            else
                dmc.MoveToZeroDegree(Convert.ToString(_nudLeft.Value), Convert.ToString(_nudRight.Value)); 
        }

        /// <summary>
        /// Same clamp-then-retry scheme as MoveToZeroDegree, with a single value allowed from 0.1
        /// to 8.
        /// </summary>
        public void MoveToOneInch(DALDATIX.DMC dmc)
        {
            if (_nud1Inch == null) GetForceCalibrateDisplayControls();

            if (_nud1Inch.Value > 8)
            {
                MessageBox.Show("Value cannot be greater than 8");
                _nud1Inch.Value = 8;
            }
            else if (_nud1Inch.Value < 0.1M)
            {
                MessageBox.Show("Value cannot be smaller than 0.1");
                _nud1Inch.Value = 0.1M;
            }
            else
                dmc.MoveToOneInch(Convert.ToString(_nud1Inch.Value));
        }

        /// <summary>
        /// Shared by every instance and by the static methods. A null value makes the static status
        /// methods return early, and it is set only by the constructor.
        /// </summary>
        static private Object _formParent;
        /// <summary>
        /// The cached control references below start null and are filled lazily by the three
        /// Get...Controls scans. They stay valid only for the form stored above.
        /// </summary>
        static private Label _lblXPosition;
        static private Label _lblYPosition;
        static private Label _lblRPosition;
        static private Led _ledStartInput;
        static private Led _ledStopInput;
        static private Led _ledEStop;
        static private Led _ledXHome;
        static private Led _ledYHome;
        static private Led _ledRHome;
        static private Label _lblAnalog;
        static private Label _lblTime;
        static private NumericUpDown _nud1Inch;
        static private NumericUpDown _nudLeft;
        static private NumericUpDown _nudRight;
        static private ComboBox _cbForce;
        static private DALDATIX.DMC _dmc = null;
	}
}
