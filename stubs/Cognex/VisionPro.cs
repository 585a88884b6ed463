// Stand-in for the Cognex VisionPro core (namespace Cognex.VisionPro): the 8-bit grey image with its
// calibrated space, geometry (CogMath, CogLine, CogTransform2DLinear), the tool base and run status,
// graphics and CogSerializer. It is not the vendor's vision engine: it holds only the members the
// program calls, computed by the plainest means.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Cognex.VisionPro
{
    public enum CogToolResultConstants { Accept, Warning, Reject, Error }

    [Flags]
    public enum CogSerializationOptionsConstants { None = 0, Minimum = 1, Constructors = 2, MinimizeVersionDependency = 4, RuntimeData = 8 }

    public enum CogColorConstants { Green, Blue, Orange }

    public enum CogGraphicLabelAlignmentConstants { BottomLeft }

    public interface ICogImage
    {
        int Width { get; }
        int Height { get; }
        string SelectedSpaceName { get; set; }
    }

    /// <summary>
    /// An 8-bit grey image. Pixel space is "#". After a calibration tool has run on it, the image also
    /// knows one calibrated space (name and the pixel-from-calibrated transform).
    /// </summary>
    [Serializable]
    public class CogImage8Grey : ICogImage
    {
        private readonly byte[] mPixels;
        private readonly int mWidth, mHeight;
        internal string CalibratedSpace;
        internal CogTransform2DLinear PixelFromCalibrated;

        public CogImage8Grey(int width, int height)
        {
            mWidth = width;
            mHeight = height;
            mPixels = new byte[width * height];
            SelectedSpaceName = "#";
        }

        public int Width { get { return mWidth; } }
        public int Height { get { return mHeight; } }
        public string SelectedSpaceName { get; set; }

        /// <summary>Reads an image file and turns it to grey (0.299 R + 0.587 G + 0.114 B).</summary>
        internal static CogImage8Grey FromFile(string path)
        {
            using (Bitmap bmp = new Bitmap(path))
            {
                CogImage8Grey img = new CogImage8Grey(bmp.Width, bmp.Height);
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                int[] row = new int[bmp.Width];
                for (int y = 0; y < bmp.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, bmp.Width);
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        int c = row[x];
                        img.mPixels[y * bmp.Width + x] = (byte)((((c >> 16) & 255) * 299 + ((c >> 8) & 255) * 587 + (c & 255) * 114) / 1000);
                    }
                }
                bmp.UnlockBits(data);
                return img;
            }
        }

        internal Bitmap ToBitmap()
        {
            Bitmap bmp = new Bitmap(mWidth, mHeight, PixelFormat.Format32bppArgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, mWidth, mHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            int[] row = new int[mWidth];
            for (int y = 0; y < mHeight; y++)
            {
                for (int x = 0; x < mWidth; x++)
                {
                    int v = mPixels[y * mWidth + x];
                    row[x] = unchecked((int)0xFF000000) | (v << 16) | (v << 8) | v;
                }
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, mWidth);
            }
            bmp.UnlockBits(data);
            return bmp;
        }

        /// <summary>Grey value at a pixel-space point, bilinear, clamped to the image border.</summary>
        internal double Sample(double x, double y)
        {
            x = Math.Max(0, Math.Min(mWidth - 1, x));
            y = Math.Max(0, Math.Min(mHeight - 1, y));
            int x0 = (int)x, y0 = (int)y;
            int x1 = Math.Min(x0 + 1, mWidth - 1), y1 = Math.Min(y0 + 1, mHeight - 1);
            double fx = x - x0, fy = y - y0;
            double top = mPixels[y0 * mWidth + x0] * (1 - fx) + mPixels[y0 * mWidth + x1] * fx;
            double bot = mPixels[y1 * mWidth + x0] * (1 - fx) + mPixels[y1 * mWidth + x1] * fx;
            return top * (1 - fy) + bot * fy;
        }

        /// <summary>A second header on the same pixels and spaces, with another selected space.</summary>
        internal CogImage8Grey WithSelectedSpace(string space)
        {
            CogImage8Grey copy = (CogImage8Grey)MemberwiseClone();
            copy.SelectedSpaceName = space;
            return copy;
        }

        /// <summary>
        /// The transform from the named space to pixels. "#" is pixel space; "." (or none) is the
        /// selected space; a leading "@\" is dropped. A space the image does not hold throws.
        /// </summary>
        internal CogTransform2DLinear PixelFromSpace(string space)
        {
            string s = space ?? ".";
            if (s.StartsWith("@\\")) s = s.Substring(2);
            else if (s.StartsWith("@")) s = s.Substring(1);
            if (s == "." || s == "") s = SelectedSpaceName;
            if (CalibratedSpace != null && s == CalibratedSpace) return PixelFromCalibrated;
            if (s == "#" || s == "." || s == "") return new CogTransform2DLinear();
            throw new InvalidOperationException("The image has no coordinate space \"" + space + "\"");
        }
    }

    /// <summary>x' = A x + B y + TranslationX, y' = C x + D y + TranslationY.</summary>
    [Serializable]
    public class CogTransform2DLinear
    {
        internal double A = 1, B, C, D = 1, TX, TY;

        public CogTransform2DLinear() { }

        internal CogTransform2DLinear(double a, double b, double c, double d, double tx, double ty)
        {
            A = a; B = b; C = c; D = d; TX = tx; TY = ty;
        }

        public double TranslationX { get { return TX; } }
        public double TranslationY { get { return TY; } }
        /// <summary>Length of the mapped x axis.</summary>
        public double Scaling { get { return Math.Sqrt(A * A + C * C); } }
        /// <summary>Angle of the mapped x axis (radians).</summary>
        public double Rotation { get { return Math.Atan2(C, A); } }
        /// <summary>Length of the mapped y axis over that of the x axis.</summary>
        public double Aspect { get { return Math.Sqrt(B * B + D * D) / Scaling; } }
        /// <summary>
        /// Angle of the mapped y axis less (x axis + 90 degrees), in (-pi, pi]: a transform that turns
        /// y-up into y-down (pixel) space has a skew of pi and an aspect of 1.
        /// </summary>
        public double Skew { get { return CogMath.WrapPi(Math.Atan2(D, B) - Rotation - Math.PI / 2); } }

        internal void Map(double x, double y, out double mx, out double my)
        {
            mx = A * x + B * y + TX;
            my = C * x + D * y + TY;
        }

        internal CogTransform2DLinear Invert()
        {
            double det = A * D - B * C;
            if (Math.Abs(det) < 1e-300) throw new InvalidOperationException("The transform cannot be inverted");
            double a = D / det, b = -B / det, c = -C / det, d = A / det;
            return new CogTransform2DLinear(a, b, c, d, -(a * TX + b * TY), -(c * TX + d * TY));
        }

        /// <summary>This transform applied after <paramref name="first"/>.</summary>
        internal CogTransform2DLinear Compose(CogTransform2DLinear first)
        {
            return new CogTransform2DLinear(A * first.A + B * first.C, A * first.B + B * first.D,
                                            C * first.A + D * first.C, C * first.B + D * first.D,
                                            A * first.TX + B * first.TY + TX, C * first.TX + D * first.TY + TY);
        }
    }

    [Serializable]
    public class CogCoordinateAxes
    {
        public CogTransform2DLinear Transform { get; set; } = new CogTransform2DLinear();
        public double OriginX { get { return Transform.TranslationX; } }
        public double OriginY { get { return Transform.TranslationY; } }
        public double Rotation { get { return Transform.Rotation; } }
    }

    /// <summary>An infinite line through (X, Y) in direction Rotation (radians).</summary>
    [Serializable]
    public class CogLine
    {
        internal CogLine(double x, double y, double rotation)
        {
            X = x; Y = y; Rotation = rotation;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Rotation { get; private set; }
    }

    public static class CogMisc
    {
        public static double DegToRad(double deg) { return deg * Math.PI / 180.0; }
        public static double RadToDeg(double rad) { return rad * 180.0 / Math.PI; }
    }

    public static class CogMath
    {
        /// <summary>
        /// Crossing point of two lines (in their own space; the image is not needed). numPoints is 1, or
        /// 0 with false for parallel lines; rot is the angle from line a to line b (radians).
        /// </summary>
        public static bool IntersectLineLine(CogLine a, CogLine b, ICogImage image, out int numPoints, out double x, out double y, out double rot)
        {
            double ax = Math.Cos(a.Rotation), ay = Math.Sin(a.Rotation);
            double bx = Math.Cos(b.Rotation), by = Math.Sin(b.Rotation);
            double cross = ax * by - ay * bx;
            numPoints = 0; x = 0; y = 0; rot = 0;
            if (Math.Abs(cross) < 1e-12) return false;
            double t = ((b.X - a.X) * by - (b.Y - a.Y) * bx) / cross;
            x = a.X + t * ax;
            y = a.Y + t * ay;
            rot = b.Rotation - a.Rotation;
            numPoints = 1;
            return true;
        }

        /// <summary>The perpendicular bisector of the segment: through its middle, at its angle + 90 degrees.</summary>
        public static CogLine CreateLineBisectingPointPoint(double x0, double y0, double x1, double y1, string spaceName)
        {
            return new CogLine((x0 + x1) / 2, (y0 + y1) / 2, Math.Atan2(y1 - y0, x1 - x0) + Math.PI / 2);
        }

        /// <summary>Distance between two points; angle is atan2(dy, dx) from the first to the second.</summary>
        public static double DistancePointPoint(double x0, double y0, double x1, double y1, out double angle)
        {
            angle = Math.Atan2(y1 - y0, x1 - x0);
            return Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0));
        }

        internal static double WrapPi(double a)
        {
            while (a > Math.PI) a -= 2 * Math.PI;
            while (a <= -Math.PI) a += 2 * Math.PI;
            return a;
        }
    }

    public interface ICogRunStatus
    {
        CogToolResultConstants Result { get; }
        string Message { get; }
        double ProcessingTime { get; }
        double TotalTime { get; }
    }

    [Serializable]
    public class CogRunStatus : ICogRunStatus
    {
        public CogRunStatus(CogToolResultConstants result, string message, double processingTime, double totalTime, Exception exception)
        {
            Result = result;
            Message = message ?? "";
            ProcessingTime = processingTime;
            TotalTime = totalTime;
        }

        public CogToolResultConstants Result { get; private set; }
        public string Message { get; private set; }
        public double ProcessingTime { get; private set; }
        public double TotalTime { get; private set; }
    }

    public interface ICogRecord { }

    public interface ICogTool
    {
        string Name { get; set; }
        ICogRunStatus RunStatus { get; }
        void Run();
    }

    /// <summary>What every tool of the stand-in shares: Name, Run (Accept, or Error with the message), Dispose.</summary>
    [Serializable]
    public abstract class CogToolBase : ICogTool, IDisposable
    {
        private ICogRunStatus mRunStatus = new CogRunStatus(CogToolResultConstants.Accept, "", 0, 0, null);

        public string Name { get; set; } = "";
        public ICogRunStatus RunStatus { get { return mRunStatus; } }

        public void Run()
        {
            DateTime start = DateTime.Now;
            try
            {
                RunTool();
                double ms = (DateTime.Now - start).TotalMilliseconds;
                mRunStatus = new CogRunStatus(CogToolResultConstants.Accept, "", ms, ms, null);
            }
            catch (Exception e)
            {
                double ms = (DateTime.Now - start).TotalMilliseconds;
                mRunStatus = new CogRunStatus(CogToolResultConstants.Error, e.Message, ms, ms, e);
            }
        }

        protected abstract void RunTool();

        public void Dispose() { }
    }

    public interface ICogGraphic { }

    [Serializable]
    public abstract class CogGraphicBase : ICogGraphic
    {
        public bool Interactive { get; set; }
        public CogColorConstants Color { get; set; }
        public string SelectedSpaceName { get; set; } = ".";
    }

    /// <summary>
    /// A parallelogram given by its centre, side lengths, rotation and skew (radians). Its x side runs
    /// along Rotation, its y side along Rotation + Skew + 90 degrees.
    /// </summary>
    [Serializable]
    public class CogRectangleAffine : CogGraphicBase
    {
        public double CenterX { get; private set; }
        public double CenterY { get; private set; }
        public double SideXLength { get; private set; } = 100;
        public double SideYLength { get; private set; } = 100;
        public double Rotation { get; set; }
        public double Skew { get; private set; }

        internal double UX { get { return Math.Cos(Rotation); } }
        internal double UY { get { return Math.Sin(Rotation); } }
        internal double VX { get { return -Math.Sin(Rotation + Skew); } }
        internal double VY { get { return Math.Cos(Rotation + Skew); } }

        public void SetCenterLengthsRotationSkew(double centerX, double centerY, double sideXLength, double sideYLength, double rotation, double skew)
        {
            CenterX = centerX; CenterY = centerY; SideXLength = sideXLength; SideYLength = sideYLength; Rotation = rotation; Skew = skew;
        }

        public void SetOriginLengthsRotationSkew(double originX, double originY, double sideXLength, double sideYLength, double rotation, double skew)
        {
            SetCenterLengthsRotationSkew(0, 0, sideXLength, sideYLength, rotation, skew);
            CenterX = originX + (UX * sideXLength + VX * sideYLength) / 2;
            CenterY = originY + (UY * sideXLength + VY * sideYLength) / 2;
        }

        public void SetOriginCornerXCornerY(double originX, double originY, double cornerXX, double cornerXY, double cornerYX, double cornerYY)
        {
            double ux = cornerXX - originX, uy = cornerXY - originY, vx = cornerYX - originX, vy = cornerYY - originY;
            double rot = Math.Atan2(uy, ux);
            SetCenterLengthsRotationSkew(originX + (ux + vx) / 2, originY + (uy + vy) / 2, Math.Sqrt(ux * ux + uy * uy), Math.Sqrt(vx * vx + vy * vy),
                                         rot, CogMath.WrapPi(Math.Atan2(vy, vx) - rot - Math.PI / 2));
        }
    }

    [Serializable]
    public class CogCircle : CogGraphicBase
    {
        public double CenterX { get; private set; }
        public double CenterY { get; private set; }
        public double Radius { get; private set; }

        public void SetCenterRadius(double centerX, double centerY, double radius)
        {
            CenterX = centerX; CenterY = centerY; Radius = radius;
        }
    }

    [Serializable]
    public class CogGraphicLabel : CogGraphicBase
    {
        public Font Font { get; set; }
        public CogGraphicLabelAlignmentConstants Alignment { get; set; }
        public double Rotation { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public string Text { get; set; } = "";
    }

    [Serializable]
    public class CogCompositeShape : CogGraphicBase { }

    public class CogGraphicCollection : List<ICogGraphic> { }

    /// <summary>Saves and loads objects with the formatter the caller names; a file it cannot read throws.</summary>
    public static class CogSerializer
    {
        public static object LoadObjectFromFile(string path)
        {
            return LoadObjectFromFile(path, typeof(System.Runtime.Serialization.Formatters.Binary.BinaryFormatter), CogSerializationOptionsConstants.None);
        }

        public static object LoadObjectFromFile(string path, Type formatterType, CogSerializationOptionsConstants options)
        {
            using (FileStream fs = File.OpenRead(path))
                return ((IFormatter)Activator.CreateInstance(formatterType)).Deserialize(fs);
        }

        public static void SaveObjectToFile(object obj, string path, Type formatterType, CogSerializationOptionsConstants options)
        {
            using (FileStream fs = File.Create(path))
                ((IFormatter)Activator.CreateInstance(formatterType)).Serialize(fs, obj);
        }
    }
}

namespace Cognex.VisionPro.Implementation
{
    public class CogSyncObject { }
}

// Namespaces the program imports and takes nothing from.
namespace Cognex.VisionPro.Core { public static class NamespaceMarker { } }
namespace Cognex.VisionPro.ToolBlock { public static class NamespaceMarker { } }
namespace Cognex.VisionPro.Controls { public static class NamespaceMarker { } }
namespace Cognex.VisionPro.CalibFix.Controls { public static class NamespaceMarker { } }
namespace Cognex.VisionPro.Caliper.Controls { public static class NamespaceMarker { } }
namespace Cognex.VisionPro.Display.Controls { public static class NamespaceMarker { } }
namespace Cognex.VisionPro.ImageFile.Controls { public static class NamespaceMarker { } }
namespace Cognex.VisionPro.PMAlign.Controls { public static class NamespaceMarker { } }
namespace Cognex.VisionPro.ToolGroup.Controls { public static class NamespaceMarker { } }
