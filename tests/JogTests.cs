/*
 * Each test starts the program from its entry point, with the HF25 simulator script on a private
 * link, and waits for the main window. It then drives a jog dialog or the window's jog buttons and
 * compares what the simulated controller reports with what was pressed. xUnit creates a new
 * instance per test, so the constructor and Dispose set up and remove the simulator and the stored
 * port each time, while Run starts and closes the program around the test body. Do marshals
 * control access to the window's thread with a 20 s limit, Raise calls protected mouse handlers by
 * reflection to imitate press and release, and Ask parses numeric replies. The shared collection
 * keeps these tests from running alongside IOMenuDialogTests, which use the same controller.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using GarsaRix;
using NationalInstruments.UI.WindowsForms;
using SelreFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jog jobs, from the program's own start: the Jog dialog (JOG button), Jog2 (Tools, Jog
    /// Positions) and the main window's jog-XY buttons, driven as a user drives them, with the
    /// simulated controller's positions checked.
    /// </summary>
    [Collection("DMC controller")]
    public class JogTests : IDisposable
    {
        /// <summary>
        /// The program's main window for the current Run, found by Run's wait loop.
        /// </summary>
        MainForm _form;
        readonly Process _hf25;
        readonly string _link = "/tmp/HF25-test-" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Field initialisers run before the constructor body, so this export is taken before the
        /// port name is rewritten; Dispose stores it back.
        /// </summary>
        readonly string _hf25Settings = new DatabaseCentre().CreateXMLFileForHF25Table();

        public JogTests()
        {
            // Same preparation as the IO menu fixture: ini copied, user Benchmark on schedule
            // Default.
            RuntimeHelpers.RunClassConstructor(typeof(DALDATIXTests).TypeHandle);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AFLOW.ini"), Path.Combine(Application.StartupPath, "AFLOW.ini"), true);
            new DatabaseCentre().UpdateUserTableWithSelectedSchedule("Default", "Benchmark");
            // The start talks to the HF25 power supply before it sets up the machine: the stand-in
            // on a link of this test's own, named in the store for the test (as RS232Tests).
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "HF25", "hf25sim.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            _hf25 = Process.Start(new ProcessStartInfo("python3", "-u \"" + Path.Combine(dir, "stubs", "HF25", "hf25sim.py") + "\" " + _link)
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the script has printed its first line.
            _hf25.StandardOutput.ReadLine();
            string settings = Path.GetTempFileName();
            File.WriteAllText(settings, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(_hf25Settings), "<PortName>[^<]*<", "<PortName>" + _link + "<"));
            // Fails the test at once if the settings naming the private link cannot be stored.
            Assert.True(new DatabaseCentre().UpdateHF25DataToDataBase(settings));
            File.Delete(settings);
        }

        public void Dispose()
        {
            new DatabaseCentre().UpdateHF25DataToDataBase(_hf25Settings);
            File.Delete(_hf25Settings);
            _hf25.Kill();
            _hf25.WaitForExit();
        }

        /// <summary>
        /// Starts the program, runs the body against its main window, and closes it. After a PARK
        /// message the window's thread does not end inside the test host (the message handler calls
        /// Application.DoEvents on the controller's message thread; the program's own process ends):
        /// such a body passes fEnds false.
        /// </summary>
        void Run(Action body, bool fEnds = true)
        {
            // Set by the program thread's callback and asserted only after the window has been
            // closed.
            Exception failure = null;
            // A window an earlier start left open is not this start's.
            var earlier = Application.OpenForms.OfType<MainForm>().ToList();
            Thread program = MainWindowTests.StartProgram(ex => failure = ex);
            DateTime end = DateTime.Now.AddSeconds(60);
            // The window's start ends with the part grid built (RedrawControl).
            while (DateTime.Now < end && (_form == null || !_form.IsHandleCreated || _form.Utility == null || !_form.RedrawControl))
            {
                _form = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => !earlier.Contains(f));
                Thread.Sleep(100);
            }
            try
            {
                Thread.Sleep(1000);
                body();
            }
            finally
            {
                // Dialogs are closed first, each through its own BeginInvoke; ToArray copies the
                // list because closing changes OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is MainForm) && f.IsHandleCreated).ToArray())
                    f.BeginInvoke(new Action(f.Close));
                if (program.IsAlive && _form != null && _form.IsHandleCreated)
                    _form.BeginInvoke(new Action(_form.Close));
                // When the thread has not ended within 30 s, the recorded failure is dropped, so
                // only a program that ended can fail the test this way.
                if (!MainWindowTests.Ended(program, 30000))
                    failure = null;
            }
            Assert.Null(failure);
        }

        /// <summary>Runs the action on the window's thread; a message box left open fails instead of blocking.</summary>
        static T Do<T>(Control control, Func<T> action)
        {
            // A bounded wait instead of Invoke: a modal message box would block Invoke forever,
            // but here the assert fails after 20 s.
            IAsyncResult r = control.BeginInvoke(action);
            Assert.True(r.AsyncWaitHandle.WaitOne(20000), "the window is blocked (a message box?)");
            return (T)control.EndInvoke(r);
        }

        static void Do(Control control, Action action)
        {
            // Wraps the action as a function returning 0 to reuse the bounded wait.
            Do(control, () => { action(); return 0; });
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        internal static void Raise(Control control, string handler, EventArgs e)
        {
            // Calls a protected Control method such as OnMouseDown by name, raising the same event
            // a real press would without moving the pointer.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>Presses a button with the mouse, holds it, and lets it go.</summary>
        static void Press(Form form, string button, int iMilliseconds)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            Do(form, () => Raise(Find<Button>(form, button), "OnMouseDown", e));
            // The hold time sets how far a continuous jog runs; 100 ms and 300 ms presses are used
            // below.
            Thread.Sleep(iMilliseconds);
            Do(form, () => Raise(Find<Button>(form, button), "OnMouseUp", e));
        }

        static T WaitForForm<T>() where T : Form
        {
            // 200 tries of 50 ms give about 10 s before the TimeoutException.
            for (int i = 0; i < 200; i++)
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form != null && form.IsHandleCreated && form.Visible)
                    return form;
                Thread.Sleep(50);
            }
            throw new TimeoutException(typeof(T).Name + " did not open");
        }

        double Ask(string command)
        {
            string reply = string.Empty;
            Assert.NotNull(_form.Utility.dmcObject.GetDMCApiObject.apiCommand(command, ref reply));
            // Strips the prompt and parses invariantly: " 2.5000\r\n:" gives 2.5, and double.Parse
            // accepts the leading blank.
            return double.Parse(reply.Replace("\r\n:", ""), CultureInfo.InvariantCulture);
        }

        static void WaitUntil(Func<bool> condition, string what)
        {
            // 100 tries of 50 ms give about 5 s; the final check makes the failure message name
            // what did not happen.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition(), what);
        }

        [Fact]
        public void JogButtonOpensJogDialogThatJogsTheAxesAndShowsTheController()
        {
            Run(() =>
            {
                // A power-off message left from the start can turn the power off again: on, then home.
                if (!_form.Utility.PwrOn)
                    Do(_form, () => _form.BtnPower.PerformClick());
                WaitUntil(() => _form.Utility.PwrOn, "power on");
                Do(_form, () => _form.BtnHome.PerformClick());
                WaitUntil(() => !_form.Utility.bNeedToHome, "homed");
                // The Jog button is waited for because it turns on only once the system is homed.
                WaitUntil(() => _form.Utility.SysHome && Do(_form, () => _form.BtnJog.Enabled), "Jog enabled once homed");
                // Queued without waiting, since the Jog dialog would otherwise hold the test
                // thread while it is open.
                _form.BeginInvoke(new Action(_form.BtnJog.PerformClick));
                Jog jog = WaitForForm<Jog>();

                Do(jog, () => Find<RadioButton>(jog, "rbnTwo").Checked = true);
                // Jogs run only while held, so only the sign or a lower bound of each move is
                // asserted, not an exact count.
                Press(jog, "btnArmXLeft", 100);
                Assert.True(Ask("TPX") < 0);
                Press(jog, "btnTableYTowardCenter", 300);
                double dY = Ask("TPY");
                Assert.True(dY > 2000);
                Do(jog, () => Find<RadioButton>(jog, "rbnClockwise").Checked = true);
                Press(jog, "btnTheta", 100);
                Assert.True(Ask("TPZ") < 0);
                // X is read after the earlier left jog, so the right jog's check is relative to
                // where X now is.
                double dX = Ask("TPX");
                Press(jog, "btnArmXRight", 300);
                Assert.True(Ask("TPX") > dX + 2000);

                // The lamps and labels follow the controller's IO poll; the analog and arm-down
                // replies are shown without their prompt.
                WaitUntil(() => Do(jog, () => Find<Label>(jog, "lblYCoordinate").Text) == dY.ToString(CultureInfo.InvariantCulture), "Y shown");
                Assert.False(Do(jog, () => Find<Led>(jog, "ledYHome").Value));
                Assert.True(Do(jog, () => Find<Led>(jog, "ledRHome").Value));
                Assert.Equal(" 0.0000", Do(jog, () => Find<Label>(jog, "lblAnalog").Text));
                Assert.Equal(" 0.0000", Do(jog, () => Find<Label>(jog, "lblTime").Text));

                Do(jog, () => Find<RadioButton>(jog, "rbnMotorOff").PerformClick());
                // Motor off sets bit 0x20 of the Y status reply and motor on clears it again.
                Assert.Equal(0x20, (int)Ask("MG _TSY") & 0x20);
                Do(jog, () => Find<RadioButton>(jog, "rbnMotorOn").PerformClick());
                Assert.Equal(0, (int)Ask("MG _TSY") & 0x20);
                // Checking and then unchecking the box leaves output 3 at 0.
                Do(jog, () => { Find<CheckBox>(jog, "ckbBitThree").Checked = true; Find<CheckBox>(jog, "ckbBitThree").Checked = false; });
                Assert.Equal(0, Ask("MG @OUT[3]"));
                // Index 1 is expected to send 1000000 to the controller and store it in the
                // AXES_PROFILE tables.
                Do(jog, () => Find<ComboBox>(jog, "cbTruckSpeed").SelectedIndex = 1);
                Assert.Equal(1000000, Ask("MG TKSP"));
                Assert.Equal("1000000", new DatabaseCentre().RetrieveTruckSpeedFromAXES_PROFILETables());
                // Table centre moves X and Y to the positions held in controller variables WXL and
                // WY.
                Do(jog, () => Find<Button>(jog, "btnTableCenter").PerformClick());
                Assert.Equal(Ask("MG WXL"), Ask("TPX"));
                Assert.Equal(Ask("MG WY"), Ask("TPY"));
                Do(jog, () => { Find<NumericUpDown>(jog, "nud1Inch").Value = 2.5M; Find<Button>(jog, "btnOneInch").PerformClick(); });
                Assert.Equal(2.5, Ask("MG VARMS"));
                Do(jog, () => { Find<TextBox>(jog, "txtDistance").Text = "0.5"; Find<ComboBox>(jog, "cbForce").Text = "500"; Find<Button>(jog, "btnForceTest").PerformClick(); });
                Assert.Equal(0.5, Ask("MG XDIS"));
                Do(jog, () => Find<CheckBox>(jog, "ckbLoop").Checked = true);
                Assert.Equal(1, Ask("MG SHAPE"));
                Do(jog, () => Find<Button>(jog, "btnClose").PerformClick());
                WaitUntil(() => !jog.Visible, "Jog closed");
                // Closing the dialog is expected to set the flag that stops recording for the Jog
                // dialog.
                Assert.True(_form.Utility.dmcObject._CaptureMessage.StopRecordForJogDialog);
            });
        }

        [Fact]
        public void Jog2MovesEachToolToEachReferenceItOffers()
        {
            Run(() =>
            {
                // Tools, then its second item, Jog Positions.
                _form.BeginInvoke(new Action(() => _form.Menu.MenuItems[1].MenuItems[1].PerformClick()));
                Jog2 jog2 = WaitForForm<Jog2>();
                // Reads a display text box as a number.
                Func<string, double> Shown = name => double.Parse(Do(jog2, () => Find<TextBox>(jog2, name).Text));
                ComboBox tools = Find<ComboBox>(jog2, "ToolDropDown");
                ComboBox references = Find<ComboBox>(jog2, "RefPointDropDown");

                Assert.Equal(1.0, Shown("XLeftAbsPosDisplay"));     // AFLOW.ini [Offsets] Park=1,0,0
                // Homing sets the travel limits.
                Do(jog2, () => Find<Button>(jog2, "HomeButton").PerformClick());
                // The forward X limit drops below int.MaxValue once homing has set the travel
                // limits.
                WaitUntil(() => Ask("MG _FLX") < 2147483647, "travel limits set");
                for (int iTool = 0; iTool < 6; iTool++)
                {
                    Do(jog2, () => tools.SelectedIndex = iTool);
                    int iCount = Do(jog2, () => references.Items.Count);
                    // Tool 0 offers 2 references, tools 1 and 2 offer 7, and tools 3 to 5 offer 3.
                    Assert.Equal(iTool == 0 ? 2 : iTool < 3 ? 7 : 3, iCount);
                    for (int iReference = 0; iReference < iCount; iReference++)
                    {
                        Do(jog2, () => references.SelectedIndex = iReference);
                        Do(jog2, () => Find<Button>(jog2, "GoToRefButton").PerformClick());
                        // The controller stops an axis at its travel limit; the relative display
                        // then shows what is left to go.
                        foreach (string[] axis in new[] { new[] { "X", "XLeft", "XLeft" }, new[] { "Y", "Y", "Y" }, new[] { "Z", "XRight", "XRight" } })
                        {
                            double dTarget = Shown(axis[1] + "AbsPosDisplay");
                            // Clamps target × 20000 between the back and forward limits: a target
                            // of 10 with a forward limit of 190000 stops at 190000 and shows 10 -
                            // 9.5 = 0.5 left to go.
                            double dReached = Math.Max(Ask("MG _BL" + axis[0]), Math.Min(Ask("MG _FL" + axis[0]), Math.Round(dTarget * 20000)));
                            Assert.Equal(dReached, Ask("TP" + axis[0]));
                            Assert.Equal(dTarget - dReached / 20000, Shown(axis[2] + "RelPosDisplay"), 4);
                        }
                    }
                }
                // The pick stem over the table centre: [Offsets] P&POffset less half the table.
                Do(jog2, () => { tools.SelectedIndex = 1; references.SelectedIndex = 2; });
                Assert.Equal(0.5, Shown("XLeftAbsPosDisplay"));
                Assert.Equal(-1.0, Shown("YAbsPosDisplay"));
                // The rotate button acts on a click, so OnMouseClick is raised rather than a press
                // and release.
                Do(jog2, () => Raise(Find<Button>(jog2, "RotateTableButton"), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
                Assert.Equal(90.0, Shown("RAbsPosDisplay"));
                // Turned, Place Array Zero (the first column's last row) is, from the table centre, where
                // the program places that part with the table turned.
                double dCentreX = Shown("XLeftAbsPosDisplay"), dCentreY = Shown("YAbsPosDisplay");
                Do(jog2, () => references.SelectedIndex = 6);
                WindowUtility utility = _form.Utility;
                // Index of the part in the last row of the first column.
                int iPart = Array.FindIndex(_form.CurrentSchedule.Parts, p => p.Row == _form.CurrentSchedule.YarraySiz - 1 && p.Col == 0);
                // The flags are set so SetPartPos computes the turned place position; PPCycle is
                // cleared again afterwards.
                Do(_form, () => { utility.Rot = utility.HasRotate = utility.PPCycle = true; utility.SetPartPos(iPart); utility.PPCycle = false; });
                Assert.Equal(utility.Xpos - utility.TblCtrX, Shown("XLeftAbsPosDisplay") - dCentreX, 4);
                Assert.Equal(utility.Ypos - utility.TblCtrY, Shown("YAbsPosDisplay") - dCentreY, 4);
                Do(jog2, () => references.SelectedIndex = 2);
                // Homing with reference 2 selected leaves X at 0, so the relative display shows
                // 0.5 - 0 = 0.5 still to go.
                Do(jog2, () => Find<Button>(jog2, "HomeButton").PerformClick());
                Assert.Equal(0, Ask("TPX"));
                Assert.Equal(0.5, Shown("XLeftRelPosDisplay"));
                Do(jog2, () => Find<Button>(jog2, "ParkButton").PerformClick());
                // Park at 1 is 1 × 20000 = 20000 at the controller.
                Assert.Equal(20000, Ask("TPX"));
                Do(jog2, () => Find<Button>(jog2, "CloseButton").PerformClick());
            }, false);
        }

        [Fact]
        public void JogXYButtonsStepAndJogAtTheChosenSpeed()
        {
            Run(() =>
            {
                Button xRight = (Button)_form.Controls.Find("btnXRight", true)[0];
                Button yBack = (Button)_form.Controls.Find("btnTableYMoveBack", true)[0];
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
                // Index 3 is the largest step, 20 mm with the shipped UOM (millimetres).
                Do(_form, () => _form.JogSpeed.SelectedIndex = 3);
                double dX = Ask("TPX");
                Do(_form, () => { Raise(xRight, "OnMouseDown", e); Raise(xRight, "OnMouseUp", e); });
                // Compared to 0 decimal places, so the step must match the rounded step to the
                // whole count.
                Assert.Equal(dX + Math.Round(20 * WindowUtility.mm2inch * 20000, 4), Ask("TPX"), 0);

                Do(_form, () => _form.JogSpeed.SelectedIndex = 2);  // continuous
                double dY = Ask("TPY");
                Do(_form, () => Raise(yBack, "OnMouseDown", e));
                Thread.Sleep(300);
                Do(_form, () => Raise(yBack, "OnMouseUp", e));
                double dMoved = Ask("TPY");
                // The continuous jog runs while held, and 200 ms after release the position is
                // unchanged, so release stops it.
                Assert.True(dMoved > dY + 1000);
                Thread.Sleep(200);
                Assert.Equal(dMoved, Ask("TPY"));
            });
        }
    }
}
