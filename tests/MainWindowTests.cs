using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using GarsaRix;
using SelreFen;
using Xunit;

namespace Tests
{
    [Collection("DMC controller")]
    public class MainWindowTests
    {
        public MainWindowTests()
        {
            // The controller settings and the test host's base folder (see DALDATIXTests).
            RuntimeHelpers.RunClassConstructor(typeof(DALDATIXTests).TypeHandle);
            // The program reads the shipped AFLOW.ini from Application.StartupPath, the test host's folder here.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AFLOW.ini"), Path.Combine(Application.StartupPath, "AFLOW.ini"), true);
            // So are the icons it ships in Resource (the schedule windows' tree).
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Resource"));
            foreach (string sIcon in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource"), "*.ico"))
                File.Copy(sIcon, Path.Combine(Application.StartupPath, "Resource", Path.GetFileName(sIcon)), true);
            new DatabaseCentre().UpdateUserTableWithSelectedSchedule("Default", "Benchmark");
        }

        /// <summary>The program's entry point on an STA thread of its own, as Main runs; the exception it ends with goes to fail.</summary>
        internal static Thread StartProgram(Action<Exception> fail)
        {
            Thread program = new Thread(() =>
            {
                try { typeof(MainForm).Assembly.EntryPoint.Invoke(null, null); }
                catch (Exception ex) { fail(ex); }
            });
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            return program;
        }

        /// <summary>
        /// Waits for the program's thread to end after its window closed; one that doesn't end is aborted, so it
        /// doesn't stay beside the next test's. True when it ended by itself.
        /// </summary>
        internal static bool Ended(Thread program, int iWait)
        {
            if (program.Join(iWait))
                return true;
            program.Abort();
            program.Join(5000);
            return false;
        }

        /// <summary>
        /// The program's own start (its entry point) brings up the main window: the start's user, the
        /// schedule last selected with its part grid, and WindowUtility connected to the simulated
        /// controller (not the code's simulated mode). Closing the window ends Main and disconnects.
        /// </summary>
        [Fact]
        public void ProgramStartsMainWindowAgainstSimulatedControllerAndCloses()
        {
            Exception failure = null;
            // A window an earlier start left open is not this start's.
            var earlier = Application.OpenForms.OfType<MainForm>().ToList();
            Thread program = StartProgram(ex => failure = ex);

            MainForm form = null;
            string userName = null;
            DateTime end = DateTime.Now.AddSeconds(60);
            while (DateTime.Now < end && program.IsAlive)
            {
                form = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => !earlier.Contains(f));
                // The start ends with the part grid built (MainForm_Load): a close before that would come inside the start.
                if (form != null && form.IsHandleCreated && form.Utility != null && form.PACustomControl.Controls.Count > 1)
                {
                    userName = (string)form.Invoke(new Func<string>(() => form.LabelUserName.Text));
                    if (userName == "Benchmark")
                        break;
                }
                Thread.Sleep(100);
            }
            DALDATIX.DMC dmc = null;
            string reply = string.Empty;
            try
            {
                Assert.Null(failure);
                Assert.Equal("Benchmark", userName);
                Assert.Equal("Default", (string)form.Invoke(new Func<string>(() => form.LabelScheduleName.Text)));
                Assert.Equal(16, form.CurrentSchedule.Parts.Length);

                dmc = form.Utility.dmcObject;
                Assert.False(dmc.isSimulated);
                Assert.False(dmc.NoMotionCotroller);
                Assert.NotNull(dmc.GetDMCApiObject.apiCommand("MG _XQ0", ref reply));
            }
            finally
            {
                if (form != null && program.IsAlive)
                    form.Invoke(new Action(form.Close));
            }
            Assert.True(program.Join(30000));
            Assert.Null(failure);
            Assert.Null(dmc.GetDMCApiObject.apiCommand("MG _XQ0", ref reply));
        }
    }
}
