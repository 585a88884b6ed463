/*
 * Serializable record of one position: row, column and array indices, X and Y, and four W bounds,
 * each zero by default.
 */
using System;
using System.Xml.Serialization;

namespace SelreFen
{
    [Serializable()]
    public class PartPosition
    {
        public int Row = 0;
        public int Col = 0;
        public int Array = 0;
        public double X = 0;
        public double Y = 0;
        public double WXL = 0;
        public double WXR = 0;
        public double WYStart = 0;
        public double WYEnd = 0;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, which this supplies.
        /// </summary>
        public PartPosition() {}
    }
}
