/*
 * Keeps the main form of a motion-controlled station in step with the current user, schedule and
 * device choices, and turns clicks on its buttons, switch, check boxes and radio buttons into
 * controller commands and dialogs. UpdateTackAndWeldOptionOnMainForm sets labels, tab pages and
 * button visibility from the current schedule. SetControlImage is the shared click handler: it
 * filters clicks by busy, power and homing state, then hands buttons to SwitchButtonImage.
 * SwitchButtonImage maps a control name to an action key that SetControlBehaviorBaseOnSender
 * carries out, or runs the start sequence. The methods share state through fields: the busy flags,
 * PwrOn, bNeedToHome, the WeldDevOn/PPDevOn/VisDevOn flags with their Manual counterparts, and
 * button Tag values 0 and 1 as toggle state. OpenXMLFile extracts or rewrites a configuration file
 * and can open it for editing, and InitializeMotionControlSystem powers up and checks
 * communication.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NationalInstruments.UI;
using GarsaRix;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Reflection;

namespace SelreFen
{
    #region --Utility Form Buttons function
    public partial class WindowUtility
    {
        /// <summary>
        /// Refreshes the main form from CurrentUserInfo and CurrentSchedule, re-posting itself to
        /// the form's thread when called from another thread. When there is no usable schedule it
        /// resets the start switch and returns early, so button visibility, schedule download and
        /// the device flags keep their previous values.
        /// </summary>
        public void UpdateTackAndWeldOptionOnMainForm()
        {
            if (_FormObject.InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once, so a worker-thread caller does
                // not wait for the refresh; the queued call sees InvokeRequired false and takes
                // the else branch.
                _FormObject.BeginInvoke(new MethodInvoker(() => UpdateTackAndWeldOptionOnMainForm()));
            }
            else
            {
                string sIndex = string.Empty;
                string sAxis = string.Empty;
                string sPos = string.Empty;
                string sSpeed = string.Empty;

                #region --Assign Name for Benchmark

                // A user whose access level is NONE is renamed "Benchmark" and promoted to ADMIN
                // on the shared CurrentUserInfo object. The change persists for later calls, and
                // it means the operator check below shows the Check and Jog buttons.
                if (((AccessPrivilege)IWinutil.CurrentUserInfo).AccessLevel.Equals(FormAccessLevel.NONE))
                {
                    IWinutil.CurrentUserInfo.UserName = "Benchmark";
                    ((AccessPrivilege)IWinutil.CurrentUserInfo).AccessLevel = FormAccessLevel.ADMIN;
                }
                IWinutil.LabelUserName.Text = IWinutil.CurrentUserInfo.UserName;
                #endregion

		#region ---Label Schedule Name
                // A schedule counts as present only when it is non-null and has a non-empty name.
                if (IWinutil.CurrentSchedule != null && IWinutil.CurrentSchedule.ScheduleName.Length > 0)
                {
                    // Only a change of schedule name sets _fNeedToCreatePlaceArrayControl; an
                    // unchanged name clears it. While the flag is set, the start path in
                    // SwitchButtonImage refuses to run and asks the user to select a part.
                    if (IWinutil.LabelScheduleName.Text != IWinutil.CurrentSchedule.ScheduleName)
                    {
                        IWinutil.LabelScheduleName.UIThread(delegate
                        {
                            IWinutil.LabelScheduleName.ForeColor = System.Drawing.Color.MidnightBlue;
                        });
                        IWinutil.LabelScheduleName.UIThread(delegate
                        {
                            IWinutil.LabelScheduleName.Text = IWinutil.CurrentSchedule.ScheduleName;
                        });
                        _fNeedToCreatePlaceArrayControl = true;
                        IWinutil.TabcontrolMain.SelectedIndex = 0;
                    }
                    else
                    {
                        _fNeedToCreatePlaceArrayControl = false;
                    }
                    
                    

                }
                else
                {
                    // With no schedule, the start switch is forced off, with Tag 0 and Value
                    // false, and the first tab is selected. The tracks label becomes "0.000"
                    // because format "{0:0.000}" applied to 0 gives three decimals.
                    IWinutil.LabelScheduleName.UIThread(delegate
                    {
                        IWinutil.LabelScheduleName.ForeColor = System.Drawing.Color.DarkRed;
                    });
                    IWinutil.LabelScheduleName.UIThread(delegate
                    {
                        IWinutil.LabelScheduleName.Text = "No Schedule associated for this user";
                    });
                    IWinutil.StartButton.Tag = 0;
                    IWinutil.StartButton.Value = false;
                    IWinutil.TabcontrolMain.SelectedIndex = 0;
                    IWinutil.LabelTracks.Text = string.Format("{0:0.000}", 0);

                    return;
                }

                #endregion
		
                #region --Access and Visible ON/OFF
                // Operators lose the Check and Jog buttons. Other users get both reset to their up
                // or off image with Tag 0, and the CHECK toggle in SetControlBehaviorBaseOnSender
                // reads Tag 0 as "currently off".
                if (((AccessPrivilege)IWinutil.CurrentUserInfo).AccessLevel.Equals(FormAccessLevel.OPERATOR))
                {
                    IWinutil.BtnCheck.Visible = false;
                    IWinutil.BtnJog.Visible = false;
                }
                else
                {
                    IWinutil.BtnCheck.Image = new Bitmap(this.GetType(), "Resource.NoCheck.jpg");
                    IWinutil.BtnCheck.Tag = 0;
                    IWinutil.BtnCheck.Visible = true;
                    IWinutil.BtnJog.Image = new Bitmap(this.GetType(), "Resource.JogUp.jpg");
                    IWinutil.BtnJog.Tag = 0;
                    IWinutil.BtnJog.Visible = true;
                }
                #endregion

                #region --Update Weld Schedule
                // The schedule is downloaded to the power supply only while bUpdateWeldSchedule is
                // set. The flag is cleared only after a download attempt with an initialized port
                // and a non-null _rs232Comm, so a call made before the port is ready leaves the
                // flag set and a later call tries again.
                if (bUpdateWeldSchedule && IWinutil.CurrentSchedule != null)
                {
                    if (_commportWasInitialized.Equals(true) && _rs232Comm != null)
                    {
                        DownloadScheduleToHFPowerSupply(IWinutil.CurrentSchedule);
                        bUpdateWeldSchedule = false;
                    }
                }
                #endregion
                
                #region --Apply Options
                // Application.DoEvents pumps pending window messages here, so queued clicks or
                // paints can run before the options are applied.
                Application.DoEvents();
                if (IWinutil.CurrentSchedule != null)
                {
                    // The weld cycle selected by WldCycPtr decides the buttons. When its
                    // WeldOptions equals TACKONLYTACKELECT, the weld, pick-and-place and vision
                    // buttons are all hidden even if the schedule allows those devices.
                    if (IWinutil.CurrentSchedule.NOWeld.Equals(true))
                        IWinutil.BtnWeld.Visible = false;
                    else
                    {
                        if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions != TACKONLYTACKELECT)
                            IWinutil.BtnWeld.Visible = true;
                        else
                        {
                            // Hiding the weld button for that option also clears ManualWeldDevOn,
                            // so the user's weld choice is lost and the recompute below keeps
                            // WeldDevOn false.
                            IWinutil.BtnWeld.Visible = false;
                            WeldDevOn = ManualWeldDevOn = false;
                        }
                    }

                    // _fBtnPAndP and _fBtnVision record whether those buttons are shown; the panel
                    // check at the end of the method reads them.
                    if (IWinutil.CurrentSchedule.NOPickAndPlace.Equals(true))
                    {
                        IWinutil.BtnPickAndPlace.Visible = false;
                        _fBtnPAndP = false;
                    }
                    else
                    {
                        if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions != TACKONLYTACKELECT)
                        {
                            IWinutil.BtnPickAndPlace.Visible = true;
                            _fBtnPAndP = true;
                        }
                        else
                        {
                            IWinutil.BtnPickAndPlace.Visible = false;
                            _fBtnPAndP = false;
                        }
                    }
                    if (IWinutil.CurrentSchedule.NOVision.Equals(true))
                    {
                        VisDevOn = false;
                        // The vision tab page is removed only when three pages exist and added
                        // only when two exist, so at most one copy is ever present. For example,
                        // with two pages and vision allowed, the first call adds it to make three,
                        // and a second call sees three and adds nothing.
                        if (IWinutil.TabcontrolMain.Controls.Count == 3)
                            IWinutil.TabcontrolMain.Controls.Remove(IWinutil.TabpageVision);
                        IWinutil.BtnVision.Visible = false;
                        _fBtnVision = false;
                    }
                    else
                    {
                        if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions != TACKONLYTACKELECT)
                        {
                            VisDevOn = true;
                            if (IWinutil.TabcontrolMain.Controls.Count == 2)
                                IWinutil.TabcontrolMain.Controls.Add(IWinutil.TabpageVision);
                            IWinutil.BtnVision.Visible = true;
                            _fBtnVision = true;
                        }
                        else
                        {
                            VisDevOn = false;
                            if (IWinutil.TabcontrolMain.Controls.Count == 3)
                                IWinutil.TabcontrolMain.Controls.Remove(IWinutil.TabpageVision);
                            IWinutil.BtnVision.Visible = false;
                            _fBtnVision = false;
                        }
                    }

                    // Each device flag ends up on only when the schedule allows the device and the
                    // matching Manual flag is set. This replaces the VisDevOn values assigned
                    // above: with NOVision false and ManualVisDevOn false, VisDevOn is first set
                    // true and then false here.
                    if (IWinutil.CurrentSchedule.NOWeld.Equals(true) || !ManualWeldDevOn)
                        WeldDevOn = false;
                    else
                        WeldDevOn = true;
                    if (IWinutil.CurrentSchedule.NOPickAndPlace.Equals(true) || !ManualPPDevOn)
                        PPDevOn = false;
                    else
                        PPDevOn = true;
                    if (IWinutil.CurrentSchedule.NOVision.Equals(true) || !ManualVisDevOn)
                        VisDevOn = false;
                    else
                        VisDevOn = true;

                }
                #endregion
                // The shared pick-and-place/vision panel is hidden only when both of its buttons
                // are hidden.
                if (!_fBtnVision && !_fBtnPAndP)
                    IWinutil.PanelPickPlaceAndVision.Visible = false;
                else
                    IWinutil.PanelPickPlaceAndVision.Visible = true;
            }
        }
        /// <summary>
        /// Shared handler for the form's controls, with the action chosen by the sender's runtime
        /// type name and control name. ControlRelated is an optional label, and formObject must be
        /// a Form because it is cast directly. Buttons are checked against power and homing state
        /// before their action runs. Non-button senders update options or the run mode directly.
        /// </summary>
        public void SetControlImage(object sender, EventArgs e, object ControlRelated,object formObject)
        {
            Label LabelControlRelated = null;
            Button btnControlRelated = null;
            Form frmUtility = (Form)formObject;
            bool bFlag = false;

            #region --Validate Region of Validation
            // While all controls are disabled, only btnClose and btnPower pass. The sender must be
            // a Control, because its name is read through a cast.
            if (_fDisableAllControls.Equals(true) && (!((Control)sender).Name.Equals("btnClose") && !((Control)sender).Name.Equals("btnPower"))) return;
            // While a weld, home or park is in process, every button except btnStop is ignored;
            // switches, check boxes and radio buttons still pass. The single | evaluates all three
            // flags but gives the same result as ||.
            if (_fWeldInProcess | _fHomeInProcess | _fParkInProcess)
            {
                if (sender.GetType().Name.Equals("Button"))
                {
                    if (!((Button)sender).Name.Equals("btnStop")) return;
                }
            }

            #endregion

            #region --Declaration

            // The exact runtime type name is compared, so a class derived from Button has a
            // different name and does not match this branch.
            if (sender.GetType().Name.Equals("Button"))
            {
                if (((Button)sender).Name.Equals("btnClose"))
                {
                    // btnClose closes _FormObject, not the frmUtility passed in, and stops
                    // handling the click.
                    _FormObject.Close();
                    return;
                }
                else
                {
                    btnControlRelated = (Button)sender;
                    // Without power, only the power, schedule, check, weld, pick-and-place, vision
                    // and vision-schedule buttons proceed. Any other button, such as btnHome,
                    // btnStop or btnJog, shows the power message and returns.
                    if (PwrOn.Equals(false) && !btnControlRelated.Name.Equals("btnPower") && !btnControlRelated.Name.Equals("btnSchedule")
                         && !btnControlRelated.Name.Equals("btnCheck") && !btnControlRelated.Name.Equals("btnWeld")
			 && !btnControlRelated.Name.Equals("btnPickAndPlace") && !btnControlRelated.Name.Equals("btnVision")
			 && !btnControlRelated.Name.Equals("btnVisionSchedule")
                        )
                    {
                        ErrorMessage = "Please Turn Power On!!!";
                        SetCustomControlBehavior(ErrorMessage, System.Drawing.Color.Yellow, System.Drawing.Color.Red);
                        return;
                    }

                    // After power-on but before homing, weld, park and jog are blocked; btnHome
                    // itself passes, so the system can still be homed.
                    if (PwrOn.Equals(true) && bNeedToHome.Equals(true))
                    {
                        if (btnControlRelated.Name.Equals("btnWeld") || btnControlRelated.Name.Equals("btnPark")
                             || btnControlRelated.Name.Equals("btnJog")
                            )
                        {
                            sMessage = "Please Home the System!!!";
                            SetCustomControlBehavior(sMessage, System.Drawing.Color.Yellow, System.Drawing.Color.Red);
                            return;
                        }
                    }

                    // The previous bitmap is disposed to release its GDI handle. Any replacement
                    // image is assigned later by the case that handles this button.
                    if (btnControlRelated.Image != null)
                    {
                        btnControlRelated.Image.Dispose();
                        btnControlRelated.Image = null;
                    }

                    bFlag = true;
                }

            }
            else
                bFlag = false;

            // bLabelType is a field, so when ControlRelated is null it keeps its value from an
            // earlier call. A label argument is also stored in the lblPower field.
            if (ControlRelated != null)
            {
                if (ControlRelated.GetType().Name.Equals("Label"))
                {
                    LabelControlRelated = lblPower = (Label)ControlRelated;
                    bLabelType = true;
                }
                else
                    bLabelType = false;

            }
            #endregion

            if (bFlag)
            {//Execute all from buttons that has image inside
                SwitchButtonImage(btnControlRelated.Name, bLabelType, btnControlRelated, LabelControlRelated, frmUtility);
            }
            else
            {

                // An empty name selects the default case of SwitchButtonImage, which is the
                // run-start sequence. btnControlRelated is null on this path, and that case does
                // not use it.
                if (sender.GetType().Name.Equals("Switch"))
                    SwitchButtonImage("", bLabelType, btnControlRelated, LabelControlRelated, frmUtility);

                if (sender.GetType().Name.Equals("CheckBox"))
                {
                    // The halt-on-error and save-images choices are only held in memory. The
                    // stop-on-vision-error choice is also written through _initfile.WriteIni with
                    // the names "StopOnVisionError" and "Options", and its out message is not
                    // checked.
                    if (((CheckBox)sender).Name.Equals("ckbHaltOnError"))
                    {//HaltOnError
                        if (IWinutil.CkbHaltOnError.Checked.Equals(true))
                            ErrHaltImmediate = true;
                        else
                            ErrHaltImmediate = false;
                    }

                    if (((CheckBox)sender).Name.Equals("chkStopOnVisionError"))
                    {//Assign Stop On Vision Error
                        string sMessage = string.Empty;
                        if (IWinutil.ChkStopOnVisionError.Checked.Equals(true))
                            StopOnVisionError = true;
                        else
                            StopOnVisionError = false;
                        _initfile.WriteIni(StopOnVisionError.ToString(), "StopOnVisionError", "Options", out sMessage);
                    }
                    if (((CheckBox)sender).Name.Equals("chkSaveImages"))
                    {  //Save Image

                        if (IWinutil.ChkSaveImages.Checked.Equals(true))
                        {
                            SaveImages = true;
                        }
                        else
                        {
                            SaveImages = false;
                        }
                    }
                }
                
                if (sender.GetType().Name.Equals("RadioButton"))
                {
                   
                    // Any radio button other than the two named ones selects AUTO. Manual and step
                    // modes enable the get and remove boat buttons and uncheck AutoLoad; AUTO does
                    // the reverse. SendDmcStatus runs right after each mode change.
                    switch (((RadioButton)sender).Name)
                    {
                        case "ckbManualMode":
                            {
                                RunModed = RunMode.MANUAL;
                                SendDmcStatus();
                                IWinutil.ButtonGetBoat.Enabled = true;
                                IWinutil.ButtonRemoveBoat.Enabled = true;
                                IWinutil.AutoLoad.Checked = false;
                                break;
                            }
                        case "ckbStepMode":
                            {
                                RunModed = RunMode.STEP;
                                SendDmcStatus();
                                IWinutil.ButtonGetBoat.Enabled = true;
                                IWinutil.ButtonRemoveBoat.Enabled = true;
                                IWinutil.AutoLoad.Checked = false;
                                break;
                            }
                        default:
                            {
                                RunModed = RunMode.AUTO;
                                SendDmcStatus();
                                IWinutil.ButtonGetBoat.Enabled = false;
                                IWinutil.ButtonRemoveBoat.Enabled = false;
                                IWinutil.AutoLoad.Checked = true;
                                break;
                            }
                    }
                   
                }
            }

        }

        #region-Local Function In Procedure
        /// <summary>
        /// Maps a button name to its action. An empty or unlisted name falls to the default case,
        /// which validates preconditions and starts a run. Cases that open a dialog or move the
        /// machine delegate to SetControlBehaviorBaseOnSender with an upper-case action key.
        /// </summary>
        private void SwitchButtonImage(string sName, bool bLabelType, Button btnActive, Label labelTemp, object frmObject)
        {
            string sOut = string.Empty;
            switch (sName)
            {
                case "btnPower":
                    {
                        //Reset when restart the system or survived from EMERG
                        _fStop = true;

                        SetControlBehaviorBaseOnSender(btnActive, frmObject, "POWER", bFailCommunication);

                        break;
                    }
                case "btnSchedule":
                    {
                        // The pressed image is shown while the schedule dialog is open; the
                        // SCHEDULE action puts back the up image after the dialog call returns.
                        btnActive.Image = new Bitmap(this.GetType(), "Resource.ScheduleDown.jpg");
                        SetControlBehaviorBaseOnSender(btnActive, frmObject, "SCHEDULE", false);

                        break;
                    }
                case "btnCheck":
                    {
                        // While _fLoopForBoat is set, the check action is refused and the method
                        // returns without running it.
                        if (_fLoopForBoat)
                        {
                            MessageBox.Show("Please stop the system required to open Jog screen interface.");
                            return;
                        }

                        SetControlBehaviorBaseOnSender(btnActive, frmObject, "CHECK", false);
                        break;
                    }
                case "btnJog":
                    {
                        if (_fLoopForBoat)
                        {
                            MessageBox.Show("Please stop the system required to open Jog screen interface.");
                            return;
                        }

                        SetControlBehaviorBaseOnSender(btnActive, frmObject, "JOG", false);
                        break;
                    }
                case "btnStop":
                    {
                        // _fWeldInProcess is cleared before stopping, so the busy guard in
                        // SetControlImage stops filtering out other buttons.
                        _fWeldInProcess = false;
                        btnActive.Image = new Bitmap(this.GetType(), "Resource.StopDown.jpg");
                        SetControlBehaviorBaseOnSender(btnActive, frmObject, "STOP", false);
                        break;
                    }
                case "btnWeld":
                    {
                        SetControlBehaviorBaseOnSender(btnActive, frmObject, "WELD", false);
                        break;
                    }

                case "btnPark":
                    {
                        // _fParkOnly is set before the park command is sent.
                        _fParkOnly = true;
                        btnActive.Image = new Bitmap(this.GetType(), "Resource.ParkDown.jpg");
                        SetControlBehaviorBaseOnSender(btnActive, frmObject, "PARK", false);


                        break;
                    }
                case "btnHome":
                    {
                        // Jog and Start are disabled before the home command is sent, so neither
                        // can be pressed while homing begins.
                        IWinutil.BtnJog.Enabled = false;
                        IWinutil.StartButton.Enabled = false;
                        btnActive.Image = new Bitmap(this.GetType(), "Resource.HomeDown.jpg");
                        SetControlBehaviorBaseOnSender(btnActive, frmObject, "HOME", false);
                        break;
                    }
                case "btnPickAndPlace":
                    {
                        SetControlBehaviorBaseOnSender(btnActive, frmObject, "PICKANDPLACE", false);
                        break;
                    }
                case "btnVision":
                    {
                        SetControlBehaviorBaseOnSender(btnActive, frmObject, "VISION", false);
                        break;
                    }
		case "btnVisionSchedule":
                    {
                        SetControlBehaviorBaseOnSender(btnActive, frmObject, "VISIONSCHEDULE", false);
                        break;
                    }
                case "btnFindBase":
                    {
                        // Find base and find lid are refused during the boat loop. Otherwise they
                        // send a stop, disable both find buttons through the __DisabledButton
                        // delegate, set FindLidBaseCommand, and then search.
                        if (_fLoopForBoat)
                        {
                            MessageBox.Show("Please Stop the system required to find base.");
                            return;
                        }

                        SendStopCommand(false);
                        WindowUtility.__DisabledButton ControlDisabledFindBase = new WindowUtility.__DisabledButton(IWinutil.DisabledFindLidFindBaseButton);

                        ControlDisabledFindBase();
                        FindLidBaseCommand = true;
                        FindBase();

                        break;
                    }
                case "btnFindLid":
                    {
                        if (_fLoopForBoat)
                        {
                            MessageBox.Show("Please Stop the system required to find lid.");
                            return;
                        }

                        SendStopCommand(false);
                        WindowUtility.__DisabledButton ControlDisabledFindLid = new WindowUtility.__DisabledButton(IWinutil.DisabledFindLidFindBaseButton);

                        ControlDisabledFindLid();
                        FindLidBaseCommand = true;
                        FindLid();

                        break;
                    }
                case "btnResetPickArray":
                    {
                        ResetPickArrays();
                        break;
                    }
                case "btnRemoveBoat":
                    {
                        // AuerBoatLdr chooses the loader path: RemoveBoat or GetBoat when set, and
                        // otherwise the modal LidAdjustment dialog or LoadLidMagazine.
                        if (AuerBoatLdr)
                        {
                            RemoveBoat();
                        }
                        else
                        {
                            LidAdjustment lidAdJ = new LidAdjustment(this);

                            lidAdJ.ShowDialog();
                        }
                        break;
                    }
                case "btnGetBoat":
                    {
                        if (AuerBoatLdr)
                        {
                            GetBoat();
                        }
                        else
                        {
                            LoadLidMagazine();
                        }
                        break;
                    }
                default:
                    {
                        // Start sequence. It first clears ErrFlag and both vision errors and shows
                        // the lid and base indicators in their error state. Then it sends WACHK=0
                        // and reads inputs before checking preconditions.
                        ErrFlag = false;



                        VisionMgr.LidPos.VisErr = false;
                        IWinutil.LidFound.Text = "Lid Error";
                        IWinutil.LidFound.Image = new Bitmap(this.GetType(), "Resource.LidBaseError.jpg");
                        VisionMgr.BasePos.VisErr = false;
                        IWinutil.BaseFound.Text = "Base Error";
                        IWinutil.BaseFound.Image = new Bitmap(this.GetType(), "Resource.LidBaseError.jpg");

                        // The controller's reply in sOut is not examined.
                        SendDMCCommand("WACHK=0", out sOut);

                        GetInputStatus();
                        // Preconditions are checked in order: a weld schedule, a place-array
                        // schedule, a selected part, and a stopped boat loop. The first one that
                        // fails blocks the start, and the earlier ones also force the start switch
                        // off.
                        if (_fNeedScheduleToRun)
                        {
			    MessageBox.Show("No Weld Schedule associated with this schedule.\r\nPlease select a difference schedule", "Schedule Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            IWinutil.StartButton.Tag = 0;
                            IWinutil.StartButton.Value = false;
                        }
                        else if (_fNeedPlaceArraySchedule)
                        {
                            MessageBox.Show("No PlaceArray associated with this schedule.\r\nPlease create placeArray schedule.", "Schedule Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            IWinutil.StartButton.Tag = 0;
                            IWinutil.StartButton.Value = false;
                        }
                        else if (_fNeedToCreatePlaceArrayControl)
                        {
                            SetCustomControlBehavior("Please Select Part!", System.Drawing.Color.Yellow, System.Drawing.Color.Red);
                            IWinutil.StartButton.Tag = 0;
                            IWinutil.StartButton.Value = false;
                            SendStopCommand(false);
                        }
                        else if (_fLoopForBoat)
                        {
                            MessageBox.Show("Please stop the system, then start again.");
                        }
                        else
                        {
                            // When the previous weld sequence is not done and the system is
                            // running, the click is ignored silently. ChkDmcRun is queried only
                            // when RunFlag is false, because || short-circuits.
                            if (!WSeqDone && (RunFlag || ChkDmcRun())) return;

			    // Unless the cycle is tack-only, each device flag is recomputed as the manual
			    // choice AND the schedule allowing it. For example, ManualPPDevOn true with
			    // NOPickAndPlace true gives PPDevOn false. For a tack-only cycle the flags keep
			    // their last values.
			    if (IWinutil.CurrentSchedule.WeldCyc[WldCycPtr].WeldOptions != TACKONLYTACKELECT)
			    {
			    	PPDevOn = ManualPPDevOn && IWinutil.CurrentSchedule.NOPickAndPlace.Equals(false);
			    	WeldDevOn = ManualWeldDevOn && IWinutil.CurrentSchedule.NOWeld.Equals(false);
			    	VisDevOn = ManualVisDevOn && IWinutil.CurrentSchedule.NOVision.Equals(false);
			    }


                            // With no device active, the start switch is reset and a message asks
                            // the user to select one.
                            if (!PPDevOn && !WeldDevOn && !VisDevOn)
                            {
                                string sMess = "No Active devices!!!!\r\n" + " Please select Weld\r\n PickPlace or\r\n Vision";
                                IWinutil.StartButton.Tag = 0;
                                IWinutil.StartButton.Value = false;
                                SetCustomControlBehavior(sMess,
                                    System.Drawing.Color.Navy, System.Drawing.Color.Red);
                            }
                            else
                            {
                                // SendDmcStatus is sent here only when vision is the sole active
                                // device. A false result from DoStartSw sets RunFlag. A true
                                // result clears RunFlag, processes ErrStack through DoSysErr when
                                // it is non-empty, and sends a stop.
                                if (PPDevOn == false && WeldDevOn == false) SendDmcStatus();
                                if (!DoStartSw()) { RunFlag = true; }
                                else { RunFlag = false; if (ErrStack.Count != 0) DoSysErr(); SendStopCommand(false); }
                            }
                        }
                        break;
                    }

            }

        }

        
        /// <summary>
        /// Toggles btnEmergency's visibility every 250 ms, so it blinks with a 500 ms period. The
        /// loop never returns, so a caller that needs to keep working must run it on a separate
        /// thread.
        /// </summary>
        private void StartAnimation()
        {
            while (true)
            {
                Thread.Sleep(250);
                if (btnEmergency.Visible.Equals(false))
                    btnEmergency.Visible = true;
                else
                    btnEmergency.Visible = false;
             

            }

        }
        /// <summary>
        /// Builds a Jog2 window for the current schedule. It is shown modally only when showDiag is
        /// true; otherwise it is constructed but not displayed.
        /// </summary>
        public void StartJog2(bool showDiag = true)
        {
            Jog2 jog = new Jog2(this, _dmc, _database, IWinutil.CurrentSchedule);
            if(showDiag)
            {
                jog.ShowDialog();
            }
            
        }




        #region-Even Sub function
        /// <summary>
        /// Performs the action for an upper-case key. Toggle actions use the button's Tag as state:
        /// Tag 0 means off, so a click turns the device on and sets Tag 1, and the next click
        /// reverses it. Tag.Equals(0) matches only a boxed int 0; a null Tag throws, and a Tag of
        /// another type, such as the string "0", takes the off branch.
        /// </summary>
        private void SetControlBehaviorBaseOnSender(Object btnActive, object frmObject, string sControlName, bool bfailComm)
        {
            string strOut = string.Empty;
            string sOut = string.Empty;

            switch (sControlName)
            {

                case "POWER":
                    {
                            SendPowerCommand();
                        break;
                    }
                case "SCHEDULE":
                    {
                        // The dialog receives the current access level, and the up image replaces
                        // the pressed one once the dialog call returns.
                        OpenScheduleOptionDialog(frmObject, ((GarsaRix.AccessPrivilege)IWinutil.CurrentUserInfo).AccessLevel);
                        ((Button)btnActive).Image.Dispose();
                        ((Button)btnActive).Image = null;
                        ((Button)btnActive).Image = new Bitmap(this.GetType(), "Resource.ScheduleUp.jpg");
                        break;
                    }
                case "CHECK":
                    {

                        if (((Button)btnActive).Tag.Equals(0))
                        {
                            ((Button)btnActive).Image = new Bitmap(this.GetType(), "Resource.Check.jpg");
                            ((Button)btnActive).Tag = 1;
                            // Check mode also sends NOWPWR=1 to the controller, ticks the
                            // no-weld-power box and unchecks AutoLoad; leaving check mode sends
                            // NOWPWR=0 and reverses both boxes.
                            ChkMode = true;
                            dmcObject.GetDMCApiObject.apiCommand("NOWPWR=1", ref sOut);
                            IWinutil.CkbNoWeldPower.Checked = true;
                            IWinutil.AutoLoad.Checked = false;
                        }
                        else
                        {
                            ((Button)btnActive).Image = new Bitmap(this.GetType(), "Resource.NoCheck.jpg");
                            ((Button)btnActive).Tag = 0;
                            ChkMode = false;
                            dmcObject.GetDMCApiObject.apiCommand("NOWPWR=0", ref sOut);
                            IWinutil.CkbNoWeldPower.Checked = false;
                            IWinutil.AutoLoad.Checked = true;
                        }

                        
                        break;
                    }

                case "WELD":/*welding mode*/
                    {
                        if (((Button)btnActive).Tag.Equals(0))
                        {
                            ((Button)btnActive).Image = new Bitmap(this.GetType(), "Resource.Weld.jpg");
                            ((Button)btnActive).Tag = 1;
                            // Both WeldDevOn and ManualWeldDevOn are set, so the choice survives
                            // the recompute in UpdateTackAndWeldOptionOnMainForm.
                            WeldDevOn = ManualWeldDevOn = true;
                        }
                        else
                        {
                            ((Button)btnActive).Image = new Bitmap(this.GetType(), "Resource.NoWeld.jpg");
                            ((Button)btnActive).Tag = 0;
                            WeldDevOn = ManualWeldDevOn = false;
                            
                        }
                        break;
                    }
                case "PICKANDPLACE":
                    {
                        if (((Button)btnActive).Tag.Equals(0))
                        {
                            ((Button)btnActive).Image = new Bitmap(this.GetType(), "Resource.PickAndPlace.jpg");
                            ((Button)btnActive).Tag = 1;
                            PPDevOn = ManualPPDevOn = true;
                            // sOut is reused here as the command text: PPOFF=0 when pick-and-place
                            // turns on and PPOFF=1 when it turns off. WeldCycle is cleared only
                            // when turning on, and the controller reply in strOut is not checked.
                            sOut = "PPOFF=0";
                            WeldCycle = false;
                        }
                        else
                        {
                            ((Button)btnActive).Image = new Bitmap(this.GetType(), "Resource.NoPickAndPlace.jpg");
                            ((Button)btnActive).Tag = 0;
                            PPDevOn = ManualPPDevOn = false;
                            sOut = "PPOFF=1";

                        }
                        dmcObject.GetDMCApiObject.apiCommand(sOut, ref strOut);
                        break;
                    }
                case "VISION":
                    {
                        if (((Button)btnActive).Tag.Equals(0))
                        {
                            ((Button)btnActive).Image = new Bitmap(this.GetType(), "Resource.Vision.jpg");
                            ((Button)btnActive).Tag = 1;
                            VisDevOn = ManualVisDevOn = true;
                            // Vision follows the same pattern with NV=0 for on and NV=1 for off.
                            sOut = "NV=0";

                        }
                        else
                        {
                            ((Button)btnActive).Image = new Bitmap(this.GetType(), "Resource.NoVision.jpg");
                            ((Button)btnActive).Tag = 0;
                            VisDevOn = ManualVisDevOn = false;
                            sOut = "NV=1";

                        }
                        dmcObject.GetDMCApiObject.apiCommand(sOut, ref strOut);
                        break;
                    }


                case "JOG":
                    {


                        ((Button)btnActive).Image = new Bitmap(this.GetType(), "Resource.JogDown.jpg");
                        // Only non-operators get the Jog form. It receives the schedules to copy
                        // and the tack, tack-and-weld and weld options, and a stop is sent after
                        // the modal form closes. For every user the button then returns to the up
                        // image with Tag 0.
                        if (((AccessPrivilege)IWinutil.CurrentUserInfo).AccessLevel != FormAccessLevel.OPERATOR)
                        {
                            Jog frm = new Jog(this, _dmc, _database, IWinutil.CurrentSchedule);
                            frm.AddScheduleToCopy(IWinutil.IScheduleToCopy);
                            frm.Tack = bTackOption;
                            frm.TackAndWeld = bTackAndWeldOption;
                            frm.Weld = bWeldOption;
                            frm.ShowDialog((Form)frmObject);
                            SendStopCommand(false);
                        }
                        else
                            System.Windows.Forms.MessageBox.Show("You cannot access this feature with this access privilege.", "ERROR", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);


                        ((Button)btnActive).Image.Dispose();
                        ((Button)btnActive).Image = null;
                        ((Button)btnActive).Image = new Bitmap(this.GetType(), "Resource.JogUp.jpg");
                        ((Button)btnActive).Tag = 0;
                        break;
                    }
                case "CLOSE":
                    {
                        ((Form)frmObject).Close();
                        ((Form)frmObject).Dispose();
                        break;
                    }
                case "HOME":
                    {
                        // SetCustomControlBehavior shows the waiting message before
                        // SendHomeCommand is called.
                        SetCustomControlBehavior("HOMING THE SYSTEM, PLEASE WAIT...",
                            System.Drawing.Color.LightGray, System.Drawing.Color.Yellow);
                        SendHomeCommand();

                        break;
                    }

                case "PARK":
                    {
                        SetCustomControlBehavior("PARK THE SYSTEM, PLEASE WAIT...",
                            System.Drawing.Color.LightGray, System.Drawing.Color.Yellow);
                       SendParkCommand();
                        break;
                    }

                case "STOP":
                    {

                        SetCustomControlBehavior("STOP!!!",
                            System.Drawing.Color.LightGray, System.Drawing.Color.Yellow);
                        // The stop button passes true to SendStopCommand, while the start, find
                        // and jog paths pass false.
                        SendStopCommand(true);
                        break;
                    }
		case "VISIONSCHEDULE":
		    {
			// The vision schedule dialog opens only for non-operators; operators get an error box.
			if (((AccessPrivilege)IWinutil.CurrentUserInfo).AccessLevel != FormAccessLevel.OPERATOR)
			{
			    OpenVisionOptionDialog(frmObject);
			}
			else
			    System.Windows.Forms.MessageBox.Show("You cannot access this feature with this access privilege.", "ERROR", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

		       break;
		    }
            }
        }
        /// <summary>
        /// Shows a status message on the custom control with the given colours, moving to the
        /// control's thread when needed. On that thread it also logs the text through
        /// LogProcessParam, pumps messages and sleeps 100 ms, so every message blocks the UI thread
        /// for at least that long.
        /// </summary>
        private void SetCustomControlBehavior(string sText, System.Drawing.Color BackgroundColor, System.Drawing.Color TextColor)
        {
            if (IWinutil.AF1250CustomControl.InvokeRequired)
            {
                // From another thread the call is queued with BeginInvoke and returns immediately.
                // The queued call re-enters this method on the control's thread, so the text is
                // logged once.
                IWinutil.AF1250CustomControl.BeginInvoke(new __delSetupControlBehavior(SetCustomControlBehavior), new object[] { sText, BackgroundColor, TextColor });
            }
            else
            {//Execute from thread
                IWinutil.AF1250CustomControl.Color = BackgroundColor;
                IWinutil.AF1250CustomControl.FontColor = TextColor;
                IWinutil.AF1250CustomControl.Text = sText;
                LogProcessParam(sText);
                Application.DoEvents();
                Thread.Sleep(100);
            }

        }
        #endregion
        #endregion





        #region -Open Document

        /// <summary>
        /// Reads configuration text and writes it to a file on disk. With an empty sFilename, the
        /// embedded Configuration.xml or HF25.xml (chosen by bHF25) is read and written to the
        /// application's base directory; otherwise the named file is read and rewritten in place.
        /// Returns the written path, or the exception message if anything fails.
        /// </summary>
        public string OpenXMLFile(string sFilename, bool bHF25, bool bOpenToVieew)
        {
            string sFileName = string.Empty;
            string sLine = string.Empty;
            Stream s = null;
            StreamReader stream = null;

            Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            string[] resources = a.GetManifestResourceNames();

            try
            {
                if (sFilename.Length.Equals(0))
                {
                    //from Resource
                    if (bHF25.Equals(false))
                    {
                        sFileName = AppDomain.CurrentDomain.BaseDirectory + "Configuration.xml";
                        // GetManifestResourceStream gives null for an unknown resource name;
                        // StreamReader then throws ArgumentNullException, which the catch below
                        // reports.
                        s = a.GetManifestResourceStream("MELDERIX_SM8000_Utility.Configuration.xml");
                    }
                    else
                    {
                        sFileName = AppDomain.CurrentDomain.BaseDirectory + "HF25.xml";
                        s = a.GetManifestResourceStream("MELDERIX_SM8000_Utility.HF25.xml");
                    }
                    stream = new StreamReader(s);
                    sLine = stream.ReadToEnd();
                    stream.Close();
                }
                else
                {
                    sFileName = sFilename;
                    stream = new StreamReader(sFilename);
                    sLine = stream.ReadToEnd();
                    stream.Close();
                }

                if (stream == null) return "";
                //Assignt the readtoend file the edited line seleected
                StreamWriter tw = new StreamWriter(sFileName);
                tw.Write(sLine);
                tw.Close();

                if (bOpenToVieew)
                {
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo("Notepad.exe", sFileName);
                    // UseShellExecute must be false when standard output is redirected.
                    startInfo.UseShellExecute = false;
                    startInfo.RedirectStandardOutput = true;
                    process.StartInfo = startInfo;
                    process.Start();
                    // WaitForExit blocks the calling thread until Notepad closes, so the database
                    // update that follows reads the user's saved edits. For HF25 the communication
                    // is also reinitialized from the edited file.
                    process.WaitForExit();
                    process.Close();
                    if (bHF25)
                    {
                        _database.UpdateHF25DataToDataBase(sFileName);
                        ReInitializeComm(sFileName);
                    }
                    else
                        _database.UpdateConfigDataToDataBase(sFileName);

                    //remove tempfile;
                    FileInfo oFileInfo = new FileInfo(sFileName);
                    // The file is deleted only on the view path; otherwise it stays on disk and
                    // its path is returned.
                    oFileInfo.Delete();
                }

                return sFileName;
            }
            catch (Exception ex)
            {
                // On failure the return value is ex.Message instead of a path, so the returned
                // string is either a file path or error text.
                MessageBox.Show(ex.Message + " at Utility::OpenXMLFile Subroutine");
                return ex.Message;
            }


        }


        #endregion

        #region -Fire Up Stepper Motor

        /// <summary>
        /// Returns false at once, without powering up, when NoMotionCotroller is set. Otherwise it
        /// runs the POWER action twice, one second apart, with _fInitializePower first true and
        /// then false. It then re-reads NoMotionCotroller, updates the labels, and returns true
        /// only when a schedule exists and CommunicationWithHF succeeds.
        /// </summary>
        public bool InitializeMotionControlSystem()
        {
            bool bGetStatus = false;
            try
            {
		if (_dmc.NoMotionCotroller)
		{
		    fOpenMotionController = false;
		    return false;
		}
		else
		    fOpenMotionController = true;

                PwrOn = true;
                _fInitializePower = true;
                SetControlBehaviorBaseOnSender(btnPower, _FormObject, "POWER", false);
                // Thread.Sleep blocks the calling thread for one second between the two power
                // actions.
                Thread.Sleep(1000);
                _fInitializePower = false;
                SetControlBehaviorBaseOnSender(btnPower, _FormObject, "POWER", false);
                if (_dmc.NoMotionCotroller)
                {
                    SetCustomControlBehavior("FAILED TO COMMUNICATE\r\nMOTION CONTROLLER!!!",System.Drawing.Color.Yellow,System.Drawing.Color.Red);
                    return false;
                }


                if (IWinutil.CurrentSchedule != null && IWinutil.CurrentSchedule.ScheduleName.Length > 0)
                {
                    IWinutil.LabelUserName.UIThread(delegate { IWinutil.LabelUserName.Text = IWinutil.CurrentUserInfo.UserName; });
                    IWinutil.LabelScheduleName.UIThread(delegate { IWinutil.LabelScheduleName.Text = IWinutil.CurrentSchedule.ScheduleName; });
               
                }

                if (IWinutil.CurrentSchedule != null && IWinutil.CurrentSchedule.ScheduleName.Length > 0)
                {
                    if (CommunicationWithHF(""))
                        bGetStatus = true;
                    else
                    {
                        SetCustomControlBehavior("FAILED TO COMMUNICATE\r\nWITH HF25!!!", System.Drawing.Color.Yellow, System.Drawing.Color.Red);
                        bGetStatus = false;
                    }
                }
                else
                {
                    // Without a schedule the user may open the schedule editor, but the method
                    // still returns false.
                    if (MessageBox.Show("No Schedule was associated with this user\nDo you want to download a schedule?", "NO SCHEDULE", MessageBoxButtons.YesNo, MessageBoxIcon.Information).Equals(DialogResult.Yes))
                    {
                        OpenScheduleEditor();
                    }
                }

                return bGetStatus;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " at Utility::InitializeMotionControlSystem Subroutine");
                return false;
            }
        }
        #endregion
    }
    #endregion
}
