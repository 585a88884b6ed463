/*
 * Runs whole operator scenarios on the program's main window. Each test starts the program through
 * MainWindowTests.StartProgram, finds the new MainForm and clicks its buttons on the UI thread
 * through Invoke. Results are then checked with raw controller commands, on the window, in the
 * DatabaseCentre store and in written files. The constructor starts a Python HF25 simulator on a
 * fresh link path and stores that link as the HF25 port. Dispose closes the window, stops the
 * simulator and writes the collected status lines and message texts to the test output. Helpers
 * other than the static ones need Start first, because they use _form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using GarsaRix;
using MELDERIX_INI_AF1250;
using SelreFen;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    /// <summary>
    /// The operator's jobs on the main window, each run from the program's own start against the simulated
    /// controller and the HF25 stand-in: the window's buttons clicked, the result checked at the controller,
    /// on the window, in the store and in the files written. Message boxes are answered OK and kept.
    /// </summary>
    [Collection("DMC controller")]
    public class OperatorJobsTests : IDisposable
    {
        readonly ITestOutputHelper _output;
        /// <summary>
        /// A new name for each test instance, so simulators never share a link; Dispose deletes it.
        /// </summary>
        readonly string _link = "/tmp/HF25-jobs-" + Guid.NewGuid().ToString("N");
        readonly Process _hf25;
        /// <summary>
        /// Message-box texts, added by the Watch thread and read under a lock.
        /// </summary>
        readonly List<string> _messages = new List<string>();
        /// <summary>
        /// Status lines, each added only when it differs from the previous one.
        /// </summary>
        readonly List<string> _status = new List<string>();
        Thread _program;
        /// <summary>
        /// Set by the callback given to StartProgram and checked after the program closes.
        /// </summary>
        Exception _failure;
        MainForm _form;
        /// <summary>
        /// Volatile because Dispose clears it on the test thread while the Watch thread reads it.
        /// </summary>
        volatile bool _fWatch = true;

        public OperatorJobsTests(ITestOutputHelper output)
        {
            _output = output;
            // Constructed only for its effects; the instance is not kept.
            new MainWindowTests();
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the base directory until the simulator script is found. TrimEnd makes
            // GetDirectoryName drop a whole directory rather than only a trailing '/'.
            while (!File.Exists(Path.Combine(dir, "stubs", "HF25", "hf25sim.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            // With -u, Python's stdout is unbuffered, so the line read next arrives as soon as the
            // simulator prints it.
            _hf25 = Process.Start(new ProcessStartInfo("python3", "-u \"" + Path.Combine(dir, "stubs", "HF25", "hf25sim.py") + "\" " + _link)
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the simulator prints its first line, so it is running before its link
            // is stored as the port. The line's text is not used.
            _hf25.StandardOutput.ReadLine();
            string settings = Path.GetTempFileName();
            // The HF25 settings record: the link path as port, 9600 baud, 8 data bits, no parity,
            // one stop bit.
            File.WriteAllText(settings, "<DocumentElement><HF25><PortName>" + _link + "</PortName><BaudRate>9600</BaudRate>"
                + "<Parity>None</Parity><DataBits>8</DataBits><StopBits>One</StopBits></HF25></DocumentElement>");
            // Writes the settings into the store; the temporary file is deleted right after.
            new DatabaseCentre().UpdateHF25DataToDataBase(settings);
            File.Delete(settings);
        }

        public void Dispose()
        {
            // Close must run on the UI thread. BeginInvoke posts it without waiting, and it is
            // only posted while the program thread is still alive.
            if (_form != null && _program.IsAlive)
                _form.BeginInvoke(new Action(_form.Close));
            // Allows 15 seconds for the program to end. The result is only logged, not asserted.
            bool fClosed = _program == null || MainWindowTests.Ended(_program, 15000);
            _output.WriteLine("closed: " + fClosed);
            // Stops the Watch loop before the simulator goes away.
            _fWatch = false;
            _hf25.Kill();
            _hf25.WaitForExit();
            File.Delete(_link);
            // Written last, so the output holds the whole run, including anything shown while the
            // window closed.
            foreach (string s in _status)
                _output.WriteLine("status: " + s);
            foreach (string s in _messages)
                _output.WriteLine("message: " + s);
        }

        /// <summary>The README's start: the program's entry point, up to the window showing the user and power on.</summary>
        void Start()
        {
            // A window an earlier start left open is not this start's.
            var earlier = Application.OpenForms.OfType<MainForm>().ToList();
            // Any exception from the program thread lands in _failure.
            _program = MainWindowTests.StartProgram(ex => _failure = ex);
            // The assignment inside the condition keeps the first new MainForm found. Its handle
            // must exist before Invoke or BeginInvoke can target it.
            WaitFor(() => (_form = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => !earlier.Contains(f))) != null && _form.IsHandleCreated, "the window");
            // A background thread, so it never keeps the process alive.
            new Thread(Watch) { IsBackground = true }.Start();
            // The window's timer runs once the start is over and asks for homing.
            WaitStatus("Home system required!");
            // On reads the label on the UI thread.
            Assert.Equal("POWER ON", On(() => _form.LabelPower.Text));
        }

        /// <summary>Answers every message box with OK and keeps its text; keeps every status line shown.</summary>
        void Watch()
        {
            // Ends when Dispose clears the flag or the program thread finishes.
            while (_fWatch && _program.IsAlive)
            {
                try
                {
                    // A message box shown while the window closes is answered through itself.
                    Control target = _form.IsHandleCreated ? (Control)_form : Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.IsHandleCreated);
                    if (target == null) { Thread.Sleep(100); continue; }
                    // BeginInvoke does not block this thread. A modal message box keeps pumping
                    // messages, so the posted action runs inside the box's own loop and can close
                    // it.
                    target.BeginInvoke(new Action(() =>
                    {
                        string s = _form.AF1250CustomControl.Text;
                        // Repeats are collapsed: statuses A, A, B are stored as A|B. Because the
                        // text is sampled every 100 ms, a status shown for less than that may not
                        // be recorded.
                        lock (_status) if (_status.LastOrDefault() != s) _status.Add(s);
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            // The text is read from the box's non-public msgbox_text field before
                            // its first button is clicked.
                            lock (_messages) _messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                            f.Controls.OfType<Button>().First().PerformClick();
                        }
                    }));
                }
                catch (InvalidOperationException) { }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The deadline uses wall-clock time, 60 seconds by default. A condition that is already
        /// true returns at once, without sleeping.
        /// </summary>
        static void WaitFor(Func<bool> condition, string what, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "no " + what);
                Thread.Sleep(100);
            }
        }

        void WaitStatus(string text)
        {
            string sShown;
            // The watch adds to the list meanwhile.
            lock (_status) sShown = string.Join("|", _status);
            WaitFor(() => { lock (_status) return _status.Any(s => s.Contains(text)); }, "status " + text + " in " + sShown);
        }

        T On<T>(Func<T> f)
        {
            // Invoke blocks until the function has run on the UI thread, then casts its result.
            return (T)_form.Invoke(f);
        }

        void Click(string name)
        {
            // Finds the button among nested controls and clicks it on the UI thread.
            _form.Invoke(new Action(() => ((Button)_form.Controls.Find(name, true)[0]).PerformClick()));
        }

        /// <summary>The start switch: a click toggles it and runs the window's click handler.</summary>
        void ClickStart()
        {
            // OnClick is protected, so reflection is used to raise the click as a real one would.
            _form.Invoke(new Action(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(_form.StartButton, new object[] { EventArgs.Empty })));
        }

        string Ask(string command)
        {
            string reply = string.Empty;
            Assert.NotNull(_form.Utility.dmcObject.GetDMCApiObject.apiCommand(command, ref reply));
            // " 1.0000\r\n:" becomes "1.0000", the form every assert in this class compares
            // against.
            return reply.Replace("\r\n:", "").Trim();
        }

        void Home()
        {
            Click("btnHome");
            // HOMED sets SysHome first, then the travel limits, then enables the controls.
            WaitFor(() => _form.Utility.SysHome && On(() => _form.StartButton.Enabled), "HOMED");
        }

        static SimulatedController Cell
        {
            // The same address the DALDATIX tests write to the registry.
            get { return SimulatedController.At("127.0.0.1"); }
        }

        static void SetIni(string value, string key, string section)
        {
            string msg;
            // Writes to the ini file under the startup path; the error message is ignored.
            new Ini(Application.StartupPath).WriteIni(value, key, section, out msg);
        }

        void SelectAll()
        {
            // Calls the grid's select-all handler directly, with no sender.
            _form.Invoke(new Action(() => _form.PACustomControl.SelectAllPart(null, EventArgs.Empty)));
        }

        [Fact]
        public void PowerOffAndOn()
        {
            Start();
            // After a normal start, no status line mentions HF25.
            Assert.DoesNotContain(_status, s => s.Contains("HF25"));
            Click("btnPower");
            WaitStatus("POWER OFF!!!");
            Assert.False(_form.Utility.PwrOn);
            Assert.Equal("POWER OFF", On(() => _form.LabelPower.Text));
            // With power off, Start is disabled.
            Assert.False(On(() => _form.StartButton.Enabled));

            Click("btnPower");
            WaitFor(() => _form.Utility.PwrOn, "power on");
            Assert.Equal("POWER ON", On(() => _form.LabelPower.Text));
            // Power-on sets output 3, just as DMC.PowerOn does in the DALDATIX tests.
            Assert.Equal("1.0000", Ask("MG @OUT[3]"));
        }

        [Fact]
        public void HomeParkAndStop()
        {
            Start();
            Home();
            Assert.True(On(() => _form.StartButton.Enabled && _form.BtnJog.Enabled));
            // After HOMED has set the limits, _BLX must read something other than -2147483648, the
            // smallest 32-bit integer.
            Assert.NotEqual("-2147483648.0000", Ask("MG _BLX"));

            Click("btnPark");
            WaitStatus("Parked!");

            // Sets output 56, so Stop is seen to clear it.
            Ask("SB56");
            Click("btnStop");
            WaitStatus("STOP!!!");
            Assert.Equal("0.0000", Ask("MG @OUT[56]"));
            Assert.False(_form.Utility.RunFlag);
        }

        [Fact]
        public void WeldPickPlaceVisionAndCheckToggle()
        {
            Start();
            Home();
            foreach (string name in new[] { "btnWeld", "btnPickAndPlace", "btnCheck" })
            {
                object tag = On(() => _form.Controls.Find(name, true)[0].Tag);
                Click(name);
                // Each button must change its Tag after a single click.
                Assert.True(!tag.Equals(On(() => _form.Controls.Find(name, true)[0].Tag)), name + " " + tag);
            }
            // PPOFF is the inverse of the pick-and-place button's Tag.
            Assert.Equal((int)On(() => _form.BtnPickAndPlace.Tag) == 1 ? "0.0000" : "1.0000", Ask("MG PPOFF"));
            Assert.Equal(1, On(() => _form.BtnCheck.Tag));
            // After these clicks, the controller's NOWPWR must be 1 and the no-weld-power box must
            // be checked.
            Assert.Equal("1.0000", Ask("MG NOWPWR"));
            Assert.True(On(() => _form.CkbNoWeldPower.Checked));
        }

        [Fact]
        public void PartGridSelectClearAndLock()
        {
            // The lock file as GetSchedule leaves it for a schedule with vision data: every position unlocked.
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Data", "VisionData"));
            // Sixteen lines of "0", one per position in the grid.
            File.WriteAllText(Path.Combine(Application.StartupPath, "Data", "LockPos.dat"), string.Concat(Enumerable.Repeat("0\r\n", 16)));
            Start();
            // The vision tools the lock saves with it in the schedule's vision zip (VisionManager clears them at start).
            File.WriteAllText(Path.Combine(Application.StartupPath, "Data", "VisTools.vpp"), "");
            SelectAll();
            // Select-all marks every part with status 1; clear-all, below, sets them back to 0.
            Assert.All(_form.CurrentSchedule.Parts, p => Assert.Equal(1, p.Status));
            _form.Invoke(new Action(() => _form.PACustomControl.ClearAllPart(null, EventArgs.Empty)));
            Assert.All(_form.CurrentSchedule.Parts, p => Assert.Equal(0, p.Status));

            string data = Path.Combine(Application.StartupPath, "Data");
            try
            {
                // Locking position 2 writes 512 on the file's second line, leaves its neighbours
                // at 0 and saves Default.zip. A second call writes 0 there again.
                _form.Invoke(new Action(() => _form.PACustomControl.DisableEnablePosition(null, EventArgs.Empty, 2)));
                Assert.Equal(new[] { "0", "512", "0" }, File.ReadAllLines(Path.Combine(data, "LockPos.dat")).Take(3));
                Assert.True(File.Exists(Path.Combine(data, "VisionData", "Default.zip")));
                _form.Invoke(new Action(() => _form.PACustomControl.DisableEnablePosition(null, EventArgs.Empty, 2)));
                Assert.Equal("0", File.ReadAllLines(Path.Combine(data, "LockPos.dat"))[1]);
            }
            finally
            {
                // Removes both files whatever happens, so the next start sees no locks.
                File.Delete(Path.Combine(data, "VisionData", "Default.zip"));
                File.Delete(Path.Combine(data, "LockPos.dat"));
            }
        }

        [Fact]
        public void StartRunsTheCycleOverTheSelectedParts()
        {
            string csv = Path.Combine(Application.StartupPath, "Log", "PPData.CSV");
            // The log's length is taken before the run, so growth can be checked afterwards.
            long before = File.Exists(csv) ? new FileInfo(csv).Length : 0;
            // One second earlier, so file timestamps with coarse resolution still count as written
            // during the run.
            DateTime started = DateTime.Now.AddSeconds(-1);
            int[] iChosen = { 0, 5 };
            Start();
            Home();
            // Two parts of the new grid clicked, as the operator chooses them.
            foreach (int iPart in iChosen)
                _form.Invoke(new Action(() => JogTests.Raise(_form.PACustomControl.Controls[0].Controls[iPart], "OnMouseDown",
                    new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0))));
            ClickStart();
            // The shipped schedule has no vision: the start leaves the vision device off.
            Assert.False(_form.Utility.VisDevOn);
            // The chosen parts placed, then welded in the X pass and, the table turned, in the Y pass.
            WaitFor(() => iChosen.All(i => _form.CurrentSchedule.Parts[i].Status == 64), "parts done", 120);
            WaitStatus("Parked!");
            // Then the table turned back to zero (X) for the next cycle.
            WaitFor(() => Ask("MG @OUT[8]") == "0.0000", "the table at zero");
            List<Control> parts = On(() => _form.PACustomControl.Controls[0].Controls.Cast<Control>().ToList());
            for (int i = 0; i < parts.Count; i++)
            {
                Assert.Equal(iChosen.Contains(i) ? 64 : 0, _form.CurrentSchedule.Parts[i].Status);
                // Chosen cells finish at status 64 and shown Lime; the others stay at 0 and Black.
                Assert.Equal(iChosen.Contains(i) ? Color.Lime : Color.Black, On(() => parts[i].BackColor));
            }
            Assert.True(new FileInfo(csv).Length > before);
            Assert.Equal("0.0000", Ask("MG @OUT[5]"));
            Assert.Equal("1.0000", Ask("MG WTPLACE"));
            // The track, stepped by 0.001 after each of the 4 welds but the first, is stored.
            Assert.Equal(0.503, new DatabaseCentre().RetrieveCurrentTrackData("X", "Default"), 6);
            Assert.Equal("0.503", On(() => _form.LabelTracks.Text));

            Click("btnClose");
            // Closing must end the program thread within 30 seconds.
            Assert.True(_program.Join(30000));
            // The process log of this run, written out as the program closes.
            Assert.Contains(new DirectoryInfo(Path.Combine(Application.StartupPath, "Log")).GetFiles("ProcessParams_*.LOG").Where(f => f.LastWriteTime >= started),
                f => File.ReadAllText(f.FullName).Contains("Welding Pass 2 Part Y axis.") && File.ReadAllText(f.FullName).Contains("Process Params:"));
        }

        [Fact]
        public void StartWithNestVacuumLowStops()
        {
            Start();
            Home();
            SelectAll();
            // The simulated cell reports part 3 missing; the finally block puts it back.
            Cell.SetPartMissing(3, true);
            try
            {
                ClickStart();
                WaitStatus("Insufficient Nest Vacuum Error!");
            }
            finally { Cell.SetPartMissing(3, false); }
            Assert.False(_form.Utility.RunFlag);
            // After the refused start, _XQ0 must read -1.
            Assert.Equal(-1, double.Parse(Ask("MG _XQ0")));
            // No part is left at status 4.
            Assert.DoesNotContain(_form.CurrentSchedule.Parts, p => p.Status == 4);
        }

        [Fact]
        public void StartWithEmergencyStopSet()
        {
            Start();
            Home();
            SelectAll();
            // The simulated cell raises abort before the start; the finally block clears it for
            // later tests.
            Cell.SetAbort(true);
            try
            {
                ClickStart();
                WaitStatus("Emergency Stop Activated!!");
            }
            finally { Cell.SetAbort(false); }
            // The refusal leaves EmgStop set and RunFlag clear.
            Assert.True(_form.Utility.EmgStop);
            Assert.False(_form.Utility.RunFlag);
        }

        [Fact]
        public void GetBoatAndRemoveBoatWithTheBoatLoader()
        {
            // Written before Start, so the program reads the option as it starts. The ini value is
            // not reset afterwards.
            SetIni("True", "AuerBoatLoader", "Options");
            Start();
            Home();
            // A stopped cycle leaves the pick valve on: the park before the boat moves would report a lid on the pick stem.
            Ask("CB5");
            // The boat on the table is exchanged: the unload request answered by input 17, then the load request;
            // the new boat is held on the nest vacuum.
            _form.BeginInvoke(new Action(() => _form.ButtonGetBoat.PerformClick()));
            // BeginInvoke frees the test thread to watch statuses while the handler runs its whole
            // sequence on the UI thread.
            WaitStatus("Boat at transfer position");
            WaitFor(() => Ask("MG @OUT[56]") == "1.0000", "the nest vacuum on");
            // Locked because the Watch thread adds to the list.
            lock (_status) Assert.Contains("UnloadDone success", _status);
            Assert.True(_form.Utility.BoatLoaded);
            Assert.Equal("0.0000", Ask("MG @IN[17]"));
            Assert.Equal("0.0000", Ask("MG @OUT[47]"));
            // Input 17 and output 47 read 0 and output 50 reads 1 once the boat is loaded.
            Assert.Equal("1.0000", Ask("MG @OUT[50]"));

            // The boat goes back to the magazine and the table is left empty.
            _form.BeginInvoke(new Action(() => _form.ButtonRemoveBoat.PerformClick()));
            // Both output 50 and output 48 must read 0 before the transfer counts as done.
            WaitFor(() => Ask("MG @OUT[50]") == "0.0000" && Ask("MG @OUT[48]") == "0.0000", "the unload request cleared");
            // The expected status contains a line break, as the window shows it.
            WaitStatus("Boat was transfer\r\nback to magazine");
            // With the boat back, input 17 reads 1 and the nest vacuum (output 56) is off.
            Assert.Equal("1.0000", Ask("MG @IN[17]"));
            Assert.Equal("0.0000", Ask("MG @OUT[56]"));
            lock (_status) Assert.DoesNotContain(_status, s => s.Contains("Unable") || s.Contains("couldn't"));
        }

        /// <summary>Clicks SCHEDULE and answers the ScheduleOption dialog: a change to the named schedule, or Edit.</summary>
        void ChooseSchedule(string sScheduleName)
        {
            // Posted rather than invoked, so the test is not held while the handler shows the
            // dialog.
            _form.BeginInvoke(new Action(() => _form.BtnSchedule.PerformClick()));
            ScheduleOption option = null;
            // Polls on the UI thread for a visible ScheduleOption.
            WaitFor(() => (option = On(() => Application.OpenForms.OfType<ScheduleOption>().FirstOrDefault(f => f.Visible))) != null, "ScheduleOption");
            _form.Invoke(new Action(() =>
            {
                ((RadioButton)option.Controls.Find(sScheduleName == null ? "rbnEditSchedule" : "rbnChangeSchedule", true)[0]).Checked = true;
                // A null name picks Edit, which needs no schedule from the combo box.
                if (sScheduleName != null)
                    option.Controls.Find("cbSchedule", true)[0].Text = sScheduleName;
                ((Button)option.Controls.Find("btnScheduleOK", true)[0]).PerformClick();
            }));
        }

        string HF25(string sCommand)
        {
            // SendCommandToHF25 is non-public; reflection calls it on the window's utility object
            // and returns the simulator's reply.
            return (string)typeof(WindowUtility).GetMethod("SendCommandToHF25", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(_form.Utility, new object[] { sCommand });
        }

        [Fact]
        public void ScheduleChangeAndEdit()
        {
            Start();
            ChooseSchedule("Default");
            // The change is complete once the grid no longer needs rebuilding and the dialog has
            // closed.
            WaitFor(() => !_form.Utility.IsNeedToCreatePlaceArrayControl && !Application.OpenForms.OfType<ScheduleOption>().Any(), "the part grid rebuilt");
            Assert.Equal("Default", On(() => _form.LabelScheduleName.Text));
            // The store records Default as the selection under "Benchmark".
            Assert.Equal("Default", new DatabaseCentre().RetrieveSelectedSchedule("Benchmark"));
            foreach (string slot in new[] { "0", "1", "2" })
            {
                // Loads each of slots 0 to 2 on the simulator and checks that its schedule reply
                // contains UP1.
                HF25("LOAD " + slot);
                Assert.Contains("UP1", HF25("SCHEDULE GET"));
            }
            // The Default grid has 16 cells.
            Assert.Equal(16, On(() => _form.PACustomControl.Controls[0].Controls.Count));

            ChooseSchedule(null);
            ScheduleDialog editor = null;
            WaitFor(() => (editor = On(() => Application.OpenForms.OfType<ScheduleDialog>().FirstOrDefault(f => f.Visible))) != null, "the schedule editor");
            Assert.Equal("Default", editor.ScheduleName);
            // The main window stays hidden while the editor is open and reappears when it closes.
            Assert.False(On(() => _form.Visible));
            _form.Invoke(new Action(editor.Close));
            WaitFor(() => On(() => _form.Visible), "the window back");

            // Notes that name a special control file send its parameters to the controller.
            _form.Invoke(new Action(() =>
            {
                // The option flag and notes only take effect when SetCurSch re-applies the current
                // schedule.
                _form.CurrentSchedule.Options |= WindowUtility.SPCLDMCOPT;
                _form.CurrentSchedule.SpclTxt = "/*CONTROL FILE SPCL.DMC\r\n/*PARAMETERS 1\r\n/*P.1.LABEL SPLEN\r\n/*P.1.UNIT INCH\r\n"
                    + "/*P.1.MIN 0\r\n/*P.1.MAX 1\r\n/*P.1.VALUE 0.25\r\n";
                _form.Utility.SetCurSch(null);
            }));
            // The noted value 0.25 reaches the controller as 5000, which is 20000 per unit.
            Assert.Equal("5000.0000", Ask("SPLEN=?"));
        }

        [Fact]
        public void ElectrodeUsageShownAndReset()
        {
            SetIni("True", "ElectrodeCountEnable", "ElectrodeUsage");
            SetIni("7", "ElectrodeUsageCount", "ElectrodeUsage");
            SetIni("100", "ElectrodeUsageMax", "ElectrodeUsage");
            Start();
            // Remaining uses shown as max − count: 100 − 7 = 93.
            Assert.Equal("93", On(() => _form.TextboxtWeldCount.Text));
            Assert.True(On(() => _form.ButtonWeldCountReset.Visible));
            Click("btnWeldCountReset");
            Assert.Equal("100", On(() => _form.TextboxtWeldCount.Text));
            // The reset also writes 0 to the count in the ini file.
            Assert.Equal("0", new Ini(Application.StartupPath).ReadIni("ElectrodeUsageCount", "ElectrodeUsage"));
        }

        [Fact]
        public void CloseDisconnectsAndFlushesTheLog()
        {
            DateTime started = DateTime.Now.AddSeconds(-1);
            Start();
            // Kept before Close, so the connection can still be checked after the window is gone.
            DALDATIX.DMC dmc = _form.Utility.dmcObject;
            string log = Path.Combine(Application.StartupPath, "Log", "AF1250.LOG");
            Click("btnClose");
            Assert.True(_program.Join(30000));
            Assert.Null(_failure);
            string reply = string.Empty;
            // A null return after closing shows the controller connection is closed.
            Assert.Null(dmc.GetDMCApiObject.apiCommand("MG _XQ0", ref reply));
            Assert.True(File.GetLastWriteTime(log) >= started);
            // The log on disk holds the power-on message, so it was written out as the program
            // closed.
            Assert.Contains("PON", File.ReadAllText(log));
        }

        [Fact]
        public void StartWithTheNewGridPendingAsksForParts()
        {
            Start();
            Home();
            // A schedule change leaves its part grid to be built before parts can be chosen on it.
            _form.Invoke(new Action(() =>
            {
                // The flag and the click run in one Invoke, so the grid cannot be rebuilt between
                // them.
                _form.Utility.IsNeedToCreatePlaceArrayControl = true;
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form.StartButton, new object[] { EventArgs.Empty });
            }));
            WaitStatus("Please Select Part!");
            Assert.False(_form.Utility.RunFlag);
            Assert.Equal(-1, double.Parse(Ask("MG _XQ0")));
            // The refused start turns the start switch back off.
            Assert.False(On(() => _form.StartButton.Value));
            // No part is left at status 4.
            Assert.DoesNotContain(_form.CurrentSchedule.Parts, p => p.Status == 4);
        }

        [Fact]
        public void VisionToggleOnAVisionSchedule()
        {
            // The schedule made a vision one, as VisionTests does, and restored after.
            var db = new DatabaseCentre();
            Schedule s = new Schedule();
            string err;
            // Default is read from the store, made a vision schedule, then saved; the finally
            // block saves it back with NOVision true.
            Assert.True(db.Retrieve_Schedule("Default", ref s));
            s.NOVision = false;
            Assert.True(db.UpdateDataForScheduleTable(ref s, out err));
            try
            {
                Start();
                Assert.True(On(() => _form.BtnVision.Visible));
                // Off and on again, or on and off: NV, the controller's no-vision flag, is the button's inverse.
                for (int i = 0; i < 2; i++)
                {
                    int iTag = (int)On(() => _form.BtnVision.Tag);
                    Image before = On(() => _form.BtnVision.Image);
                    Click("btnVision");
                    // Each click flips the Tag between 0 and 1 and swaps the button image.
                    Assert.Equal(1 - iTag, On(() => _form.BtnVision.Tag));
                    Assert.NotNull(On(() => _form.BtnVision.Image));
                    Assert.NotSame(before, On(() => _form.BtnVision.Image));
                    Assert.Equal(iTag == 0, _form.Utility.VisDevOn);
                    // A Tag of 0 before the click turns vision on, leaving VisDevOn true and NV at
                    // 0.
                    Assert.Equal(iTag == 0 ? "0.0000" : "1.0000", Ask("MG NV"));
                }
            }
            finally
            {
                s.NOVision = true;
                db.UpdateDataForScheduleTable(ref s, out err);
            }
        }
    }
}
