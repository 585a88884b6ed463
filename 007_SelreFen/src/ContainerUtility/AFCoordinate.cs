/*
 * Holds a mutable four-axis position (XL, Y, XR, R) that callers overwrite, offset or zero in
 * place; every Set, Add and Subtract changes this instance rather than returning a new one.
 */
using System;

namespace ContainerUtility {
	public class AFCoordinate {

		private double myXL, myY, myXR, myR;

		public AFCoordinate() {
			myXL= myY= myXR= myR = 0;
		}

		public AFCoordinate(double inXL, double inY, double inXR, double inR) {
			myXL = inXL;
			myY = inY;
			myXR = inXR;
			myR = inR;
		}

		/// <summary>
		/// Copies the four values, so later changes to inCoord do not affect this instance.
		/// </summary>
		public AFCoordinate(AFCoordinate inCoord) {
			myXL = inCoord.XL;
			myY = inCoord.Y;
			myXR = inCoord.XR;
			myR = inCoord.R;
		}

		public double XL {
			get { return myXL; }
		}

		public double Y {
			get { return myY; }
		}

		public double XR {
			get { return myXR; }
		}

		public double R {
			get { return myR; }
		}

		public void Zero() {
			myXL= myY= myXR= myR=0;
		}

		public void Set(double inXL, double inY, double inXR, double inR) {
			myXL = inXL;
			myY = inY;
			myXR = inXR;
			myR = inR;
		}

		/// <summary>
		/// Leaves R at its current value.
		/// </summary>
		public void Set(double inXL, double inY, double inXR) {
			myXL = inXL;
			myY = inY;
			myXR = inXR;
		}

		/// <summary>
		/// A value outside the four axisName members matches no case and leaves every axis
		/// unchanged.
		/// </summary>
		public void Set(axisName inAxis, double value) {
			switch (inAxis){
				case axisName.XL:
					myXL = value;
					break;
				case axisName.Y:
					myY = value;
					break;
				case axisName.XR:
					myXR = value;
					break;
				case axisName.R:
					myR = value;
					break;
			}
		}

		public void Set(AFCoordinate inCoord) {
			myXL = inCoord.XL;
			myY = inCoord.Y;
			myXR = inCoord.XR;
			myR = inCoord.R;
		}

		/// <summary>
		/// Works component by component, so R is added like a linear axis with no wrapping; for
		/// example, (1,2,3,350) plus (1,1,1,20) gives (2,3,4,370).
		/// </summary>
		public void Add(AFCoordinate inCoord) {
			myXL += inCoord.XL;
			myY += inCoord.Y;
			myXR += inCoord.XR;
			myR += inCoord.R;
		}

		public void Add(double inXL, double inY, double inXR, double inR) {
			myXL += inXL;
			myY += inY;
			myXR += inXR;
			myR += inR;
		}

		public void Subtract(AFCoordinate inCoord) {
			myXL -= inCoord.XL;
			myY -= inCoord.Y;
			myXR -= inCoord.XR;
			myR -= inCoord.R;
		}

		public void Subtract(double inXL, double inY, double inXR, double inR) {
			myXL -= inXL;
			myY -= inY;
			myXR -= inXR;
			myR -= inR;
		}

		public override string ToString() {
			string cString = String.Format("XL:{0}, Y:{1}, XR:{2}, R:{3}", myXL, myY, myXR, myR);
			return cString;
		}
		public enum axisName
		{
			XL,
			Y,
			XR,
			R
		}
	}
}
