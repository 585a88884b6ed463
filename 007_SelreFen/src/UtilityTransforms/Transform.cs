/*
 * Maps a point into a reference frame in four steps. It converts the point to polar form around
 * the reference point, rotates it, mirrors the chosen axes, and then translates by the reference
 * point's absolute position.
 */
using System;
using System.Windows;

namespace UtilityTransforms {
	public class Transform{
		public static UTPoint TransformPoint(UTPoint inputPoint, ReferencePoint inputRefPoint,double inputRot, bool isRadian, bool isAbsoluteRotation) {
			double relativeX = inputPoint.X - inputRefPoint.X;
			double relativeY = inputPoint.Y - inputRefPoint.Y;
			double relativeAngle = Math.Atan2(relativeY, relativeX) + inputRefPoint.R;
			double relativeLength = Math.Sqrt(relativeX * relativeX + relativeY * relativeY);
			double rotation = isRadian ? inputRot : inputRot / 180 * Math.PI;
			// With absolute rotation the plane's own R cancels out, so the total turn equals
			// inputRot; otherwise inputRot is added on top of R.
			if (isAbsoluteRotation) {
				rotation -= inputRefPoint.R;
			}
			double transX = relativeLength * Math.Cos(relativeAngle + rotation) * (inputRefPoint.IsXInverted? -1 : 1);
			transX += inputRefPoint.XFrom0;
			double transY = relativeLength * Math.Sin(relativeAngle + rotation) * (inputRefPoint.IsYInverted ? -1 : 1);
			transY += inputRefPoint.YFrom0;
			return new UTPoint(transX, transY);
		}
		public static UTPoint TransformPoint(UTPoint inputPoint, ReferencePlane inputRefPlane, double inputRot, bool isRadian, bool isAbsoluteRotation) {
			// Using (0,0) on the plane rotates about the plane's local origin and then shifts by
			// the plane origin; for example, (1,0) with origin (5,5), R 0 and 90 degrees gives
			// about (5,6).
			ReferencePoint refPoint = new ReferencePoint(inputRefPlane, 0, 0);
			UTPoint destPoint = TransformPoint(inputPoint, refPoint, inputRot, isRadian, isAbsoluteRotation);
			return destPoint;
		}
		public static UTPoint TransformPoint(Point inputPoint, ReferencePlane inputRefPlane, double inputRot, bool isRadian, bool isAbsoluteRotation) {
			UTPoint newPoint = new UTPoint(inputPoint.X, inputPoint.Y);
			ReferencePoint refPoint = new ReferencePoint(inputRefPlane, 0, 0);
			UTPoint destPoint = TransformPoint(newPoint, refPoint, inputRot, isRadian, isAbsoluteRotation);
			return destPoint;
		}
	}
}
