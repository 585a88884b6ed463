/*
 * Drives a motion controller through gclib. Each public method formats one or more command strings
 * and sends them with apiCommand over one shared connection, treating a null return as failure.
 * Startup has a fixed order: OpenMotionController connects, runs a set command sequence and
 * downloads Data\AFlow.dmc, which clears NoMotionCotroller. PowerOn then starts the controller
 * program and a thread that builds a CaptureUnsolicitedResponseMessage, whose IO timer calls
 * GetIOInput to push controller replies to whichever display delegates the UI has set. Errors go
 * to _delrespondedMessage with the current OperationMode, and when the registry enables simulation
 * only the connect, open and power-on calls short-circuit to success.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Threading;

namespace DALDATIX
{
    /// <summary>
    /// Although DMC derives from gclib, every command here goes through the separate _objAPI
    /// instance, so that instance's connection is the one opened, used and closed.
    /// </summary>
    public class DMC : gclib
    {
        /// <summary>
        /// Callback types the UI assigns to the public fields below; every place that raises one
        /// checks the field for null first, so an unset delegate simply drops that update.
        /// </summary>
        public delegate void __delRespondedMessage(string sStatus, string sOperation);      // For error message
        public delegate void __delRespondedOffsetMessage(string sStatus, string sAxes);
        public delegate void __delUpdateParkPosition(string sAxesX, string sAxesY);
        /// <summary>
        /// iType receives the input number being reported, 5 through 8, from GetIOInput.
        /// </summary>
        public delegate void __delRespondedIOStatus(string sStatus, int iType);
        /// <summary>
        /// sStatusType receives the axis label, where the Z axis is reported as "R" rather than
        /// "Z".
        /// </summary>
        public delegate void __delResponseAxesPosition(string sStatus, string sStatusType);
        public delegate void __delResponseAxesStatus(string sStatus, string sStatusType);
        public delegate void __delResponseCalibrateInfoStatus(string sStatus);
        public delegate void __delResponseAnalogStatus(string sStatus);
        /// <summary>
        /// Shape of GetIOInput, which the constructor binds and CheckRespondFromMotionController
        /// hands to the capture object.
        /// </summary>
        public delegate bool __delGetIOInput();

        // public declaration
        public CaptureUnsolicitedResponseMessage _CaptureMessage;
        public __delRespondedMessage            _delrespondedMessage;
        public __delRespondedOffsetMessage      _delrespondedOffsetMessage;
        public __delUpdateParkPosition          _delupdateParkPosition;
        public __delRespondedIOStatus           _delIOStatus;
        public __delResponseAxesPosition        _delAxesPosition;
        public __delResponseAxesStatus          _delAxesStatus;
        public __delResponseCalibrateInfoStatus _delCalibrateStatus;
        public __delResponseAnalogStatus        _delAnalogStatus;
        public __delGetIOInput                  _delgetIOInput;

        /// <summary>
        /// The single gclib connection that every command in this class is sent through;
        /// GetDMCApiObject exposes it to callers.
        /// </summary>
        private gclib _objAPI;
        /// <summary>
        /// Status string of the most recent gclib call, shared by all methods; null is read as
        /// failure by every check that follows a call.
        /// </summary>
        private string dmcAPI=null;
        /// <summary>
        /// Label such as "POWERON" or "WELD" passed along with error messages; methods that do not
        /// set it report whatever label the previous operation left.
        /// </summary>
        private string sOperationMode=string.Empty;
        /// <summary>
        /// Starts true and is cleared only after OpenMotionController finishes its whole sequence;
        /// an exception during Open sets it true again.
        /// </summary>
        private bool _fNoControllerPresent=true;
        /// <summary>
        /// Limits PowerOn to one reconnect attempt; it is reset to false only when PowerOn runs
        /// with a controller marked present.
        /// </summary>
        private bool _fOneMoreTry = false;

        /// <summary>
        /// Read once in the constructor and never changed afterwards.
        /// </summary>
        private bool isSimEnable;
        public bool isSimulated
        {
            get { return isSimEnable; }
        }
        
        /// <summary>
        /// Reply text of the last command, shared by all methods; several catch blocks overwrite it
        /// with the exception message instead.
        /// </summary>
        private string sRspn;
        private Thread _thrCommand=null;
        /// <summary>
        /// Read by ConnectMotionController on every call, so a caller can change it before
        /// connecting.
        /// </summary>
        public string GalilIPAddress = "";

        /// <summary>
        /// Loads the controller address and simulation flag from a registry key under LocalMachine
        /// that is opened for writing. A missing value takes its default. Any exception, including
        /// the null key returned when the key is absent, falls back to the default address with
        /// simulation left off.
        /// </summary>
        public DMC()
        {
            dmcAPI = null;
            _objAPI = new gclib();

            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\MeldeRix\AF1250", true);
                GalilIPAddress = (string)rk.GetValue("GalilIPAddress", "192.168.255.2");
                // GetValue returns object, so only a string value "1" matches; a DWORD value of 1
                // comes back as a boxed int and compares false.
                isSimEnable = rk.GetValue("SimEnable", "0").Equals("1");
            }
            catch
            {
                GalilIPAddress = "192.168.255.2";
            }
            // Bound here so that CheckRespondFromMotionController can pass it to the capture
            // object it creates.
            _delgetIOInput = GetIOInput;
        }

        /// <summary>
        /// Run by the capture's IO timer: raises the display delegates with the controller's replies
        /// (inputs 5 to 8, positions and home switches of X, Y and Z as R, analog 1, arm-down time).
        /// </summary>
        private bool GetIOInput()
        {
            string sReply;
            // Sends "MG @IN[5]" through "MG @IN[8]" and passes each raw reply with its input
            // number as the type.
            for (int iIONum = 5; iIONum <= 8; iIONum++)
                if (_objAPI.apiCommand("MG @IN[" + iIONum + "]", out sReply) != null && _delIOStatus != null) _delIOStatus(sReply, iIONum);
            foreach (string sAxes in new string[] { "X", "Y", "Z" })
            {
                // The position reply has every "\r\n:" removed and is then trimmed; for example, "
                // 1500\r\n:" becomes "1500" before it is passed on.
                if (_objAPI.apiCommand("TP" + sAxes, out sReply) != null && _delAxesPosition != null) _delAxesPosition(sReply.Replace("\r\n:", "").Trim(), sAxes == "Z" ? "R" : sAxes);
                // Unlike the position reply, the home-status reply is passed through unmodified.
                if (_objAPI.apiCommand("MG _HM" + sAxes, out sReply) != null && _delAxesStatus != null) _delAxesStatus(sReply, sAxes == "Z" ? "R" : sAxes);
            }
            if (_objAPI.apiCommand("MG @AN[1]", out sReply) != null && _delAnalogStatus != null) _delAnalogStatus(sReply);
            if (_objAPI.apiCommand("MG ARMTIM", out sReply) != null && _delCalibrateStatus != null) _delCalibrateStatus(sReply);
            // Returns true whether or not any of the commands above succeeded.
            return true;
        }

        /// <summary>
        /// Closes any existing connection before opening a new one, so each call starts from a
        /// fresh connection. The open result is stored in dmcAPI, and non-null means the open
        /// succeeded. In simulation it returns true without touching the connection.
        /// </summary>
        public bool ConnectMotionController()
        {
            if (isSimEnable) return true;
            _objAPI.apiClose();
            // The open string is the configured address followed by fixed gclib option flags.
            dmcAPI = _objAPI.apiOpen(GalilIPAddress + " --direct -s DR -s MG");
            if (dmcAPI != null) return true;
            else return false;
        }

        /// <summary>
        /// Connects, then sends HX, CFI, WH, CB1, CB2 and CB3 in that order and downloads the
        /// controller program. Each step runs only when the previous one returned non-null, so the
        /// first failure ends the chain and returns false with NoMotionCotroller unchanged.
        /// </summary>
        public bool OpenMotionController()
        {
            if (isSimEnable) return true;
            string sErrorMessage = string.Empty;

            try
            {
                if (ConnectMotionController())
                {
                    dmcAPI = null;
                    dmcAPI = _objAPI.apiCommand("HX", out sRspn);
                    if (dmcAPI != null)
                    {
                        dmcAPI = null;
                        dmcAPI = _objAPI.apiCommand("CFI", out sRspn);
                        if (dmcAPI != null)
                        {
                            dmcAPI = _objAPI.apiCommand("WH", out sRspn);
                            if (dmcAPI != null)
                            {
                                dmcAPI = null;
                                dmcAPI = _objAPI.apiCommand("CB1", out sRspn);
                                if (dmcAPI != null)
                                {
                                    dmcAPI = null;
                                    dmcAPI = _objAPI.apiCommand("CB2", out sRspn);
                                    if (dmcAPI != null)
                                    {
                                        dmcAPI = null;
                                        dmcAPI = _objAPI.apiCommand("CB3", out sRspn);
                                        if (dmcAPI != null)
                                        {
                                            dmcAPI = null;
                                            // The program path is built from the application base
                                            // directory, so AFlow.dmc must sit in a Data folder
                                            // beside the executable.
                                            dmcAPI = _objAPI.apiProgramDownloadFile(AppDomain.CurrentDomain.BaseDirectory + @"Data\AFlow.dmc","");
                                            if (dmcAPI != null)
                                            {
                                                // Only after the download and a 2-second pause is
                                                // the controller marked present, which is what lets
                                                // PowerOn take its connected branch.
                                                Thread.Sleep(2000);
                                                _fNoControllerPresent = false;
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return false;
            }
            catch(Exception ex)
            {
                // On any exception the controller is marked absent, so the next PowerOn takes its
                // reconnect branch.
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sErrorMessage = "Error occurred at OpenMotionController() subroutine of DMCMain";
                _fNoControllerPresent = true;
                return false;
            }
        }
        
        /// <summary>
        /// In simulation it returns true immediately. With a controller present, it starts the
        /// controller program, sends SB3 and makes sure the capture thread exists. Without one, it
        /// makes a single reconnect attempt.
        /// </summary>
        public bool PowerOn()
        {
            if (isSimEnable) return true;
            dmcAPI = null;
            try
            {
                // Set before the branch so that any exception below is reported as a POWERON
                // error.
                OperationMode = "POWERON";
                if (NoMotionCotroller == false)
                {
                    _fOneMoreTry = false;
                    dmcAPI = _objAPI.apiCommand("XQ#PWRON", out sRspn);
                    if (dmcAPI != null)
                    {
                        dmcAPI = null;
                        // The SB3 result is not checked; true is returned once XQ#PWRON succeeded.
                        dmcAPI = _objAPI.apiCommand("SB3", out sRspn);
                        // Only the first successful PowerOn creates the thread; while
                        // RespondedMessageThread is non-null, later calls reuse the running
                        // capture.
                        if (RespondedMessageThread == null)
                        {
                            RespondedMessageThread = new Thread(CheckRespondFromMotionController);
                            RespondedMessageThread.Start();
                        }
                        while (_CaptureMessage == null) Thread.Sleep(10);
                        return true;
                    }
                    return false;
                }
                else
                {
                    // Trace: with no controller present and _fOneMoreTry false, it sets the flag,
                    // reopens and sends SB3, yet still returns false. If the reopen succeeded,
                    // NoMotionCotroller is now false, so the next PowerOn call takes the connected
                    // branch instead.
                    if (_fOneMoreTry.Equals(false))
                    {
                        _fOneMoreTry = true;
                        if (OpenMotionController())
                        {
                            dmcAPI = null;
                            dmcAPI = _objAPI.apiCommand("SB3", out sRspn);
                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }

        /// <summary>
        /// Starts the power-off program and, only if that command was accepted, waits one second
        /// and then tears down the capture thread and its timers.
        /// </summary>
        public bool PowerOff()
        {
            try
            {
                OperationMode = "PWROFF";
                dmcAPI = _objAPI.apiCommand("XQ#PWROFF", out sRspn);
                if (dmcAPI != null)
                {
                    Thread.Sleep(1000);
                    StopReceiveRespondedMessageFromMotionController();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }

        /// <summary>
        /// true sends "MO" and false sends "SH". There is no return value, so a failure is visible
        /// only through dmcAPI or the error delegate.
        /// </summary>
        public void MotorOff(bool bOff)
        {
            try
            {
                if (bOff) dmcAPI = _objAPI.apiCommand("MO", out sRspn);
                else dmcAPI = _objAPI.apiCommand("SH", out sRspn);
            }
            catch(Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
            }
        }

        /// <summary>
        /// Disposes both capture timers, drops the capture object, aborts the thread and clears
        /// RespondedMessageThread, so the next PowerOn starts a new capture thread. It does nothing
        /// when no thread is recorded.
        /// </summary>
        public void StopReceiveRespondedMessageFromMotionController()
        {
            if (RespondedMessageThread != null)
            {
                if (_CaptureMessage != null)
                {
                    if (_CaptureMessage.timer != null)
                    {
                        _CaptureMessage.timer.Dispose();
                        _CaptureMessage.timer = null;
                    }
                    if (_CaptureMessage._TimerGetIOInput != null)
                    {
                        _CaptureMessage._TimerGetIOInput.Dispose();
                        _CaptureMessage._TimerGetIOInput = null;
                    }
                    _CaptureMessage = null;
                }
                RespondedMessageThread.Abort();
                RespondedMessageThread = null;
            }
        }

        /// <summary>
        /// Starts the park program; true means only that the command was accepted.
        /// </summary>
        public bool Park()
        {
            try
            {
                OperationMode = "PARK";
                dmcAPI = _objAPI.apiCommand("XQ#PARK", out sRspn);
                if (dmcAPI == null) return false;
                return true;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }


        /// <summary>
        /// Reads the X and Y positions into locals and raises _delupdateParkPosition only when both
        /// reads return non-null. The replies are passed as received, without the trimming that
        /// GetIOInput applies.
        /// </summary>
        public bool SetPark()
        {
            string sRspn1 = string.Empty;
            string sRspn2 = string.Empty;
            try
            {
                OperationMode = "PARK";
                dmcAPI = _objAPI.apiCommand("TPX", out sRspn1);
                if (dmcAPI == null) return false;
                dmcAPI = _objAPI.apiCommand("TPY", out sRspn2);
                if (dmcAPI == null) return false;
                if (_delupdateParkPosition != null) _delupdateParkPosition(sRspn1, sRspn2);
                return true;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }
        
        /// <summary>
        /// Sends two commands in order and returns true when XQ#HOME comes back non-null.
        /// </summary>
        public bool Home()
        {
            dmcAPI = null;
            try
            {
                OperationMode = "HOME";
                dmcAPI = _objAPI.apiCommand("WT1", out sRspn);
                dmcAPI = _objAPI.apiCommand("XQ#HOME", out sRspn);
                if (dmcAPI == null) return false;
                return true;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }

        /// <summary>
        /// Starts the weld program under the "WELD" mode label; true means the command was
        /// accepted.
        /// </summary>
        public bool Weld()
        {
            dmcAPI = null;
            try
            {
                OperationMode = "WELD";
                dmcAPI = _objAPI.apiCommand("XQ#DOWELD", out sRspn);
                if (dmcAPI == null) return false;
                return true;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }

        /// <summary>
        /// Sends CB1 and SB2 in one command string; ElectrodeDown sends the mirror pair CB2 and
        /// SB1.
        /// </summary>
        public bool ElectrodeUp()
        {
            dmcAPI = null;
            try
            {
                OperationMode = "ELECTRODEUP";
                dmcAPI = _objAPI.apiCommand("CB1;SB2", out sRspn);
                if (dmcAPI != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }

        /// <summary>
        /// Mirror of ElectrodeUp: clears bit 2 and sets bit 1 in a single command string.
        /// </summary>
        public bool ElectrodeDown()
        {
            dmcAPI = null;
            try
            {
                OperationMode = "ELECTRODEDOWN";
                dmcAPI = _objAPI.apiCommand("CB2;SB1", out sRspn);
                if (dmcAPI != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }

        /// <summary>
        /// Fire-and-forget. The outcome is left in dmcAPI and sRspn, and sRspn holds the exception
        /// text if the call threw.
        /// </summary>
        public void TableCenter()
        {
            dmcAPI = null;
            try
            {
                dmcAPI = _objAPI.apiCommand("XQ#TBLCTR", out sRspn);
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null)
                    _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// Has no try block, so exceptions from apiCommand reach the caller. Trace: if the _XQ0
        /// reply contains "-1", it returns true without sending anything else; otherwise it sends
        /// HX, and that command's result decides the return value.
        /// </summary>
        public bool StopWait()
        {
            dmcAPI = null;
            dmcAPI = _objAPI.apiCommand("MG _XQ0", out sRspn);
            if (dmcAPI == null) return false;
            else
            {
                if (sRspn.IndexOf("-1") < 0)
                {
                    dmcAPI = _objAPI.apiCommand("HX", out sRspn);
                    if (dmcAPI == null) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the ROTXPOS program. Table90 runs ROTYPOS the same way, and both leave the
        /// exception text in sRspn on failure.
        /// </summary>
        public bool Table0()
        {
            dmcAPI = null;
            try
            {
                dmcAPI = _objAPI.apiCommand("XQ#ROTXPOS", out sRspn);
                if (dmcAPI == null) return false;
                return true;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Runs the HDUP program; true means the command was accepted, and on an exception sRspn
        /// holds the message.
        /// </summary>
        public bool HeadUp()
        {
            dmcAPI = null;
            try
            {
                dmcAPI = _objAPI.apiCommand("XQ#HDUP", out sRspn);
                if (dmcAPI == null) return false;
                return true;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
                return false;
            }
        }

        public bool Table90()
        {
            try
            {
                dmcAPI = _objAPI.apiCommand("XQ#ROTYPOS", out sRspn);
                if (dmcAPI == null) return false;
                return true;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the X position and raises the offset delegate with the reply tagged "X", whatever
        /// apiCommand returned. SetYOffset and SetROffset do the same for Y and for Z, which is
        /// tagged "R".
        /// </summary>
        public void SetXOffset()
        {
            try
            {
                dmcAPI = _objAPI.apiCommand("TPX", out sRspn);
                if (_delrespondedOffsetMessage != null) _delrespondedOffsetMessage(sRspn, "X");
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null)
                    _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        public void SetYOffset()
        {
            try
            {
                dmcAPI = _objAPI.apiCommand("TPY", out sRspn);
                if (_delrespondedOffsetMessage != null) _delrespondedOffsetMessage(sRspn, "Y");
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null)
                    _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// Reads the Z axis but labels it "R", matching the Z-to-R mapping used in GetIOInput.
        /// </summary>
        public void SetROffset()
        {
            try
            {
                dmcAPI = _objAPI.apiCommand("TPZ", out sRspn);
                if (_delrespondedOffsetMessage != null) _delrespondedOffsetMessage(sRspn, "R");
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null)
                    _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// Jogs X in the positive direction in three gated steps: set the controller variable
        /// SPEED, set acceleration and deceleration, then send SH, JG and BG. Each step runs only
        /// when the previous one returned non-null.
        /// </summary>
        public void ArmXGoTowardCenter(int iSpeed)
        {
            // For iSpeed 5000 this sends "SPEED = 5000"; the jog commands then refer to the
            // variable rather than the number.
            string sCommand = string.Format("SPEED = {0}", iSpeed);
            try
            {
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                if (dmcAPI != null)
                {
                    dmcAPI = _objAPI.apiCommand("ACX=2000000;DCX=2000000", out sRspn);
                    if (dmcAPI != null)
                    {
                        dmcAPI = _objAPI.apiCommand("SHX;JGX=SPEED;BGX", out sRspn);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// Same three gated steps as ArmXGoTowardCenter, but the jog uses -SPEED, so the same
        /// iSpeed moves X the opposite way.
        /// </summary>
        public void ArmXGoAwayFromCenter(int iSpeed)
        {
            string sCommand = string.Format("SPEED = {0}", iSpeed);
            try
            {
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                if (dmcAPI != null)
                {
                    dmcAPI = _objAPI.apiCommand("ACX=2000000;DCX=2000000", out sRspn);
                    if (dmcAPI != null)
                    {
                        dmcAPI = _objAPI.apiCommand("SHX;JGX=-SPEED;BGX", out sRspn);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// Y-axis counterpart of ArmXGoTowardCenter; it jogs Y at +SPEED after setting the Y
        /// acceleration and deceleration.
        /// </summary>
        public void TableYGoTowardCenter(int iSpeed)
        {
            string sCommand = string.Format("SPEED = {0}", iSpeed);
            try
            {
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                if (dmcAPI != null)
                {
                    dmcAPI = _objAPI.apiCommand("ACY=2000000;DCY=2000000", out sRspn);
                    if (dmcAPI != null)
                    {
                        dmcAPI = _objAPI.apiCommand("SHY;JGY=SPEED;BGY", out sRspn);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// Y-axis counterpart of ArmXGoAwayFromCenter; it jogs Y at -SPEED.
        /// </summary>
        public void TableYGoAwayFromCenter(int iSpeed)
        {
            string sCommand = string.Format("SPEED = {0}", iSpeed);
            try
            {
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                if (dmcAPI != null)
                {
                    dmcAPI = _objAPI.apiCommand("ACY=2000000;DCY=2000000", out sRspn);
                    if (dmcAPI != null)
                    {
                        dmcAPI = _objAPI.apiCommand("SHY;JGY=-SPEED;BGY", out sRspn);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// Rotation uses the Z axis; counter-clockwise is the positive jog, +SPEED.
        /// </summary>
        public void ThetaRotationCounterClockWise(int iSpeed)
        {
            string sCommand = string.Format("SPEED = {0}", iSpeed);
            try
            {
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                if (dmcAPI != null)
                {
                    dmcAPI = _objAPI.apiCommand("ACZ=2000000;DCZ=2000000", out sRspn);
                    if (dmcAPI != null)
                    {
                        dmcAPI = _objAPI.apiCommand("SHZ;JGZ=SPEED;BGZ", out sRspn);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// Clockwise is the negative Z jog, -SPEED, with the same gating as the other jog methods.
        /// </summary>
        public void ThetaRotationClockWise(int iSpeed)
        {
            string sCommand = string.Format("SPEED = {0}", iSpeed);
            try
            {
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                if (dmcAPI != null)
                {
                    dmcAPI = _objAPI.apiCommand("ACZ=2000000;DCZ=2000000", out sRspn);
                    if (dmcAPI != null)
                    {
                        dmcAPI = _objAPI.apiCommand("SHZ;JGZ=-SPEED;BGZ", out sRspn);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// Appends the axis name to ST, so "X" sends "STX" and an empty name sends a bare "ST".
        /// </summary>
        public void StopAxesMotion(string sAxesName)
        {
            string sCommand = string.Format("ST{0}", sAxesName);
            try
            {
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// Besides the error delegate, a failure here also opens a blocking message box on the
        /// calling thread.
        /// </summary>
        public void StopJogXAxes()
        {
            try
            {
                dmcAPI = _objAPI.apiCommand("HX5;STX", out sRspn);
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null)
                    _delrespondedMessage(ex.Message, OperationMode);
                System.Windows.Forms.MessageBox.Show("Error occurred at StopJogXAxes() subroutine of DMCMain");
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// false sends "CB1" and true sends "SB1". sReturnMessage is assigned on every path, either
        /// with the controller reply or with the exception text.
        /// </summary>
        public bool SetBitOne(bool fBit, out string sReturnMessage)
        {
            dmcAPI = null;
            try
            {
                if (fBit.Equals(false))
                    dmcAPI = _objAPI.apiCommand("CB1", out sReturnMessage);
                else
                    dmcAPI = _objAPI.apiCommand("SB1", out sReturnMessage);
                if (dmcAPI == null) return false;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sReturnMessage = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same pattern as SetBitOne for bit 2; for example, SetBitTwo(true) sends "SB2".
        /// </summary>
        public bool SetBitTwo(bool fBit, out string sReturnMessage)
        {
            dmcAPI = null;
            try
            {
                if (fBit.Equals(false))
                    dmcAPI = _objAPI.apiCommand("CB2", out sReturnMessage);
                else
                    dmcAPI = _objAPI.apiCommand("SB2", out sReturnMessage);
                
                if (dmcAPI == null) return false;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sReturnMessage = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same pattern for bit 3, the bit that PowerOn sets and DisconnectFromGalil clears.
        /// </summary>
        public bool SetBitThree(bool fBit, out string sReturnMessage)
        {
            dmcAPI = null;
            try
            {
                if (fBit.Equals(false))
                    dmcAPI = _objAPI.apiCommand("CB3", out sReturnMessage);
                else
                    dmcAPI = _objAPI.apiCommand("SB3", out sReturnMessage);

                if (dmcAPI == null) return false;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sReturnMessage = ex.Message;
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Sends one combined command string, so the controller processes the stop, the 10-unit
        /// wait and the STP program in that order.
        /// </summary>
        public void Stop()
        {
            try
            {
                dmcAPI = _objAPI.apiCommand("ST;WT10;XQ#STP", out sRspn);
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null)
                    _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// First tears down the capture thread, disposing only the capture's timer field. It then
        /// sends ST, HX and MO, and if accepted sends CB3, waits 200 ms and closes the connection
        /// only when CB3 also returned non-null.
        /// </summary>
        public void DisconnectFromGalil()
        {
            try
            {
                if (RespondedMessageThread != null)
                {
                    if (_CaptureMessage != null)
                    {
                        if (_CaptureMessage.timer != null) _CaptureMessage.timer.Dispose();
                        _CaptureMessage.timer = null;
                        _CaptureMessage = null;
                    }
                    RespondedMessageThread.Abort();
                    RespondedMessageThread = null;
                }
                dmcAPI = _objAPI.apiCommand("ST;HX;MO", out sRspn);
                if (dmcAPI != null)
                {
                    dmcAPI = null;
                    dmcAPI = _objAPI.apiCommand("CB3", out sRspn);
                    Thread.Sleep(200);
                    if (dmcAPI != null)
                    {
                        dmcAPI = null;
                        _objAPI.apiClose();
                    }
                }
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                sRspn = ex.Message;
            }
        }

        /// <summary>
        /// Thread body started by PowerOn. It builds the capture with this instance and the message
        /// and IO delegates, then blocks on the capture's _TimerEvent, which keeps the thread alive
        /// until that event is signalled or the thread is aborted.
        /// </summary>
        private void CheckRespondFromMotionController()
        {
            if (_CaptureMessage == null)
            {
                _CaptureMessage = new CaptureUnsolicitedResponseMessage(this, this._delrespondedMessage, this._delgetIOInput);
                _CaptureMessage._TimerEvent.WaitOne();
            }
        }

        /// <summary>
        /// Sends an arbitrary command string. If the string contains "#PWROFF" anywhere, the
        /// capture's timer is disposed and the thread aborted before the command is sent.
        /// </summary>
        public bool ScheduleCommand(string sCommand)
        {
            try
            {
                if (sCommand.IndexOf("#PWROFF") > -1)
                {
                    if (RespondedMessageThread != null)
                    {
                        if (_CaptureMessage != null)
                        {
                            _CaptureMessage.timer.Dispose();
                            _CaptureMessage.timer = null;
                            _CaptureMessage = null;
                        }
                        RespondedMessageThread.Abort();
                        RespondedMessageThread = null;
                    }
                }
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                if (dmcAPI != null) return true;
                return false;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null)
                    _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }

        /// <summary>
        /// "1" and "2" map to LDS=1 and LDS=2; any other string, including null, matches the
        /// default case and sends LDS=0.
        /// </summary>
        public void ChangeSchedule(string sCommand)
        {
            try
            {
                switch (sCommand)
                {
                    case "1":
                        dmcAPI = _objAPI.apiCommand("LDS=1", out sRspn);
                        break;
                    case "2":
                        dmcAPI = _objAPI.apiCommand("LDS=2", out sRspn);
                        break;
                    default:
                        dmcAPI = _objAPI.apiCommand("LDS=0", out sRspn);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null)
                    _delrespondedMessage(ex.Message, OperationMode);
            }
        }

        /// <summary>
        /// When bLoop is true, it writes SEQ, SHAPE, ORDER, SSIDE and TCKDBL in that order and then
        /// starts the LOOP program. When bLoop is false, it sends a single halt-and-stop string
        /// instead. No command result is checked along the way.
        /// </summary>
        public void Loop(bool bLoop, bool bTack, bool bWeld, bool bTackAndWeld, int iShape, int iSide2First,
                            int iSingleSideWeld, int iDoubleSideTack)
        {
            try
            {
                if (bLoop)
                {
                    // Tack sends 1, weld sends 3 and tack-and-weld sends 2. If several flags are
                    // true, each one is sent and the last sent value wins, so tack-and-weld
                    // overrides the others.
                    if (bTack) dmcAPI = _objAPI.apiCommand("SEQ=1", out sRspn);
                    if (bWeld) dmcAPI = _objAPI.apiCommand("SEQ=3", out sRspn);
                    if (bTackAndWeld) dmcAPI = _objAPI.apiCommand("SEQ=2", out sRspn);
                    // Shapes 1 to 4 pass through unchanged; any other value, such as 0, 6 or a
                    // negative number, sends SHAPE=5.
                    switch (iShape)
                    {
                        case 1:
                            dmcAPI = _objAPI.apiCommand("SHAPE=1", out sRspn);
                            break;
                        case 2:
                            dmcAPI = _objAPI.apiCommand("SHAPE=2", out sRspn);
                            break;
                        case 3:
                            dmcAPI = _objAPI.apiCommand("SHAPE=3", out sRspn);
                            break;
                        case 4:
                            dmcAPI = _objAPI.apiCommand("SHAPE=4", out sRspn);
                            break;
                        default:
                            dmcAPI = _objAPI.apiCommand("SHAPE=5", out sRspn);
                            break;
                    }

                    // Each of these three int flags is treated as on only when greater than zero,
                    // so 0 and negative values select the off setting.
                    if (iSide2First > 0) dmcAPI = _objAPI.apiCommand("ORDER=2", out sRspn);
                    else dmcAPI = _objAPI.apiCommand("ORDER=1", out sRspn);

                    if (iSingleSideWeld > 0) dmcAPI = _objAPI.apiCommand("SSIDE=1", out sRspn);
                    else dmcAPI = _objAPI.apiCommand("SSIDE=0", out sRspn);

                    if (iDoubleSideTack > 0) dmcAPI = _objAPI.apiCommand("TCKDBL=1", out sRspn);
                    else dmcAPI = _objAPI.apiCommand("TCKDBL=0", out sRspn);

                    dmcAPI = _objAPI.apiCommand("XQ#LOOP,7", out sRspn);
                }
                else
                {
                    dmcAPI = _objAPI.apiCommand("HX7;HX4;XQ#STOP", out sRspn);
                }
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
            }
        }

        /// <summary>
        /// Maps the speed index to a fixed TKSP value: 0 to 100000, 1 to 1000000 and 2 to 3000000.
        /// The return value reflects dmcAPI after the switch.
        /// </summary>
        public bool SetTruckSpeed(int iSpeed)
        {
            bool fReturn = false;
            try
            {
                switch (iSpeed) 
                {
                    case 0:
                        dmcAPI = _objAPI.apiCommand("TKSP=100000", out sRspn);
                        break;
                    case 1:
                        dmcAPI = _objAPI.apiCommand("TKSP=1000000", out sRspn);
                        break;
                    case 2:
                        dmcAPI = _objAPI.apiCommand("TKSP=3000000", out sRspn);
                        break;
                }
                if (dmcAPI != null) fReturn = true;
                else fReturn = false;
                return fReturn;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }

        /// <summary>
        /// Sends HX5 and then starts the RETRACT program in one command string; failures appear
        /// only through the error delegate.
        /// </summary>
        public void ArmsUp()
        {
            try
            {
                dmcAPI = _objAPI.apiCommand("HX5;XQ#RETRACT", out sRspn);
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
            }
        }

        /// <summary>
        /// The text is inserted into VARMS unvalidated. For example, "2540" sends "VARMS=2540", and
        /// the HLPX program runs only if that assignment was accepted.
        /// </summary>
        public void MoveToOneInch(string s1Inch)
        {
            string sCommand = string.Format("VARMS={0}", s1Inch);
            try
            {
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                if (dmcAPI != null) dmcAPI = _objAPI.apiCommand("XQ#HLPX", out sRspn);
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
            }
        }

        /// <summary>
        /// Assigns VARLFT and then VARRHT from the raw strings and runs HLPR only after both
        /// assignments succeed; each step is gated on the previous non-null result.
        /// </summary>
        public void MoveToZeroDegree(string sLeft, string sRight)
        {
            string sCommand = string.Format("VARLFT={0}", sLeft);
            try
            {
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                if (dmcAPI != null)
                {
                    sCommand = string.Format("VARRHT={0}", sRight);
                    dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                    if (dmcAPI != null)
                    {
                        dmcAPI = _objAPI.apiCommand("XQ#HLPR", out sRspn);
                       
                    }
                }
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
            }
        }

        /// <summary>
        /// Starts the RMSPD program; nothing is returned, so a caller can inspect only dmcAPI or
        /// the error delegate.
        /// </summary>
        public void StartArmDown()
        {
            try
            {
                dmcAPI = _objAPI.apiCommand("XQ#RMSPD,5;", out sRspn);
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
            }
        }

        /// <summary>
        /// Sends HX5 followed by the same CB1/SB2 pair that ElectrodeUp sends.
        /// </summary>
        public void StopArmDown()
        {
            try
            {
                dmcAPI = _objAPI.apiCommand("HX5;CB1;SB2;", out sRspn);
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
            }

        }

        public bool StartMeasureForce(double dForce)
        {
            // The force is written with invariant-culture formatting, so the decimal separator
            // is always a period.
            string sCommand = string.Format(System.Globalization.CultureInfo.InvariantCulture, "FRCTST={0}", dForce);
            try
            {
                // ELEC5 is started only after FRCTST was accepted, so a false return can come from
                // either step.
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                if (dmcAPI != null)
                {
                    dmcAPI = _objAPI.apiCommand("XQ#ELEC5,5", out sRspn);
                    if (dmcAPI != null) return true;
                    else return  false;
                }
                return false;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }

        /// <summary>
        /// For example, iSpeed 300 sends "SPDVAR=300" and then runs the JOGX program; true requires
        /// both commands to succeed.
        /// </summary>
        public bool JoggingXAxis(int iSpeed)
        {
            string sCommand = string.Format("SPDVAR={0}", iSpeed);
            try
            {
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
                if (dmcAPI != null)
                {
                    dmcAPI = _objAPI.apiCommand("XQ#JOGX,5", out sRspn);
                    if(dmcAPI != null) return true;
                    else return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
                return false;
            }
        }

        /// <summary>
        /// Passes the caller's full command string through unchanged; the caller is responsible for
        /// building it.
        /// </summary>
        public void SetForceCalibrationDistance(string sCommand)
        {
            try
            {
                dmcAPI = _objAPI.apiCommand(sCommand, out sRspn);
            }
            catch (Exception ex)
            {
                if (_delrespondedMessage != null) _delrespondedMessage(ex.Message, OperationMode);
            }
        }
        /// <summary>
        /// Returns the live connection object itself, so commands sent through it share the same
        /// connection this class uses.
        /// </summary>
        public gclib GetDMCApiObject { get { return _objAPI; } }

        public string OperationMode
        {
            get { return sOperationMode; }
            set { sOperationMode = value;}
        }
        /// <summary>
        /// True until OpenMotionController completes its whole sequence; PowerOn reads it to choose
        /// between running and reconnecting.
        /// </summary>
        public bool NoMotionCotroller
        {
            get { return _fNoControllerPresent; }
            set { _fNoControllerPresent = value; }
        }

        /// <summary>
        /// Non-null while a capture thread has been started and not yet torn down; PowerOn checks
        /// it so that only one capture thread runs.
        /// </summary>
        public Thread RespondedMessageThread
        {
            get { return _thrCommand; }
            set { _thrCommand = value; }
        }
    
    }
}

/// <summary>
/// Fixed install paths for the x64 gclib and gclibo DLLs, exposed as compile-time constants.
/// </summary>
public static class LibraryPath 
{
    public const string GclibDllPath_ = @"C:\Program Files (x86)\Galil\gclib\dll\x64\gclib.dll";
    public const string GcliboDllPath_ = @"C:\Program Files (x86)\Galil\gclib\dll\x64\gclibo.dll";
}
