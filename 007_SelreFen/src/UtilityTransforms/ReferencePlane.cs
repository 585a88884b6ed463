using System;

namespace UtilityTransforms {
	/// <summary>
	/// Represents a reference plane that points can be offset from or transformed to
	/// </summary>
	public class ReferencePlane {
		/// <summary>
		/// originR is held in radians and lies strictly between -2π and 2π.
		/// </summary>
		private double originX, originY, originR;
		private bool invertX, invertY;


		#region Constructors

		/// <summary>
		/// Creates a default plane centered at (0,0) with no rotation
		/// </summary>
		public ReferencePlane() {
			createPlane(0, 0, false, false, 0, false);
		}

		/// <summary>
		/// Creates a plane centered at the inputs X and Y with no rotation
		/// </summary>
		/// <param name="inputX">X position of this reference plane</param>
		/// <param name="inputY">Y position of this reference plane</param>
		public ReferencePlane(double inputX, double inputY) {
			createPlane(inputX, inputY, false, false, 0, false);
		}

		/// <summary>
		/// Creates a plane centered at the inputs X and Y, with the inputted rotation
		/// </summary>
		/// <param name="inputX">X position of this reference plane</param>
		/// <param name="inputY">Y position of this reference plane</param>
		/// <param name="inputR">Rotation of this reference plane</param>
		/// <param name="isRadian">Flag keeping track of whether or not the input rotation is in radians or degrees</param>
		public ReferencePlane(double inputX, double inputY, double inputR, bool isRadian) {
			createPlane(inputX, inputY, false, false, inputR, isRadian);
		}

		/// <summary>
		/// Creates a plane centered at the inputs X and Y with no rotation
		/// and the plane is mirrored(inverted) over X and or Y
		/// </summary>
		/// <param name="inputXInvert">Is X inverted</param>
		/// <param name="inputYInvert">Is Y inverted</param>
		public ReferencePlane(double inputX, double inputY, bool inputXInvert, bool inputYInvert) {
			createPlane(inputX, inputY, inputXInvert, inputYInvert, 0, false);
		}

		/// <summary>
		/// Creates a plane centered at the inputs X and Y with the inputted rotation
		/// and the plane is mirrored(inverted) over X and or Y
		/// </summary>
		/// <param name="inputX">X position of this reference plane</param>
		/// <param name="inputY">Y position of this reference plae</param>
		/// <param name="inputXInvert">Is X inverted</param>
		/// <param name="inputYInvert">Is Y inverted</param>
		/// <param name="inputR">Rotation of this reference plane</param>
		/// <param name="isRadian">Flag keeping track of whether or no the input rotation is in radians or degrees</param>
		public ReferencePlane(double inputX, double inputY, bool inputXInvert, bool inputYInvert, double inputR, bool isRadian) {
			createPlane(inputX, inputY, inputXInvert, inputYInvert, inputR, isRadian);
		}

		#endregion

		private void createPlane(double inputX, double inputY, bool inputXInvert, bool inputYInvert, double inputR, bool isRadian) {
			originX = inputX;
			originY = inputY;
			invertX = inputXInvert;
			invertY = inputYInvert;
			if (!isRadian) {
				// Degrees are converted before the remainder so that the stored value is always in
				// radians.
				inputR = inputR / 180 * Math.PI;
			}
			// The remainder keeps the sign of the input, so negative angles stay negative; for
			// example -450 degrees becomes -π/2, not 3π/2.
			originR = inputR % (2 * Math.PI);
		}

		#region Properties
		/// <summary>
		/// X location of this reference plane
		/// </summary>
		public double OriginX {
			get { return originX; }
		}

		/// <summary>
		/// Y location of this reference plane
		/// </summary>
		public double OriginY {
			get { return originY; }
		}

		/// <summary>
		/// Rotation of this reference plane in Radians, no greate than 2Pi
		/// </summary>
		public double OriginR {
			get { return originR; }
		}

		/// <summary>
		/// Rotation of this reference plane in degrees
		/// </summary>
		public double OriginRDegrees {
			// Converts the stored radians back to degrees, so π/2 reads as 90.
			get { return originR / Math.PI * 180; }
		}

		/// <summary>
		/// Flag keeping track of whether or not the X axis is mirrored
		/// </summary>
		public bool IsXInverted {
			get { return invertX; }
		}
		/// <summary>
		/// Flag keeping track of whether or not the Y axis is mirrored
		/// </summary>

		public bool IsYInverted {
			get { return invertY; }
		}
		#endregion

		#region Creators

		/// <summary>
		/// Duplicates the current reference plane and offsets it by the inputted values
		/// </summary>
		/// <param name="inputX">X to offsett the refernence location by</param>
		/// <param name="inputY">Y to offset the reference location by</param>
		/// <returns></returns>
		public ReferencePlane createOffsetReferencePlane(double inputX, double inputY) {
			// The rotation is passed as radians because originR is already stored in radians;
			// passing false would convert it a second time.
			return new ReferencePlane(inputX + originX, inputY + originY, invertX, invertY, originR, true);
		}

		#endregion
	}
}
