/*
 * Drives the part grid, the status banner and the pulse graph without the main window, using small
 * fakes in place of the host and the schedule dialog. The grid tests build a 2 x 3 grid through
 * Grid and join it to a Host that records every status report and zip request. Presses reach the
 * controls' protected handlers through reflection. One test shares the lock file under the start
 * folder with the grid, so it writes that file first and deletes it afterwards. The graph tests
 * set a few schedule inputs and read back the plotted points and the axis ranges.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MITATOR;
using NationalInstruments.UI;
using ValleVo;
using Xunit;
using ZalveTra;

// The WinForms tests share one Mono WinForms driver, which takes one UI thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The part grid (001), the status banner (002) and the pulse graph (005), driven the way
    /// the main window and the schedule dialog drive them.
    /// </summary>
    public class LeafPartsTests
    {
        /// <summary>The host's side of the part grid: records what the grid reports.</summary>
        class Host : ICallbackClickEvent
        {
            /// <summary>
            /// Each SetPartStatus call from the grid adds one (index, state) pair here, in call
            /// order, so tests can compare the whole sequence of reports.
            /// </summary>
            public readonly List<Tuple<int, int>> Reported = new List<Tuple<int, int>>();
            /// <summary>
            /// Counts CreateVisZipFile calls; the lock test expects one call per lock change.
            /// </summary>
            public int ZipFiles;
            public void SetPartStatus(int index, int partSelected) { Reported.Add(Tuple.Create(index, partSelected)); }
            public void CreateVisZipFile() { ZipFiles++; }
        }

        /// <summary>The schedule dialog's numeric inputs, as Graph reads them.</summary>
        class Schedule : IScheduleControl
        {
            readonly Dictionary<string, NumericUpDown> _nud = new Dictionary<string, NumericUpDown>();
            /// <summary>
            /// CallerMemberName passes the calling property's name, so each property builds its own
            /// NumericUpDown on first read and returns that same control afterwards. A value set
            /// through a property is therefore the value Graph later reads.
            /// </summary>
            NumericUpDown N([CallerMemberName] string name = null)
            {
                // Maximum is raised to 1000 from the control's default of 100.
                if (!_nud.ContainsKey(name)) _nud[name] = new NumericUpDown { Name = name, Maximum = 1000 };
                return _nud[name];
            }
            public NumericUpDown IPulse1UpSlopeX => N(); public NumericUpDown IPulse2UpSlopeX => N();
            public NumericUpDown IPulse1DownSlopeX => N(); public NumericUpDown IPulse2DownSlopeX => N();
            public NumericUpDown IPulse1UpSlopeY => N(); public NumericUpDown IPulse2UpSlopeY => N();
            public NumericUpDown IPulse1DownSlopeY => N(); public NumericUpDown IPulse2DownSlopeY => N();
            public NumericUpDown IPulse1UpSlopeT => N(); public NumericUpDown IPulse2UpSlopeT => N();
            public NumericUpDown IPulse1DownSlopeT => N(); public NumericUpDown IPulse2DownSlopeT => N();
            public NumericUpDown IPulse1TimeX => N(); public NumericUpDown IPulse2TimeX => N();
            public NumericUpDown IPulse1TimeY => N(); public NumericUpDown IPulse2TimeY => N();
            public NumericUpDown IPulse1TimeT => N(); public NumericUpDown IPulse2TimeT => N();
            public NumericUpDown IPulse1FeedbackX => N(); public NumericUpDown IPulse2FeedbackX => N();
            public NumericUpDown IPulse1FeedbackY => N(); public NumericUpDown IPulse2FeedbackY => N();
            public NumericUpDown IPulse1FeedbackT => N(); public NumericUpDown IPulse2FeedbackT => N();
            public NumericUpDown ISpotSpacingX => N(); public NumericUpDown ISpotSpacingY => N();
            public NumericUpDown IWeldSpeedX => N(); public NumericUpDown IWeldSpeedY => N();
        }

        /// <summary>
        /// The lock file the grid reads at build time and rewrites when a position is locked or
        /// unlocked.
        /// </summary>
        static readonly string LockFile = Application.StartupPath + "\\Data\\LockPos.dat";

        /// <summary>A 2 x 3 grid joined to a host, as the main window builds it.</summary>
        static PlaceArrayCustomControl Grid(Host host)
        {
            var grid = new PlaceArrayCustomControl();
            grid.SetInterfaceobject(host);
            // The grid comes out as 2 rows of 3, as the names 0101 to 0203 in the first test show.
            grid.CreatePlaceArrayControl(10, 10, 15, 15, 0, 0, 2, 3, 1);
            return grid;
        }

        /// <summary>
        /// The grid's first child is the panel that holds one button per position.
        /// </summary>
        static Panel PanelOf(PlaceArrayCustomControl grid) => (Panel)grid.Controls[0];

        /// <summary>
        /// Positions are named by a two-digit row followed by a two-digit column.
        /// </summary>
        static Button Position(PlaceArrayCustomControl grid, string name) => (Button)PanelOf(grid).Controls[name];

        /// <summary>A mouse press as WinForms delivers it: OnClick for the panel, OnMouseDown for a position.</summary>
        static void Press(Control control, string handler, MouseButtons button)
        {
            // The handler is looked up on Control and called with a MouseEventArgs, even for
            // OnClick, because MouseEventArgs is an EventArgs.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, 1, 1, 0) });
        }

        [Fact]
        public void PlaceArray_BuildsGrid_AndReportsClickedPosition()
        {
            var host = new Host();
            var grid = Grid(host);

            // Buttons are added in row order, so a button's index in Controls is its part index.
            Assert.Equal(new[] { "0101", "0102", "0103", "0201", "0202", "0203" }, PanelOf(grid).Controls.Cast<Control>().Select(c => c.Name));
            Assert.All(PanelOf(grid).Controls.Cast<Control>(), b => Assert.Equal("0", b.Tag));

            Press(Position(grid, "0201"), "OnMouseDown", MouseButtons.Left);
            Press(Position(grid, "0201"), "OnMouseDown", MouseButtons.Left);

            // 0201 is row 2, column 1: (2 - 1) * 3 + 0 = index 3. The first press reports it
            // selected (1) and the second press reports it cleared (0).
            Assert.Equal(new[] { Tuple.Create(3, 1), Tuple.Create(3, 0) }, host.Reported);
            Assert.Equal(Color.Black, Position(grid, "0201").BackColor);

            // On a 10 x 10 grid, row 10 column 2 is position 92, not row 1 column 2.
            host.Reported.Clear();
            grid.CreatePlaceArrayControl(10, 10, 15, 15, 0, 0, 10, 10, 1);
            // Controls[91] is (10 - 1) * 10 + (2 - 1) = 91, the button named 1002, and it is
            // reported as index 91.
            Press(PanelOf(grid).Controls[91], "OnMouseDown", MouseButtons.Left);
            Assert.Equal(new[] { Tuple.Create(91, 1) }, host.Reported);
        }

        [Fact]
        public void PlaceArray_PanelClick_SelectsAllThenClearsAll()
        {
            var host = new Host();
            var grid = Grid(host);
            int resets = 0;
            // The grid raises this delegate when the panel click selects every position.
            grid._delResetAllFlag += () => resets++;

            Press(PanelOf(grid), "OnClick", MouseButtons.Left);
            // The first panel click reports every part from 0 to 5 as selected, in index order,
            // and turns each button white.
            Assert.Equal(Enumerable.Range(0, 6).Select(i => Tuple.Create(i, PlaceArrayCustomControl.PARTSELECTED)), host.Reported);
            Assert.All(PanelOf(grid).Controls.Cast<Control>(), b => Assert.Equal(Color.White, b.BackColor));
            Assert.Equal(1, resets);

            host.Reported.Clear();
            // The second panel click clears all six parts again, and every Tag is back to "0".
            Press(PanelOf(grid), "OnClick", MouseButtons.Left);
            Assert.Equal(Enumerable.Range(0, 6).Select(i => Tuple.Create(i, PlaceArrayCustomControl.NOTSELECTED)), host.Reported);
            Assert.All(PanelOf(grid).Controls.Cast<Control>(), b => Assert.Equal("0", b.Tag));
        }

        [Fact]
        public void PlaceArray_MiddleClickLocksPosition_InLockFile_UntilAllEnabled()
        {
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Data"));
            // The file has one line per position, all "0", so the grid starts with no position
            // locked.
            File.WriteAllText(LockFile, string.Concat(Enumerable.Repeat("0\r\n", 6)));
            try
            {
                var host = new Host();
                var grid = Grid(host);

                Press(Position(grid, "0102"), "OnMouseDown", MouseButtons.Middle);
                // A middle press on 0102 writes 512 into that position's line (index 1) and asks
                // the host for one zip file.
                Assert.Equal(new[] { "0", "512", "0", "0", "0", "0" }, File.ReadAllLines(LockFile));
                Assert.Equal(1, host.ZipFiles);

                Press(Position(grid, "0102"), "OnMouseDown", MouseButtons.Left);
                grid.SelectAllPart(null, null);
                Assert.Equal("512", Position(grid, "0102").Tag);
                // A locked position ignores both a left press and SelectAllPart: its Tag stays at
                // 512 and index 1 is never reported.
                Assert.DoesNotContain(host.Reported, r => r.Item1 == 1);

                // Unlocking everything rewrites every line to "0", resets the Tag and requests a
                // second zip file.
                grid.EnableAllPositions(null, null);
                Assert.Equal(Enumerable.Repeat("0", 6), File.ReadAllLines(LockFile));
                Assert.Equal("0", Position(grid, "0102").Tag);
                Assert.Equal(2, host.ZipFiles);
            }
            finally
            {
                // Deleted here so that grids built by later tests find no lock file.
                File.Delete(LockFile);
            }
        }

        [Fact]
        public void SM8000_ShowsText_AndRotatePresetsSideComplete()
        {
            var banner = new SM8000CustomControl { Size = new Size(300, 60) };
            banner.Text = "READY";
            using (var bmp = new Bitmap(300, 60))
            {
                banner.DrawToBitmap(bmp, new Rectangle(0, 0, 300, 60));
                // Some pixel along the middle row has a nonzero alpha, so drawing the banner
                // produced output.
                Assert.Contains(Enumerable.Range(0, 300), x => bmp.GetPixel(x, 30).A != 0);
            }

            banner.Rotate = MITATOR.Rotate.RotateX;
            Assert.Equal("WELD X SIDE COMPLETE", banner.Text);
            Assert.Equal(Color.Yellow, banner.Color);

            banner.Rotate = MITATOR.Rotate.RotateY;
            Assert.Equal("WELD Y SIDE COMPLETE", banner.Text);
            Assert.Equal(Color.Green, banner.Color);

            // YES sets no new text, so the RotateY text stays.
            banner.Rotate = MITATOR.Rotate.YES;
            Assert.Equal("WELD Y SIDE COMPLETE", banner.Text);
        }

        [Fact]
        public void Graph_DrawGraph_PlotsPulseShape_AndFitsAxes()
        {
            var schedule = new Schedule();
            schedule.IPulse1UpSlopeX.Value = 2;
            schedule.IPulse1TimeX.Value = 6;
            schedule.IPulse1DownSlopeX.Value = 2;
            schedule.IPulse1FeedbackX.Value = 5;
            var xAxis = new XAxis();
            var yAxis = new YAxis();
            var plot = new ScatterPlot();

            // The pulse rises for 2, holds for 6 and falls for 2, so the plot runs from 0 to 10
            // and stays at the feedback value of 5 from x = 2 to x = 8.
            new Graph(schedule).DrawGraph(schedule.IPulse1TimeX, xAxis, yAxis, plot, "X");

            var points = plot.XData.Zip(plot.YData, (x, y) => Tuple.Create(x, y)).ToList();
            Assert.Equal(Tuple.Create(0.0, 0.0), points.First());
            Assert.Equal(Tuple.Create(10.0, 0.0), points.Last());
            Assert.All(points.Where(p => p.Item1 >= 2 && p.Item1 <= 8), p => Assert.Equal(5.0, p.Item2));
            Assert.Equal(10.0, xAxis.Range.Maximum);
            // The Y axis is fitted to 5.5, above the peak of 5, and compared to six decimal
            // places.
            Assert.Equal(5.5, yAxis.Range.Maximum, 6);
        }

        [Fact]
        public void Graph_DrawSpotSpacing_PlotsMarkerEverySpacing()
        {
            var schedule = new Schedule();
            schedule.ISpotSpacingX.Value = 2;
            var xAxis = new XAxis();
            var plot = new ScatterPlot();

            // With a spacing of 2 and a length of 7, markers are placed at 2, 4, 6 and 8, so the
            // last marker lies past 7. The X axis ends at that last marker.
            new Graph(schedule).DrawSpotSpacing(schedule.ISpotSpacingX, xAxis, new YAxis(), plot, 7, "X");

            Assert.Equal(new double[] { 2, 4, 6, 8 }, plot.XData);
            Assert.All(plot.YData, y => Assert.Equal(0.5, y));
            Assert.Equal(8.0, xAxis.Range.Maximum);
        }
    }
}
