/*
 * Drives the schedule editor and the schedule option prompt through their controls inside a
 * WinForms message loop, then checks the results in the store through DatabaseCentre. Every user
 * step runs through Do. Do queues the answers for the modal prompts the step will raise and runs a
 * 50 ms timer whose Answer handler fills and clicks those prompts. It then requires that each
 * queued answer was used. Each test gets its own generated schedule name. The constructor prepares
 * icons, the cycle setting and the Default schedule before any dialog opens. Dispose closes the
 * forms the test opened and deletes every name the test registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalraBex;
using GarsaRix;
using MELDERIX_INI_AF1250;
using SelreFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The schedule editor driven as a user drives it (PerformClick and control values) and checked in the store.
    /// Its modal prompts are answered by a timer: a NewSchedule gets the next queued name (null = Cancel), a
    /// message box the next queued button ("OK" when none is queued); every message shown is kept in _messages.
    /// </summary>
    [Collection("GarsaRix store")]
    public class ScheduleDialogTests : IDisposable
    {
        /// <summary>
        /// Store access shared by the setup, by the checks in the tests and by the cleanup in
        /// Dispose.
        /// </summary>
        readonly DatabaseCentre _db = new DatabaseCentre();
        /// <summary>
        /// "SDT" plus the first 8 hex digits of a new GUID gives an 11-character name unique to
        /// this test instance. Derived names append suffixes such as "Place", "Pick", "C", "F" or
        /// "N".
        /// </summary>
        readonly string _name = "SDT" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Every schedule or folder name a test creates must be added here, because Dispose deletes
        /// only these names through GarsaRixTests.Remove.
        /// </summary>
        readonly List<string> _names = new List<string>();
        /// <summary>
        /// First-in, first-out: Answer takes one entry per NewSchedule prompt and per message box,
        /// in the order the prompts appear.
        /// </summary>
        readonly Queue<string> _answers = new Queue<string>();
        /// <summary>
        /// Tests assert this is empty, or holds a single entry, to prove that no unexpected warning
        /// or error box was shown.
        /// </summary>
        readonly List<string> _messages = new List<string>();
        /// <summary>
        /// Forms opened by the tests; Dispose skips those already disposed, such as a dialog closed
        /// by Select.
        /// </summary>
        readonly List<Form> _forms = new List<Form>();

        /// <summary>
        /// xUnit builds a new instance for each test, so this setup and the matching Dispose run
        /// once around every test.
        /// </summary>
        public ScheduleDialogTests()
        {
            // The editor reads its icons and AFLOW.ini from Application.StartupPath, which under the test host is the
            // host's folder: put there what ships next to the program.
            string resource = Path.Combine(Application.StartupPath, "Resource");
            // CreateDirectory does nothing when the folder already exists, so repeated runs are
            // fine.
            Directory.CreateDirectory(resource);
            // Overwrite is true, so a second run over the same folder does not throw on existing
            // icons.
            foreach (string ico in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource"), "*.ico"))
                File.Copy(ico, Path.Combine(resource, Path.GetFileName(ico)), true);
            // The Ini reads and writes AFLOW.ini in the startup folder, the same place the editor
            // reads it from.
            Ini ini = new Ini(Application.StartupPath);
            string msg;
            // An empty read is treated as a missing key: 3 is written only then, and an existing
            // value is kept. The returned msg is not checked.
            if (ini.ReadIni("NumberOfCycle", "WeldArmCycle") == "")
                ini.WriteIni("3", "NumberOfCycle", "WeldArmCycle", out msg);
            // A store always holds the Default schedule; the tree of schedules is built from it.
            Schedule def = new Schedule { ScheduleName = "Default" };
            // Checked first so that a store reused across runs keeps a single Default row.
            if (!_db.Schedule_Exist("Default"))
                _db.InsertDataForScheduleTable(ref def, out msg);
            // Registered at once, so the schedule is removed even when a test fails before saving
            // it.
            _names.Add(_name);
        }

        /// <summary>
        /// Forms are disposed before their schedules are deleted from the store.
        /// </summary>
        public void Dispose()
        {
            foreach (Form f in _forms.Where(f => !f.IsDisposed))
                f.Dispose();
            foreach (string n in _names)
                GarsaRixTests.Remove(_db, n);
        }

        /// <summary>
        /// Runs one user step with the given answers queued for the prompts it raises.
        /// </summary>
        void Do(Action action, params string[] answers)
        {
            foreach (string a in answers)
                _answers.Enqueue(a);
            // A WinForms timer ticks on the UI thread, including inside the modal loop of a prompt
            // that action opens. That is how a blocking prompt gets answered while action has not
            // yet returned.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += Answer;
                timer.Start();
                action();
                // Lets a tick still pending after action returns run, so a prompt left open is
                // answered before the check below.
                Application.DoEvents();
            }
            // A queued answer that no prompt consumed fails the test, so each answer proves that
            // its prompt appeared.
            Assert.Empty(_answers);
        }

        /// <summary>
        /// Handles one timer tick: each visible NewSchedule prompt or message box is answered once.
        /// </summary>
        void Answer(object sender, EventArgs e)
        {
            // ToList takes a snapshot, because clicking OK or Cancel closes forms and changes
            // Application.OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
            {
                if (f is NewSchedule)
                {
                    // Dequeue throws when nothing is queued, so an unexpected NewSchedule prompt
                    // fails the test instead of hanging.
                    string name = _answers.Dequeue();
                    // A null answer clears the name and presses Cancel; any other answer is typed
                    // in and confirmed with OK.
                    f.Controls.Find("txtScheduleName", true)[0].Text = name ?? "";
                    ((Button)f.Controls.Find(name == null ? "btnCancel" : "btnOK", true)[0]).PerformClick();
                }
                else if (f.GetType().Name == "MessageBoxForm")
                {
                    // The message box type is matched by name and its text is read from the
                    // private field msgbox_text by reflection.
                    _messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    string button = _answers.Count > 0 ? _answers.Dequeue() : "OK";
                    // Ampersands are stripped because they mark mnemonics in WinForms button text;
                    // for example, "&Yes" matches the answer "Yes". First throws when no button
                    // carries that text.
                    f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
                }
            }
        }

        /// <summary>
        /// ScheduleName is set before Show, so the dialog's load sees it. An empty name opens with
        /// no preset schedule, and a stored name opens it for edit.
        /// </summary>
        ScheduleDialog Open(string scheduleName = "")
        {
            ScheduleDialog d = new ScheduleDialog("tester") { ScheduleName = scheduleName };
            _forms.Add(d);
            // Shown inside Do, so any prompt raised while loading is answered.
            Do(() => d.Show());
            return d;
        }

        /// <summary>
        /// Depth-first search that returns the first node, in pre-order, whose Text matches, or
        /// null when none does.
        /// </summary>
        static TreeNode Node(TreeView tree, string text)
        {
            // Declared as null first, so the lambda can call itself through the variable for the
            // child collections.
            Func<TreeNodeCollection, TreeNode> find = null;
            // FirstOrDefault stops the lazy Select at the first hit, so later branches are not
            // searched.
            find = nodes => nodes.Cast<TreeNode>().Select(n => n.Text == text ? n : find(n.Nodes)).FirstOrDefault(n => n != null);
            return find(tree.Nodes);
        }

        /// <summary>
        /// Selecting a node raises the tree's selection handling, which can load the schedule or
        /// prompt; Do answers those prompts.
        /// </summary>
        void Select(ScheduleDialog d, string name)
        {
            Do(() => d.TVScheduleList.SelectedNode = Node(d.TVScheduleList, name));
        }

        /// <summary>
        /// Takes alternating TextBox and text pairs. An odd count would index past the end, and a
        /// wrong type would fail the cast.
        /// </summary>
        static void Fill(params object[] boxAndText)
        {
            for (int i = 0; i < boxAndText.Length; i += 2)
                ((TextBox)boxAndText[i]).Text = (string)boxAndText[i + 1];
        }

        /// <summary>
        /// Add opens an empty pick array; the Edit button then stores it with 2 columns, 3 rows,
        /// centres, and offsets.
        /// </summary>
        void AddPickArray(ScheduleDialog d, string pick)
        {
            Do(() => d.BtnAddPickArray.PerformClick());
            Fill(d.TxtPickArrayName, pick, d.TxtArraySizeXPick, "2", d.TxtArraySizeYPick, "3", d.TxtCenterXPick, "0.5",
                d.TxtCenterYPick, "0.5", d.TxtOffsetXPick, "1", d.TxtOffsetYPick, "1");
            Do(() => d.BtnEditPickArray.PerformClick());
        }

        /// <summary>
        /// New: the name, a place array on a new pick array (made while the place array is open), a description, Save.
        /// </summary>
        void CreateSchedule(ScheduleDialog d, string name)
        {
            // The schedule name is passed as the answer to the NewSchedule prompt that New raises.
            Do(() => d.BtnAdd.PerformClick(), name);
            Do(() => d.BtnAddPlaceArray.PerformClick());
            Fill(d.TxtPlaceArrayName, name + "Place", d.TxtArraySizeX, "4", d.TxtArraySizeY, "5", d.TxtCenterArrayX, "0.3",
                d.TxtCenterArrayY, "0.3", d.TxtLidSizeX, "0.2", d.TxtLidSizeY, "0.25", d.TxtArrayOffsetX, "2", d.TxtArrayOffsetY, "3");
            // Switches to the pick array view while the place array is still open, since the place
            // array needs a pick array to link to.
            Do(() => d.BtnViewPickArray.PerformClick());
            AddPickArray(d, name + "Pick");
            Do(() => d.BtnViewPlaceArray.PerformClick());
            // The pick array can only be chosen after AddPickArray has stored it and the view has
            // returned to place arrays.
            d.CobPickArray.SelectedItem = name + "Pick";
            // The Edit button here stores the open place array together with its chosen pick
            // array.
            Do(() => d.BtnEditPlaceArray.PerformClick());
            d.Controls.Find("txtDescription", true)[0].Text = "made by " + name;
            // The second click on the same button saves the new schedule; afterwards it reads
            // "New" again, as the New test checks.
            Do(() => d.BtnAdd.PerformClick());
        }

        [Fact]
        public void New_SavesTheScheduleWithItsPlaceAndPickArraysAndWeldCycles()
        {
            ScheduleDialog d = Open();
            CreateSchedule(d, _name);

            // No warning or error box appeared at any step of the creation.
            Assert.Empty(_messages);
            Assert.Equal("New", d.BtnAdd.Text);
            Assert.Equal("Close", d.BtnClose.Text);
            Schedule s = new Schedule();
            string err;
            Assert.True(_db.RetriveScheduleForEdit(_name, ref s, out err), err);
            Assert.Equal("tester", s.UserName);
            Assert.Equal("made by " + _name, s.Notes);
            // 4 comes from the place array's X size; ArrayCnt 1 counts the single place array.
            Assert.Equal(4, s.XarraySiz);
            Assert.Equal(1, s.ArrayCnt);
            int n = 0;
            Arrays[] places = null;
            Assert.True(_db.RetrievePlaceArrayRecord(_name, ref n, ref places));
            Assert.Equal(_name + "Place", places.Single().PlaceArrayName);
            Assert.Equal(_name + "Pick", places[0].PickArrayName);
            Schedule pick = new Schedule();
            Assert.True(_db.RetrievePickArraySingleRecord(_name + "Pick", ref pick));
            Assert.Equal(3, pick.PaRows);
            PickArray[] picks = null;
            Assert.True(_db.RetrievePickArraysRecordBaseOnPlaceArrayName(_name + "Place", ref picks));
            Assert.Equal(_name + "Pick", picks.Single().PickArrayNameOfPickArray);
            ScheduleAF1250[] cycles = null;
            Assert.True(_db.RetrieveWeldCycleRecord(_name, ref cycles));
            // A new schedule is expected to get two weld cycles, axis X with sequence 1 and axis Y
            // with sequence 2, compared here as the joined strings "X1" and "Y2".
            Assert.Equal(new[] { "X1", "Y2" }, cycles.Select(c => c.WeldAxis + c.WeldSequence));
            ArrayList tree;
            _db.RetrieveTreeSchedule(out tree);
            // ItemData "SCHEDULENAME" marks a schedule entry in the stored tree, as opposed to
            // "CONTAINER" for a folder.
            Assert.Contains(tree.Cast<TreeInfo>(), t => t.ItemName == _name && t.ItemData == "SCHEDULENAME");
        }

        [Fact]
        public void Load_OpensWithTheTreeOfSchedules_AndAPresetScheduleInEdit()
        {
            // A first dialog creates and saves the schedule; a second dialog then opens with it
            // preset.
            CreateSchedule(Open(), _name);

            ScheduleDialog d = Open(_name);

            Assert.Empty(_messages);
            Assert.NotNull(Node(d.TVScheduleList, _name));
            Assert.Equal(_name, d.LabelScheduleName.Text);
            Assert.Equal("made by " + _name, d.Controls.Find("txtDescription", true)[0].Text);
            // The preset schedule's place arrays are loaded into their own tree view.
            Assert.Equal(_name + "Place", d.TVPlaceArray.Nodes[0].Text);
            Assert.Equal("Save", d.BtnEdit.Text);
        }

        [Fact]
        public void EditAndSave_StoresTheValuesOfEveryTabAndTheWeldCycles()
        {
            ScheduleDialog d = Open();
            CreateSchedule(d, _name);
            Select(d, _name);
            // The first click opens the selected schedule for edit; the second click, further
            // down, saves it.
            Do(() => d.BtnEdit.PerformClick());

            d.Controls.Find("txtDescription", true)[0].Text = "edited";
            d.ChkbNoVision.Checked = true;
            // The third item of the partial weld list is stored as 80 percent, as checked below.
            d.CmbPartialWeldPercentX.SelectedIndex = 2;
            // These weld option and power settings land on the first weld cycle only; the second
            // keeps WELDTACK, as the checks show.
            d.RbnWeldOnly.Checked = true;
            d.CkbPowerEnabled.Checked = false;
            d.IPulse1TimeT.Value = 5;
            d.IPulse1TimeX.Value = 3;
            ((NumericUpDown)d.Controls.Find("nudWeldForceX", true)[0]).Value = 1500;
            d.IPulse2FeedbackY.Value = 0.5m;
            Do(() => d.BtnEdit.PerformClick());

            Assert.Empty(_messages);
            Assert.Equal("Edit", d.BtnEdit.Text);
            Schedule s = new Schedule();
            string err;
            Assert.True(_db.RetriveScheduleForEdit(_name, ref s, out err), err);
            Assert.Equal("edited", s.Notes);
            // ModifiedBy comes from the user name given to the dialog's constructor in Open.
            Assert.Equal("tester", s.ModifiedBy);
            Assert.True(s.NOVision);
            Assert.Equal(80, s.PartialWeldPercentX);
            Assert.Equal(5, s.Pulse1TimeT);
            Assert.Equal(3, s.Pulse1TimeX);
            Assert.Equal(1500, s.WeldForceXVolt);
            Assert.Equal(0.5, s.Pulse2FeedbackY);
            ScheduleAF1250[] cycles = null;
            _db.RetrieveWeldCycleRecord(_name, ref cycles);
            Assert.Equal(ScheduleUtility.WELDONLY, cycles[0].WeldOptions);
            Assert.False(cycles[0].PowerEnabled);
            Assert.Equal(ScheduleUtility.WELDTACK, cycles[1].WeldOptions);
        }

        [Fact]
        public void SaveAs_CopiesTheScheduleWithItsArraysWeldCyclesAndVision()
        {
            string copy = _name + "C";
            // Registered so that Dispose also deletes the copy.
            _names.Add(copy);
            ScheduleDialog d = Open();
            CreateSchedule(d, _name);
            string err;
            // A vision row and changed cycle values are written straight into the store, so the
            // test can see that Save As copies what the editor does not show.
            Assert.True(_db.InsertDataForVisionhTable(new VisionSchedule { VisionName = _name, SealRingSizeX = 0.4 }, out err), err);
            ScheduleAF1250[] source = null;
            Assert.True(_db.RetrieveWeldCycleRecord(_name, ref source));
            source[0].MinTrack = 0.2;
            source[0].TrackIncrement = 0.004;
            source[1].LArmOff = 0.03;
            // Each call updates one cycle, giving its axis and its index in the source array.
            Assert.True(_db.UpdateDataForWeldCycTable("X", 0, _name, source, out err), err);
            Assert.True(_db.UpdateDataForWeldCycTable("Y", 1, _name, source, out err), err);
            Select(d, _name);
            // The second pass chosen to run first: the copy's cycles take that order.
            d.CobAxis.SelectedItem = "Second Pass";

            // Save As raises a NewSchedule prompt, answered with the copy's name.
            Do(() => d.BtnSaveAs.PerformClick(), copy);

            Assert.Empty(_messages);
            Assert.NotNull(Node(d.TVScheduleList, copy));
            Assert.True(_db.Schedule_Exist(copy));
            Schedule place = new Schedule();
            // The copied arrays take the copy's name with the source's suffix, so "<name>Place"
            // becomes "<name>CPlace". Sizes such as Y 5 and 2 columns carry over.
            Assert.True(_db.RetrieveSingleRecordPlaceArray(copy + "Place", ref place));
            Assert.Equal(copy + "Pick", place.PickArrayName);
            Assert.Equal(5, place.YarraySiz);
            Schedule pick = new Schedule();
            Assert.True(_db.RetrievePickArraySingleRecord(copy + "Pick", ref pick));
            Assert.Equal(2, pick.PaCols);
            ScheduleAF1250[] cycles = null;
            Assert.True(_db.RetrieveWeldCycleRecord(copy, ref cycles));
            // Anonymous types compare by their fields, so this checks each cycle's values, in
            // source order, apart from the sequence.
            Assert.Equal(source.Select(c => new { c.WeldAxis, c.MinTrack, c.MaxTrack, c.TrackIncrement, c.LArmOff, c.RArmOff, c.WeldOptions, c.WeldPath }),
                cycles.Select(c => new { c.WeldAxis, c.MinTrack, c.MaxTrack, c.TrackIncrement, c.LArmOff, c.RArmOff, c.WeldOptions, c.WeldPath }));
            // The X cycle, first in the source, now has sequence 2 and Y has 1, because the second
            // pass was chosen to run first.
            Assert.Equal(new[] { 2, 1 }, cycles.Select(c => c.WeldSequence));
            Schedule vis = new Schedule();
            Assert.True(_db.RetrieveVisionRecord(copy, ref vis));
            Assert.Equal(0.4, vis.VisSched.SealRingSizeX);
        }

        [Fact]
        public void Delete_RemovesTheScheduleItsArraysAndItsTreeNode()
        {
            ScheduleDialog d = Open();
            CreateSchedule(d, _name);
            Select(d, _name);

            // "Yes" answers the delete confirmation box, which is the single message checked next.
            Do(() => d.BtnDelete.PerformClick(), "Yes");

            Assert.Single(_messages);
            Assert.Null(Node(d.TVScheduleList, _name));
            Assert.False(_db.Schedule_Exist(_name));
            // Deleting a schedule also removes its place array, its pick array and its weld
            // cycles.
            Assert.False(_db.PlaceArrayName_Exist(_name + "Place"));
            Assert.False(_db.PickArrayName_Exist(_name + "Pick"));
            ScheduleAF1250[] cycles = null;
            Assert.False(_db.RetrieveWeldCycleRecord(_name, ref cycles));
            ArrayList tree;
            _db.RetrieveTreeSchedule(out tree);
            Assert.DoesNotContain(tree.Cast<TreeInfo>(), t => t.ItemName == _name);
        }

        [Fact]
        public void Select_ClosesWithYesAndStoresTheUsersSchedule()
        {
            ScheduleDialog d = Open();
            CreateSchedule(d, _name);
            Select(d, _name);

            Do(() => d.BtnSelect.PerformClick());

            // Select closes the dialog with Yes. A form opened with Show is disposed when it
            // closes.
            Assert.Equal(DialogResult.Yes, d.DialogResult);
            Assert.True(d.IsDisposed);
            Assert.Equal(_name, d.ScheduleName);
            // The chosen schedule is stored against the user name given to the dialog.
            Assert.Equal(_name, _db.RetrieveSelectedSchedule("tester"));
        }

        [Fact]
        public void Folder_AddedByRightClick_TakesADraggedSchedule_AndTheTreeIsSaved()
        {
            string folder = _name + "F";
            // Registered so that Dispose removes the folder entry as well.
            _names.Add(folder);
            ScheduleDialog d = Open();
            CreateSchedule(d, _name);
            TreeView tv = d.TVScheduleList;

            // A right-button press at client point (5, 5) raises a NewSchedule prompt; its answer
            // becomes the new folder's name.
            Do(() => Raise(tv, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)), folder);
            TreeNode folderNode = Node(tv, folder);
            // DragEventArgs carries screen coordinates, so a point 2 pixels inside the folder
            // node's client bounds is converted with PointToScreen.
            Point target = tv.PointToScreen(new Point(folderNode.Bounds.X + 2, folderNode.Bounds.Y + 2));
            // The data object carries the schedule's TreeNode, as a drag started in this tree
            // would.
            Do(() => Raise(tv, "OnDragDrop", new DragEventArgs(new DataObject(Node(tv, _name)), 0, target.X, target.Y, DragDropEffects.Move, DragDropEffects.Move)));

            Assert.Empty(_messages);
            Assert.Equal(folderNode, Node(tv, _name).Parent);
            ArrayList stored;
            _db.RetrieveTreeSchedule(out stored);
            List<TreeInfo> tree = stored.Cast<TreeInfo>().ToList();
            // The tree is stored flat, in display order: a child directly follows its container
            // and carries indent level 1.
            int at = tree.FindIndex(t => t.ItemName == folder);
            Assert.Equal("CONTAINER", tree[at].ItemData);
            Assert.Equal(_name, tree[at + 1].ItemName);
            Assert.Equal(1, tree[at + 1].ItemIdentLevel);
        }

        [Fact]
        public void WeldSpeed_OverTheLimitOfItsPass_IsLoweredWithAWarning()
        {
            ScheduleDialog d = Open();
            CreateSchedule(d, _name);
            Select(d, _name);

            // Sets the weld speed to 200 times the spot spacing, a ratio above the limit for the X
            // pass, so the dialog must lower it and warn.
            Do(() => d.NudWeldSpeedX.Value = d.NudSpotSpacingX.Value * 200);

            Assert.Equal(new[] { "Weld Speed X-Axis caused Weld Power Supply out of bound" }, _messages);
            // The limit for a pulse time of 2 (the X weld time of a new schedule): 243.891 * 2^-0.9039, about 130.4.
            Assert.InRange((double)(d.NudWeldSpeedX.Value / d.NudSpotSpacingX.Value), 120, 243.891 * Math.Pow(2, -0.9039));
        }

        /// <summary>
        /// Invokes one of Control's protected On* methods by name to raise its event as the system
        /// would. Invoke dispatches virtually, so an override in the control runs.
        /// </summary>
        static void Raise(Control control, string handler, EventArgs e)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        [Fact]
        public void PlaceArray_AddEditDelete_InAnOpenSchedule()
        {
            ScheduleDialog d = Open();
            CreateSchedule(d, _name);
            Select(d, _name);
            Do(() => d.BtnEdit.PerformClick());
            // With the schedule open for edit, Add opens an empty place array; the Edit click
            // below stores it.
            Do(() => d.BtnAddPlaceArray.PerformClick());
            Fill(d.TxtPlaceArrayName, _name + "Place2", d.TxtArraySizeX, "6", d.TxtArraySizeY, "7", d.TxtCenterArrayX, "0.3",
                d.TxtCenterArrayY, "0.3", d.TxtLidSizeX, "0.2", d.TxtLidSizeY, "0.25", d.TxtArrayOffsetX, "2", d.TxtArrayOffsetY, "3");
            d.CobPickArray.SelectedItem = _name + "Pick";
            Do(() => d.BtnEditPlaceArray.PerformClick());
            int n = 0;
            Arrays[] places = null;
            Assert.True(_db.RetrievePlaceArrayRecord(_name, ref n, ref places));
            Assert.Contains(places, p => p.PlaceArrayName == _name + "Place2");
            Schedule place = new Schedule();
            Assert.True(_db.RetrieveSingleRecordPlaceArray(_name + "Place2", ref place));
            Assert.Equal(6, place.XarraySiz);

            // Selecting the node and clicking Edit opens the place array; a second Edit click
            // saves the changed size.
            Do(() => d.TVPlaceArray.SelectedNode = Node(d.TVPlaceArray, _name + "Place2"));
            Do(() => d.BtnEditPlaceArray.PerformClick());
            d.TxtArraySizeX.Text = "8";
            Do(() => d.BtnEditPlaceArray.PerformClick());
            Assert.True(_db.RetrieveSingleRecordPlaceArray(_name + "Place2", ref place));
            Assert.Equal(8, place.XarraySiz);
            // Saving a size change keeps the array's existing link to its pick array.
            Assert.Equal(_name + "Pick", place.PickArrayName);

            // The blank pick item unlinks it.
            Do(() => d.TVPlaceArray.SelectedNode = Node(d.TVPlaceArray, _name + "Place2"));
            Do(() => d.BtnEditPlaceArray.PerformClick());
            d.CobPickArray.SelectedItem = "";
            Do(() => d.BtnEditPlaceArray.PerformClick());
            Assert.True(_db.RetrieveSingleRecordPlaceArray(_name + "Place2", ref place));
            // Unlinked, the place array is stored with ArrayType 0 and an empty pick array name.
            Assert.Equal(0, place.ArrayType);
            Assert.Equal("", place.PickArrayName);

            Do(() => d.TVPlaceArray.SelectedNode = Node(d.TVPlaceArray, _name + "Place2"));
            // Deleting a place array shows no confirmation, as the empty message list proves.
            Do(() => d.BtnDeletePlaceArray.PerformClick());
            Assert.Empty(_messages);
            Assert.False(_db.PlaceArrayName_Exist(_name + "Place2"));
            Assert.Null(Node(d.TVPlaceArray, _name + "Place2"));
        }

        [Fact]
        public void PickArray_AddEditDelete_AfterANewSchedule()
        {
            ScheduleDialog d = Open();
            CreateSchedule(d, _name);
            Select(d, _name);
            // Pick arrays are added while the schedule is open for edit.
            Do(() => d.BtnEdit.PerformClick());
            Do(() => d.BtnViewPickArray.PerformClick());
            AddPickArray(d, _name + "Pick2");
            Assert.True(_db.PickArrayName_Exist(_name + "Pick2"));

            Do(() => d.TVPickArray.SelectedNode = Node(d.TVPickArray, _name + "Pick"));
            Do(() => d.BtnEditPickArray.PerformClick());
            d.TxtArraySizeXPick.Text = "9";
            Do(() => d.BtnEditPickArray.PerformClick());
            Schedule pick = new Schedule();
            Assert.True(_db.RetrievePickArraySingleRecord(_name + "Pick", ref pick));
            Assert.Equal(9, pick.PaCols);
            // The pick array's lid Y is expected to equal its lid X times 1.25, to 6 decimals,
            // where 1.25 is the 0.25/0.2 ratio of the place array's lid sizes.
            Assert.Equal(pick.LidSizeXPick * 0.25 / 0.2, pick.LidSizeYPick, 6);

            Do(() => d.TVPickArray.SelectedNode = Node(d.TVPickArray, _name + "Pick2"));
            Do(() => d.BtnDeletePickArray.PerformClick());
            Assert.Empty(_messages);
            Assert.False(_db.PickArrayName_Exist(_name + "Pick2"));
            Assert.Null(Node(d.TVPickArray, _name + "Pick2"));
        }

        [Fact]
        public void PickArray_EditedWhileANewScheduleIsAdded_IsStored()
        {
            ScheduleDialog d = Open();
            CreateSchedule(d, _name);
            string sNext = _name + "N";
            _names.Add(sNext);
            // A second schedule is started but never saved; its name is registered so that
            // anything it leaves is removed.
            Do(() => d.BtnAdd.PerformClick(), sNext);
            Do(() => d.BtnViewPickArray.PerformClick());
            AddPickArray(d, sNext + "Pick");

            // An existing pick array of the first schedule is edited while the new schedule is
            // still being added.
            Do(() => d.TVPickArray.SelectedNode = Node(d.TVPickArray, _name + "Pick"));
            Do(() => d.BtnEditPickArray.PerformClick());
            d.TxtArraySizeXPick.Text = "7";
            Do(() => d.BtnEditPickArray.PerformClick());
            Schedule pick = new Schedule();
            Assert.True(_db.RetrievePickArraySingleRecord(_name + "Pick", ref pick));
            Assert.Equal(7, pick.PaCols);
            // After saving, the pick array button reads Edit again, ready for the next array.
            Assert.Equal("Edit", d.BtnEditPickArray.Text);
        }

        /// <summary>
        /// As the program's SCHEDULE button, Edit Schedule, OK runs it (OpenScheduleOptionDialog, then
        /// OpenScheduleEditor) on a fresh copy of the shipped store and settings: Default loads into the editor.
        /// </summary>
        [Fact]
        public void EditFromScheduleOption_LoadsTheShippedDefault()
        {
            // Walks up the parent folders from the test output until one holds 007_SelreFen. If
            // none does, GetDirectoryName returns null at the root and Path.Combine throws.
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "007_SelreFen")))
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            // The shipped settings and database overwrite the ones this test run uses.
            File.Copy(Path.Combine(repo, "007_SelreFen", "AFLOW.ini"), Path.Combine(Application.StartupPath, "AFLOW.ini"), true);
            File.Copy(Path.Combine(repo, "007_SelreFen", "Data", "AF1250.mdb"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "AF1250.mdb"), true);
            // The static _ds field, shared by every DatabaseCentre, is set to null before the new
            // instance below is made, so that instance does not begin from what earlier tests left
            // there.
            typeof(DatabaseCentre).GetField("_ds", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            DatabaseCentre db = new DatabaseCentre();
            ArrayList tree;
            db.RetrieveTreeSchedule(out tree);
            Assert.Contains(tree.Cast<TreeInfo>(), t => t.ItemName == "Default" && t.ItemData == "SCHEDULENAME");
            ScheduleOption option = new ScheduleOption(tree, "Default");
            _forms.Add(option);
            Do(() => option.Show());
            // OK with the default choice reports EDIT.
            Do(() => ((Button)option.Controls.Find("btnScheduleOK", true)[0]).PerformClick());
            Assert.Equal("EDIT", option.SelectedOption);

            // Opened with the shipped Default preset, as the program's editor is after the option
            // prompt.
            ScheduleDialog d = new ScheduleDialog("Benchmark") { ScheduleName = "Default" };
            _forms.Add(d);
            Do(() => d.Show());

            Assert.Empty(_messages);
            Assert.Equal("Default", d.LabelScheduleName.Text);
            // The shipped settings show millimetres: the stored inches times 25.4.
            Assert.Equal(12.7m, d.NudTrackSpecsMin.Value);
            Assert.Equal(25.4m, d.NudTrackSpecsMax.Value);
            Assert.Equal(0.254m, d.NudSpotSpacingX.Value);
            Assert.Equal(0m, d.NudWeldSpeedY.Value);
            Assert.Equal(0.1m, d.IPulse1FeedbackT.Value);
            // The preset schedule opens in edit: Edit turns into Save, and New, Save As and Select wait for it.
            Assert.Equal("Save", d.BtnEdit.Text);
            Assert.Equal(new[] { false, true, false, false }, new[] { d.BtnAdd, d.BtnEdit, d.BtnSaveAs, d.BtnSelect }.Select(b => b.Enabled));
        }

        [Fact]
        public void ScheduleOption_EditOrChangeToAScheduleFromTheTree()
        {
            // Creates a second schedule so that the tree offers something other than Default to
            // change to.
            CreateSchedule(Open(), _name);
            ArrayList tree;
            _db.RetrieveTreeSchedule(out tree);

            // Two separate option forms: one keeps the default choice, the other switches to
            // change.
            ScheduleOption edit = new ScheduleOption(tree, "Default");
            _forms.Add(edit);
            Do(() => edit.Show());
            Do(() => ((Button)edit.Controls.Find("btnScheduleOK", true)[0]).PerformClick());
            Assert.Equal("EDIT", edit.SelectedOption);

            ScheduleOption change = new ScheduleOption(tree, "Default");
            _forms.Add(change);
            Do(() => change.Show());
            ((RadioButton)change.Controls.Find("rbnChangeSchedule", true)[0]).Checked = true;
            // Clicking the schedule box is what shows the tree of schedules to pick from.
            Do(() => Raise(change.Controls.Find("cbSchedule", true)[0], "OnClick", EventArgs.Empty));
            // Single fails unless exactly one TreeView sits directly on the form.
            TreeView tv = change.Controls.OfType<TreeView>().Single();
            tv.SelectedNode = Node(tv, _name);
            Do(() => ((Button)change.Controls.Find("btnScheduleOK", true)[0]).PerformClick());
            Assert.Equal("CHANGE", change.SelectedOption);
            // After OK with the change choice, ScheduleName holds the schedule picked in the tree.
            Assert.Equal(_name, change.ScheduleName);
            Assert.Empty(_messages);
        }
    }
}
