using System;


namespace SelreFen
{
    //This class will hold all data for a single vision calibration and will be passed around to different functions
    //which dont even need to know about vision. 

    public class VisionSetup
    {
        public DateTime calDate;
        public Boolean UOM;
        public double ImageHeight, ImageWidth, CtrX, CtrY, CalRot, ImageScale, Skew, Aspect;
        public double OriginX, OriginY, OriginRot, XFov, YFov;
        public double[,] CalMapPoints;
        public double[,] CalPoints;

        public VisionSetup()
        {
            // Both arrays always hold three points of two coordinates each, so readers can index
            // them without a null or length check.
            CalMapPoints = new double[3, 2];
            CalPoints = new double[3, 2];
        }
    }
}
