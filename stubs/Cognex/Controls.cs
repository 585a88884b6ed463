// Stand-in for the Cognex VisionPro WinForms controls: CogDisplay and CogToolDisplay are plain
// controls that show the image (scaled to fit) and keep the graphics they are given without drawing
// them; CogNumberBox is a NumericUpDown that writes its value into Subject.Path; the tool editors
// are plain empty controls that keep their Subject.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.Implementation;

namespace Cognex.VisionPro.Display
{
    public enum CogDisplayContentBitmapConstants { Complete }

    /// <summary>Graphics shown on a display, each with its group name.</summary>
    public class CogDisplayGraphics
    {
        private readonly List<KeyValuePair<ICogGraphic, string>> mItems = new List<KeyValuePair<ICogGraphic, string>>();
        public void Clear() { mItems.Clear(); }
        public void Add(ICogGraphic graphic, string groupName) { mItems.Add(new KeyValuePair<ICogGraphic, string>(graphic, groupName)); }

        public void Add(ICogGraphic graphic, string groupName, bool checkForDuplicates)
        {
            if (!checkForDuplicates || !mItems.Exists(i => i.Key == graphic)) Add(graphic, groupName);
        }

        public void AddList(CogGraphicCollection graphics, string groupName)
        {
            foreach (ICogGraphic g in graphics) Add(g, groupName);
        }
    }

    public class CogDisplay : Control
    {
        private ICogImage mImage;
        private Bitmap mBitmap;

        public CogDisplay()
        {
            DoubleBuffered = true;
            BackColor = Color.Black;
        }

        public CogDisplayGraphics InteractiveGraphics { get; } = new CogDisplayGraphics();
        public CogDisplayGraphics StaticGraphics { get; } = new CogDisplayGraphics();

        public ICogImage Image
        {
            get { return mImage; }
            set
            {
                mImage = value;
                if (mBitmap != null) mBitmap.Dispose();
                mBitmap = value is CogImage8Grey ? ((CogImage8Grey)value).ToBitmap() : null;
                Invalidate();
            }
        }

        /// <summary>The image is always drawn scaled to fit the control.</summary>
        public void Fit(bool withGraphics) { Invalidate(); }

        /// <summary>The image as a bitmap of its own size.</summary>
        public Bitmap CreateContentBitmap(CogDisplayContentBitmapConstants content, object bitmap, int maxSize)
        {
            if (mBitmap == null) throw new InvalidOperationException("No image in the display");
            return new Bitmap(mBitmap);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mBitmap == null || mBitmap.Width == 0 || mBitmap.Height == 0) return;
            float scale = Math.Min((float)ClientSize.Width / mBitmap.Width, (float)ClientSize.Height / mBitmap.Height);
            float w = mBitmap.Width * scale, h = mBitmap.Height * scale;
            e.Graphics.DrawImage(mBitmap, (ClientSize.Width - w) / 2, (ClientSize.Height - h) / 2, w, h);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
    }
}

namespace Cognex.VisionPro
{
    /// <summary>
    /// A display of one tool's image record: "Current.InputImage", "Current.CalibrationImage" or
    /// "LastRun.OutputImage" show the tool's property of that name (when it has an image there).
    /// </summary>
    public class CogToolDisplay : Control
    {
        private ICogTool mTool;
        private string mSelectedRecordKey;

        public CogToolDisplay()
        {
            Display = new CogDisplay { Dock = DockStyle.Fill };
            Controls.Add(Display);
        }

        public event EventHandler RecordChange;

        public CogDisplay Display { get; private set; }
        public bool ShowRecordsDropDown { get; set; }
        public CogSyncObject ToolSyncObject { get; set; }
        public ICogRecord UserRecord { get; set; }

        public ICogTool Tool
        {
            get { return mTool; }
            set
            {
                mTool = value;
                ShowRecord();
            }
        }

        public string SelectedRecordKey
        {
            get { return mSelectedRecordKey; }
            set
            {
                bool changed = value != mSelectedRecordKey;
                mSelectedRecordKey = value;
                ShowRecord();
                if (changed && RecordChange != null) RecordChange(this, EventArgs.Empty);
            }
        }

        private void ShowRecord()
        {
            if (mTool == null || string.IsNullOrEmpty(mSelectedRecordKey)) return;
            System.Reflection.PropertyInfo prop = mTool.GetType().GetProperty(mSelectedRecordKey.Substring(mSelectedRecordKey.LastIndexOf('.') + 1));
            ICogImage image = prop == null ? null : prop.GetValue(mTool, null) as ICogImage;
            if (image != null) Display.Image = image;
        }
    }

    /// <summary>A number box bound to Subject's property Path: a new value is written there before ValueChanged is raised.</summary>
    public class CogNumberBox : NumericUpDown
    {
        public bool Electric { get; set; }
        public bool ShowToolTips { get; set; }
        public bool UseAngleUnit { get; set; }
        public string Path { get; set; }
        public string ToolTipText { get; set; }
        public object Subject { get; set; }

        protected override void OnValueChanged(EventArgs e)
        {
            System.Reflection.PropertyInfo prop = Subject == null || string.IsNullOrEmpty(Path) ? null : Subject.GetType().GetProperty(Path);
            if (prop != null && prop.CanWrite) prop.SetValue(Subject, Convert.ChangeType(Value, prop.PropertyType), null);
            base.OnValueChanged(e);
        }
    }

    /// <summary>What the tool editors share: a plain control that keeps its subject.</summary>
    public class CogEditControlBase : UserControl, ISupportInitialize
    {
        public bool SuspendElectricRuns { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class CogAcqFifoEditV2 : CogEditControlBase
    {
        public CogAcqFifoTool Subject { get; set; }
    }

    public class CogRectangleAffineEditV2 : CogEditControlBase
    {
        public bool HideFitInImage { get; set; }
        public bool HideSelectedSpaceName { get; set; }
        public bool ReadOnly { get; set; }
        public CogRectangleAffine Subject { get; set; }
    }
}

namespace Cognex.VisionPro.CalibFix
{
    public class CogCalibNPointToNPointEditV2 : CogEditControlBase { }
}

namespace Cognex.VisionPro.Caliper
{
    public class CogFindLineEditV2 : CogEditControlBase
    {
        public CogFindLineTool Subject { get; set; }
    }
}

namespace Cognex.VisionPro.ToolGroup
{
    public class CogToolGroupEditV2 : CogEditControlBase
    {
        public object ContextMenuCustomizer { get; set; }
        public bool ShowNodeToolTips { get; set; }
    }
}
