using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DALDATIX;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>One controller for the process: tests that drive it don't run beside other tests.</summary>
    [CollectionDefinition("DMC controller", DisableParallelization = true)]
    public class DMCControllerCollection { }

    /// <summary>
    /// The motion controller (004): DMC and the diagnostic dialog, driven the way the operator
    /// station drives them, against the simulated controller with simulation off.
    /// </summary>
    [Collection("DMC controller")]
    public class DALDATIXTests
    {
        /// <summary>
        /// Field initializers run before the static constructor body, so Dir keeps the base
        /// directory as it was before any separator is added. Every path built from it uses
        /// Path.Combine, which works either way.
        /// </summary>
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Runs once, before the class is first used, so the registry values below exist before any
        /// test calls new DMC().
        /// </summary>
        static DALDATIXTests()
        {
            // The code appends "Data\\..." to BaseDirectory, which ends in a separator in the
            // program but not in the test host's domain under Mono: give it one.
            if (!Dir.EndsWith("/"))
                ((AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(AppDomain.CurrentDomain, null)).ApplicationBase = Dir + "/";
            // The settings the DMC constructor reads: the controller on this machine, simulation off.
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\MeldeRix\AF1250"))
            {
                // OpenMotionController connects to this loopback address, and the first test
                // checks that GalilIPAddress reads it back.
                k.SetValue("GalilIPAddress", "127.0.0.1");
                // With "0" here, the first test expects isSimulated to be false.
                k.SetValue("SimEnable", "0");
            }
        }

        /// <summary>
        /// The delegate is set before OpenMotionController, so messages sent while connecting are
        /// caught too. The lock pairs with the one in WaitFor, because the test thread polls the
        /// list while DMC reports from its own thread. The op argument is ignored.
        /// </summary>
        static DMC Open(List<string> messages = null)
        {
            var dmc = new DMC();
            if (messages != null)
                dmc._delrespondedMessage = (s, op) => { lock (messages) messages.Add(s); };
            Assert.True(dmc.OpenMotionController());
            return dmc;
        }

        /// <summary>
        /// Returns the raw reply, which still ends in "\r\n:". Callers either strip it or match on
        /// a substring. A null return from apiCommand fails the test.
        /// </summary>
        static string Ask(DMC dmc, string command)
        {
            string reply = string.Empty;
            Assert.NotNull(dmc.GetDMCApiObject.apiCommand(command, ref reply));
            return reply;
        }

        /// <summary>
        /// Removing the terminator turns " 1234\r\n:" into " 1234", which parses to 1234. int.Parse
        /// also accepts the leading space and a minus sign. A fractional reply such as " 1.0000"
        /// would throw, so this is only used on integer replies.
        /// </summary>
        static int Number(string reply)
        {
            return int.Parse(reply.Replace("\r\n:", ""));
        }

        /// <summary>
        /// Makes 100 checks 50 ms apart, about 5 seconds in all. A match is any message containing
        /// the text, so "PARK" also matches a longer message. On failure, every message received so
        /// far is listed.
        /// </summary>
        static void WaitFor(List<string> messages, string text)
        {
            for (int i = 0; i < 100; i++)
            {
                lock (messages) if (messages.Any(m => m.Contains(text))) return;
                Thread.Sleep(50);
            }
            Assert.Fail("no " + text + " message; got: " + string.Join("|", messages));
        }

        /// <summary>Opens the dialog on its own thread, so a message box fails the test instead of blocking it.</summary>
        static void WithDialog(DMC dmc, Action<frmDMCDiagnostic> body)
        {
            // Written by the dialog thread and read only after Join has returned.
            Exception error = null;
            var t = new Thread(() =>
            {
                try
                {
                    using (var form = new frmDMCDiagnostic(ref dmc))
                    {
                        form.Show();
                        Application.DoEvents();
                        body(form);
                        form.Close();
                    }
                }
                catch (Exception e) { error = e; }
            });
            // WinForms controls need a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Allows 60 seconds for the whole body, including any clicks that run controller
            // programs.
            if (!t.Join(60000))
            {
                t.Abort();
                Assert.Fail("the dialog blocked (a message box?)");
            }
            // Capture().Throw() rethrows with the dialog thread's original stack trace.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Searches nested controls too and takes the first match. If no control has that name,
        /// indexing the empty array throws.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// DoEvents processes the messages the click queued, so the handler's effects are visible
        /// when Click returns.
        /// </summary>
        static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void OpenMotionController_connects_to_the_configured_address_and_downloads_the_program()
        {
            var dmc = new DMC();
            Assert.Equal("127.0.0.1", dmc.GalilIPAddress);
            Assert.False(dmc.isSimulated);
            // NoMotionCotroller stays true until a connection is opened.
            Assert.True(dmc.NoMotionCotroller);

            Assert.True(dmc.OpenMotionController());

            Assert.False(dmc.NoMotionCotroller);
            // A positive handle means connected; DisconnectFromGalil resets it to 0.
            Assert.True(dmc.GetDMCApiObject.hDmc > 0);
            Ask(dmc, "XQ#HOME");        // a label of Data/AFlow.dmc runs
            dmc.DisconnectFromGalil();
            Assert.Equal(0, dmc.GetDMCApiObject.hDmc);
        }

        [Fact]
        public void PowerOn_and_PowerOff_run_their_programs_and_report_through_the_listener()
        {
            var messages = new List<string>();
            DMC dmc = Open(messages);

            Assert.True(dmc.PowerOn());
            WaitFor(messages, "PON");
            // Power-on must leave output 3 set. The MG reply keeps the leading space and four
            // decimals.
            Assert.Contains(" 1.0000", Ask(dmc, "MG @OUT[3]"));

            Assert.True(dmc.PowerOff());
            WaitFor(messages, "POFF");
            // After PowerOff, the thread that delivered messages to the listener is released.
            Assert.Null(dmc.RespondedMessageThread);
        }

        [Fact]
        public void Home_reports_HOMED()
        {
            var messages = new List<string>();
            DMC dmc = Open(messages);
            dmc.PowerOn();
            try
            {
                Assert.True(dmc.Home());

                // The listener receives this text only after homing finishes.
                WaitFor(messages, "HOMED");
            }
            finally { dmc.PowerOff(); }
        }

        [Fact]
        public void Park_reports_PARK_and_SetPark_reports_the_current_position()
        {
            var messages = new List<string>();
            DMC dmc = Open(messages);
            string x = null, y = null;
            // SetPark reports the position through this callback. The strings are captured for the
            // asserts below.
            dmc._delupdateParkPosition = (sx, sy) => { x = sx; y = sy; };
            dmc.PowerOn();
            try
            {
                Assert.True(dmc.Park());
                WaitFor(messages, "PARK");

                // Moves X and Y to 4000,-6000 and waits for both to finish, so SetPark reads that
                // exact position. The callback strings keep spaces and the reply terminator, which
                // is why they are stripped below.
                Ask(dmc, "SH;PA 4000,-6000;BGXY;MCXY");
                Assert.True(dmc.SetPark());
                Assert.Equal("4000", x.Replace(" ", "").Replace("\r\n:", ""));
                Assert.Equal("-6000", y.Replace(" ", "").Replace("\r\n:", ""));
            }
            finally { dmc.PowerOff(); }
        }

        [Fact]
        public void Stop_halts_a_moving_axis()
        {
            DMC dmc = Open();
            // ArmXGoAwayFromCenter lowers the X position, so after 50 ms it must read below this
            // start.
            int start = Number(Ask(dmc, "TPX"));
            dmc.ArmXGoAwayFromCenter(50000);
            Thread.Sleep(50);
            Assert.True(Number(Ask(dmc, "TPX")) < start);
            // The test treats bit 0x80 of the TSX reply as "axis moving".
            Assert.NotEqual(0, Number(Ask(dmc, "TSX")) & 0x80);

            dmc.Stop();

            // The bit is already clear when Stop returns, with no wait in between.
            Assert.Equal(0, Number(Ask(dmc, "TSX")) & 0x80);
            int stopped = Number(Ask(dmc, "TPX"));
            Thread.Sleep(100);
            // The position is unchanged 100 ms later, so the axis has really stopped and is not
            // still decelerating.
            Assert.Equal(stopped, Number(Ask(dmc, "TPX")));
        }

        [Fact]
        public void Jog_moves_the_axis_at_the_speed_until_it_is_stopped()
        {
            DMC dmc = Open();
            // Sets the current position of the first three axes to zero, so TPY reads the distance
            // the jog covered.
            Ask(dmc, "DP0,0,0");
            dmc.TableYGoTowardCenter(20000);
            Thread.Sleep(200);
            dmc.StopAxesMotion("Y");

            int y = Number(Ask(dmc, "TPY"));
            // 20000 × 0.2 gives 4000. The range allows for acceleration and for sleep timing.
            Assert.InRange(y, 3000, 8000);      // 20000 counts/s for about 0.2 s
            Thread.Sleep(100);
            Assert.Equal(y, Number(Ask(dmc, "TPY")));
        }

        [Fact]
        public void Bit_commands_set_and_clear_the_outputs()
        {
            DMC dmc = Open();
            string msg;

            // SetBitTwo drives output 2. msg is not checked.
            Assert.True(dmc.SetBitTwo(true, out msg));
            Assert.Contains(" 1.0000", Ask(dmc, "MG @OUT[2]"));
            Assert.True(dmc.SetBitTwo(false, out msg));
            Assert.Contains(" 0.0000", Ask(dmc, "MG @OUT[2]"));
        }

        [Fact]
        public void Dialog_Load_lists_every_variable_with_its_value_from_the_controller()
        {
            DMC dmc = Open();
            Ask(dmc, "THOLD=25");
            WithDialog(dmc, form =>
            {
                ListView list = Find<ListView>(form, "lvVariable");
                // The expected count is the number of non-empty CRLF-separated lines in the
                // embedded variable list.
                string names = new StreamReader(typeof(DMC).Assembly.GetManifestResourceStream("MELDERIX_DMCAF1250.Variable.txt")).ReadToEnd();
                Assert.Equal(names.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length, list.Items.Count);
                ListViewItem thold = list.Items.Cast<ListViewItem>().Single(i => i.Text == "THOLD");
                // The value column holds the reply without its terminator.
                Assert.Equal(" 25.0000", thold.SubItems[1].Text);
            });
        }

        [Fact]
        public void Dialog_Execute_runs_the_selected_subroutine_on_the_controller()
        {
            var messages = new List<string>();
            DMC dmc = Open(messages);
            dmc.PowerOn();
            try
            {
                WithDialog(dmc, form =>
                {
                    // The subroutine list must be filled before a name can be selected in it.
                    Click(form, "btnSubroutine");
                    Find<ListBox>(form, "lbSubRoutine").SelectedItem = "#PARK";
                    Application.DoEvents();
                    Assert.Equal("#PARKPA PKXL,PKY,PKXRBGXYZMG \"PARK\"EN", Find<RichTextBox>(form, "rtxtSubroutineContent").Text);

                    Click(form, "btnExecuteSubroutine");
                });
                // The controller's message arrives after the dialog has closed, through the
                // listener set in Open.
                WaitFor(messages, "PARK");
            }
            finally { dmc.PowerOff(); }
        }

        [Fact]
        public void Dialog_Update_writes_the_edited_value_to_the_controller()
        {
            DMC dmc = Open();
            WithDialog(dmc, form =>
            {
                ListView list = Find<ListView>(form, "lvVariable");
                // Edit acts on the focused item, so focusing WSPD picks the variable to change.
                list.Items.Cast<ListViewItem>().Single(i => i.Text == "WSPD").Focused = true;
                Click(form, "btnEditVariable");
                Assert.Equal("WSPD=", Find<Label>(form, "lblVariableName").Text);
                Find<TextBox>(form, "txtVariableValue").Text = "42";

                Click(form, "btnUpdateVariableValue");

                // The list shows the typed text as entered. The controller's own reply, checked
                // below, is " 42.0000".
                Assert.Equal("42", list.FocusedItem.SubItems[1].Text);
            });
            Assert.Equal(" 42.0000\r\n:", Ask(dmc, "WSPD=?"));
        }

        [Fact]
        public void Dialog_Send_sends_the_typed_text()
        {
            DMC dmc = Open();
            // Clears output 5 first, so only the typed SB5 can set it.
            Ask(dmc, "CB5");
            WithDialog(dmc, form =>
            {
                // One line holds two commands separated by ';'; both must reach the controller.
                Find<TextBox>(form, "txtDMCCommand").Text = "SB5;WTO=7";
                Click(form, "btnSendDMCCommand");
            });
            Assert.Contains(" 1.0000", Ask(dmc, "MG @OUT[5]"));
            Assert.Equal(" 7.0000\r\n:", Ask(dmc, "WTO=?"));
        }

        [Fact]
        public void Dialog_lists_the_subroutines_and_shows_the_whole_program()
        {
            DMC dmc = Open();
            WithDialog(dmc, form =>
            {
                Click(form, "btnSubroutine");
                ListBox names = Find<ListBox>(form, "lbSubRoutine");
                // The program file holds 38 labels.
                Assert.Equal(38, names.Items.Count);
                Assert.Equal(new[] { "#AUTO", "#CYC", "#DOWELD" }, names.Items.Cast<string>().Take(3));

                // A subroutine shown first leaves the reader in the middle of the file.
                names.SelectedItem = "#PARK";
                Application.DoEvents();
                Click(form, "btnShowAllContent");
                // Carriage returns are removed on both sides, so only line content is compared,
                // not line endings.
                Assert.Equal(File.ReadAllText(Path.Combine(Dir, "Data", "SM8K.DMC")).Replace("\r", ""),
                    Find<RichTextBox>(form, "rtxtSubroutineContent").Text.Replace("\r", ""));
                // After the whole program is shown, editing it is allowed.
                Assert.True(Find<Button>(form, "btnEditContent").Enabled);
            });
        }

        [Fact]
        public void Dialog_Restore_Default_rewrites_the_program_file_from_the_built_in_one()
        {
            string file = Path.Combine(Dir, "Data", "SM8K.DMC");
            GC.Collect();                       // closes the readers earlier dialogs left open
            GC.WaitForPendingFinalizers();
            // Replaces the program with a single label, so the list starting with #ONLY proves the
            // file was read afresh.
            File.WriteAllText(file, "#ONLY\r\nEN\r\n");
            DMC dmc = Open();
            WithDialog(dmc, form =>
            {
                Click(form, "btnSubroutine");
                Assert.Equal("#ONLY", Find<ListBox>(form, "lbSubRoutine").Items[0]);

                Click(form, "btnRestoreDefault");
                Assert.Contains("#PWRON", Find<ListBox>(form, "lbSubRoutine").Items.Cast<string>());
            });
            // Restore Default leaves SM8K.DMC with exactly the content of AFlow.dmc. This also
            // returns the file to a full program for later tests.
            Assert.Equal(File.ReadAllText(Path.Combine(Dir, "Data", "AFlow.dmc")), File.ReadAllText(file));
        }
    }
}
