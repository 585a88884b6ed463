/*
 * Handles the start request for a weld cell and the schedule and weld commands around it, as part
 * of WindowUtility. DoStartSw resets the main display, checks electrode usage, prepares or swaps
 * the boat when the boat loader is in use, and checks part selection and the error stack. It then
 * sends setup commands to the motion controller and starts a weld or pick-and-place cycle. The
 * schedule methods load a schedule from the database, download it to the power supply over the
 * serial port and reset vision and track state. Motion-controller replies are split into lines for
 * DispatchCommand, and offset and park values are written through a new DatabaseCentre.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using GarsaRix;

namespace SelreFen
{
	public partial class WindowUtility
	{
		public System.Windows.Forms.Form FormObject
		{
			get
			{
				return this._FormObject;
			}
		}

		public DatabaseCentre Database
		{
			get
			{
				return this._database;
			}
			set
			{
				this._database = value;
			}
		}

		/// <summary>
		/// Write-only. bWeldOption only counts when bTackOption is false, because DoWeld and
		/// StartWeldManuallyByPressStartButtonOnSM8500 check tack first, then weld, then
		/// tack-and-weld.
		/// </summary>
		public bool Weld
		{
			set
			{
				this.bWeldOption = value;
			}
		}

		public string ErrorMessage
		{
			get
			{
				return this._sErrorMessage;
			}
			set
			{
				this._sErrorMessage = value;
			}
		}

		public bool InitializeMotionController
		{
			get
			{
				return this._fInitializeMotionController;
			}
			set
			{
				this._fInitializeMotionController = value;
			}
		}

		/// <summary>
		/// UpdateRespondedMessageFromMotionController still logs each reply, but stops parsing and
		/// dispatching once this count is above 3.
		/// </summary>
		public int ErrorCount
		{
			get
			{
				return this._iCount;
			}
			set
			{
				this._iCount = value;
			}
		}

		public WindowUtility.RunMode RunModed
		{
			get
			{
				return this._runMode;
			}
			set
			{
				this._runMode = value;
			}
		}

		public int Timeout
		{
			get
			{
				return this._timeout;
			}
			set
			{
				this._timeout = value;
			}
		}

		public bool FindLidBaseCommand
		{
			get
			{
				return this.fFindLidBaseCommand;
			}
			set
			{
				this.fFindLidBaseCommand = value;
			}
		}

		public bool FindLidCommand
		{
			get
			{
				return this.fFindLidCommand;
			}
			set
			{
				this.fFindLidCommand = value;
			}
		}

		public bool FindBaseCommand
		{
			get
			{
				return this.fFindBaseCommand;
			}
			set
			{
				this.fFindBaseCommand = value;
			}
		}

		public bool FindBaseVisionDev
		{
			get
			{
				return this.fFindBaseVision;
			}
			set
			{
				this.fFindBaseVision = value;
			}
		}

		public bool ExitVision
		{
			get
			{
				return this.fExitVision;
			}
			set
			{
				this.fExitVision = value;
			}
		}

		public bool WaitMoveVision
		{
			get
			{
				return this.fWaitMove;
			}
			set
			{
				this.fWaitMove = value;
			}
		}

		public LogData Log
		{
			get
			{
				return this._log;
			}
			set
			{
				this._log = value;
			}
		}

		/// <summary>
		/// Returns true when it stops early: after an error, a message, a boat wait, or a reset of
		/// the start button. Returns false when it reaches the end and clears WSeqDone, or when it
		/// only resets the pick arrays. A true result from SendDmcStatus, InitiatePickPlace,
		/// InitiatePlaceTack, the SetupWeldCycle pair, BeginPPSeq, BeginWeldSeq, InitiateWeldCycle
		/// or WaitDmcDone ends the start. A false result from SendDMCCommand or LoadBoat does the
		/// same.
		/// </summary>
		public bool DoStartSw()
		{
			string text = string.Empty;
			string str = string.Empty;
			bool flag = true;
			bool flag1 = false;
			bool flag2 = false;
			string str1 = string.Empty;
			// Clears the row and column labels. Both LED colours are set to black, so the LED
			// shows black whether it is on or off.
			this.IWinutil.LabelColumnMain.UIThread(() => this.IWinutil.LabelColumnMain.Text = string.Empty);
			this.IWinutil.LabelRowMain.UIThread(() => this.IWinutil.LabelRowMain.Text = string.Empty);
			this.IWinutil.LEDMain.UIThread(() => ((NationalInstruments.UI.WindowsForms.Boolean)this.IWinutil.LEDMain).OffColor = Color.Black);
			this.IWinutil.LEDMain.UIThread(() => ((NationalInstruments.UI.WindowsForms.Boolean)this.IWinutil.LEDMain).OnColor = Color.Black);
			// In STEP mode fFindBaseVisionErr keeps its value from the previous start. The other
			// find flags and the stop-click flag are cleared on every start.
			if (this.RunModed != SelreFen.WindowUtility.RunMode.STEP)
			{
				this.fFindBaseVisionErr = false;
			}
			this.fFindBase = false;
			this.fFindLid = false;
			this.fFoundBase = false;
			this._fStopCommandClick = false;
			// The electrode check runs only when the part array control has children.
			// SelectedPartCount is counted only if the first child is a Panel, and otherwise stays
			// 0.
			if (this.IWinutil.PACustomControl.Controls.Count > 0)
			{
				this.SelectedPartCount = 0;
				if (this.IWinutil.PACustomControl.Controls[0].GetType().Name.Equals("Panel"))
				{
					// GetUpperBound(0)+1 is the part count, so every part is visited. Only parts
					// whose Status is 1 are counted.
					for (int i = 0; i < checked(checked(this.IWinutil.CurrentSchedule.Parts.GetUpperBound(0)) + 1); i = checked(i + 1))
					{
						if (this.IWinutil.CurrentSchedule.Parts[i].Status == 1)
						{
							this.SelectedPartCount = checked(checked(this.SelectedPartCount) + 1);
						}
					}
				}
				// Example: 95 parts already welded, 10 selected, a maximum of 100 and the check
				// enabled gives 105 > 100. The message then reports an excess of 5 and asks for at
				// least 5 fewer parts. The job is stopped through SendStopCommand(true).
				if (checked(this.iTotalPartsCnt + this.SelectedPartCount) > this.iElectrodeUsageMax && this.bElectrodeCountEnable)
				{
					MessageBox.Show(string.Concat(new string[] { "This weld job will exceed the Maximum Electrode Usage by ", checked(checked(this.iTotalPartsCnt + this.SelectedPartCount) - this.iElectrodeUsageMax).ToString(), ".\r\nPlease reduce ", checked(checked(this.iTotalPartsCnt + this.SelectedPartCount) - this.iElectrodeUsageMax).ToString(), " part(s) or more." }), "Schedule Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					this.SendStopCommand(true);
					return true;
				}
			}
			// Both command strings go out only in AUTO mode. Their replies in str are not looked
			// at.
			if (this.RunModed == SelreFen.WindowUtility.RunMode.AUTO)
			{
				this.dmcObject.GetDMCApiObject.apiCommand("ST;OCY=0;WT10;XQ#STP", ref str);
				this.dmcObject.GetDMCApiObject.apiCommand("HX3;CB11", ref str);
			}
			// With the boat loader, input 17 is read twice: here and again below. If it reads 1
			// both times, the method returns after loading a boat and does not start a cycle.
			if (this.AuerBoatLdr)
			{
				if (this.GetInput(17).Equals(1))
				{
					this.ResetPickArrays();
					this.IWinutil.PACustomControl.UIThread(() => this.IWinutil.PACustomControl.SelectAllPart(null, null));
					this.CurPartPtr = 0;
					// XQ#ROTXPOS runs, and is waited for, only while input 5 reads 1.
					if (this.GetInput(5).Equals(1))
					{
						this.dmcObject.GetDMCApiObject.apiCommand("XQ#ROTXPOS", ref str);
						this.WaitDmcDone();
					}
					// fSystemJustStart is true only while SendParkCommand and LoadBoat run, so
					// those calls can see that this is the first boat.
					this.fSystemJustStart = true;
					this.SendParkCommand();
					this.fGetNewBoat = false;
					this.LoadBoat();
					this.fSystemJustStart = false;
				}
				else
				{
					// With fGetNewBoat set and AutoLoad checked, the boat is parked and unloaded.
					// The method then waits for UnloadDone, loads the next boat and restarts part
					// selection from the first part. Each failed step shows a message and returns
					// true.
					this.fSystemJustStart = false;
					if (this.fGetNewBoat)
					{
						if (this.IWinutil.AutoLoad.Checked)
						{
							if (this.GetInput(5).Equals(1))
							{
								this.dmcObject.GetDMCApiObject.apiCommand("XQ#ROTXPOS;", ref str);
								this.WaitDmcDone();
							}
							this.SendParkCommand();
							this.WaitDmcDone();
							if (this.UnLoadBoat())
							{
								this.SetCustomControlBehavior("Unload Done successfully", Color.Yellow, Color.Lime);
								if (!this.UnloadDone())
								{
									str1 = "Wait for Unload Done\r\nplease Unload Boat\r\nat transfer position";
									this.SetCustomControlBehavior(str1, Color.Yellow, Color.Lime);
									return true;
								}
								else if (!this.LoadBoat())
								{
									return true;
								}
								else
								{
									this.ResetPickArrays();
									this.IWinutil.PACustomControl.UIThread(() => this.IWinutil.PACustomControl.SelectAllPart(null, null));
									this.CurPartPtr = 0;
								}
							}
							else
							{
								str1 = "Unload Boat Fail\r\nplease check Boat\r\nat transfer position";
								this.SetCustomControlBehavior(str1, Color.Yellow, Color.Red);
								return true;
							}
						}
						else
						{
							// Without AutoLoad, the table is parked, fGetNewBoat is cleared and
							// the start button's Tag and Value are reset, so the operator has to
							// press start again.
							this.dmcObject.GetDMCApiObject.apiCommand("ST;XQ#PARK", ref str);
							this.WaitDmcDone();
							this.fGetNewBoat = false;
							this.IWinutil.StartButton.UIThread(() => ((Control)this.IWinutil.StartButton).Tag = 0);
							this.IWinutil.StartButton.UIThread(() => ((NationalInstruments.UI.WindowsForms.Boolean)this.IWinutil.StartButton).Value = false);
							return true;
						}
					}
				}
				if (this.GetInput(17).Equals(1))
				{
					return true;
				}
				else
				{
					this.fGetNewBoat = false;
				}
			}
			// When no tab page was clicked, the method shows a message and switches to the first
			// tab but does not return. It goes on to the error-stack check below.
			if (this.ChkMode && this.WSeqDone)
			{
				if (this.IsTabPageClick.Equals(false))
				{
					str1 = "NO parts was selected!!!\r\nPlease select parts.";
					this.SetCustomControlBehavior(str1, Color.Yellow, Color.Red);
					this.IWinutil.TabcontrolMain.UIThread(() => this.IWinutil.TabcontrolMain.SelectedIndex = 0);
				}
				else
				{
					this.IWinutil.PACustomControl.UIThread(() => this.IWinutil.PACustomControl.SelectAllPart(null, null));
				}
			}
			else if (this.CurPartPtr == -1)
			{
				// Finds the first Panel among the array control's children. If every child of that
				// Panel has Tag "0", flag stays true. It also stays true when there is no Panel or
				// the Panel is empty, and then all parts are selected again from the first part.
				int num = 0;
				while (num < this.IWinutil.PACustomControl.Controls.Count)
				{
					if (!this.IWinutil.PACustomControl.Controls[num].GetType().Name.Equals("Panel"))
					{
						num = checked(num + 1);
					}
					else
					{
						for (int j = 0; j < this.IWinutil.PACustomControl.Controls[num].Controls.Count; j = checked(j + 1))
						{
							if (this.IWinutil.PACustomControl.Controls[num].Controls[j].Tag.ToString() == "0")
							{
								continue;
							}
							flag = false;
							break;
						}
						break;
					}
				}
				if (flag)
				{
					this.CurPartPtr = 0;
					this.IWinutil.PACustomControl.UIThread(() => this.IWinutil.PACustomControl.SelectAllPart(null, null));
				}
			}
			// Pending errors win over everything below. DoSysErr handles them and no controller
			// command is sent.
			if (this.ErrStack.Count != 0)
			{
				this.DoSysErr();
				return true;
			}
			else
			{
				// SendDmcStatus returning true is treated as a communication failure, and the weld
				// cycle is cancelled.
				if (this.StatusChange)
				{
					if (this.SendDmcStatus())
					{
						this.SetAF1250CustomControlText("Communication error with Motor controller when start button press, DoStartSw");
						this.WeldCycle = false;
						return true;
					}
				}
				// One of two fixed command strings is sent depending on VacuumChuckEnable. Their
				// replies are ignored.
				if (this.VacuumChuckEnable.Equals(true))
				{
					this.SendDMCCommand("SB56", out text);
				}
				else
				{
					this.SendDMCCommand("CB56", out text);
				}
				// PPOFF is the inverse of PPDevOn: 0 when the device is on, 1 when it is off.
				if (this.PPDevOn)
				{
					this.SendDMCCommand("PPOFF=0", out text);
				}
				else
				{
					this.SendDMCCommand("PPOFF=1", out text);
				}
				// With the previous sequence done, CONT=1 is sent and the reply is stored in
				// sStatus. If the send fails, the method returns before WSeqDone is cleared.
				if (this.WSeqDone)
				{
					this.RunFlag = true;
					this.ErrFlag = false;
					this.DmcCmd = "CONT=1";
					if (!this.SendDMCCommand(this.DmcCmd, out this.sStatus))
					{
						return true;
					}
				}
				else if (!this.CycCompleted)
				{
					// Integer division leaves whole seconds. For example, a TickCount of
					// 12,345,678 ms stores 12345.
					this.TimeSt = (double)(Environment.TickCount / 1000);
					this.RunFlag = true;
					this.ErrFlag = false;
					if (this.PPCycle)
					{
						// When both PickArray and PickArrayReset are set, the arrays are reset and
						// the method returns false without starting anything and without clearing
						// WSeqDone.
						if (this.PickArray && this.PickArrayReset)
						{
							this.ResetPickArrays();
							return false;
						}
						else if (this.InitiatePickPlace())
						{
							this.SetAF1250CustomControlText("Couldn't start Pick & Place process!");
							this.WeldCycle = false;
							return true;
						}
					}
					// The weld cycle is set up first, and the process parameters are logged
					// whether setup succeeded or not. InitiateWeldCycle is called only after setup
					// succeeds.
					if (this.WeldDevOn && this.WeldCycle)
					{
						if (this.AuerBoatLdr)
						{
							flag1 = this.SetupWeldCycleAuerboat();
						}
						else
						{
							flag1 = this.SetupWeldCycle();
						}
						this.ReadAndLogProcessParam();
						if (flag1)
						{
							this.WeldCycle = false;
							return true;
						}
						else if (this.InitiateWeldCycle())
						{
							this.SetAF1250CustomControlText("Communication error with Motor controller when Initiated Weld Cycle process, DostartSw");
							this.WeldCycle = false;
							return true;
						}
					}
				}
				else
				{
					// ReqStart is cleared on every start with the boat loader, before the cycle is
					// chosen.
					if (this.AuerBoatLdr)
					{
						this.ReqStart = "";
					}
					// SelectAllPart is passed the control itself here, whereas the other call
					// sites pass null.
					if (this.CurPartPtr == 0 && this.IWinutil.RedrawControl)
					{
						this.IWinutil.PACustomControl.UIThread(() => this.IWinutil.PACustomControl.SelectAllPart(this.IWinutil.PACustomControl, null));
					}
					// Pick-and-place is chosen when a pick-and-place or vision device is on and
					// WeldCycle is false. The middle branch handles WeldCycle being true or the
					// weld device being off. The last branch runs only when the weld device is on,
					// WeldCycle is false and neither pick-and-place nor vision is on.
					if ((this.PPDevOn || this.VisDevOn) && !this.WeldCycle)
					{
						if (this.BeginPPSeq())
						{
							this.WeldCycle = false;
							return true;
						}
					}
					else if (!this.WeldDevOn || this.WeldCycle)
					{
						// When the weld device is off, this leads to the "No Active Devices"
						// reset. That happens when WeldCycle is true, or when no pick-and-place or
						// vision device is on.
						if (this.WeldDevOn && this.WeldCycle)
						{
							str1 = "Begin Weld process....";
							this.SetCustomControlBehavior(str1, Color.Yellow, Color.Lime);
							if (this.AuerBoatLdr)
							{
								flag1 = this.SetupWeldCycleAuerboat();
							}
							else
							{
								flag1 = this.SetupWeldCycle();
							}
							this.ReadAndLogProcessParam();
							if (flag1)
							{
								this.WeldCycle = false;
								return true;
							}
							else if (this.WaitDmcDone())
							{
								return true;
							}
						}
						else
						{
							this.SetAF1250CustomControlText("No Active Devices!!!!!!");
							this.WeldCycle = false;
							this.IWinutil.StartButton.UIThread(() => ((Control)this.IWinutil.StartButton).Tag = 0);
							this.IWinutil.StartButton.UIThread(() => ((NationalInstruments.UI.WindowsForms.Boolean)this.IWinutil.StartButton).Value = false);
							this.IWinutil.TabcontrolMain.UIThread(() => this.IWinutil.TabcontrolMain.SelectedIndex = 0);
							return true;
						}
					}
					else
					{
						// The weld-only path reloads the weld cycles from the database on every
						// start, so the swap below always acts on freshly loaded data and never
						// undoes an earlier swap.
						this.PPCycle = false;
						str1 = "Begin Weld process....";
						this.SetCustomControlBehavior(str1, Color.Yellow, Color.Lime);
						this.GetInputStatus();
						this.RestoreWeldCycle();
						// With WeldSequence 2 in the first cycle, entries 0 and 1 are exchanged
						// through a temporary that holds entry 0.
						if (this.IWinutil.CurrentSchedule.WeldCyc[0].WeldSequence == 2)
						{
							GarsaRix.ScheduleAF1250 weldCycle = new GarsaRix.ScheduleAF1250();
							weldCycle = this.IWinutil.CurrentSchedule.WeldCyc[0];
							this.IWinutil.CurrentSchedule.WeldCyc[0] = this.IWinutil.CurrentSchedule.WeldCyc[1];
							this.IWinutil.CurrentSchedule.WeldCyc[1] = weldCycle;
						}
						if (this.BeginWeldSeq())
						{
							this.WeldCycle = false;
							this.SetCustomControlBehavior("Please select parts\r\nto weld", Color.Yellow, Color.Red);
							return true;
						}
						// flag2 makes the weld branch below run the weld setup once, after the
						// part status is displayed.
						flag2 = true;
					}
					// The part status is shown with code 2 in a pick-and-place cycle, with code
					// 128 in a weld cycle, and not at all otherwise.
					if (this.PPCycle)
					{
						this.DisplayPartStatus(this.CurPart, 2);
					}
					else if (this.WeldCycle)
					{
						this.DisplayPartStatus(this.CurPart, 128);
					}
					this.RunFlag = true;
					if (this.PickArray && this.PickArrayReset)
					{
						this.ResetPickArrays();
						return false;
					}
					if ((this.PPDevOn || this.VisDevOn) && this.PPCycle)
					{
						GarsaRix.ScheduleAF1250 item1 = this.IWinutil.CurrentSchedule.WeldCyc[this.WldCycPtr];
						// The options of the current weld cycle (index WldCycPtr) decide the path.
						// TACKONLYTACKELECT leads to InitiatePlaceTack; any other option leads to
						// InitiatePickPlace.
						if (item1.WeldOptions != TACKONLYTACKELECT)
						{
							str1 = "Begin Pick and Place process....";
						}
						else
						{
							str1 = string.Concat("Begin Tack Only with tack Electrode on ", item1.WeldAxis);
						}
						this.SetCustomControlBehavior(str1, Color.Yellow, Color.Lime);
						if (item1.WeldOptions == TACKONLYTACKELECT)
						{
							if (this.InitiatePlaceTack())
							{
								str1 = "Communication error with \r\nMotor controller when initiated \r\nPlace sequences";
								this.SetCustomControlBehavior(str1, Color.Yellow, Color.Red);
								this.WeldCycle = false;
								return true;
							}
						}
						else if (this.InitiatePickPlace())
						{
							str1 = "Communication error with \r\nMotor controller when initiated \r\nPick and Place sequences";
							this.SetCustomControlBehavior(str1, Color.Yellow, Color.Red);
							this.WeldCycle = false;
							return true;
						}
					}
					else if (this.WeldDevOn && this.WeldCycle)
					{
						this.SetAF1250CustomControlText("Begin Weld process....");
						if (flag2)
						{
							flag2 = false;
							if (this.AuerBoatLdr)
							{
								flag1 = this.SetupWeldCycleAuerboat();
							}
							else
							{
								flag1 = this.SetupWeldCycle();
							}
							this.ReadAndLogProcessParam();
							if (flag1)
							{
								this.WeldCycle = false;
								return true;
							}
						}
						// In every path that reaches this line, flag1 is still false, because a
						// failed setup has already returned. So InitiateWeldCycle is called here.
						if (!flag1 && this.InitiateWeldCycle())
						{
							this.SetAF1250CustomControlText("Couldn't start Weld Cycle process");
							this.WeldCycle = false;
							return true;
						}
					}
					// The start time is taken again after the cycle is started, in whole seconds
					// as above.
					this.TimeSt = (double)(Environment.TickCount / 1000);
				}
				// WSeqDone is cleared only on this normal end. The earlier returns leave it as it
				// was.
				this.WSeqDone = false;
				return false;
			}
		}

		/// <summary>
		/// Replaces WeldCyc with the records stored for the current schedule name. If none are
		/// found, WeldCyc is left unchanged and _fNeedScheduleToRun is set.
		/// </summary>
		public void RestoreWeldCycle()
		{
			GarsaRix.ScheduleAF1250[] scheduleAF1250 = null;
			if (this._database.RetrieveWeldCycleRecord(this.IWinutil.CurrentSchedule.ScheduleName, ref scheduleAF1250))
			{
				this.IWinutil.CurrentSchedule.WeldCyc = null;
				this.IWinutil.CurrentSchedule.WeldCyc = scheduleAF1250;
				return;
			}
			MessageBox.Show("No Weld Schedule associated with this schedule.\r\nPlease select difference schedule", "Schedule Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			this._fNeedScheduleToRun = true;
		}

		/// <summary>
		/// Returns false only when the boat loader is in use, the command was sent, and afterwards
		/// a boat is loaded, the magazine is on the loader and no error was flagged. All other
		/// cases return true, including when there is no boat loader.
		/// </summary>
		public bool XchangeBoat()
		{
			string str = string.Empty;
			if (!this.AuerBoatLdr)
			{
				return true;
			}
			// Bits 2 and 4 of input word 1 choose between the two commands. For example, a value
			// of 4 sends XQ#XBOUT, and a value of 1 sends XQ#GETBOAT.
			if ((this._inp[1] & 6) != 0)
			{
				this.DmcCmd = "XQ#XBOUT";
				this.SetAF1250CustomControlText(" Unknown Boat Status Unloading Boat!");
			}
			else
			{
				this.DmcCmd = "XQ#GETBOAT";
				this.SetAF1250CustomControlText(" Loading Auer Boat on to table.");
			}
			if (!this.SendDMCCommand(this.DmcCmd, out str))
			{
				return true;
			}
			// ErrFlag is cleared before the wait, so only an error raised while the program runs
			// can end the polling loop before ChkDmcRun reports it has stopped.
			this.ErrFlag = false;
			while (this.ChkDmcRun())
			{
				if (this.ErrFlag)
				{
					break;
				}
			}
			this.GetInputStatus();
			if (this.BoatLoaded && this.MagOnLoader && !this.ErrFlag)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Runs on the thread started by StartWeldManuallyByPressStartButtonOnSM8500. It checks
		/// that a schedule exists and that the power supply link answers, then calls DoWeld.
		/// </summary>
		private void SendWeldCommand()
		{
			// The message is set before any check, so every failure path below shows the same
			// power-supply text.
			this.ErrorMessage = string.Empty;
			this.ErrorMessage = string.Format("FAILED TO COMMUNICATE{0}WITH POWER SUPPLY!!!", "\n");
			try
			{
				this.IWinutil.AF1250CustomControl.Rotate = MITATOR.Rotate.YES;
				if (this.IWinutil.CurrentSchedule == null || this.IWinutil.CurrentSchedule.ScheduleName.Length <= 0)
				{
					MessageBox.Show("No schedule to run, please select a schedule", "NO SCHEDULE ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					this._fWeldInProcess = false;
				}
				else if (!this._commportWasInitialized.Equals(true))
				{
					// On the first use the port is initialized. If that fails, the port object is
					// dropped so the next attempt initializes it again.
					if (!this.InitializeSerialPortCommunication())
					{
						this._commportWasInitialized = false;
						this._rs232Comm = null;
						this.ShowErrorMessage(this.ErrorMessage);
					}
					else
					{
						this.DoWeld();
					}
				}
				else if (this.SendCommandToHF25("SYNC").IndexOf("#1") <= -1)
				{
					// If the SYNC reply has no "#1", the existing port is reopened once. The weld
					// goes ahead only if that reopen succeeds.
					if (this._rs232Comm.Open().Equals(false))
					{
						this.ShowErrorMessage(this.ErrorMessage);
					}
					else
					{
						this.DoWeld();
					}
				}
				else
				{
					// After a reply containing "#1", the method waits 100 ms and needs the longer
					// "#1 SYNC" in a second reply. Otherwise it tries one reopen, and on failure
					// it disposes the port.
					System.Threading.Thread.Sleep(100);
					if (this.SendCommandToHF25("SYNC").IndexOf("#1 SYNC") <= -1)
					{
						if (this._rs232Comm.Open().Equals(false))
						{
							this._commportWasInitialized = false;
							this._rs232Comm.Dispose();
							this._rs232Comm = null;
							this.ShowErrorMessage(this.ErrorMessage);
							return;
						}
						else
						{
							this.DoWeld();
							return;
						}
					}
					else
					{
						this.DoWeld();
					}
				}
			}
			catch (Exception exception1)
			{
				Exception exception = exception1;
				// Any exception clears the weld-in-process flag and reports where it happened.
				this._fWeldInProcess = false;
				MessageBox.Show(string.Concat(exception.Message, " at Utility::SendWeldCommand Subroutine"));
			}
		}

		/// <summary>
		/// Locking on the type object lets only one DoWeld run at a time across all WindowUtility
		/// instances. _fWeldInProcess is set here and not cleared.
		/// </summary>
		private void DoWeld()
		{
			lock (typeof(WindowUtility))
			{
				this._fWeldInProcess = true;
				// Tack takes priority over weld, which takes priority over tack-and-weld. "Weld
				// failed" appears only when the send fails and bStartWeldManual is false.
				if (!this.bTackOption)
				{
					if (this.bWeldOption)
					{
						if (!this.SendDMCCommand("WELD", out this.sDMCStatus) && !this.bStartWeldManual)
						{
							MessageBox.Show("Weld failed");
						}
					}
					else if (this.bTackAndWeldOption && !this.SendDMCCommand("TACKANDWELD", out this.sDMCStatus) && !this.bStartWeldManual)
					{
						MessageBox.Show("Weld failed");
					}
				}
				else if (!this.SendDMCCommand("TACK", out this.sDMCStatus) && !this.bStartWeldManual)
				{
					MessageBox.Show("Weld failed");
				}
			}
		}

		/// <summary>
		/// Each selected option starts a new highest-priority thread running SendWeldCommand. When
		/// no option is set, nothing starts and no message is shown.
		/// </summary>
		private void StartWeldManuallyByPressStartButtonOnSM8500()
		{
			if (this.bTackOption)
			{
				this.SetCustomControlBehavior("TACKING BEGIN...", Color.Yellow, Color.Lime);
				this._WeldThread = new System.Threading.Thread(this.SendWeldCommand);
				this._WeldThread.Priority = System.Threading.ThreadPriority.Highest;
				this._WeldThread.Start();
			}
			else if (this.bWeldOption)
			{
				this.SetCustomControlBehavior("WELDING BEGIN...", Color.Yellow, Color.Lime);
				this._WeldThread = new System.Threading.Thread(this.SendWeldCommand);
				this._WeldThread.Priority = System.Threading.ThreadPriority.Highest;
				this._WeldThread.Start();
			}
			else if (this.bTackAndWeldOption)
			{
				this.SetCustomControlBehavior("TACKING AND WELD BEGIN...", Color.Yellow, Color.Lime);
				this._WeldThread = new System.Threading.Thread(this.SendWeldCommand);
				this._WeldThread.Priority = System.Threading.ThreadPriority.Highest;
				this._WeldThread.Start();
			}
		}

		/// <summary>
		/// A POWERON reply containing "0" anywhere is skipped entirely, even the log entry.
		/// </summary>
		public void UpdateRespondedMessageFromMotionController(string sResponded, string sOperation)
		{
			if (sOperation == "POWERON" && sResponded.Contains("0"))
			{
				return;
			}
			string str = string.Empty;
			this._logger.Log(string.Concat(new string[] { DateTime.Now.ToString(), " - ", sOperation, " - ", sResponded }));
			if (this.ErrorCount > 3)
			{
				return;
			}
			int num = 0;
			while (num < sResponded.Length)
			{
				if (sResponded[num].CompareTo('\u0001') != 0)
				{
					str = string.Concat(str, sResponded[num].ToString());
					num = checked(num + 1);
				}
				else
				{
					break;
				}
			}
			sResponded = string.Empty;
			for (int i = 0; i < str.Length; i = checked(i + 1))
			{
				if (str[i].CompareTo('\r') != 0 && str[i].CompareTo('\n') != 0)
				{
					sResponded = string.Concat(sResponded, str[i].ToString());
				}
				else if (sResponded.Length > 0)
				{
					this.DispatchCommand(sResponded);
					sResponded = string.Empty;
				}
			}
		}

		/// <summary>
		/// Cleans the reply and saves it as the X, Y or R offset according to sAxes. Any other axis
		/// name, or null, writes nothing.
		/// </summary>
		public void UpdateOffsetAxes(string sResponded, string sAxes)
		{
			string str = sResponded;
			// Removes spaces and each "\r\n:" sequence. For example, " 12.5\r\n:" becomes "12.5".
			str = str.Replace(" ", "");
			str = str.Replace("\r\n:", "");
			DatabaseCentre databaseCentre = new DatabaseCentre();
			try
			{
				string str1 = sAxes;
				string str2 = str1;
				if (str1 != null)
				{
					if (str2 == "X")
					{
						databaseCentre.UpdateXOffset(str);
						databaseCentre = null;
						return;
					}
					else if (str2 == "Y")
					{
						databaseCentre.UpdateYOffset(str);
						databaseCentre = null;
						return;
					}
					else if (str2 == "R")
					{
						databaseCentre.UpdateROffset(str);
						databaseCentre = null;
						return;
					}
				}
			}
			catch (Exception exception1)
			{
				Exception exception = exception1;
				MessageBox.Show(string.Concat(exception.Message, " at Utility::UpdateOffsetAxes Subroutine"));
				databaseCentre = null;
			}
		}

		/// <summary>
		/// Both coordinates get the same cleaning as the offsets before they are saved together
		/// through a new DatabaseCentre.
		/// </summary>
		public void UpdateParkPostion(string sPosX, string sPosY)
		{
			string str = sPosX;
			string str1 = sPosY;
			str = str.Replace(" ", "");
			str = str.Replace("\r\n:", "");
			str1 = str1.Replace(" ", "");
			str1 = str1.Replace("\r\n:", "");
			DatabaseCentre databaseCentre = new DatabaseCentre();
			try
			{
				databaseCentre.UpdateParkPosition(str, str1);
				databaseCentre = null;
			}
			catch (Exception exception1)
			{
				Exception exception = exception1;
				MessageBox.Show(string.Concat(exception.Message, " at Utility::UpdateParkPostion Subroutine"));
				databaseCentre = null;
			}
		}

		public void CloseLogger()
		{
			if (this._logger != null)
			{
				this._logger.Log("Exit Logger");
				this._logger.Close();
			}
			// _logger is set to null even when it was already null, so repeated calls are harmless
			// for this field.
			this._logger = null;
			// The process log is closed too, which writes its buffered lines.
			lock (this)
			{
				if (this._commLogger != null)
					this._commLogger.Close();
				this._commLogger = null;
			}
		}

		/// <summary>
		/// Does nothing while a weld or homing is in progress. After the dialog closes, CHANGE
		/// loads the named schedule, any other result except CANCEL opens the schedule editor, and
		/// lid options are read again in both cases.
		/// </summary>
		private void OpenScheduleOptionDialog(object frmObject, int iAccessLevel)
		{
			ArrayList arrayLists = null;
			if (this._fWeldInProcess || this._fHomeInProcess)
			{
				return;
			}
			else
			{
				this._database.RetrieveTreeSchedule(out arrayLists);
				// An empty tree only shows a message. The dialog still opens with an empty list.
				if (arrayLists.Count <= 0)
				{
					MessageBox.Show("No schedule record exist in tree structure yet, please edit schedule instead");
				}
				ScheduleOption scheduleOption = new ScheduleOption(arrayLists, this.IWinutil.CurrentSchedule.ScheduleName);
				// Places the dialog so its right edge is 5 pixels right of the schedule button's
				// left edge. For example, panel 400, button 50, form X 100 and width 300 give 255.
				// Checked arithmetic throws on overflow.
				scheduleOption.Left = checked(checked(checked(this.IWinutil.PanelSchedule.Left + this.IWinutil.BtnSchedule.Left) + ((Form)frmObject).DesktopLocation.X) - scheduleOption.Width + 5);
				// For example, form Y 50, panel top 100, button top 20 and button height 30 give
				// 50+100+20+10+15 = 195. The height division is integer division.
				scheduleOption.Top = checked(checked(checked(checked(((Form)frmObject).DesktopLocation.Y + this.IWinutil.PanelSchedule.Top) + this.IWinutil.BtnSchedule.Top) + this.IWinutil.BtnSchedule.Height / 3) + 15);
				scheduleOption.AccessLevel = iAccessLevel;
				scheduleOption.ShowDialog();
				if (!scheduleOption.SelectedOption.Equals("CANCEL"))
				{
					this.sScheduleSelection = scheduleOption.SelectedOption;
					if (scheduleOption.SelectedOption.Equals("CHANGE"))
					{
						this.UpdateSchedule(scheduleOption.ScheduleName);
					}
					else
					{
						this.OpenScheduleEditor();
					}
					this.GetLidOptions();
				}
				return;
			}
		}

		/// <summary>
		/// The main form is hidden while the modal editor is open. The schedule is loaded only when
		/// the editor returns Yes with a non-empty name.
		/// </summary>
		private void OpenScheduleEditor()
		{
			this._FormObject.Visible = false;
			ScheduleDialog scheduleDialog = new ScheduleDialog(this.IWinutil.CurrentUserInfo.UserName)
			{
				ScheduleName = this.IWinutil.CurrentSchedule.ScheduleName
			};
			scheduleDialog.ShowDialog();
			this._FormObject.Visible = true;
			if (scheduleDialog.DialogResult == DialogResult.Yes)
			{
				Cursor.Current = Cursors.WaitCursor;
				if (scheduleDialog.ScheduleName.Length > 0)
				{
					if (this.IWinutil.CurrentSchedule == null)
					{
						this.IWinutil.CurrentSchedule = new GarsaRix.Schedule();
					}
					this._fStartChainSchedule = false;
					this.GetSchedule(scheduleDialog.ScheduleName, false);
					// The schedule is downloaded only when the port was already initialized. When
					// the port has to be initialized here, no download happens in this call.
					if (!this._commportWasInitialized.Equals(true) || this._rs232Comm == null)
					{
						if (!this.InitializeSerialPortCommunication())
						{
							this._commportWasInitialized = false;
							this._rs232Comm = null;
							this.ErrorMessage = string.Empty;
							this.ErrorMessage = string.Format("COULDN//T COMMUNICATE WITH{0}POWER SUPPLY!!!", "\n");
							this.SetCustomControlBehavior(this.ErrorMessage, Color.Yellow, Color.Red);
						}
					}
					else
					{
						this.DownloadScheduleToHFPowerSupply(this.IWinutil.CurrentSchedule);
					}
					this.UpdateTackAndWeldOptionOnMainForm();
					this._database.UpdateUserTableWithSelectedSchedule(this.IWinutil.CurrentSchedule.ScheduleName, this.IWinutil.CurrentUserInfo.UserName);
					if (this.VisionMgr == null)
					{
						this.VisionMgr = new VisionManager(this);
					}
					this.InitializeVisionData();
					// Unlike UpdateSchedule, vision data is initialized every time here, and the
					// vision schedule is restored unless the schedule has NOVision set.
					if (this.IWinutil.CurrentSchedule.NOVision.Equals(false))
					{
						this.VisionMgr.RestoreVisSch();
					}
					this._fNeedToCreatePlaceArrayControl = true;
					this.IWinutil.TabcontrolMain.SelectedIndex = 0;
					this.IsTabPageClick = false;
					this.fResetTrackCountX = true;
					this.fResetTrackCountY = true;
					this.ResetTrack();
				}
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Always returns true. An empty name only toggles the wait cursor.
		/// </summary>
		public bool UpdateSchedule(string scheduleName)
		{
			Cursor.Current = Cursors.WaitCursor;
			if (scheduleName.Length > 0)
			{
				if (this.IWinutil.CurrentSchedule == null)
				{
					this.IWinutil.CurrentSchedule = new GarsaRix.Schedule();
				}
				this._fStartChainSchedule = false;
				this.GetSchedule(scheduleName, false);
				if (!this._commportWasInitialized.Equals(true) || this._rs232Comm == null)
				{
					if (!this.InitializeSerialPortCommunication())
					{
						this._commportWasInitialized = false;
						this._rs232Comm = null;
						this.ErrorMessage = string.Empty;
						this.ErrorMessage = string.Format("COULDN//T COMMUNICATE WITH{0}POWER SUPPLY!!!", "\n");
						this.SetCustomControlBehavior(this.ErrorMessage, Color.Yellow, Color.Red);
					}
				}
				else
				{
					this.DownloadScheduleToHFPowerSupply(this.IWinutil.CurrentSchedule);
				}
				this.UpdateTackAndWeldOptionOnMainForm();
				this._database.UpdateUserTableWithSelectedSchedule(this.IWinutil.CurrentSchedule.ScheduleName, this.IWinutil.CurrentUserInfo.UserName);
				// Vision data is initialized and restored only when the VisionManager is first
				// created. Later schedule changes keep the existing vision state.
				if (this.VisionMgr == null)
				{
					this.VisionMgr = new VisionManager(this);
					this.InitializeVisionData();
					this.VisionMgr.RestoreVisSch();
				}
				this._fNeedToCreatePlaceArrayControl = true;
				this.IWinutil.TabcontrolMain.UIThread(() => this.IWinutil.TabcontrolMain.SelectedIndex = 0);
				this.IsTabPageClick = false;
				this.fResetTrackCountX = true;
				this.fResetTrackCountY = true;
				this.ResetTrack();
			}
			Cursor.Current = Cursors.Default;
			return true;
		}

		/// <summary>
		/// ShowDialog blocks the calling thread until the wait dialog is closed. The dialog stays
		/// referenced in _WaitDlg.
		/// </summary>
		private void ShowWaitDlg()
		{
			this._WaitDlg = new WaitDownloadSchedule();
			this._WaitDlg.ShowDialog();
		}

		public void RetriveAllScheduleName(object sender)
		{
			// The exact type name is compared, so a control derived from ComboBox is ignored. Only
			// the control named cbSchedule is filled.
			if (sender.GetType().Name.Equals("ComboBox"))
			{
				ComboBox comboBox = (ComboBox)sender;
				if (comboBox.Name.Equals("cbSchedule"))
				{
					// Items are cleared before the query, so a failed query leaves the list empty.
					comboBox.Items.Clear();
					try
					{
						ArrayList arrayLists = new ArrayList();
						DatabaseCentre databaseCentre = new DatabaseCentre();
						databaseCentre.RetrieveScheduleNameOnly(this.IWinutil.CurrentUserInfo.UserName, out arrayLists);
						if (arrayLists.Count > 0)
						{
							for (int i = 0; i < arrayLists.Count; i = checked(i + 1))
							{
								comboBox.Items.Add(Convert.ToString(arrayLists[i].ToString()));
							}
							arrayLists = null;
							databaseCentre = null;
						}
					}
					catch (Exception exception1)
					{
						Exception exception = exception1;
						MessageBox.Show(string.Concat(exception.Message, " at Utility::RetrieveAllScheduleName Subroutine"));
					}
				}
			}
		}
	}
}
