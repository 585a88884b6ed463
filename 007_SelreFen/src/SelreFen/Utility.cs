/*
 * Drives two devices from the WindowUtility partial class: an HF25 power supply over an RS232
 * port, and a motion controller through a DMC object. For the HF25,
 * InitializeSerialPortCommunication writes a temporary XML settings file, configures RS232COMM
 * from it, opens the port, sends SYNC and deletes the file. Every HF25 command then goes through
 * SendCommandToHF25, which shares _rs232Comm with StopCommunicationWithHF25 and tears the port
 * down on a timeout. LoadHF25Schedule and DownloadScheduleToHFPowerSupply build on
 * SendCommandToHF25, and CommunicationWithHF and ReInitializeComm reopen or reconfigure the port.
 * Motion commands pass through SendDMCCommand under dmcLock, and the Stop, Home, Park and Power
 * handlers call it, then update shared flags such as RunFlag, PwrOn and CycCompleted and the
 * form's buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using MELDERIX_RS232;
using DALDATIX;
using GarsaRix;
using CalraBex;

using NSpring.Logging;


namespace SelreFen
{

    #region WindowUtility.cs

    public partial class WindowUtility
    {
        #region Private Method

        /// <summary>
        /// Initialize serial port for communication with HF25
        /// </summary>
        /// <returns></returns>
        private bool InitializeSerialPortCommunication()
        {
            // Returns true only when the port opens and SYNC gets a reply that is not the timeout
            // text. _commportWasInitialized is set true only on that path.
            bool bSuccess = false;
            String XmlFile = string.Empty;

            // When _rs232Comm already exists, no settings file is built: the result is only
            // whether Open succeeds, and _commportWasInitialized keeps its previous value.
            if (_rs232Comm == null)
            {
                //Create the RS232 comms object
                _rs232Comm = new RS232COMM();
            }
            else
            {
                //if object is already created then we just want to try to open it
                if (_rs232Comm.Open().Equals(true))
                    return true;
                else
                    return false;
            }


            // Exceptions from the steps below, such as a missing Data folder or a failed
            // configuration, all end in the catch, which shows a message box and returns false.
            try
            {
                //create settings xml file
                DirectoryInfo direInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "Data");
                // The search looks only in the Data folder under the application's base directory,
                // so the settings source depends on that folder's contents.
                FileInfo[] filePath = direInfo.GetFiles();

                // If AF1250.mdb is found, the settings come from the database and the loop stops.
                // Otherwise the embedded resource file is written once, and later iterations skip
                // that step because XmlFile is no longer empty. Example: with only AF1250.mdb
                // present, the first iteration takes the database path and breaks. With three
                // other files, the first writes HF25.xml and the next two continue.
                foreach (FileInfo fi in filePath)
                {
                    if (fi.Name.Equals("AF1250.mdb"))
                    {
                        XmlFile = _database.CreateXMLFileForHF25Table();
                        break;
                    }
                    else
                    {
                        if (XmlFile.Length > 0)
                            continue;
                        else
                            XmlFile = CreateXMLFile();
                    }
                }

                // An empty Data folder gives no loop iterations, so the resource-based settings
                // file is created here instead.
                if (XmlFile.Length.Equals(0))
                    XmlFile = CreateXMLFile();

                //Configure from temp. XML file
                if (RS232COMM.InitializeRS232Comm(XmlFile))
                {
                    //Open the serial port
                    if (_rs232Comm.Open().Equals(false))
                    {
                        // Configuration succeeded but the port would not open, so the port is
                        // marked uninitialized and no SYNC is sent.
                        _commportWasInitialized = false;
                        bSuccess = false;
                    }
                    else
                    {
                        //Send a sync command to HF25 power supply
                        if (SendCommandToHF25("SYNC").IndexOf("ERROR COMMUNICATION WITH HF25") > -1)
                            bSuccess = false;
                        else
                        {
                            // A SYNC timeout has already run StopCommunicationWithHF25, which
                            // nulls _rs232Comm and clears the flag. Only a real reply reaches this
                            // branch.
                            bSuccess = true;
                            _commportWasInitialized = true;
                        }

                    }

                }
                else
                    _commportWasInitialized = false;

                // The settings file is deleted before returning, whether or not the port opened.
                // An exception thrown earlier skips this delete.
                FileInfo tempFile = new FileInfo(XmlFile);
                tempFile.Delete();
                
                return (bSuccess);
            }
            catch (Exception exc)
            {
                // After a failure here _rs232Comm may exist without being open, so the next call
                // takes the reopen-only branch above.
                MessageBox.Show(exc.Message + " at Utility::InitializeSerialPortCommunication Subroutine");
                return (false);
            }

        } // InitializeSerialPortCommunication()

        /// <summary>
        /// Stops communications between the HF25 power supply and the host computer by closing
        /// the RS232 serial port communication
        /// </summary>
        private void StopCommunicationWithHF25()
        {
            //If we already have a serial comm object, then close it

            if (_rs232Comm != null)
            {

                //Close serial port
                if (_rs232Comm.Online)
                {
                    // Close is called only while the port reports Online. Dispose below runs
                    // either way.
                    _rs232Comm.Close();
                }

                // Disposing and nulling the object means the next
                // InitializeSerialPortCommunication or CommunicationWithHF call builds a new port
                // object and settings file.
                _rs232Comm.Dispose();
                _rs232Comm = null;

                // Clearing this flag marks the HF25 link as down for any code that checks it.
                _commportWasInitialized = false;
            }

        } // StopCommunicationWithHF25()

        /// <summary>
        /// This procedure takes in a HF25 comm0and, appends the carriage return
        /// and linefeed if it needs to, and sends it to the HF25 via the RS232
        /// serial port object.  This routine then polls the input buffer for the
        /// command response and returns it to the caller.
        /// </summary>
        /// <param name="sCommand">String</param>
        /// <returns>String</returns>
        private string SendCommandToHF25(string sCommand)
        {
            // iWaitTime counts the milliseconds spent polling for the reply, in 10 ms steps.
            Int32 iWaitTime = 0;
            string sResponse = string.Empty;
            string sTempCommand = string.Empty;


            // The terminator is added only when RETURN_LINEFEED is absent. For example, "SYNC"
            // becomes "SYNC" + RETURN_LINEFEED + "\n", while a SCHEDULE SET text that already
            // holds RETURN_LINEFEED gets no terminator.
            sTempCommand = sCommand;
            if (sTempCommand.IndexOf(RETURN_LINEFEED) == -1)
                sTempCommand = string.Format("{0}{1}", sCommand, RETURN_LINEFEED + "\n");
            // The SCHEDULE_NO check runs on the text after the terminator is added, and the prefix
            // is added only when SCHEDULE_NO appears nowhere in it.
            if (sTempCommand.IndexOf(SCHEDULE_NO) == -1)
                sTempCommand = sTempCommand.Insert(0, SCHEDULE_NO);

            try
            {
                //send command out the serial port
                _rs232Comm.Send(sTempCommand);

                // Polls IsBufferEnd every 10 ms. Because the counter rises in exact 10 ms steps it
                // reaches 2000 after 200 polls, which is the timeout.
                while (!_rs232Comm.IsBufferEnd)
                {
                    System.Threading.Thread.Sleep(10);
                    iWaitTime = iWaitTime + 10;
                    // On timeout the port is closed and disposed, so _rs232Comm becomes null. The
                    // next call to this method then throws inside the try block and also returns
                    // the timeout text.
                    if (iWaitTime.Equals(2000))
                    {
                        StopCommunicationWithHF25();
                        sResponse = "ERROR COMMUNICATION WITH HF25";
                        return (sResponse);
                    }
                }

                // The reply is read from RespondStatus and cleared below, so the next command does
                // not see this reply.
                sResponse = _rs232Comm.RespondStatus;

                // Missed replies are counted only for commands containing LOAD. An empty reply
                // adds one and any other reply resets the count to 0. Example: two empty LOAD
                // replies in a row give a count of 2, which shows the banner and the message box.
                // A third empty reply shows them again, because the test is >= 2.
                if (sCommand.Contains("LOAD"))
                {
                    if (sResponse == "")
                        this.HF25MissedCommands++;
                    else
                        this.HF25MissedCommands = 0;

                    if (this.HF25MissedCommands >= 2)
                    {
                        SetCustomControlBehavior("FAILED TO COMMUNICATE\r\nWITH HF25", Color.Yellow, Color.Red);
                        MessageBox.Show("Failed to communicate with HF25", "Error occured at " + DateTime.Now.ToString());
                    }
                }

                //Clear the current buffer response
                _rs232Comm.RespondStatus = string.Empty;

                // The reply is returned as received. Callers detect failure only by the timeout
                // text, so an empty reply counts as success for them.
                return sResponse;

            }
            catch (Exception exc)
            {
                // A failed Send, including a call made after a timeout has nulled _rs232Comm,
                // lands here.
                MessageBox.Show(exc.Message + " at Utility::SendCommandToHF25 Subroutine");
                // The same text as a timeout is returned, so callers that look for
                // "ERROR COMMUNICATION WITH HF25" treat it as a failure.
                return ("ERROR COMMUNICATION WITH HF25");
            }

        } // SendCommandToHF25()


        /// <summary>
        /// Copies the embedded resource "SelreFen.HF25.XML" to HF25.xml in the application base
        /// directory and returns that path. On an exception it shows a message and returns the
        /// exception text instead of a path, and callers use that string as the file name.
        /// </summary>
        private string CreateXMLFile()
        {
            string saveFile = string.Empty;
            string sResponse = string.Empty;

            System.IO.Stream stream = null;
            System.IO.StreamReader sr = null;

            Assembly asm = Assembly.GetExecutingAssembly();

            try
            {
                //create settings xml file
                saveFile = AppDomain.CurrentDomain.BaseDirectory + "HF25.xml";

                // GetManifestResourceStream returns null for an unknown resource name, and the
                // StreamReader constructor then throws ArgumentNullException, which the catch
                // handles.
                stream = asm.GetManifestResourceStream("SelreFen.HF25.XML");
                sr = new System.IO.StreamReader(stream);
                if (sr.Equals(null))
                    return "";

                // StreamWriter overwrites any existing HF25.xml with the resource text.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(saveFile);
                sw.Write(sr.ReadToEnd());
                sw.Close();
                sr.Close();

                
                return saveFile;

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + " at Utility::CreateXMLFile Subroutine");
                return (exc.Message);
            }

        } // CreateXMLFile()


        /// <summary>
        /// Loads three schedule blocks in order, LOAD 0, LOAD 1 and LOAD 2, taking Sched's T, X and
        /// Y value sets. Each block is LOAD, STATE RUN, SCHEDULE SET, STATE RUN, so twelve commands
        /// are sent in all. The method returns false at the first timeout reply and true only after
        /// all twelve.
        /// </summary>
        private bool DownloadScheduleToHFPowerSupply(Schedule Sched)
        {

            try
            {

                // Work around to set parameter for pulse 1 and pulse 2 correct one at a time

                string sCommand = string.Format("LOAD 0");
                // Each reply is stored in the _HF25Response field, so after a failure that field
                // holds the timeout text.
                _HF25Response = SendCommandToHF25(sCommand);
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                // Each block waits 200 ms after LOAD, 200 after each STATE RUN and 400 after
                // SCHEDULE SET, or 1000 ms per block. That makes at least 3000 ms of blocking for
                // the whole download, plus polling time.
                System.Threading.Thread.Sleep(200);

                sCommand = string.Format("STATE RUN ");
                _HF25Response = SendCommandToHF25(sCommand);
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                System.Threading.Thread.Sleep(200);

                // Values pair with labels by placeholder position. UP1 and DOWN1 get the slope
                // values times 10, ENG1 gets the feedback value times 1000, WELD1 gets the time
                // value times 10, and FEEDBACK1 gets the text KA. The pulse 2 labels follow the
                // same pattern, and COOL, HOLD and SQUEEZE get 0. {0} puts a newline after SET,
                // and every value is followed by RETURN_LINEFEED.
                sCommand = string.Format("SCHEDULE SET {0}UP1 {1}{2}DOWN1 {3}{4}ENG1 {5}{6}WELD1 {7}{8}FEEDBACK1 {9}{10}UP2 {11}{12}DOWN2 {13}{14}ENG2 {15}{16}WELD2 {17}{18}FEEDBACK2 {19}{20}COOL {21}{22}HOLD {23}{24}SQUEEZE {25}{26}",
                    "\n",
                    Convert.ToString(Sched.Pulse1UpSlopeT * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse1DownSlopeT * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse1FeedbackT * 1000), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse1TimeT * 10), RETURN_LINEFEED,
                    "KA", RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2UpSlopeT * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2DownSlopeT * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2FeedbackT * 1000), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2TimeT * 10), RETURN_LINEFEED,
                    "KA", RETURN_LINEFEED,
                    Convert.ToString((int)0), RETURN_LINEFEED,
                    Convert.ToString((int)0), RETURN_LINEFEED,
                    Convert.ToString((int)0), RETURN_LINEFEED);

                _HF25Response = SendCommandToHF25(sCommand);
                // Each response is checked, and the method returns false as soon as a command
                // times out or fails.
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                System.Threading.Thread.Sleep(400);

                sCommand = string.Format("STATE RUN ");
                _HF25Response = SendCommandToHF25(sCommand);
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                System.Threading.Thread.Sleep(200);

                // Load the second part

                sCommand = string.Format("LOAD 1");
                // The second block repeats the first sequence for schedule 1.
                _HF25Response = SendCommandToHF25(sCommand);
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                System.Threading.Thread.Sleep(200);

                sCommand = string.Format("STATE RUN ");
                _HF25Response = SendCommandToHF25(sCommand);
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                System.Threading.Thread.Sleep(200);

                // Same layout as the first SCHEDULE SET, filled from the X value set.
                sCommand = string.Format("SCHEDULE SET {0}UP1 {1}{2}DOWN1 {3}{4}ENG1 {5}{6}WELD1 {7}{8}FEEDBACK1 {9}{10}UP2 {11}{12}DOWN2 {13}{14}ENG2 {15}{16}WELD2 {17}{18}FEEDBACK2 {19}{20}COOL {21}{22}HOLD {23}{24}SQUEEZE {25}{26}",
                    "\n",
                    Convert.ToString(Sched.Pulse1UpSlopeX * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse1DownSlopeX * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse1FeedbackX * 1000), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse1TimeX * 10), RETURN_LINEFEED,
                    "KA", RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2UpSlopeX * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2DownSlopeX * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2FeedbackX * 1000), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2TimeX * 10), RETURN_LINEFEED,
                    "KA", RETURN_LINEFEED,
                    Convert.ToString((int)0), RETURN_LINEFEED,
                    Convert.ToString((int)0), RETURN_LINEFEED,
                    Convert.ToString((int)0), RETURN_LINEFEED);
                // This text does not contain LOAD, so it does not affect HF25MissedCommands.
                _HF25Response = SendCommandToHF25(sCommand);
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                System.Threading.Thread.Sleep(400);

                sCommand = string.Format("STATE RUN ");
                _HF25Response = SendCommandToHF25(sCommand);
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                System.Threading.Thread.Sleep(200);

                // Load the third part

                sCommand = string.Format("LOAD 2");
                // The third block repeats the sequence for schedule 2.
                _HF25Response = SendCommandToHF25(sCommand);
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                System.Threading.Thread.Sleep(200);

                sCommand = string.Format("STATE RUN ");
                _HF25Response = SendCommandToHF25(sCommand);
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                System.Threading.Thread.Sleep(200);

                // Same layout again, filled from the Y value set.
                sCommand = string.Format("SCHEDULE SET {0}UP1 {1}{2}DOWN1 {3}{4}ENG1 {5}{6}WELD1 {7}{8}FEEDBACK1 {9}{10}UP2 {11}{12}DOWN2 {13}{14}ENG2 {15}{16}WELD2 {17}{18}FEEDBACK2 {19}{20}COOL {21}{22}HOLD {23}{24}SQUEEZE {25}{26}",
                    "\n",
                    Convert.ToString(Sched.Pulse1UpSlopeY * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse1DownSlopeY * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse1FeedbackY * 1000), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse1TimeY * 10), RETURN_LINEFEED,
                    "KA", RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2UpSlopeY * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2DownSlopeY * 10), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2FeedbackY * 1000), RETURN_LINEFEED,
                    Convert.ToString(Sched.Pulse2TimeY * 10), RETURN_LINEFEED,
                    "KA", RETURN_LINEFEED,
                    Convert.ToString((int)0), RETURN_LINEFEED,
                    Convert.ToString((int)0), RETURN_LINEFEED,
                    Convert.ToString((int)0), RETURN_LINEFEED);
                _HF25Response = SendCommandToHF25(sCommand);
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                System.Threading.Thread.Sleep(400);

                sCommand = string.Format("STATE RUN ");
                _HF25Response = SendCommandToHF25(sCommand);
                if (_HF25Response.IndexOf("ERROR COMMUNICATION WITH HF25") > -1) return (false);
                System.Threading.Thread.Sleep(200);
                

                // Reached only after every one of the twelve replies passed the timeout check.
                return (true);

            }
            catch (Exception exc)
            {
                // Exceptions from formatting or from reading Sched end here, returning false.
                // Schedules loaded before the exception stay loaded on the HF25.
                MessageBox.Show(exc.Message + " at Utility::DownloadScheduleToHFPowerSupply Subroutine");
                return (false);
            }

        } // DownloadScheduleToHFPowerSupply

        /// <summary>
        /// Converts a raw force value linearly: calibration × 0.0004 × iForce + 1.4432, reading the
        /// calibration from the database on every call. Example: a calibration of 1000 and iForce
        /// 500 give 0.4 × 500 = 200, plus 1.4432 = 201.4432.
        /// </summary>
        public double GetWeldForce(int iForce)
        {
            double dForce = 0;

            return (dForce = ((_database.GetForceCalibration() * 0.0004) * iForce) + 1.4432);

        } // GetWeldForce()

        /// <summary>
        /// Sends LOAD command to HF25 power supply. Checks the response from the HF25 - if it is an
        /// error string, then displays the error to the user.  Resets the stopped state on the HF25.
        /// </summary>
        /// <param name="iScheduleNumber">Int32</param>
        /// <returns>Boolean</returns>
        private bool LoadHF25Schedule(Int32 iScheduleNumber)
        {
            // Each command and its reply are logged with a timestamp, marked => for sent and <=
            // for received.
            string sCommand = string.Format("LOAD {0}", iScheduleNumber);
            _logger.Log(DateTime.Now.ToString() + " => " + sCommand + RETURN_LINEFEED);
            // sCommand is reused to hold the reply, so the log line and the check below both see
            // the HF25 response.
            sCommand = SendCommandToHF25(sCommand);
            _logger.Log(DateTime.Now.ToString() + " <= " + sCommand + RETURN_LINEFEED);

            // Only the timeout string counts as a failure. SendCommandToHF25 also returns it when
            // an exception occurs.
            if (sCommand.IndexOf("ERROR COMMUNICATION WITH HF25") > -1)
            {
                // The timeout text is shown in the status banner before returning false.
                ShowErrorMessage(sCommand);
                return (false);
            }

            //Send Code to get out of SToP State
            sCommand = string.Format("STATE RUN ");
            _logger.Log(DateTime.Now.ToString() + " => " + sCommand + RETURN_LINEFEED);
            sCommand = SendCommandToHF25(sCommand);
            _logger.Log(DateTime.Now.ToString() + " <= " + sCommand + RETURN_LINEFEED);

            // A second timeout check covers STATE RUN, which is sent after every LOAD so the HF25
            // runs the newly loaded schedule.
            if (sCommand.IndexOf("ERROR COMMUNICATION WITH HF25") > -1)
            {
                ShowErrorMessage(sCommand);
                return (false);
            }
            else
                return (true);

        } // LoadHF25Schedule()


        /// <summary>
        /// Puts the message in the custom status control in yellow on red, the same colors used for
        /// the missed-LOAD banner.
        /// </summary>
        private void ShowErrorMessage(string sErrorMessage)
        {
            SetCustomControlBehavior(sErrorMessage, Color.Yellow, Color.Red);

            return;

        } // ShowErrorMessage()


        /// <summary>
        /// Opens or reconfigures the serial port communication with the HF25 power supply
        /// </summary>
        /// <param name="sFilename"></param>
        /// <returns></returns>
        private bool CommunicationWithHF(string sFilename)
        {
            // There are three cases. With no port object, a full initialization runs and sFilename
            // is ignored. With a port object and a file name, the port is reconfigured from that
            // file and reopened. With a port object and an empty name, the result only reports
            // whether the port is Online.
            bool bSuccess = false;

            try
            {
                if (_rs232Comm == null)
                {
                    if (!InitializeSerialPortCommunication())
                        return (false);
                    else
                        bSuccess = true;
                }
                else
                {
                    // A null sFilename throws here, and the catch turns that into false.
                    if (sFilename.Length > 0)
                    {
                        // When configuration from the file fails, bSuccess stays false and the
                        // port is left as it was.
                        if (RS232COMM.InitializeRS232Comm(sFilename))
                        {
                            //Configure from HF25 XML file
                            if (_rs232Comm.Online.Equals(false))
                            {
                                if (_rs232Comm.Open())
                                    bSuccess = true;
                                else
                                    bSuccess = false;
                            }
                            else
                            {
                                // An open port is closed and reopened after reconfiguration, so
                                // both branches end with a fresh Open.
                                _rs232Comm.Close();
                                if (_rs232Comm.Open())
                                    bSuccess = true;
                                else
                                    bSuccess = false;
                            }
                        }
                    }
                    else
                    {
                        if (_rs232Comm.Online)
                            bSuccess = true;
                        else
                            bSuccess = false;
                    }
                }

                // The full-initialization case returns true only if
                // InitializeSerialPortCommunication succeeded.
                return (bSuccess);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + " at Utility::CommunicationWithHF Subroutine");
                return (false);
            }
        }

        /// <summary>
        /// Acts only when a port object already exists, so it never triggers a full initialization.
        /// On failure it shows a stop dialog and does not retry.
        /// </summary>
        private void ReInitializeComm(string sfilename)
        {
            if (_rs232Comm != null)
            {
                if (CommunicationWithHF(sfilename).Equals(false))
                    MessageBox.Show("Cannot communicated with HF25 power supply", "COMM ERRROR", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Shutdown order: the HF25 serial port closes first, then SHUTDOWN goes through
        /// SendDMCCommand, then the logger closes. When _dmc is null, SendDMCCommand sends nothing.
        /// </summary>
        public void DisconnectWithMotionController()
        {
            StopCommunicationWithHF25();
            SendDMCCommand("SHUTDOWN", out sDMCStatus);
            this.CloseLogger();
        }

        public void OpenDMCDialogBox()
        {
            // The diagnostic dialog is refused while bNeedToHome is set. SendHomeCommand clears
            // that flag on a successful home.
            if (this.bNeedToHome)
            {
                this.SetCustomControlBehavior("Please Home the System!!!", Color.Yellow, Color.Red);
            }
            else
            {
                if (_dmc == null)
                {
                    // The handlers are attached only when this method creates _dmc. A DMC object
                    // created elsewhere keeps whatever handlers it already had.
                    _dmc = new DMC();

                    //Add the event handler here because it may not be done if another part of the application
                    //has created the DMC object first since they don't care about the IO on the dialog box
                    _dmc._delrespondedMessage += new DMC.__delRespondedMessage(UpdateRespondedMessageFromMotionController);
                    _dmc._delupdateParkPosition += new DMC.__delUpdateParkPosition(UpdateParkPostion);
                    _dmc._delrespondedOffsetMessage += new DMC.__delRespondedOffsetMessage(UpdateOffsetAxes);
                    _dmc._delIOStatus += new DMC.__delRespondedIOStatus(JogUtility.ShowIOStatus);
                    _dmc._delAxesPosition += new DMC.__delResponseAxesPosition(JogUtility.GetAxesPosition);
                    _dmc._delAxesStatus += new DMC.__delResponseAxesStatus(JogUtility.GetAxesStatus);
                    _dmc._delCalibrateStatus += new DMC.__delResponseCalibrateInfoStatus(JogUtility.GetCalibrateInfoStatus);
                    _dmc._delAnalogStatus += new DMC.__delResponseAnalogStatus(JogUtility.GetAnalogStatus);
                }

                // _dmc is passed by ref, so the form's constructor can reassign the shared field.
                // ShowDialog blocks until the form closes.
                frmDMCDiagnostic frm = new frmDMCDiagnostic(ref _dmc);
                frm.ShowDialog();
            }
        }


        private bool SendDMCCommand(string sCommand, out string sStatus)
        {
            // bSuccess stays false unless a case below sets it, so SHUTDOWN, the schedule digits
            // and a controller that cannot be opened all return false.
            bool bSuccess = false;

            sStatus = string.Empty;

            // All motion commands run under dmcLock, so calls from different threads cannot
            // interleave their controller traffic.
            lock (dmcLock)
            {

                if (_dmc != null)
                {
                    // A closed controller gets one open attempt. If it is still unavailable, no
                    // command is sent and the status stays empty.
                    if (_dmc.NoMotionCotroller)
                        _dmc.OpenMotionController();

                    if (!_dmc.NoMotionCotroller)
                    {
                        switch (sCommand)
                        {
                            // STOP reports success without looking at what _dmc.Stop returns.
                            case "STOP":
                                {
                                    bSuccess = true;
                                    _dmc.Stop();
                                    break;
                                }

                            // POWER toggles PwrOn. With EmgStop set and power off, it refuses and
                            // returns false. With EmgStop set and power on, it sends CB24, clears
                            // PwrOn and still returns false. Without EmgStop, it calls PowerOff or
                            // PowerOn according to PwrOn.
                            case "POWER":
                                {
                                    if (this.EmgStop == true && this.PwrOn == false)
                                    {
                                        MessageBox.Show("Cannot turn on Power, EStop Active!");
                                        break;
                                    }

                                    ErrFlag = false;
                                    if (this.EmgStop)
                                    {
                                        _dmc.GetDMCApiObject.apiCommand("CB24", ref sStatus);
                                        PwrOn = false;
                                        this.IWinutil.CkbNoWeldPower.Enabled = false;
                                    }
                                    else
                                    {
                                        if (PwrOn == true)
                                        {
                                            bSuccess = _dmc.PowerOff();
                                            PwrOn = false;
                                            this.SetCustomControlBehavior("POWER OFF!!!", Color.Navy, Color.Red);
                                            this.IWinutil.CkbNoWeldPower.Enabled = false;
                                        }
                                        else
                                        {
                                            // PwrOn becomes true even if PowerOn returns false.
                                            // Only a successful PowerOn clears
                                            // _fDisableAllControls and resets ErrorCount.
                                            bSuccess = _dmc.PowerOn();
                                            PwrOn = true;
                                            this.SetCustomControlBehavior("POWER ON!!!", Color.Navy, Color.Yellow);
                                            this.IWinutil.CkbNoWeldPower.Enabled = true;
                                            if (bSuccess == true)
                                            {
                                                _fDisableAllControls = false;
                                                this.ErrorCount = 0;
                                            }
                                        }
                                    }

                                    break;
                                }
                            case "HOME":
                                {
                                    // The WNEST value is written before Home is called: 1 when
                                    // WideNest is set and 0 otherwise.
                                    if (WideNest)
                                    {
                                        _dmc.GetDMCApiObject.apiCommand("WNEST=1", ref sStatus);
                                    }
                                    else
                                    {
                                        _dmc.GetDMCApiObject.apiCommand("WNEST=0", ref sStatus);
                                    }

                                    bSuccess = _dmc.Home();
                                    break;
                                }
                            case "PARK":
                                {
                                    bSuccess = _dmc.Park();
                                    break;
                                }
                            case "ROTATEY":
                                {
                                    // Both rotations stop and wait, then pause 400 ms with
                                    // DoEvents in the middle before moving the table. Pending UI
                                    // messages are processed while dmcLock is still held.
                                    _dmc.StopWait();
                                    System.Threading.Thread.Sleep(200);
                                    Application.DoEvents();
                                    System.Threading.Thread.Sleep(200);
                                    bSuccess = _dmc.Table90();
                                    break;
                                }
                            case "ROTATEX":
                                {
                                    _dmc.StopWait();
                                    System.Threading.Thread.Sleep(200);
                                    Application.DoEvents();
                                    System.Threading.Thread.Sleep(200);
                                    bSuccess = _dmc.Table0();
                                    break;
                                }
                            case "HEADUP":
                                {
                                    bSuccess = _dmc.HeadUp();
                                    break;
                                }
                            case "SHUTDOWN":
                                {
                                    // SHUTDOWN leaves bSuccess false even after disconnecting.
                                    _dmc.DisconnectFromGalil();
                                    break;
                                }
                            // Only the strings "0" to "4" go to ChangeSchedule, and they return
                            // false. Any other digit, such as "5", falls to the default branch and
                            // is sent raw.
                            case "0":
                                {
                                    _dmc.ChangeSchedule(sCommand);
                                    break;
                                }
                            case "1":
                                {
                                    _dmc.ChangeSchedule(sCommand);
                                    break;
                                }
                            case "2":
                                {
                                    _dmc.ChangeSchedule(sCommand);
                                    break;
                                }
                            case "3":
                                {
                                    _dmc.ChangeSchedule(sCommand);
                                    break;
                                }
                            case "4":
                                {
                                    _dmc.ChangeSchedule(sCommand);
                                    break;
                                }
                            // Any unlisted text is passed straight to the controller, and success
                            // means only that apiCommand returned a non-null value.
                            default:
                                {
                                    //Send actual command to motion controller
                                    bSuccess = _dmc.GetDMCApiObject.apiCommand(sCommand, ref sStatus) != null;
                                    break;
                                }
                        }
                    }
                }
                else
                {
                    // This branch runs only when _dmc is null, so the nested check is false and
                    // the method returns false with an empty status.
                    try
                    {
                        //Motion controller hasn't been initialized yet, so power it up which opens
                        //the comm port & downloads the DMC file if it needs to
                        if (_dmc != null)
                            bSuccess = SendDMCCommand("POWER", out sStatus);
                    }
                    catch (Exception exc)
                    {
                        sStatus = exc.Message;
                        MessageBox.Show(exc.Message + " at Utility::SendDMCCommand Subroutine");
                        return (false);
                    }
                }

            }

            // sStatus holds any controller reply written by apiCommand, and the empty string
            // otherwise.
            return (bSuccess);


        } // SendDMCCommand()


        public void SendStopCommand(bool updateControl)
        {
            // sResponse takes the controller replies, but none of them are checked.
            string sResponse = string.Empty;

            // The stop-click flag is set first, before any step that might throw.
            _fStopCommandClick = true;

            try
            {
                // Invokes the form's EnabledFindLidFindBaseButton delegate through IWinutil before
                // the controller is stopped.
                WindowUtility.__EnabledButton PushButton = IWinutil.EnabledFindLidFindBaseButton;
                PushButton();

                #region if the system is in loopingforboat process, stops it
                // Setting _fStop and clearing _fLoopForBoat ends the boat loop. SendHomeCommand
                // and SendParkCommand refuse to run while _fLoopForBoat is set.
                if (_fLoopForBoat)
                {
                    _fStop = true;
                    _fLoopForBoat = false;
                }
                #endregion

                // This extra controller command is sent only when both WeldMonitorOption and
                // SparkDetection are set.
                if (WeldMonitorOption)
                {
                    if (SparkDetection)
                        _dmc.GetDMCApiObject.apiCommand("HX4;CB36", ref sResponse);
                }


                // These commands go directly through the API object, not through SendDMCCommand,
                // so dmcLock is not taken and a null _dmc throws into the catch.
                _dmc.GetDMCApiObject.apiCommand("CB56;", ref sResponse);

                _dmc.GetDMCApiObject.apiCommand("ST;OCY=0;WT10;XQ#STP", ref sResponse);

                // RunFlag must be read here, before it is cleared below, because this extra
                // command is sent only when a run was active.
                if (RunFlag)
                {
                    _dmc.GetDMCApiObject.apiCommand("HX3;CB11", ref sResponse);
                    System.Threading.Thread.Sleep(10);
                }


                // The home, park, run, weld and pick-and-place flags are cleared only if every
                // controller call above succeeded. An exception skips these resets.
                _fHomeInProcess = false;
                _fParkInProcess = false;
                RunFlag = false;
                _fWeldInProcess = false;
                this.fInitiatePickPlace = false;

                //these flags prevent the system from processing the last workholder again
                if (WSeqDone) CycCompleted = true;
                // Example: WSeqDone true and CycCompleted false become CycCompleted true and
                // WSeqDone false. When both start false, nothing changes.
                if (CycCompleted) WSeqDone = false;

                // The start button is reset both before and after the image update, so it ends in
                // the off state either way.
                IWinutil.StartButton.Tag = 0;
                IWinutil.StartButton.Value = false;

                // Each old button image is disposed before the replacement is loaded with
                // Bitmap(Type, string), which reads the named resource from the type's assembly.
                if (updateControl)
                {
                    //change the stop button
                    IWinutil.BtnStop.Image.Dispose();
                    IWinutil.BtnStop.Image = null;
                    IWinutil.BtnStop.Image = new Bitmap(GetType(), "Resource.StopUp.jpg");

                    IWinutil.BtnHome.Image.Dispose();
                    IWinutil.BtnHome.Image = null;
                    IWinutil.BtnHome.Image = new Bitmap(GetType(), "Resource.HomeUp.jpg");

                    IWinutil.BtnPark.Image.Dispose();
                    IWinutil.BtnPark.Image = null;
                    IWinutil.BtnPark.Image = new Bitmap(GetType(), "Resource.ParkUp.jpg");
                }

                IWinutil.StartButton.Tag = 0;
                IWinutil.StartButton.Value = false;
            }

            catch (Exception exc)
            {
                // Errors are only shown to the user. The method has no return value and does not
                // report failure to its caller.
                MessageBox.Show(exc.Message + " at Utility::SendStopCommand Subroutine");
            }
        }

        public void SendHomeCommand()
        {
            // _fHomeInProcess is set true before the checks, so a refused request or a failed home
            // leaves it true.
            _fHomeInProcess = true;
            this.ErrFlag = false;

            if (_fLoopForBoat)
            {
                MessageBox.Show("Please Stop the system first!");
            }
            else if (ChkDmcRun() || RunFlag)
            {
                // ChkDmcRun is queried first, and RunFlag is checked only when ChkDmcRun returns
                // false.
                MessageBox.Show("Please Stop the system first!");
            }
            else
            {
                if (!SendDMCCommand("HOME", out sDMCStatus))
                {
                    // DoEvents lets the failure text repaint straight away.
                    IWinutil.AF1250CustomControl.Text = "Failed to home the system";
                    Application.DoEvents();
                }
                else
                {
                    // A successful home sets RunFlag and CycCompleted and clears SysHome and
                    // bNeedToHome. Clearing bNeedToHome makes the DMC dialog available again.
                    RunFlag = true;
                    SysHome = false;
                    CycCompleted = true;
                    _fHomeInProcess = false;
                    bNeedToHome = false;
                }
            }
        }

        public void SendParkCommand()
        {
            // _fParkInProcess is set true first. The early returns below leave it true, and it is
            // cleared only at the parts-check path or the park-only path.
            _fParkInProcess = true;
            ErrFlag = false;

            bool bOkToPark = false;
            string sCommand = string.Empty;

            if (_fLoopForBoat)
            {
                MessageBox.Show("Please Stop the system first!");
            }
            else
            {
                // The loop body returns, so it runs at most once: if the controller reports
                // running, the method waits one second and returns without parking.
                while (ChkDmcRun())
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1000);
                    return;
                }

                // Right after startup, the park program is started directly through dmcObject
                // rather than SendDMCCommand, so dmcLock is not taken and no flags change.
                if (fSystemJustStart)
                {
                    dmcObject.GetDMCApiObject.apiCommand("XQ#PARK", ref sCommand);
                }
                else
                {

                    // RunFlag and CycCompleted are set before parking, and the start button is
                    // switched off.
                    RunFlag = true;
                    this.CycCompleted = true; //FLAG SAYS YOU CAN BLOW
                    IWinutil.StartButton.Tag = 0;
                    IWinutil.StartButton.Value = false;

                    // A park-button request clears _fParkOnly and parks straight away. If that
                    // PARK command fails, the code falls through to the parts check below.
                    if (_fParkOnly)//clicking the parking button
                    {
                        //restore the park only flag again
                        _fParkOnly = false;
                        _fParkInProcess = false;

                        if (SendDMCCommand("PARK", out sDMCStatus))
                        {
                            //waiting until all movements' done
                            WaitDmcDone();

                            if (IWinutil.BtnPark.Image != null)
                                IWinutil.BtnPark.Image.Dispose();
                            IWinutil.BtnPark.Image = new Bitmap(GetType(), "Resource.ParkUp.jpg");

                            sDMCStatus = string.Empty;
                            RunFlag = false;

                            System.Threading.Thread.Sleep(100);
                            return;
                        }
                    }
                    

                    // Looks for any part whose Status is not 0. Example: statuses {0, 0, 2} set
                    // bOkToPark true at the third part, and {0, 0, 0} leave it false.
                    for (uint i = 0; i <= IWinutil.CurrentSchedule.Parts.GetUpperBound(0); i++)
                    {
                        if (IWinutil.CurrentSchedule.Parts[i].Status != 0)
                        {
                            bOkToPark = true;
                            break;
                        }
                    }

                    //if either pass or fail, 1 is set
                    if (bOkToPark == false)
                    {
                        // When every part has Status 0, the weld cycle is completed and the live
                        // image toggled before the park program starts directly.
                        WeldCycCompleted();
                        IWinutil.EnableDisableLiveImage();
                        dmcObject.GetDMCApiObject.apiCommand("XQ#PARK", ref sCommand);
                        WaitDmcDone();
                    }
                    else
                    {
                        // When some part has a status, parking goes through SendDMCCommand, and
                        // RunFlag is cleared only if PARK succeeds.
                        if (SendDMCCommand("PARK", out sDMCStatus))
                        {
                            //the change the button for park button to the original icon
                            if (IWinutil.BtnPark.Image != null)
                                IWinutil.BtnPark.Image.Dispose();
                            IWinutil.BtnPark.Image = new Bitmap(GetType(), "Resource.ParkUp.jpg");

                            sDMCStatus = string.Empty;
                            RunFlag = false;
                            //waiting until all movements' done
                            WaitDmcDone();
                        }
                    }
                    
                    // Reached on both parts-check paths, but not after the early returns above.
                    _fParkInProcess = false;
                }
            }
        }

        private void SendPowerCommand()
        {
            try
            {
                // The UI below follows PwrOn rather than the command's result, because POWER
                // toggles PwrOn inside SendDMCCommand.
                SendDMCCommand("POWER", out sDMCStatus);//the power can only be turned on after homing

                // Power on shows the on-switch image, sets Tag 1 and shows the navy POWER ON
                // label.
                if (PwrOn)
                {
                    if (IWinutil.BtnPower.Image != null)
                        IWinutil.BtnPower.Image.Dispose();
                    IWinutil.BtnPower.Image = new Bitmap(GetType(), "Resource.OnSwitch.jpg");
                    IWinutil.BtnPower.Tag = 1;
                    IWinutil.LabelPower.Text = "POWER ON";
                    IWinutil.LabelPower.ForeColor = Color.Navy;
                }
                else
                {
                    //turn off the power and shutdown the motion controletr options on click event from frmMonitor - keep from showing 2 dialog boxes
                    //because if power is off we are doing shutdown anyway
                    if (_fInitializePower == true)
                        return;

                    if (IWinutil.BtnPower.Image != null)
                        IWinutil.BtnPower.Image.Dispose();
                    // Power off shows the off-switch image and disables the IO menu, start, jog,
                    // boat buttons and main tab control.
                    IWinutil.BtnPower.Image = new Bitmap(GetType(), "Resource.OffSwitch.jpg");
                    IWinutil.BtnPower.Tag = 0;
                    IWinutil.LabelPower.Text = "POWER OFF";
                    IWinutil.LabelPower.ForeColor = Color.Red;
                    IWinutil.MenuIO.Enabled = false;
                    IWinutil.StartButton.Enabled = false;
                    IWinutil.BtnJog.Enabled = false;
                    IWinutil.ButtonGetBoat.Enabled = false;
                    IWinutil.ButtonRemoveBoat.Enabled = false;
                    IWinutil.TabcontrolMain.Enabled = false;
                }

                // Any text left in sDMCStatus, such as the controller reply written in the EmgStop
                // branch of POWER, is shown as an error. It is then cleared and bFailCommunication
                // is set.
                if (sDMCStatus.Length > 0)
                {
                    MessageBox.Show(sDMCStatus, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    sDMCStatus = string.Empty;
                    this.bFailCommunication = true;
                }
                else
                    this.bFailCommunication = false;
            }
            catch (Exception exc)
            {
                // An exception leaves the power button and labels in whatever state they had
                // reached.
                MessageBox.Show(exc.Message + " at Utility::SendPowerCommand Subroutine");
            }

        }//SendPowerCommand()




        #endregion


    } // class Utility

    #endregion

} // namespace
