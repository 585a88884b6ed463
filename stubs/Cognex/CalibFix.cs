// Stand-in for the Cognex VisionPro N-point calibration (namespace Cognex.VisionPro.CalibFix): the
// affine transform is fitted by least squares from the point pairs (pixel -> raw calibrated), then
// moved to the calibrated origin and x-axis rotation the caller sets. Running the tool attaches the
// calibrated space to its input image, so that tools on that image can work in calibrated units.
using System;
using System.Collections.Generic;

namespace Cognex.VisionPro.CalibFix
{
    [Flags]
    public enum CogCalibNPointToNPointCurrentRecordConstants { None = 0, InputImage = 1, Calibration = 2, Results = 4, Stack = 8, RunParams = 16 }

    public enum CogNPointToNPointDOFConstants { All, ScalingAspectRotationSkewAndTranslation }

    public enum CogCalibNPointAdjustmentSpaceConstants { RawCalibrated, Uncalibrated }

    [Serializable]
    public class CogCalibNPointToNPointRunParams
    {
        public string CalibratedSpaceName { get; set; } = "Calibrated";
    }

    [Serializable]
    public class CogCalibNPointToNPoint
    {
        private readonly List<double[]> mUncalibrated = new List<double[]>();
        private readonly List<double[]> mRawCalibrated = new List<double[]>();
        private CogTransform2DLinear mRawFromPixel;

        public CogCalibNPointToNPoint() { NumPoints = 3; }

        public int NumPoints
        {
            get { return mUncalibrated.Count; }
            set
            {
                while (mUncalibrated.Count < value) { mUncalibrated.Add(new double[2]); mRawCalibrated.Add(new double[2]); }
                if (mUncalibrated.Count > value)
                {
                    mUncalibrated.RemoveRange(value, mUncalibrated.Count - value);
                    mRawCalibrated.RemoveRange(value, mRawCalibrated.Count - value);
                }
                mRawFromPixel = null;
            }
        }

        public bool Calibrated { get { return mRawFromPixel != null; } }
        public double ComputedRMSError { get; private set; }
        public bool SwapCalibratedHandedness { get; set; }
        /// <summary>
        /// The stub stores this but Calibrate never reads it and always fits all six affine terms,
        /// whereas VisionPro limits the fit to the chosen degrees of freedom.
        /// </summary>
        public CogNPointToNPointDOFConstants DOFsToCompute { get; set; }
        public double CalibratedOriginX { get; set; }
        public double CalibratedOriginY { get; set; }
        public double CalibratedXAxisRotation { get; set; }
        public CogCalibNPointAdjustmentSpaceConstants CalibratedOriginSpace { get; set; }
        /// <summary>
        /// The stub never reads this and always applies CalibratedXAxisRotation as given in raw
        /// calibrated space, whereas VisionPro takes the angle in the space chosen here.
        /// </summary>
        public CogCalibNPointAdjustmentSpaceConstants CalibratedXAxisRotationSpace { get; set; }

        public double GetUncalibratedPointX(int i) { return mUncalibrated[i][0]; }
        public double GetUncalibratedPointY(int i) { return mUncalibrated[i][1]; }
        public void SetUncalibratedPointX(int i, double x) { mUncalibrated[i][0] = x; mRawFromPixel = null; }
        public void SetUncalibratedPointY(int i, double y) { mUncalibrated[i][1] = y; mRawFromPixel = null; }
        public void SetUncalibratedPoint(int i, double x, double y) { SetUncalibratedPointX(i, x); SetUncalibratedPointY(i, y); }
        public double GetRawCalibratedPointX(int i) { return mRawCalibrated[i][0]; }
        public double GetRawCalibratedPointY(int i) { return mRawCalibrated[i][1]; }
        public void SetRawCalibratedPoint(int i, double x, double y) { mRawCalibrated[i][0] = x; mRawCalibrated[i][1] = y; mRawFromPixel = null; }

