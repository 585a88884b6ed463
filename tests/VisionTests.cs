using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.CalibFix;
using Cognex.VisionPro.ToolGroup;
using GarsaRix;
using MELDERIX_INI_AF1250;
using SelreFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The vision jobs (007: VisionManager, VisionToolWrapper, VisionCalibration, VisionScheduleEdit)
    /// run from the program's start on the camera stand-in, fed with images made here: a bright
    /// rectangle, turned and off centre, on a dark ground. The camera sees 1000 px per unit with the
    /// image centre (640, 512) at the origin, X to the right and Y up.
    /// </summary>
    [Collection("DMC controller")]
    public class VisionTests
    {
        static readonly string Images = Path.Combine(Path.GetTempPath(), "aflow-vision-" + System.Diagnostics.Process.GetCurrentProcess().Id);
        static readonly string StartData = Path.Combine(Application.StartupPath, "Data");

        public VisionTests()
        {
            RuntimeHelpers.RunClassConstructor(typeof(DALDATIXTests).TypeHandle);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AFLOW.ini"), Path.Combine(Application.StartupPath, "AFLOW.ini"), true);
            string sRepo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(sRepo, "007_SelreFen")))
                sRepo = Path.GetDirectoryName(sRepo.TrimEnd('/'));
            Directory.CreateDirectory(Path.Combine(StartData, "Lid Offsets"));
            File.Copy(Path.Combine(sRepo, "007_SelreFen", "Data", "Lid Offsets", "Default.txt"), Path.Combine(StartData, "Lid Offsets", "Default.txt"), true);
            foreach (string f in new[] { "VisTools.vpp", "CurrentCalibration.vpp", Path.Combine("VisionData", "Default.zip") })
                File.Delete(Path.Combine(StartData, f));
            if (Directory.Exists(Images)) Directory.Delete(Images, true);
            Directory.CreateDirectory(Images);
            Environment.SetEnvironmentVariable("AFLOW_CAMERA_IMAGES", Images);
            var db = new DatabaseCentre();
            db.UpdateUserTableWithSelectedSchedule("Default", "Benchmark");
            db.DeleteVision("Default");
        }

        /// <summary>
        /// The one image the camera serves to an acquisition tool ("CogAcqFifoTool" lid, "CogAcqFifoTool1"
        /// base): bright ground (the backlight), a grey-20 part of w x h units at (x, y), turned by deg
        /// (y up); none when w is 0.
        /// </summary>
        static void Part(string fifo, double x, double y, double w, double h, double deg)
        {
            using (var bmp = new Bitmap(1280, 1024))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(230, 230, 230));
                g.SmoothingMode = SmoothingMode.AntiAlias;
                if (w > 0)
                {
                    g.TranslateTransform((float)(640 + x * 1000), (float)(512 - y * 1000));
                    g.RotateTransform((float)-deg);
                    g.FillRectangle(new SolidBrush(Color.FromArgb(20, 20, 20)), (float)(-w * 500), (float)(-h * 500), (float)(w * 1000), (float)(h * 1000));
                }
                Directory.CreateDirectory(Path.Combine(Images, fifo));
                bmp.Save(Path.Combine(Images, fifo, "part.png"), ImageFormat.Png);
            }
        }

        /// <summary>A calibration kept as the program keeps one: the calibration tool in Data/CurrentCalibration.vpp.</summary>
        static void Calibrated()
        {
            var tool = new CogCalibNPointToNPointTool { Name = "CogCalibNPointToNPointTool" };
            tool.Calibration.SetUncalibratedPoint(0, 640, 512);
            tool.Calibration.SetUncalibratedPoint(1, 1640, 512);
            tool.Calibration.SetUncalibratedPoint(2, 640, 1512);
            tool.Calibration.SetRawCalibratedPoint(0, 0, 0);
            tool.Calibration.SetRawCalibratedPoint(1, 1, 0);
            tool.Calibration.SetRawCalibratedPoint(2, 0, -1);
            tool.Calibration.Calibrate();
            var group = new CogToolGroup { Name = "CalToolGroup" };
            group.Tools.Add(tool);
            CogSerializer.SaveObjectToFile(group, Path.Combine(StartData, "CurrentCalibration.vpp"),
                typeof(System.Runtime.Serialization.Formatters.Binary.BinaryFormatter), CogSerializationOptionsConstants.None);
        }

        /// <summary>Runs the program's start with the Default schedule using vision, and body on its main window.</summary>
        static void WithProgram(Action<MainForm> body)
        {
            var db = new DatabaseCentre();
            Schedule s = new Schedule();
            Assert.True(db.Retrieve_Schedule("Default", ref s));
            string err;
            s.NOVision = false;
            Assert.True(db.UpdateDataForScheduleTable(ref s, out err));
            Exception failure = null;
            Thread program = null;
            MainForm form = null;
            try
            {
                var earlier = Application.OpenForms.OfType<MainForm>().ToList();
                program = MainWindowTests.StartProgram(ex => failure = ex);
                DateTime end = DateTime.Now.AddSeconds(60);
                // The start ends with the part grid built (MainForm_Load): a close before that would come inside the start.
                while (DateTime.Now < end && program.IsAlive)
                {
                    form = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.Visible && !earlier.Contains(f));
                    if (form != null && form.IsHandleCreated && form.Utility != null && form.PACustomControl.Controls.Count > 1
                        && form.Utility.VisionMgr.VisTools != null && (string)form.Invoke(new Func<string>(() => form.LabelUserName.Text)) == "Benchmark")
                        break;
                    form = null;
                    Thread.Sleep(100);
                }
                Assert.Null(failure);
                Assert.NotNull(form.Utility.VisionMgr.VisTools);
                body(form);
            }
            finally
            {
                if (form != null && program.IsAlive)
                    form.Invoke(new Action(form.Close));
                if (!MainWindowTests.Ended(program, 30000))
                    failure = null;
                s.NOVision = true;
                db.UpdateDataForScheduleTable(ref s, out err);
            }
            Assert.Null(failure);
        }

        static string Ask(MainForm form, string command)
        {
            string reply = string.Empty;
            Assert.NotNull(form.Utility.dmcObject.GetDMCApiObject.apiCommand(command, ref reply));
            return reply.Replace("\r\n:", "").Trim();
        }

        /// <summary>A click on a check box, as the operator's (it toggles the box and raises Click).</summary>
        static void Click(MainForm form, CheckBox box)
        {
            form.Invoke(new Action(() => typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(box, new object[] { EventArgs.Empty })));
        }

        /// <summary>A click on a window's button, with the tab pages that hold it brought to the front first.</summary>
        static void Click(Form form, string button)
        {
            form.Invoke(new Action(() => ((Button)Show(form, button)).PerformClick()));
        }

        /// <summary>The named control, its tab pages selected (outermost first), as the operator reaches it.</summary>
        static Control Show(Form form, string name)
        {
            Control c = null;
            // The program changes its controls from the controller's message threads too (HOMED,
            // PON): a lookup that meets such a change looks again.
            while (c == null)
            {
                try
                {
                    c = form.Controls.Find(name, true)[0];
                }
                catch (InvalidOperationException)
                {
                }
            }
            var pages = new System.Collections.Generic.List<TabPage>();
            for (Control p = c.Parent; p != null; p = p.Parent)
                if (p is TabPage) pages.Insert(0, (TabPage)p);
            foreach (TabPage page in pages)
                ((TabControl)page.Parent).SelectedTab = page;
            return c;
        }

        /// <summary>One operator action on a window's UI thread; a message box it opens fails the test with its text.</summary>
        static void Step(Form form, Action action)
        {
            IAsyncResult done = form.BeginInvoke(action);
            if (!done.AsyncWaitHandle.WaitOne(20000))
                Assert.Fail("blocked; open: " + string.Join(" | ", Application.OpenForms.Cast<Form>().Select(f => f.Text + ": "
                    + f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(f))));
            form.EndInvoke(done);
        }

        /// <summary>The dialog of type T once the UI thread shows it.</summary>
        static T Opened<T>() where T : Form
        {
            T dialog = null;
            WaitFor(() => (dialog = Application.OpenForms.OfType<T>().FirstOrDefault()) != null && dialog.Visible);
            Assert.NotNull(dialog);
            return dialog;
        }

        /// <summary>
        /// VISION SCHED. and one of its options; the main window's UI thread then runs the chosen dialog.
        /// The dialogs show lengths in the operator's unit, which InitialSystem sets up once the start has
        /// reached the power supply (here none answers, so the test runs it).
        /// </summary>
        static void VisionSchedule(MainForm form, string option)
        {
            form.Invoke(new Action(form.Utility.InitialSystem));
            form.BeginInvoke(new Action(() => ((Button)form.Controls.Find("btnVisionSchedule", true)[0]).PerformClick()));
            VisionScheduleOption options = Opened<VisionScheduleOption>();
            options.Invoke(new Action(() => ((RadioButton)options.Controls.Find(option, true)[0]).Checked = true));
            Click(options, "btnOK");
        }

        /// <summary>A controller message, handled as the controller's listener hands it on (off the UI thread).</summary>
        static void Dispatch(MainForm form, string message)
        {
            var t = new Thread(() => form.Utility.DispatchCommand(message));
            t.Start();
            Assert.True(t.Join(60000), message + " blocked (a message box?)");
        }

        static void WaitFor(Func<bool> done, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
                Thread.Sleep(100);
        }

        /// <summary>Within a pixel (0.001 unit) of the drawn value.</summary>
        static void Near(double expected, double actual)
        {
            Assert.InRange(actual, expected - 0.001, expected + 0.001);
        }

        static double Number(MainForm form, string variable)
        {
            return double.Parse(Ask(form, "MG " + variable));
        }

        /// <summary>
        /// PIKVIS (the Find Lid button's cycle): VisionManager finds the turned, off-centre lid, sends its
        /// centre in counts to the controller with VVR=1, and shows the image.
        /// </summary>
        [Fact]
        public void PickVisionFindsTheLidAndSendsItsCentreToTheController()
        {
            Calibrated();
            Part("CogAcqFifoTool", 0.004, -0.003, 0.5, 0.5, 1.5);
            WithProgram(form =>
            {
                Ask(form, "VCX=0;VCY=0;VVR=0");
                Dispatch(form, "PIKVIS");
                VisionManager vm = form.Utility.VisionMgr;
                Assert.False(vm.LidPos.VisErr);
                Near(0.004, vm.LidPos.XCtr);
                Near(-0.003, vm.LidPos.YCtr);
                Assert.Equal(1.5, vm.LidPos.Rot, 1);
                Assert.Equal(0.5, vm.LidPos.XDim, 2);
                Assert.Equal(1, Number(form, "VVR"));
                Assert.Equal(form.Utility.Unit2Cnt(AxesId.dmcX, vm.LidPos.XCtr), Number(form, "VCX"), 0);
                Assert.Equal(form.Utility.Unit2Cnt(AxesId.dmcY, vm.LidPos.YCtr), Number(form, "VCY"), 0);
                Assert.NotNull(form.VisDisplayMain.Image);
            });
        }

        /// <summary>
        /// PLAVIS (Find Base): the base's centre goes to the controller, and the lid is turned by the
        /// base's angle less the lid's (VAROT).
        /// </summary>
        [Fact]
        public void PlaceVisionFindsTheBaseAndSendsItsCentreAndTheLidTurn()
        {
            Calibrated();
            Part("CogAcqFifoTool", 0, 0, 0.5, 0.5, 1.5);
            Part("CogAcqFifoTool1", -0.005, 0.002, 0.5, 0.5, 2.5);
            WithProgram(form =>
            {
                Dispatch(form, "PIKVIS");
                Ask(form, "VCX=0;VCY=0;VAROT=0;VVR=0");
                Dispatch(form, "PLAVIS");
                VisionManager vm = form.Utility.VisionMgr;
                Assert.False(vm.BasePos.VisErr);
                Near(-0.005, vm.BasePos.XCtr);
                Near(0.002, vm.BasePos.YCtr);
                Assert.Equal(2.5, vm.BasePos.Rot, 1);
                Assert.Same(vm.BasePos, vm.LastBase);
                Assert.Equal(1, Number(form, "VVR"));
                Assert.Equal(form.Utility.Unit2Cnt(AxesId.dmcX, vm.BasePos.XCtr), Number(form, "VCX"), 0);
                Assert.Equal(form.Utility.Deg2Cnt(vm.BasePos.Rot - vm.LidPos.Rot), Number(form, "VAROT"), 0);
                Assert.InRange(Number(form, "VAROT"), form.Utility.Deg2Cnt(0.9), form.Utility.Deg2Cnt(1.1));
            });
        }

        /// <summary>
        /// VERVIS (place verify) after PIKVIS and PLAVIS: with the lid seen on the base the place is
        /// accepted (VVR=1, the base pose measured again); with no part seen it fails (base error).
        /// </summary>
        [Fact]
        public void VerifyPlaceVisionChecksTheLidOnTheBase()
        {
            Calibrated();
            Part("CogAcqFifoTool", 0, 0, 0.5, 0.5, 1.5);
            Part("CogAcqFifoTool1", 0.003, 0, 0.5, 0.5, 2.5);
            WithProgram(form =>
            {
                VisionManager vm = form.Utility.VisionMgr;
                Dispatch(form, "PIKVIS");
                Dispatch(form, "PLAVIS");
                Part("CogAcqFifoTool", -0.002, 0.001, 0.5, 0.5, 1);
                Part("CogAcqFifoTool1", -0.002, 0.001, 0.5, 0.5, 1);
                Ask(form, "VVR=0");
                Dispatch(form, "VERVIS");
                Assert.False(vm.BasePos.VisErr);
                Near(-0.002, vm.BasePos.XCtr);
                Near(0.001, vm.BasePos.YCtr);
                Assert.Equal(1, Number(form, "VVR"));

                Part("CogAcqFifoTool1", 0, 0, 0, 0, 0);
                Dispatch(form, "VERVIS");
                Assert.True(vm.BasePos.VisErr);
            });
        }

        /// <summary>With Save Images checked, a vision result writes the displayed image to Images/ as a bitmap.</summary>
        [Fact]
        public void SaveImagesWritesTheDisplayedImageToImages()
        {
            Calibrated();
            Part("CogAcqFifoTool", 0, 0, 0.5, 0.5, 0);
            string saved = Path.Combine(Application.StartupPath, "Images");
            if (Directory.Exists(saved)) Directory.Delete(saved, true);
            WithProgram(form =>
            {
                Click(form, form.ChkSaveImages);
                Dispatch(form, "PIKVIS");
                string file = Directory.GetFiles(saved, "*.bmp").Single();
                using (var bmp = new Bitmap(file))
                {
                    Assert.Equal(1280, bmp.Width);
                    Assert.Equal(20, bmp.GetPixel(640, 512).R);
                    Assert.Equal(230, bmp.GetPixel(100, 100).R);
                }
            });
        }

        /// <summary>
        /// VISION SCHED. > Calibrate (Edit Calibration opens its editor on the way): a bright 0.5 x 0.5 inch
        /// calibrator (12.7 mm typed, the display unit) centred at pixel (645, 508). Grab, the
        /// X and Y calipers, Find Corners, Top Edge (its find-line tool shown), Calibrate, the image fill
        /// preference, OK: AFLOW.ini [VisCalibration] and Data/CurrentCalibration.vpp keep 1000 px per
        /// unit with the origin at the calibrator's centre, and the restored tools measure with it;
        /// [VisPreferences] keeps the image fill for the next start.
        /// </summary>
        [Fact]
        public void CalibrateFromTheVisionScheduleButtonSavesTheCalibration()
        {
            Calibrated();
            Part("CogAcqFifoTool", 0, 0, 0, 0, 0);
            using (var bmp = new Bitmap(1280, 1024))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.FromArgb(20, 20, 20));
                    g.FillRectangle(new SolidBrush(Color.FromArgb(230, 230, 230)), 395, 258, 500, 500);
                }
                bmp.Save(Path.Combine(Images, "CogAcqFifoTool", "part.png"), ImageFormat.Png);
            }
            File.Delete(Path.Combine(StartData, "CurrentCalibration.vpp"));
            WithProgram(form =>
            {
                VisionSchedule(form, "rbnCalibrate");
                VisionCalibration calibration = Opened<VisionCalibration>();
                // A box is cleared before it is retyped; the correction factors take decimals.
                Step(calibration, () => Show(calibration, "txtCalibratorX").Text = "");
                Step(calibration, () => Show(calibration, "txtCalibratorX").Text = "12.7");
                Step(calibration, () => Show(calibration, "txtCalibratorY").Text = "");
                Step(calibration, () => Show(calibration, "txtCalibratorY").Text = "12.7");
                Step(calibration, () => Show(calibration, "txtCalibCFX").Text = "1.5");
                Step(calibration, () => Show(calibration, "txtCalibCFY").Text = "");
                Step(calibration, () => ((Button)Show(calibration, "cmdGetImage")).PerformClick());
                // An edge polarity goes to the caliper being set up: the Y caliper's leading edge, the X caliper's trailing edge.
                var fields = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                var x = (CogCaliperTool)typeof(VisionCalibration).GetField("XCaliper", fields).GetValue(calibration);
                var y = (CogCaliperTool)typeof(VisionCalibration).GetField("YCaliper", fields).GetValue(calibration);
                CogCaliperPolarityConstants yEdge0 = y.RunParams.Edge0Polarity, xEdge1 = x.RunParams.Edge1Polarity;
                Step(calibration, () => ((RadioButton)Show(calibration, "optAxisSelect1")).Checked = true);
                Step(calibration, () => ((RadioButton)Show(calibration, "CogEdge0Polarity1")).Checked = true);
                Assert.Equal(CogCaliperPolarityConstants.LightToDark, y.RunParams.Edge0Polarity);
                Step(calibration, () => ((RadioButton)Show(calibration, "optAxisSelect0")).Checked = true);
                Step(calibration, () => ((RadioButton)Show(calibration, "CogEdge1Polarity1")).Checked = true);
                Assert.Equal(CogCaliperPolarityConstants.LightToDark, x.RunParams.Edge1Polarity);
                y.RunParams.Edge0Polarity = yEdge0;
                x.RunParams.Edge1Polarity = xEdge1;
                Step(calibration, () => ((RadioButton)Show(calibration, "optAxisSelect1")).Checked = true);
                Step(calibration, () => ((RadioButton)Show(calibration, "optAxisSelect0")).Checked = true);
                Step(calibration, () => ((Button)Show(calibration, "btnFindCorners")).PerformClick());
                // Show Edge Found: Top Edge puts the top find-line tool, on the grabbed image, in the editor.
                Step(calibration, () => ((Button)Show(calibration, "btnTEdge")).PerformClick());
                var top = (CogFindLineTool)typeof(VisionCalibration).GetField("FLTop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(calibration);
                Assert.Same(top, ((CogFindLineEditV2)calibration.Controls.Find("CogFindLineEdit1", true)[0]).Subject);
                Assert.NotNull(top.InputImage);
                Step(calibration, () => ((Button)Show(calibration, "btnCalibrate")).PerformClick());
                // A preference: the image fill, shown in percent.
                Step(calibration, () => ((NumericUpDown)Show(calibration, "nudCornerImageFill")).Value = 70);
                calibration.BeginInvoke(new Action(() => ((Button)Show(calibration, "btnEditCalibration")).PerformClick()));
                CalibrationEdit calibrationEdit = Opened<CalibrationEdit>();
                Step(calibrationEdit, calibrationEdit.Close);
                Step(calibration, () => ((Button)Show(calibration, "btnOK")).PerformClick());
                WaitFor(() => !Application.OpenForms.OfType<VisionCalibration>().Any());
                var ini = new Ini(Application.StartupPath);
                Assert.InRange(double.Parse(ini.ReadIni("Scale", "VisCalibration")), 999, 1001);
                Assert.InRange(double.Parse(ini.ReadIni("XCtr", "VisCalibration")), 644, 646);
                Assert.InRange(double.Parse(ini.ReadIni("YCtr", "VisCalibration")), 507, 509);
                Assert.Equal(0.5, double.Parse(ini.ReadIni("CalibX", "VisSetup")));
                Assert.Equal(1.5 / 25.4, double.Parse(ini.ReadIni("CalCFX", "VisSetup")), 6);
                Assert.True(File.Exists(Path.Combine(StartData, "CurrentCalibration.vpp")));
                Assert.Equal(0.7, double.Parse(ini.ReadIni("ImageFillPcnt", "VisPreferences")));

                // The lid at pixel (644, 515) is now (-0.001, -0.007) from the calibrator's centre.
                Part("CogAcqFifoTool", 0.004, -0.003, 0.5, 0.5, 0);
                Dispatch(form, "PIKVIS");
                Assert.False(form.Utility.VisionMgr.LidPos.VisErr);
                Near(-0.001, form.Utility.VisionMgr.LidPos.XCtr);
                Near(-0.007, form.Utility.VisionMgr.LidPos.YCtr);
            });
            // The next start reads the preference back.
            WithProgram(form => Assert.Equal(0.7, form.Utility.VisionMgr.VisPrefs.PartImageFillPcnt));
        }

        /// <summary>
        /// VISION SCHED. > Teach-in edits the schedule's vision settings (in mm, the display unit) and OK saves
        /// them through SaveVisSch (the store and Data/VisionData/Default.zip); the main window reloads the
        /// schedule with them.
        /// </summary>
        [Fact]
        public void TeachInEditsAndSavesTheVisionSchedule()
        {
            WithProgram(form =>
            {
                string zip = Path.Combine(StartData, "VisionData", "Default.zip");
                File.Delete(zip);
                VisionSchedule(form, "rbnTeachIn");
                VisionScheduleEdit edit = Opened<VisionScheduleEdit>();
                Step(edit, () => ((NumericUpDown)Show(edit, "nudPartTol")).Value = 0.254M);
                Step(edit, () => ((NumericUpDown)Show(edit, "nudSealRingReveal")).Value = 0.127M);
                Step(edit, () => ((NumericUpDown)Show(edit, "nudLidHeightOff")).Value = 0.0762M);
                Step(edit, () => ((CheckBox)Show(edit, "ckbLidPlaceVerify")).Checked = true);
                Step(edit, () => ((Button)Show(edit, "btnOK")).PerformClick());
                WaitFor(() => !Application.OpenForms.OfType<VisionScheduleEdit>().Any());
                form.Invoke(new Action(() => { }));     // the schedule reloaded
                Assert.True(File.Exists(zip));

                Schedule stored = new Schedule();
                Assert.True(new DatabaseCentre().RetrieveVisionRecord("Default", ref stored));
                foreach (GarsaRix.VisionSchedule v in new[] { stored.VisSched, form.Utility.VisionMgr.VisSch })
                {
                    Assert.Equal(0.01, v.PartTol, 6);
                    Assert.Equal(0.005, v.SealRingReveal, 6);
                    Assert.Equal(0.003, v.LidHeightOff, 6);
                    Assert.True(v.LidPlaceVerify);
                }
                Assert.Equal(0.005 + 0.01 + 0.003, form.Utility.VisionMgr.VisSch.PositionTol, 6);
            });
        }

        /// <summary>
        /// VISION SCHED. > Lid Offsets edits the per-part lid offsets in Data/Lid Offsets/Default.txt; the
        /// main window reloads them for the place (OffsetMatrix).
        /// </summary>
        [Fact]
        public void LidOffsetsEditThePerPartOffsetsTheMainWindowReloads()
        {
            WithProgram(form =>
            {
                VisionSchedule(form, "rbnLidOffsets");
                VisionScheduleEdit edit = Opened<VisionScheduleEdit>();
                DataGridView offsets = (DataGridView)edit.Controls.Find("dgvLidOffsets", true)[0];
                // The window can show before its Load has filled it.
                WaitFor(() => (bool)edit.Invoke(new Func<bool>(() => offsets.Rows.Count > 0)));
                Assert.False((bool)edit.Invoke(new Func<bool>(() => Show(edit, "nudPartTol").Visible)));
                Step(edit, () =>
                {
                    Assert.Equal(16, offsets.Rows.Count);
                    offsets.Rows[1].Cells[1].Value = "0.001";
                    offsets.Rows[1].Cells[3].Value = "0.5";
                });
                Step(edit, () => ((Button)Show(edit, "btnOK")).PerformClick());
                WaitFor(() => !Application.OpenForms.OfType<VisionScheduleEdit>().Any() && form.Utility.OffsetMatrix != null
                    && form.Utility.OffsetMatrix[1] == "2:0.001,0,0.5");
                Assert.Equal("2:0.001,0,0.5", form.Utility.OffsetMatrix[1]);
                Assert.Equal("2:0.001,0,0.5", File.ReadAllLines(Path.Combine(StartData, "Lid Offsets", "Default.txt"))[2]);
            });
        }

        /// <summary>
        /// An image with no part: the vision-error path reports VVR=9, shows the error, and with Stop On
        /// Vision Error checked stops the cycle (the stop sequence clears OCY).
        /// </summary>
        [Fact]
        public void PickVisionWithNoPartTakesTheVisionErrorPathAndStops()
        {
            Calibrated();
            Part("CogAcqFifoTool", 0, 0, 0, 0, 0);
            WithProgram(form =>
            {
                Click(form, form.ChkStopOnVisionError);
                Assert.True(form.Utility.StopOnVisionError);
                Ask(form, "OCY=1;VVR=0");
                Dispatch(form, "PIKVIS");
                Assert.True(form.Utility.VisionMgr.LidPos.VisErr);
                Assert.Equal(9, Number(form, "VVR"));
                Assert.Equal(0, Number(form, "OCY"));
            });
        }

        /// <summary>
        /// FIND LID and FIND BASE as the operator presses them on the homed system (power on with the HF25
        /// answering, HOME), the parts selected: the controller's cycle asks only for the vision each
        /// button switches on (PKVON, PLVON); the lid's centre, then the base's centre and the turn from the
        /// lid found before (VAROT) reach the controller and show.
        /// </summary>
        [Fact]
        public void FindLidAndFindBaseButtonsSendTheResultsToTheController()
        {
            Calibrated();
            Part("CogAcqFifoTool", 0.004, -0.003, 0.5, 0.5, 1.5);
            Part("CogAcqFifoTool1", -0.005, 0.002, 0.5, 0.5, 2.5);
            using (new JogTests())      // the HF25 stand-in the start powers the controller with (as JogTests)
                WithProgram(form =>
                {
                    VisionManager vm = form.Utility.VisionMgr;
                    WaitFor(() => form.Utility.PwrOn);
                    Click(form, "btnHome");
                    // HOMED sets SysHome first, then enables the controls (as OperatorJobsTests' Home).
                    WaitFor(() => form.Utility.SysHome && (bool)form.Invoke(new Func<bool>(() => form.StartButton.Enabled)));
                    form.Invoke(new Action(() => form.PACustomControl.SelectAllPart(null, EventArgs.Empty)));
                    Step(form, () => ((Button)Show(form, "btnFindLid")).PerformClick());
                    WaitFor(() => (string)form.Invoke(new Func<string>(() => form.LidFound.Text)) == "Lid Found");
                    Assert.Equal("Lid Found", (string)form.Invoke(new Func<string>(() => form.LidFound.Text)));
                    Near(0.004, vm.LidPos.XCtr);
                    Near(-0.003, vm.LidPos.YCtr);
                    Assert.Equal(form.Utility.Unit2Cnt(AxesId.dmcX, vm.LidPos.XCtr), Number(form, "VCX"), 0);
                    Assert.Equal(form.Utility.Unit2Cnt(AxesId.dmcY, vm.LidPos.YCtr), Number(form, "VCY"), 0);
                    Assert.NotNull(form.VisDisplayMain.Image);

                    Part("CogAcqFifoTool", 0, 0, 0, 0, 0);     // FIND BASE looks at the base alone
                    Step(form, () => ((Button)Show(form, "btnFindBase")).PerformClick());
                    // The base shows before its result is sent: VVR=1 is sent last.
                    WaitFor(() => (string)form.Invoke(new Func<string>(() => form.BaseFound.Text)) == "Base Found" && Number(form, "VVR") == 1);
                    Assert.Equal("Base Found", (string)form.Invoke(new Func<string>(() => form.BaseFound.Text)));
                    Near(-0.005, vm.BasePos.XCtr);
                    Near(0.002, vm.BasePos.YCtr);
                    Assert.Equal(1, Number(form, "VVR"));
                    Assert.Equal(form.Utility.Unit2Cnt(AxesId.dmcX, vm.BasePos.XCtr), Number(form, "VCX"), 0);
                    Assert.Equal(form.Utility.Unit2Cnt(AxesId.dmcY, vm.BasePos.YCtr), Number(form, "VCY"), 0);
                    Assert.InRange(Number(form, "VAROT"), form.Utility.Deg2Cnt(0.9), form.Utility.Deg2Cnt(1.1));
                });
        }
    }
}
