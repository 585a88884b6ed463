/*
 * Starts the program once for the test class, on its own STA thread through ExecuteAssembly, and
 * waits until its main window shows the Benchmark user with its part grid built. While the tests
 * run, the host's Data folder is a symbolic link to the base folder's Data. Each test stores a
 * schedule under a fresh name in the database and the data files. It then runs the window's export
 * or import on the window's thread through Run, whose timer answers message boxes from a queue and
 * records their texts. Each test's Dispose removes that schedule, and the fixture's Dispose closes
 * the window and removes the link.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using GarsaRix;
using Ionic.Zip;
using SelreFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program, started once as the runtime starts it (so that its own version is the entry assembly's),
    /// for the schedule export and import tests.
    /// </summary>
    public class RunningProgram : IDisposable
    {
        /// <summary>
        /// Set only when the wait in the constructor sees a ready window; it stays null if sixty
        /// seconds pass, which the test constructor asserts against.
        /// </summary>
        public readonly MainForm Form;
        /// <summary>
        /// Whatever ExecuteAssembly threw, written from the program thread and read by the tests.
        /// </summary>
        public Exception Failure;
        readonly Thread _program;

        /// <summary>
        /// Native libc calls; each returns 0 on success, which the unlink check below relies on.
        /// </summary>
        [DllImport("libc")]
        static extern int symlink(string target, string link);

        [DllImport("libc")]
        static extern int unlink(string path);

        public RunningProgram()
        {
            // Forces DALDATIXTests' static constructor to run before the store is used here; the
            // runtime runs it at most once.
            RuntimeHelpers.RunClassConstructor(typeof(DALDATIXTests).TypeHandle);
            // Overwrite is on, so a copy left by an earlier run is replaced.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AFLOW.ini"), Path.Combine(Application.StartupPath, "AFLOW.ini"), true);
            new DatabaseCentre().UpdateUserTableWithSelectedSchedule("Default", "Benchmark");
            // In the program Data under Application.StartupPath and the store's Data under the base folder are one
            // folder; under the test host they differ, so while these tests run the host's Data is a link to the base folder's.
            string data = Path.Combine(Application.StartupPath, "Data");
            // unlink removes a link left by an earlier run; if that fails and a real directory
            // sits there, it is deleted with its contents so that symlink can create the link at
            // that path.
            if (unlink(data) != 0 && Directory.Exists(data))
                Directory.Delete(data, true);
            symlink(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"), data);
            // A window an earlier start left open is not this start's.
            var earlier = Application.OpenForms.OfType<MainForm>().ToList();
            // The program runs in this AppDomain, so its forms appear in the same
            // Application.OpenForms the tests search, and an exception from it is kept in Failure
            // instead of being lost with the thread.
            _program = new Thread(() =>
            {
                try { AppDomain.CurrentDomain.ExecuteAssembly(typeof(MainForm).Assembly.Location); }
                catch (Exception ex) { Failure = ex; }
            });
            // Windows Forms needs a single-threaded apartment, and it must be set before Start.
            _program.SetApartmentState(ApartmentState.STA);
            _program.Start();
            // Polls every 100 ms for up to 60 s and stops as soon as Form is set.
            for (DateTime end = DateTime.Now.AddSeconds(60); DateTime.Now < end && Form == null; Thread.Sleep(100))
            {
                MainForm form = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => !earlier.Contains(f));
                // The handle must exist before Invoke can reach the window, and the label check
                // ensures the user stored above has been loaded.
                if (form != null && form.IsHandleCreated && form.Utility != null && form.PACustomControl.Controls.Count > 1
                    && (string)form.Invoke(new Func<string>(() => form.LabelUserName.Text)) == "Benchmark")
                    Form = form;
            }
        }

        public void Dispose()
        {
            // Close has to run on the window's own thread; it is skipped if the program thread has
            // already ended, because nothing would process the Invoke.
            if (Form != null && _program.IsAlive)
                Form.Invoke(new Action(Form.Close));
            // Waits at most 30 s and does not throw if the thread is still running.
            _program.Join(30000);
            // Removes only the link, not the base folder's Data it points to.
            unlink(Path.Combine(Application.StartupPath, "Data"));
        }
    }

    /// <summary>
    /// Export of a schedule to &lt;name&gt;.afm and its import, run in the main window as its EXPORT and IMPORT
    /// buttons run them once their folder and file dialogs are answered; the message boxes are answered as queued.
    /// </summary>
    [Collection("DMC controller")]
    public class ScheduleExportTests : IClassFixture<RunningProgram>, IDisposable
    {
        readonly MainForm _form;
        readonly DatabaseCentre _db = new DatabaseCentre();
        /// <summary>
        /// A fresh name such as SET3f9a0c1b keeps each test's rows and files apart from other tests
        /// and from stored schedules.
        /// </summary>
        readonly string _name = "SET" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly string _data = Path.Combine(Application.StartupPath, "Data");
        readonly string _folder;
        /// <summary>
        /// Texts of the message boxes Run answered, in the order they appeared.
        /// </summary>
        readonly List<string> _messages = new List<string>();

        public ScheduleExportTests(RunningProgram program)
        {
            // Fails each test at once if the program threw or its window never became ready.
            Assert.Null(program.Failure);
            Assert.NotNull(program.Form);
            _form = program.Form;
            _folder = Path.Combine(Path.GetTempPath(), _name);
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Runs even after a failed assertion; File.Delete does nothing when a file is missing.
            GarsaRixTests.Remove(_db, _name);
            File.Delete(VisionZip);
            File.Delete(LidOffsets);
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Under Data, which through the link is the base folder's Data.
        /// </summary>
        string VisionZip { get { return Path.Combine(_data, "VisionData", _name + ".zip"); } }
        string LidOffsets { get { return Path.Combine(_data, "Lid Offsets", _name + ".txt"); } }
        string Afm { get { return Path.Combine(_folder, _name + ".afm"); } }

        /// <summary>   Stores the schedule whole, every part of it holding dValue somewhere. </summary>
        void Store(double dValue)
        {
            // The error texts are ignored; a failed insert shows up only in AssertStored.
            string err;
            // Clearing first lets Store run twice in one test, as with 12.5 and then 7.
            GarsaRixTests.Remove(_db, _name);
            Schedule s = new Schedule { ScheduleName = _name, WeldSpeedX = dValue, Pulse1TimeX = dValue, XarraySiz = 2, YarraySiz = 2,
                PlaceArrayName = _name + "Place", PickArrayName = _name + "Pick" };
            _db.InsertDataForScheduleTable(ref s, out err);
            _db.InsertDataForPlaceArrayTable(s, out err);
            // The fourth argument is the value AssertStored reads back as ColCtr.
            _db.InsertDataForPickArrayTable(_name + "Pick", "2", "2", Convert.ToString(dValue), "1", "0", "0", "1", "1", _name + "Place", out err);
            _db.InsertDataForWeldCycleTable(_name, true, "X", 1, "S", 0.5, 2, 0.05, 0.05, 0, true, out err);
            // Only the second weld cycle carries dValue, which AssertStored reads back as that
            // cycle's MinTrack.
            _db.InsertDataForWeldCycleTable(_name, true, "Y", 2, "S", dValue, 20, 0.05, 0.05, 0, true, out err);
            _db.InsertDataForVisionhTable(new VisionSchedule { VisionName = _name, ImageScale = dValue }, out err);
            Directory.CreateDirectory(Path.GetDirectoryName(VisionZip));
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("VisTools.vpp", "tools " + dValue);
                zip.Save(VisionZip);
            }
            File.WriteAllText(LidOffsets, "X(inch),Y(inch),R(degree)\r\n1:" + dValue + ",0.0,0.0\r\n");
        }

        /// <summary>
        /// dLidOffset is separate from dValue because an import without a camera leaves the
        /// existing lid offsets in place.
        /// </summary>
        void AssertStored(double dValue, double dLidOffset)
        {
            string err;
            Schedule s = new Schedule();
            Assert.True(_db.RetriveScheduleForEdit(_name, ref s, out err));
            Assert.Equal(dValue, s.WeldSpeedX);
            Assert.Equal(dValue, s.Pulse1TimeX);
            int iCount = 0;
            Arrays[] arrays = null;
            Assert.True(_db.RetrievePlaceArrayRecord(_name, ref iCount, ref arrays));
            Assert.Equal(_name + "Pick", arrays.Single().PickArrayName);
            Assert.True(_db.RetrievePickArraySingleRecord(_name + "Pick", ref s));
            Assert.Equal(dValue, s.ColCtr);
            ScheduleAF1250[] weldCycles = null;
            Assert.True(_db.RetrieveWeldCycleRecord(_name, ref weldCycles));
            Assert.Equal(new[] { "X", "Y" }, weldCycles.Select(w => w.WeldAxis));
            Assert.Equal(dValue, weldCycles[1].MinTrack);
            Assert.True(_db.RetrieveVisionRecord(_name, ref s));
            Assert.Equal(dValue, s.VisSched.ImageScale);
            using (ZipFile zip = ZipFile.Read(VisionZip))
            using (StreamReader sr = new StreamReader(zip["VisTools.vpp"].OpenReader()))
                Assert.Equal("tools " + dValue, sr.ReadToEnd());
            Assert.Equal("1:" + dLidOffset + ",0.0,0.0", File.ReadAllLines(LidOffsets)[1]);
            // Neither export nor import may leave a Temp folder under Data.
            Assert.False(Directory.Exists(Path.Combine(_data, "Temp")));
        }

        /// <summary>   Runs the action on the program's thread; a timer there answers its message boxes with the given buttons. </summary>
        void Run(Action<WindowUtility> action, params string[] answers)
        {
            Exception error = null;
            Queue<string> buttons = new Queue<string>(answers);
            // Invoke blocks the test thread until the action returns; the timer's ticks still run
            // while a box the action shows is in its modal loop.
            _form.Invoke(new Action(() =>
            {
                using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        // The box is found by its type name, and its text is read from a private
                        // field.
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                        if (box == null)
                            return;
                        _messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        // Once the queue is empty, every further box is answered OK.
                        string sButton = buttons.Count > 0 ? buttons.Dequeue() : "OK";
                        // The ampersand is removed because it marks a mnemonic; First throws if no
                        // button has that text.
                        box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == sButton).PerformClick();
                    };
                    timer.Start();
                    try { action(_form.Utility); }
                    catch (Exception ex) { error = ex; }
                }
            }));
            // An exception from the program thread resurfaces here, and an empty queue confirms
            // that every expected box appeared.
            Assert.Null(error);
            Assert.Empty(buttons);
        }

        [Fact]
        public void ExportedScheduleImportsWholeIntoAStoreWithoutIt()
        {
            Store(12.5);
            // What an export that failed part way left in Temp.
            Directory.CreateDirectory(Path.Combine(_data, "Temp"));
            File.WriteAllText(Path.Combine(_data, "Temp", _name + ".txt"), "stale");
            File.WriteAllText(Path.Combine(_data, "Temp", "stale.txt"), "stale");
            Run(u => u.ScheduleExport(_folder, _name));
            // The export must not carry stale Temp files into the archive.
            using (ZipFile zip = ZipFile.Read(Afm))
                Assert.False(zip.ContainsEntry("stale.txt"));

            // Empties the store and files so the import lands where the schedule does not exist.
            GarsaRixTests.Remove(_db, _name);
            File.Delete(VisionZip);
            File.Delete(LidOffsets);
            Run(u => u.ScheduleImport(Afm));
            AssertStored(12.5, 12.5);
            // An import into a store without the schedule asks nothing.
            Assert.Empty(_messages);
        }

        [Fact]
        public void ImportOntoAStoreThatHasTheScheduleOverwritesItWhenTheUserAgrees()
        {
            Store(12.5);
            Run(u => u.ScheduleExport(_folder, _name));
            Store(7);
            // Update the schedule?, the lid offsets (asked only with a camera, else they stay)?, the vision file?
            bool fCamera = WindowUtility.isCameraEnabled;
            // Three answers with a camera and two without; Run asserts that all of them were used.
            Run(u => u.ScheduleImport(Afm), fCamera ? new[] { "Yes", "Yes", "Yes" } : new[] { "Yes", "Yes" });
            // Without a camera the lid offsets keep the 7 stored after the export.
            AssertStored(12.5, fCamera ? 12.5 : 7);
        }

        [Fact]
        public void ArchiveThatIsNotThisProgramsExportIsRejectedAndLeavesNothingBehind()
        {
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("Version.txt", "2.0.0.0\r\n32-Bit\r\n");
                zip.AddEntry("Schedule.xml", "<DocumentElement><Schedule><ScheduleName>" + _name + "</ScheduleName></Schedule></DocumentElement>");
                zip.Save(Afm);
            }
            // A single OK is expected, so exactly one box must appear.
            Run(u => u.ScheduleImport(Afm), "OK");
            Assert.Contains("older than Version 3.4.28.0", _messages.Single());
            Assert.False(_db.Schedule_Exist(_name));
            Assert.False(File.Exists(VisionZip));
            // Nothing from the archive may be extracted into Data.
            Assert.False(File.Exists(Path.Combine(_data, _name + ".zip")));
            Assert.False(Directory.Exists(Path.Combine(_data, "Temp")));
        }
    }
}
