// Stand-in for the Cognex VisionPro caliper and find-line tools (namespace Cognex.VisionPro.Caliper),
// by the simplest means: a caliper averages the image across its projection length into a profile
// along its search direction, takes the gradient (mean of FilterHalfSizeInPixels samples ahead less
// the mean of as many behind), and reports the gradient peaks whose contrast reaches
// ContrastThreshold with the asked polarity (dark-to-light = rising along the search direction).
// The find-line tool spreads NumCalipers calipers along the expected segment, takes the best
// result of each, and fits a least-squares (orthogonal) line through them after dropping the
// NumToIgnore worst points. Lengths are in pixels; the segment, the search direction and the line
// are in the segment's space (on an image a calibration tool has run on, "@\<calibrated space>").
//
// Line rotation convention, chosen on purpose: the found line points so that the caliper search
// direction lies 90 degrees clockwise of it (to its right in a y-up space), and its rotation is
// reported as segment rotation - CaliperSearchDirection - 90 degrees plus the measured deviation,
// unwrapped. So with searches from outside a part inwards (-90 on the left and top edges, +90 on the
// right and bottom) the left/top lines come out at about 90/0 degrees and the right/bottom ones at
// about -90/-180: the program's corner check |-vert + hor + 90| and its single-view mean
// ((hor + 90) * 2 + vert * 2) / 4 are then both 0 for a square, unrotated part.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cognex.VisionPro.Caliper
{
    public enum CogCaliperEdgeModeConstants { SingleEdge, Pair }

    public enum CogCaliperPolarityConstants { DarkToLight, LightToDark, DontCare }

    [Flags]
    public enum CogCaliperCurrentRecordConstants { None = 0, All = 1 }

    [Flags]
    public enum CogCaliperLastRunRecordConstants { None = 0, All = 1 }

    [Flags]
    public enum CogCaliperLastRunRecordDiagConstants { None = 0, Intermediate = 1 }

    [Flags]
    public enum CogFindLineLastRunRecordConstants { None = 0, InputImage = 1, CaliperGraphics = 2 }

    [Serializable]
    public class CogCaliperEdge
    {
        internal double Along, Contrast;
        public double PositionX { get; internal set; }
        public double PositionY { get; internal set; }
    }

    [Serializable]
    public class CogCaliperResult
    {
        public CogCaliperEdge Edge0 { get; internal set; }
        public CogCaliperEdge Edge1 { get; internal set; }
        public double Width { get; internal set; }
        public double Score { get; internal set; }
    }

    [Serializable]
    public class CogCaliperResults : List<CogCaliperResult>
    {
        public List<CogCaliperEdge> Edges { get; } = new List<CogCaliperEdge>();
    }

    /// <summary>The caliper's edge parameters, and the edge search itself.</summary>
    [Serializable]
    public class CogCaliper
    {
        public double ContrastThreshold { get; set; } = 5;
        public int FilterHalfSizeInPixels { get; set; } = 2;
        public int MaxResults { get; set; } = 1;
        public CogCaliperEdgeModeConstants EdgeMode { get; set; }
        public CogCaliperPolarityConstants Edge0Polarity { get; set; } = CogCaliperPolarityConstants.DontCare;
        public CogCaliperPolarityConstants Edge1Polarity { get; set; } = CogCaliperPolarityConstants.DontCare;
        public double Edge0Position { get; set; }
        public double Edge1Position { get; set; }

        /// <summary>
        /// Edges across the window centred on (cx, cy) (pixels) with search direction (ux, uy) and
        /// projection direction (vx, vy), both unit vectors; results best first.
        /// </summary>
        internal CogCaliperResults Find(CogImage8Grey img, double cx, double cy, double ux, double uy, double vx, double vy, double searchLength, double projectionLength)
        {
            int n = Math.Max(2, (int)Math.Round(Math.Abs(searchLength)));
            int m = Math.Max(1, (int)Math.Round(Math.Abs(projectionLength)));
            double step = Math.Abs(searchLength) / n;
            double[] profile = new double[n + 1];
            for (int i = 0; i <= n; i++)
            {
                double t = -Math.Abs(searchLength) / 2 + i * step;
                for (int j = 0; j < m; j++)
                {
                    double s = -Math.Abs(projectionLength) / 2 + (j + 0.5) * Math.Abs(projectionLength) / m;
                    profile[i] += img.Sample(cx + t * ux + s * vx, cy + t * uy + s * vy);
                }
                profile[i] /= m;
            }
            int h = Math.Max(1, FilterHalfSizeInPixels);
            double[] g = new double[n + 1];
            for (int i = h; i <= n - h; i++)
            {
                for (int k = 1; k <= h; k++) g[i] += profile[i + k] - profile[i - k];
                g[i] /= h;
            }
            List<CogCaliperEdge> edges = new List<CogCaliperEdge>();
            for (int i = h + 1; i < n - h; i++)
            {
                double a = Math.Abs(g[i]);
                if (a < ContrastThreshold || a <= Math.Abs(g[i - 1]) || a < Math.Abs(g[i + 1])) continue;
                double denom = g[i - 1] - 2 * g[i] + g[i + 1];
                double along = -Math.Abs(searchLength) / 2 + (i + (denom == 0 ? 0 : 0.5 * (g[i - 1] - g[i + 1]) / denom)) * step;
                edges.Add(new CogCaliperEdge { Along = along, Contrast = g[i], PositionX = cx + along * ux, PositionY = cy + along * uy });
            }
            CogCaliperResults results = new CogCaliperResults();
            if (EdgeMode == CogCaliperEdgeModeConstants.SingleEdge)
            {
                foreach (CogCaliperEdge e in edges.Where(e => Fits(e, Edge0Polarity)))
                    results.Add(new CogCaliperResult { Edge0 = e, Score = Math.Min(1, Math.Abs(e.Contrast) / 255) });
            }
            else
            {
                double expected = Math.Abs(Edge1Position - Edge0Position);
                foreach (CogCaliperEdge e0 in edges.Where(e => Fits(e, Edge0Polarity)))
                    foreach (CogCaliperEdge e1 in edges.Where(e => e.Along > e0.Along && Fits(e, Edge1Polarity)))
                    {
                        double width = e1.Along - e0.Along;
                        double score = Math.Min(1, (Math.Abs(e0.Contrast) + Math.Abs(e1.Contrast)) / 510)
                                       * (expected == 0 ? 1 : Math.Max(0, 1 - Math.Abs(width - expected) / expected));
                        if (score > 0) results.Add(new CogCaliperResult { Edge0 = e0, Edge1 = e1, Width = width, Score = score });
                    }
            }
            List<CogCaliperResult> best = results.OrderByDescending(r => r.Score).Take(Math.Max(1, MaxResults)).ToList();
            results.Clear();
            foreach (CogCaliperResult r in best)
            {
                results.Add(r);
                results.Edges.Add(r.Edge0);
                if (r.Edge1 != null) results.Edges.Add(r.Edge1);
            }
            return results;
        }

        private static bool Fits(CogCaliperEdge e, CogCaliperPolarityConstants polarity)
        {
            return polarity == CogCaliperPolarityConstants.DontCare || (polarity == CogCaliperPolarityConstants.DarkToLight) == (e.Contrast > 0);
        }
    }

    /// <summary>One caliper over Region (in pixels): searches along the region's x side, projects along its y side.</summary>
    [Serializable]
    public class CogCaliperTool : CogToolBase
    {
        [NonSerialized] private CogImage8Grey mInputImage;

        public CogImage8Grey InputImage { get { return mInputImage; } set { mInputImage = value; } }
        public CogRectangleAffine Region { get; set; } = new CogRectangleAffine();
        public CogCaliper RunParams { get; } = new CogCaliper();
        public CogCaliperResults Results { get; private set; }
        public CogCaliperCurrentRecordConstants CurrentRecordEnable { get; set; }
        public CogCaliperLastRunRecordConstants LastRunRecordEnable { get; set; }
        public CogCaliperLastRunRecordDiagConstants LastRunRecordDiagEnable { get; set; }

        protected override void RunTool()
        {
            Results = null;
            if (mInputImage == null) throw new InvalidOperationException("No input image");
            CogTransform2DLinear toPixel = mInputImage.PixelFromSpace(Region.SelectedSpaceName);
            double cx, cy, ux, uy, vx, vy;
            toPixel.Map(Region.CenterX, Region.CenterY, out cx, out cy);
            double sx = Region.SideXLength, sy = Region.SideYLength;
            Vectors.Vector(toPixel, Region.UX * sx, Region.UY * sx, out ux, out uy);
            Vectors.Vector(toPixel, Region.VX * sy, Region.VY * sy, out vx, out vy);
            double lu = Math.Sqrt(ux * ux + uy * uy), lv = Math.Sqrt(vx * vx + vy * vy);
            Results = RunParams.Find(mInputImage, cx, cy, ux / lu, uy / lu, vx / lv, vy / lv, lu, lv);
        }
    }

    /// <summary>The expected line: from (StartX, StartY) to (EndX, EndY).</summary>
    [Serializable]
    public class CogLineSegment
    {
        public double StartX { get; private set; }
        public double StartY { get; private set; }
        public double EndX { get; private set; } = 100;
        public double EndY { get; private set; }
        public string SelectedSpaceName { get; set; } = ".";

        public void SetStartEnd(double startX, double startY, double endX, double endY)
        {
            StartX = startX; StartY = startY; EndX = endX; EndY = endY;
        }

        public void SetStartLengthRotation(double startX, double startY, double length, double rotation)
        {
            SetStartEnd(startX, startY, startX + length * Math.Cos(rotation), startY + length * Math.Sin(rotation));
        }
    }

    [Serializable]
    public class CogFindLine
    {
        public double CaliperProjectionLength { get; set; } = 10;
        public double CaliperSearchLength { get; set; } = 30;
        /// <summary>Radians, from the segment's direction.</summary>
        public double CaliperSearchDirection { get; set; } = Math.PI / 2;
        public int NumCalipers { get; set; } = 6;
        public int NumToIgnore { get; set; }
        public bool DecrementNumToIgnore { get; set; }
        public CogLineSegment ExpectedLineSegment { get; } = new CogLineSegment();
        public CogCaliper CaliperRunParams { get; } = new CogCaliper();
    }

    [Serializable]
    public class CogFindLineResult
    {
        internal double X, Y;
        public bool Found { get; internal set; }
    }

    /// <summary>One entry per caliper; the fitted line, or none.</summary>
    [Serializable]
    public class CogFindLineResults : List<CogFindLineResult>
    {
        internal CogLine Line;
        public int NumPointsFound { get; internal set; }
        public CogLine GetLine() { return Line; }
    }

    [Serializable]
    public class CogFindLineTool : CogToolBase
    {
        [NonSerialized] private CogImage8Grey mInputImage;

        public CogImage8Grey InputImage { get { return mInputImage; } set { mInputImage = value; } }
        public CogFindLine RunParams { get; } = new CogFindLine();
        public CogFindLineResults Results { get; private set; }
        public CogFindLineLastRunRecordConstants LastRunRecordEnable { get; set; }

        protected override void RunTool()
        {
            Results = new CogFindLineResults();
            if (mInputImage == null) throw new InvalidOperationException("No input image");
            CogFindLine p = RunParams;
            CogLineSegment seg = p.ExpectedLineSegment;
            CogTransform2DLinear toPixel = mInputImage.PixelFromSpace(seg.SelectedSpaceName);
            CogTransform2DLinear fromPixel = toPixel.Invert();
            double segRot = Math.Atan2(seg.EndY - seg.StartY, seg.EndX - seg.StartX);
            double searchRot = segRot + p.CaliperSearchDirection;
            double ux, uy, vx, vy;
            Vectors.Vector(toPixel, Math.Cos(searchRot), Math.Sin(searchRot), out ux, out uy);
            Vectors.Vector(toPixel, Math.Cos(segRot), Math.Sin(segRot), out vx, out vy);
            double lu = Math.Sqrt(ux * ux + uy * uy), lv = Math.Sqrt(vx * vx + vy * vy);
            List<CogFindLineResult> points = new List<CogFindLineResult>();
            for (int i = 0; i < p.NumCalipers; i++)
            {
                double f = (i + 0.5) / p.NumCalipers, cx, cy;
                toPixel.Map(seg.StartX + f * (seg.EndX - seg.StartX), seg.StartY + f * (seg.EndY - seg.StartY), out cx, out cy);
                CogCaliperResults found = p.CaliperRunParams.Find(mInputImage, cx, cy, ux / lu, uy / lu, vx / lv, vy / lv, p.CaliperSearchLength, p.CaliperProjectionLength);
                CogFindLineResult r = new CogFindLineResult();
                if (found.Count > 0)
                {
                    CogCaliperResult best = found[0];
                    double px = best.Edge1 == null ? best.Edge0.PositionX : (best.Edge0.PositionX + best.Edge1.PositionX) / 2;
                    double py = best.Edge1 == null ? best.Edge0.PositionY : (best.Edge0.PositionY + best.Edge1.PositionY) / 2;
                    fromPixel.Map(px, py, out r.X, out r.Y);
                    r.Found = true;
                    points.Add(r);
                }
                Results.Add(r);
            }
            int ignore = p.NumToIgnore;
            if (points.Count - ignore < 2 && p.DecrementNumToIgnore) ignore = Math.Max(0, points.Count - 2);
            if (points.Count - ignore < 2) return;
            double lx, ly, dir;
            Fit(points, out lx, out ly, out dir);
            for (int k = 0; k < ignore; k++)
            {
                points.Remove(points.OrderByDescending(q => Math.Abs(-(q.X - lx) * Math.Sin(dir) + (q.Y - ly) * Math.Cos(dir))).First());
                Fit(points, out lx, out ly, out dir);
            }
            double reference = segRot - p.CaliperSearchDirection - Math.PI / 2;
            double dev = CogMath.WrapPi(dir - reference);
            if (Math.Abs(dev) > Math.PI / 2) dev = CogMath.WrapPi(dev + Math.PI);
            Results.NumPointsFound = points.Count;
            Results.Line = new CogLine(lx, ly, reference + dev);
        }

        /// <summary>Orthogonal least squares: through the centroid, along the main axis of the scatter.</summary>
        private static void Fit(List<CogFindLineResult> points, out double x, out double y, out double dir)
        {
            x = points.Average(q => q.X);
            y = points.Average(q => q.Y);
            double sxx = 0, syy = 0, sxy = 0;
            foreach (CogFindLineResult q in points)
            {
                sxx += (q.X - x) * (q.X - x);
                syy += (q.Y - y) * (q.Y - y);
                sxy += (q.X - x) * (q.Y - y);
            }
            dir = 0.5 * Math.Atan2(2 * sxy, sxx - syy);
        }
    }

    internal static class Vectors
    {
        /// <summary>A direction mapped by the linear part of the transform.</summary>
        internal static void Vector(CogTransform2DLinear t, double x, double y, out double mx, out double my)
        {
            double ox, oy;
            t.Map(0, 0, out ox, out oy);
            t.Map(x, y, out mx, out my);
            mx -= ox;
            my -= oy;
        }
    }
}
