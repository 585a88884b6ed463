/*
 * UTPoint wraps a Point behind read-only X and Y and adds a tolerance comparison. ReferencePoint
 * adds a ReferencePlane and exposes its origin, rotation and mirroring for Transform.
 */
using System;
using System.Windows;

namespace UtilityTransforms {
	public class UTPoint {
		private Point pointHolder = new Point(0, 0);

		public UTPoint(double inputX, double inputY) {
			pointHolder.X = inputX;
			pointHolder.Y = inputY;
		}

		public UTPoint(Point inputPoint) {
			pointHolder.X = inputPoint.X;
			pointHolder.Y = inputPoint.Y;
		}
		public double X {
			get { return pointHolder.X; }
		}

		public double Y {
			get { return pointHolder.Y; }
		}

		/// <summary>
		/// Each axis must differ by strictly less than error, so a difference equal to error
		/// returns false, as does a NaN difference; an infinite difference throws
		/// ArithmeticException.
		/// </summary>
		public bool Approximate(double inputX, double inputY, double error) {
			double diffX = Math.Abs(X - inputX);
			double diffY = Math.Abs(Y - inputY);
			if (double.IsInfinity(diffX) || double.IsInfinity(diffY)) {
				throw new ArithmeticException("Value used for error is too large");
			}
			if (diffX < error && diffY < error) {
				return true;
			} else {
				return false;
			}
		}

		public bool Approximate(UTPoint inputUTPoint, double error) {
			return Approximate(inputUTPoint.X, inputUTPoint.Y, error);
		}
	}

	public class ReferencePoint :  UTPoint {
		private ReferencePlane pointRefPlane;

		/// <summary>
		/// A null plane is stored as given, and R, XFrom0 and the other plane-backed members then
		/// throw NullReferenceException.
		/// </summary>
		public ReferencePoint(ReferencePlane inputPlane, double inputX, double inputY):base(inputX,inputY) {
			pointRefPlane = inputPlane;
		}

		public double R {
			get { return pointRefPlane.OriginR; }
		}

		public double RDegrees {
			get { return pointRefPlane.OriginRDegrees; }
		}

		/// <summary>
		/// Adds the plane origin to this point's plane-relative X, giving its absolute position.
		/// </summary>
		public double XFrom0 {
			get { return this.X + pointRefPlane.OriginX; }
		}

		public double YFrom0 {
			get { return this.Y + pointRefPlane.OriginY; }
		}

		public bool IsXInverted {
			get { return pointRefPlane.IsXInverted; }
		}

		public bool IsYInverted {
			get { return pointRefPlane.IsYInverted; }
		}
	}
}