        /// <summary>Fits raw calibrated = affine(pixel) by least squares; throws when the points do not fix it.</summary>
        public void Calibrate()
        {
            mRawFromPixel = null;
            double[,] m = new double[3, 3];
            double[] rx = new double[3], ry = new double[3];
            for (int i = 0; i < NumPoints; i++)
            {
                double[] row = { mUncalibrated[i][0], mUncalibrated[i][1], 1 };
                for (int r = 0; r < 3; r++)
                {
                    for (int c = 0; c < 3; c++) m[r, c] += row[r] * row[c];
                    rx[r] += row[r] * mRawCalibrated[i][0];
                    ry[r] += row[r] * mRawCalibrated[i][1];
                }
            }
            double det = Det(m, null, -1);
            if (NumPoints < 3 || Math.Abs(det) < 1e-9) throw new InvalidOperationException("The calibration points do not determine a transform");
            CogTransform2DLinear fit = new CogTransform2DLinear(Det(m, rx, 0) / det, Det(m, rx, 1) / det, Det(m, ry, 0) / det, Det(m, ry, 1) / det,
                                                                Det(m, rx, 2) / det, Det(m, ry, 2) / det);
            double sum = 0;
            for (int i = 0; i < NumPoints; i++)
            {
                double x, y;
                fit.Map(mUncalibrated[i][0], mUncalibrated[i][1], out x, out y);
                sum += Math.Pow(x - mRawCalibrated[i][0], 2) + Math.Pow(y - mRawCalibrated[i][1], 2);
            }
            ComputedRMSError = Math.Sqrt(sum / NumPoints);
            mRawFromPixel = fit;
        }

        /// <summary>Determinant of m, with column col replaced by v when col >= 0 (Cramer's rule).</summary>
        private static double Det(double[,] m, double[] v, int col)
        {
            Func<int, int, double> e = (r, c) => c == col ? v[r] : m[r, c];
            return e(0, 0) * (e(1, 1) * e(2, 2) - e(1, 2) * e(2, 1)) - e(0, 1) * (e(1, 0) * e(2, 2) - e(1, 2) * e(2, 0))
                 + e(0, 2) * (e(1, 0) * e(2, 1) - e(1, 1) * e(2, 0));
        }

        /// <summary>Maps calibrated coordinates to pixels.</summary>
        public CogTransform2DLinear GetComputedUncalibratedFromCalibratedTransform()
        {
            if (!Calibrated) throw new InvalidOperationException("Not calibrated");
            double ox = CalibratedOriginX, oy = CalibratedOriginY;
            if (CalibratedOriginSpace == CogCalibNPointAdjustmentSpaceConstants.Uncalibrated)
                mRawFromPixel.Map(CalibratedOriginX, CalibratedOriginY, out ox, out oy);
            double cos = Math.Cos(CalibratedXAxisRotation), sin = Math.Sin(CalibratedXAxisRotation), flip = SwapCalibratedHandedness ? -1 : 1;
            // calibrated = flipY(rotate(-rotation) * (raw - origin))
            CogTransform2DLinear calFromRaw = new CogTransform2DLinear(cos, sin, -sin * flip, cos * flip,
                                                                       -(cos * ox + sin * oy), (sin * ox - cos * oy) * flip);
            return calFromRaw.Compose(mRawFromPixel).Invert();
        }
    }

    /// <summary>Runs on InputImage: gives it the calibrated space and hands it on with that space selected.</summary>
    [Serializable]
    public class CogCalibNPointToNPointTool : CogToolBase
    {
        [NonSerialized] private ICogImage mInputImage, mOutputImage, mCalibrationImage;

        public CogCalibNPointToNPoint Calibration { get; } = new CogCalibNPointToNPoint();
        public CogCalibNPointToNPointRunParams RunParams { get; } = new CogCalibNPointToNPointRunParams();
        public CogCalibNPointToNPointCurrentRecordConstants CurrentRecordEnable { get; set; }
        public ICogImage InputImage { get { return mInputImage; } set { mInputImage = value; } }
        public ICogImage OutputImage { get { return mOutputImage; } }
        public ICogImage CalibrationImage { get { return mCalibrationImage; } set { mCalibrationImage = value; } }

        protected override void RunTool()
        {
            mOutputImage = null;
            CogImage8Grey image = mInputImage as CogImage8Grey;
            if (image == null) throw new InvalidOperationException("No input image");
            CogTransform2DLinear pixelFromCal = Calibration.GetComputedUncalibratedFromCalibratedTransform();
            image.CalibratedSpace = RunParams.CalibratedSpaceName;
            image.PixelFromCalibrated = pixelFromCal;
            mOutputImage = image.WithSelectedSpace(RunParams.CalibratedSpaceName);
        }
    }
}
