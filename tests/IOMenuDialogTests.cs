/*
 * Drives the program's IO menu, Tools menu and lid-button dialogs end to end against the simulated
 * controller. A class fixture runs the program's entry point on its own STA thread, with the HF25
 * simulator script on a private link, then powers on and homes. xUnit shares that one homed window
 * with every test in the class. Each test opens a dialog through the window's thread, edits
 * controls with OnUI and clicks OK. It then reads the value back from AFLOW.ini, the database,
 * WindowUtility and raw controller commands. Tests that change shared settings restore them in
 * finally blocks, and the fixture's Dispose puts the HF25 table back and stops the simulator.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using DALDATIX;
using GarsaRix;
using MELDERIX_INI_AF1250;
using SelreFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program started once (its entry point) with an HF25 stand-in of its own (the program powers the
    /// controller on only with its HF25 answering) and homed, as the user homes before the IO menu.
    /// </summary>
    public class HomedMainWindow : IDisposable
    {
        /// <summary>
        /// Filled in by the constructor's first wait with the newly opened main window; every test
        /// reaches the program through it.
        /// </summary>
        public MainForm Form;
        /// <summary>
        /// A unique path per fixture, passed to the simulator script as its link and written into
        /// the stored HF25 port name so this program talks to its own simulator; Dispose deletes
        /// it.
        /// </summary>
        public readonly string HF25Link = "/tmp/HF25-test-" + Guid.NewGuid().ToString("N");
        private readonly Thread _program;
        private readonly Process _hf25;
        /// <summary>
        /// Path of the XML export of the HF25 table taken before the port name is rewritten;
        /// Dispose stores it back and deletes it.
        /// </summary>
        private readonly string _sHF25Settings;

        public HomedMainWindow()
        {
            // Forces DALDATIXTests's static constructor to have run before the steps below;
            // RunClassConstructor runs it at most once per process.
            RuntimeHelpers.RunClassConstructor(typeof(DALDATIXTests).TypeHandle);
            // Overwrites the program's AFLOW.ini with the copy in the test output, so each start
            // reads the ini the tests ship with.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AFLOW.ini"), Path.Combine(Application.StartupPath, "AFLOW.ini"), true);
            // The wait below recognises the program's window by LabelUserName showing Benchmark,
            // the user bound here to schedule Default.
            new DatabaseCentre().UpdateUserTableWithSelectedSchedule("Default", "Benchmark");
            string sDir = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs one parent folder at a time until one holds stubs/HF25/hf25sim.py;
            // TrimEnd('/') keeps GetDirectoryName from returning the same folder for a trailing
            // slash.
            while (!File.Exists(Path.Combine(sDir, "stubs", "HF25", "hf25sim.py")))
                sDir = Path.GetDirectoryName(sDir.TrimEnd('/'));
            // -u makes Python's output unbuffered, so the line read next arrives as soon as the
            // script prints it.
            _hf25 = Process.Start(new ProcessStartInfo("python3", "-u \"" + Path.Combine(sDir, "stubs", "HF25", "hf25sim.py") + "\" " + HF25Link)
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the script prints its first line, so it is running before the settings
            // naming its link are stored.
            _hf25.StandardOutput.ReadLine();
            _sHF25Settings = new DatabaseCentre().CreateXMLFileForHF25Table();
            string sOwnPort = Path.GetTempFileName();
            // Rewrites the text of each PortName element, everything up to the next '<', to the
            // private link and keeps the rest of the stored settings.
            File.WriteAllText(sOwnPort, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(_sHF25Settings),
                "<PortName>[^<]*<", "<PortName>" + HF25Link + "<"));
            new DatabaseCentre().UpdateHF25DataToDataBase(sOwnPort);
            File.Delete(sOwnPort);
            // A window an earlier start left open is not this start's.
            var earlier = Application.OpenForms.OfType<MainForm>().ToList();
            // The entry point runs Application's message loop on this thread, leaving the test
            // thread free to poll and invoke.
            _program = new Thread(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null));
            _program.IsBackground = true;
            // Windows Forms needs a single-threaded apartment; a background thread does not keep
            // the test host alive if the loop never ends.
            _program.SetApartmentState(ApartmentState.STA);
            _program.Start();
            // Ready means a window absent from earlier, with a handle, its WindowUtility, more
            // than one control in PACustomControl, user Benchmark and POWER ON; label reads go
            // through OnUI because the controls belong to the program thread.
            IOMenuDialogTests.WaitFor(() => (Form = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => !earlier.Contains(f))) != null
                && Form.IsHandleCreated && Form.Utility != null && Form.PACustomControl.Controls.Count > 1 && OnUI(() => Form.LabelUserName.Text) == "Benchmark"
                && OnUI(() => Form.LabelPower.Text) == "POWER ON");
            // BeginInvoke queues the Home click without waiting, so the test thread keeps polling
            // while homing runs.
            Form.BeginInvoke(new Action(() => Form.BtnHome.PerformClick()));
            // The IO menu and the lid button come on with the controller's HOMED.
            IOMenuDialogTests.WaitFor(() => !Form.Utility.bNeedToHome && OnUI(() => Form.MenuIO.Enabled && Form.ButtonRemoveBoat.Enabled));
        }

        /// <summary>
        /// Invoke runs get on the window's thread and blocks until it returns; actions without a
        /// result are passed as lambdas returning 0.
        /// </summary>
        public T OnUI<T>(Func<T> get)
        {
            return (T)Form.Invoke(get);
        }

        public void Dispose()
        {
            // A dialog a failed test left open is closed first.
            Form.BeginInvoke(new Action(() =>
            {
                // ToList copies the open forms first, since closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToList())
                    dialog.Close();
                Form.Close();
            }));
            // Waits up to 30 s for the entry point to return; the restore below runs whether or
            // not it did.
            _program.Join(30000);
            // Stores back the settings exported before the port rewrite, then stops the simulator
            // and removes its link path.
            new DatabaseCentre().UpdateHF25DataToDataBase(_sHF25Settings);
            File.Delete(_sHF25Settings);
            _hf25.Kill();
            _hf25.WaitForExit();
            File.Delete(HF25Link);
        }
    }

    /// <summary>
    /// The dialogs of the main window's IO and Tools menus and its lid button: each opened as the
    /// user opens it, a value changed, OK, and the value found where the program reads it and, where
    /// the code sends it, at the simulated controller.
    /// </summary>
    [Collection("DMC controller")]
    public class IOMenuDialogTests : IClassFixture<HomedMainWindow>
    {
        private readonly HomedMainWindow _main;
        /// <summary>
        /// The program's own WindowUtility, read after OK to see what the program now holds.
        /// </summary>
        private readonly WindowUtility _utility;
        /// <summary>
        /// Reads the AFLOW.ini in the program's startup folder, the file the fixture copied there.
        /// </summary>
        private readonly Ini _ini = new Ini(Application.StartupPath);

        public IOMenuDialogTests(HomedMainWindow main)
        {
            _main = main;
            _utility = main.Form.Utility;
        }

        /// <summary>
        /// Polls every 100 ms and fails with "timed out" after 60 s; conditions that touch controls
        /// wrap their reads in OnUI.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            for (DateTime end = DateTime.Now.AddSeconds(60); !condition(); Thread.Sleep(100))
                Assert.True(DateTime.Now < end, "timed out");
        }

        /// <summary>
        /// Sends a raw command through the program's own DMC object; the reply keeps its prompt, as
        /// " 2.5000\r\n:" for MG MVP once 2.5 is set.
        /// </summary>
        private string Ask(string sCommand)
        {
            string sReply = string.Empty;
            Assert.NotNull(_utility.dmcObject.GetDMCApiObject.apiCommand(sCommand, ref sReply));
            return sReply;
        }

        /// <summary>Runs the click on the window's thread and returns the dialog it opens.</summary>
        private T Open<T>(Action click) where T : Form
        {
            T dialog = null;
            // BeginInvoke rather than OnUI, because a dialog shown modally would keep Invoke from
            // returning until it closed.
            _main.Form.BeginInvoke(click);
            WaitFor(() => (dialog = Application.OpenForms.OfType<T>().FirstOrDefault()) != null && _main.OnUI(() => dialog.Visible));
            return dialog;
        }

        private T OpenFromMenu<T>(Menu menu, string sItem) where T : Form
        {
            // Single throws when no item, or more than one, has exactly that text, so a renamed
            // item fails the test at once.
            return Open<T>(() => menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == sItem).PerformClick());
        }

        private static TControl Find<TControl>(Form dialog, string sName) where TControl : Control
        {
            // Searches nested controls too; indexing [0] throws when no control has the name.
            return (TControl)dialog.Controls.Find(sName, true)[0];
        }

        private void Set(Form dialog, string sName, decimal dValue)
        {
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
            // a narrowed range on a dialog shows up here.
            _main.OnUI(() => Find<NumericUpDown>(dialog, sName).Value = dValue);
        }

        private void ClickOK(Form dialog)
        {
            _main.OnUI(() => { Find<Button>(dialog, "btnOK").PerformClick(); return 0; });
            // The dialog counts as closed once it is no longer visible.
            WaitFor(() => !_main.OnUI(() => dialog.Visible));
        }

        [Fact]
        public void IOStatusDisplay_shows_the_outputs_the_controller_sets()
        {
            Diagnostic dialog = OpenFromMenu<Diagnostic>(_main.Form.MenuIO, "IO Status Display");
            ListView list = Find<ListView>(dialog, "lvIOStatus");
            // Sets outputs 5 and 56 at the controller; the finally clears both, so later tests in
            // the collection start from the same outputs.
            Ask("SB5;SB56");
            try
            {
                // Row 3 holds eight characters, highest bit first, so index 8 - 5 = 3 is output 5;
                // row 11 is expected to read 1.0000 with both outputs set.
                WaitFor(() => _main.OnUI(() => list.Items[3].SubItems[1].Text.Length == 8 && list.Items[3].SubItems[1].Text[8 - 5] == '1'
                    && list.Items[11].SubItems[1].Text == "1.0000"));
                // Of inputs 8..1 only 7 and 6 are on: the table is at zero, not at 90, and the pick-and-place head is up while output 2 is off.
                Assert.Equal("01100000", _main.OnUI(() => list.Items[0].SubItems[1].Text));
                ClickOK(dialog);
            }
            finally { Ask("CB5;CB56"); }
        }

        [Fact]
        public void VacuumSetPoint_stores_the_minimum_and_sends_it()
        {
            ForceControl dialog = OpenFromMenu<ForceControl>(_main.Form.MenuIO, "Vacuum SetPoint");
            // Checks the starting value, so a later 2.5 can only come from this edit.
            Assert.Equal(1.8m, _main.OnUI(() => Find<NumericUpDown>(dialog, "MinPickVac").Value));
            Set(dialog, "MinPickVac", 2.5m);

            ClickOK(dialog);

            // The new minimum is expected in three places: the Options section as "2.5",
            // WindowUtility as a double, and controller variable MVP.
            Assert.Equal("2.5", _ini.ReadIni("MinPickVac", "Options"));
            Assert.Equal(2.5, _utility.MinPickVac);
            Assert.Equal(" 2.5000\r\n:", Ask("MG MVP"));
        }

        [Fact]
        public void MotionLimitSetting_stores_the_limit_reloads_it_and_sends_it()
        {
            GetLimits dialog = OpenFromMenu<GetLimits>(_main.Form.MenuIO, "Motion Limit Setting");
            Set(dialog, "YMax", 9.5m);

            ClickOK(dialog);

            // The controller's Y forward limit is the limit times 20000: 9.5 × 20000 = 190000.
            Assert.Equal("9.5", _ini.ReadIni("YMax", "Offsets"));
            Assert.Equal(9.5, _utility.Ymax);
            Assert.Equal(" 190000.0000\r\n:", Ask("MG _FLY"));
        }

        [Fact]
        public void ForceCalibration_runs_the_force_test_and_stores_the_calibration_GetWeldForce_uses()
        {
            ForceCalibration dialog = OpenFromMenu<ForceCalibration>(_main.Form.MenuIO, "Force Calibration");
            Set(dialog, "nudForce", 1000);
            Set(dialog, "nudDistance", 0.5m);
            try
            {
                _main.OnUI(() => { Find<Button>(dialog, "btnForceTest").PerformClick(); return 0; });
                Assert.Equal(" 0.5000\r\n:", Ask("MG XDIS"));
                Assert.Equal(" 1.8432\r\n:", Ask("MG FRCTST"));     // 1 * 1.4432 + 0.0004 * 1000
                // The controller's ERROR 103 (force reached) checks ForceCheck through WindowUtility.
                WaitFor(() => _main.OnUI(() => dialog.ForceCheck.Checked));
                // With 1000 requested and 800 entered as measured, OK is expected to store 1.25,
                // and GetWeldForce(1000) then gives 1.25 × 0.0004 × 1000 + 1.4432 = 1.9432.
                Set(dialog, "nudMeasuredForce", 800);

                ClickOK(dialog);

                Assert.Equal(1.25, new DatabaseCentre().GetForceCalibration());
                Assert.Equal(1.25 * 0.0004 * 1000 + 1.4432, _utility.GetWeldForce(1000), 10);
            }
            finally { new DatabaseCentre().UpdateForceCalibration(1); }
        }

        [Fact]
        public void SystemConfiguration_stores_the_option_and_the_window_reloads_it()
        {
            // The option starts off, so the WaitFor at the end can only pass because of this OK.
            Assert.False(_utility.CenteringDev);
            SystemConfig dialog = OpenFromMenu<SystemConfig>(_main.Form.MenuIO, "System Configuration");
            _main.OnUI(() => Find<CheckBox>(dialog, "Lid_Centering").Checked = true);

            ClickOK(dialog);

            Assert.Equal("True", _ini.ReadIni("Lid_Centering", "Options"));
            // The dialog writes Lid_Feeder as False alongside the option that was checked.
            Assert.Equal("False", _ini.ReadIni("Lid_Feeder", "Options"));
            // Polled, because the window picks up the option after the dialog closes rather than
            // within the click.
            WaitFor(() => _utility.CenteringDev);
        }

        [Fact]
        public void LidAdjustment_from_the_lid_button_stores_the_adjustment_and_options_with_the_schedule()
        {
            // The stored schedule before the test, kept so the finally can put its lid values
            // back.
            Schedule before = new Schedule();
            Assert.True(new DatabaseCentre().Retrieve_Schedule("Default", ref before));
            LidAdjustment dialog = Open<LidAdjustment>(() => _main.Form.ButtonRemoveBoat.PerformClick());
            Set(dialog, "nudLidAdjX", 0.0125m);
            Set(dialog, "nudPickDelay", 7);
            _main.OnUI(() => Find<CheckBox>(dialog, "chkRenest").Checked = true);
            try
            {
                ClickOK(dialog);

                Schedule after = new Schedule();
                Assert.True(new DatabaseCentre().Retrieve_Schedule("Default", ref after));
                // The adjustment is checked in the database, in WindowUtility and in the window's
                // current schedule.
                Assert.Equal(0.0125, after.LidAdjX);
                Assert.True(after.Renest);
                Assert.Equal(7, after.PickDelay);
                Assert.Equal(0.0125, _utility.LidAdjX);
                Assert.Equal(0.0125, _main.Form.CurrentSchedule.LidAdjX);
            }
            finally
            {
                string sMessage;
                // Restores the adjustment and lid options from before the test; the returned
                // messages are not checked.
                new DatabaseCentre().UpdateLidAdjustment("Default", before.LidAdjX, before.LidAdjY, before.LidAdjR, out sMessage);
                new DatabaseCentre().UpdateLidOptions("Default", before.FixedLidPick, before.LidPickOffX, before.LidPickOffY, before.LidPickOffR,
                    before.Renest, before.RenestOffX, before.RenestOffY, before.PickDelay, out sMessage);
            }
        }

        [Fact]
        public void DMCDiagnostic_from_the_Tools_menu_writes_the_edited_variable_to_the_controller()
        {
            // MenuItems[1] is the Tools menu.
            frmDMCDiagnostic dialog = OpenFromMenu<frmDMCDiagnostic>(_main.Form.Menu.MenuItems[1], "DMC Diagnostic");
            // The edit button below acts on the focused row, here WSPD.
            _main.OnUI(() => Find<ListView>(dialog, "lvVariable").Items.Cast<ListViewItem>().Single(i => i.Text == "WSPD").Focused = true);
            _main.OnUI(() => { Find<Button>(dialog, "btnEditVariable").PerformClick(); return 0; });
            _main.OnUI(() => Find<TextBox>(dialog, "txtVariableValue").Text = "43");
            _main.OnUI(() => { Find<Button>(dialog, "btnUpdateVariableValue").PerformClick(); return 0; });

            // This dialog is closed rather than confirmed with OK; the value was already sent by
            // the update button.
            _main.OnUI(() => { dialog.Close(); return 0; });
            WaitFor(() => !_main.OnUI(() => dialog.Visible));
            Assert.Equal(" 43.0000\r\n:", Ask("MG WSPD"));
        }

        [Fact]
        public void HF25Settings_edited_in_Notepad_are_stored_and_the_serial_link_reopened_on_them()
        {
            // The user's edit: a Notepad.exe on PATH that names the port of the HF25 stand-in.
            string sFolder = Path.Combine(Path.GetTempPath(), "notepad-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sFolder);
            // sed -i edits the file passed as the argument in place: PortName becomes the
            // fixture's link and BaudRate goes from 9600 to 19200; "$*" joins all arguments into
            // one path.
            File.WriteAllText(Path.Combine(sFolder, "Notepad.exe"), "#!/bin/sh\nsed -i 's#<PortName>[^<]*<#<PortName>" + _main.HF25Link + "<#;s#<BaudRate>9600<#<BaudRate>19200<#' \"$*\"\n");
            // Made executable so a PATH lookup can run it.
            Process.Start("chmod", "+x " + Path.Combine(sFolder, "Notepad.exe")).WaitForExit();
            string sPath = Environment.GetEnvironmentVariable("PATH");
            // Export taken before the edit, stored back in the finally.
            string sBefore = new DatabaseCentre().CreateXMLFileForHF25Table();
            // Prepended with ':' so this Notepad.exe is found before any other.
            Environment.SetEnvironmentVariable("PATH", sFolder + ":" + sPath);
            try
            {
                _main.Form.BeginInvoke(new Action(() => _main.Form.Menu.MenuItems[1].MenuItems.Cast<MenuItem>().Single(m => m.Text == "HF25 Settings").PerformClick()));

                // Polls a fresh export of the table until it holds the new baud rate, deleting
                // each export.
                WaitFor(() =>
                {
                    string sSettings = new DatabaseCentre().CreateXMLFileForHF25Table();
                    bool fStored = File.ReadAllText(sSettings).Contains("<BaudRate>19200</BaudRate>");
                    File.Delete(sSettings);
                    return fStored;
                });
                // The file goes once the link has reopened on it; a failed reopen would stop the program at "COMM ERRROR" first.
                WaitFor(() => !File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HF25.xml")));
            }
            finally
            {
                // Restores PATH and the HF25 table, then removes the script's folder.
                Environment.SetEnvironmentVariable("PATH", sPath);
                new DatabaseCentre().UpdateHF25DataToDataBase(sBefore);
                File.Delete(sBefore);
                Directory.Delete(sFolder, true);
            }
        }
    }
}
