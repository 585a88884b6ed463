/*
 * Plain record of public fields for lid and base corners, centers and rotation, part, base and lid
 * dimensions, lid adjustments, a schedule name, and pick and place positions and times.
 */
using System;

namespace SelreFen
{
    public class LogData
    {
        #region " Attributes "

        /// <summary>
        /// Numeric fields start at zero, so an unset value looks the same as a measured zero.
        /// </summary>
        public double LidTLCornerX = 0;
        public double LidTLCornerY = 0;
        public double LidBRCornerX = 0;
        public double LidBRCornerY = 0;
        public double LidCenterX = 0;
        public double LidCenterY = 0;
        public double LidRot = 0;
        public double BaseTLCornerX = 0;
        public double BaseTLCornerY = 0;
        public double BaseBRCornerX = 0;
        public double BaseBRCornerY = 0;
        public double BaseCenterX = 0;
        public double BaseCenterY = 0;
        public double BaseRot = 0;
        public double PartXDim = 0;
        public double PartYDim = 0;
        public double BaseDimX = 0;
        public double BaseDimY = 0;
        public double LidDimX = 0;
        public double LidDimY = 0; 
        public double LidAdjustX = 0;
        public double LidAdjustY = 0;
        public double LidAdjustRot = 0;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public string ScheduleName;
        public int PickArrayPos = 0;
        public int PlaceArrayPos = 0;
        /// <summary>
        /// Without an initializer, both times hold DateTime.MinValue until set.
        /// </summary>
        public DateTime PickTime;
        public DateTime PlaceTime;

        #endregion
    }
}
