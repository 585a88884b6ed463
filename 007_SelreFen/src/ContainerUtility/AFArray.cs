/*
 * Lays out a grid of Columns x Rows equal-pitch cells centred on (0,0), numbers them 1..TotalCells
 * in a serpentine order, and stores each cell's column, row and centre X/Y in one table. Both
 * constructors fill that table through generateCells. After that, lookups by cell number or by
 * column/row add the centre offset to the stored position. Row 1 lies at the top (largest Y) and
 * column 1 at the left.
 */
using System;
using System.Windows;

namespace ContainerUtility {
	public class AFArray{
		private int cellRows, cellColumns;
		private double cellWidthX, cellHeightY, centerOffsetX, centerOffsetY;
		private double[,] cells;

		public AFArray(int Columns, int Rows, double CellPitchWidth, double CellPitchHeight, double OffsetX = 0, double OffsetY = 0) {
			if(Columns< 1 || Rows< 1) {
				throw new ArgumentOutOfRangeException("There must be a minimum of 1 row and 1 column");
			}
			cellRows = Rows;
			cellColumns = Columns;
			// A single column or row gets pitch 1, so a zero pitch passed for it does not trip the
			// size check below; its centre is 0 whatever the pitch.
			cellWidthX = Columns == 1? 1: CellPitchWidth;
			cellHeightY = Rows == 1 ? 1 : CellPitchHeight;
			centerOffsetX = OffsetX;
			centerOffsetY = OffsetY;
			if(cellWidthX < 0.001 || cellHeightY< 0.001) {
				throw new ArgumentOutOfRangeException(String.Format("The cell size is too small, Width:{0}, Height:{1}", cellWidthX, cellHeightY));
			}
			generateCells();
		}

		/// <summary>
		/// Copies only the dimensions and offsets from the source, then rebuilds the table from
		/// them.
		/// </summary>
		public AFArray(AFArray inAFArray) {
			cellRows = inAFArray.Rows;
			cellColumns = inAFArray.Columns;
			cellWidthX = inAFArray.CellPitchWidth;
			cellHeightY = inAFArray.CellPitchHeight;
			centerOffsetX = inAFArray.OffsetX;
			centerOffsetY = inAFArray.OffsetY;
			generateCells();
		}

		public int Rows {
			get { return cellRows; }
		}

		public int Columns {
			get { return cellColumns; }
		}

		public double CellPitchWidth {
			get { return cellWidthX; }
		}

		public double CellPitchHeight {
			get { return cellHeightY; }
		}

		public double OffsetX {
			get { return centerOffsetX; }
		}

		public double OffsetY {
			get { return centerOffsetY; }
		}

		public int TotalCells {
			// checked makes an overflowing product throw OverflowException, which generateCells
			// hits when sizing the table, before either loop runs.
			get { return checked(cellRows * cellColumns); }
		}

		private void generateCells() {
			cells = new double[TotalCells, 4];
			int row = 1;
			int column = 1;
			// Walks the columns in a snake: odd columns go down from row 1 to Rows and even
			// columns come back up. For example, 2x2 gives cells 1:(1,1), 2:(1,2), 3:(2,2),
			// 4:(2,1).
			for (int i = 0; i < cellRows*cellColumns; ++i) {
				cells[i, (int)CellDimension.Column] = column;
				cells[i, (int)CellDimension.Row] = row;
				if(column%2 == 1){
					if(row == cellRows) {
						column += 1;
					} else {
						row += 1;
					}
				} else {
					if(row == 1) {
						column += 1;
					} else {
						row -= 1;
					}
				}
			}
			// Example: 3 columns of pitch 10 give firstXPos -15 and centres -10, 0, 10; 2 rows of
			// pitch 4 give firstYPos 4 and centres 2, -2.
			double firstXPos = -0.5 * (cellColumns * cellWidthX);
			double firstYPos = 0.5 * (cellRows * cellHeightY);
			for (int i = 0; i < cellRows*cellColumns; ++i) {
				cells[i, (int)CellDimension.X] = (firstXPos + cellWidthX * (cells[i, (int)CellDimension.Column] - 1)) + 0.5 * cellWidthX;
				cells[i, (int)CellDimension.Y] = (firstYPos - cellHeightY * (cells[i, (int)CellDimension.Row] - 1)) - 0.5 * cellHeightY;
			}
		}

		public Point Center() {
			return new Point(centerOffsetX, centerOffsetY);
		}

		/// <summary>
		/// cellNumber is 1-based; 0 or anything above TotalCells throws IndexOutOfRangeException.
		/// </summary>
		public Point CellPos(int cellNumber) {
			double cellX = cells[(cellNumber - 1), (int)CellDimension.X] + centerOffsetX;
			double cellY = cells[(cellNumber - 1), (int)CellDimension.Y] + centerOffsetY;
			return new Point(cellX, cellY);
		}

		public Point CellPos(int column, int row) {
			if (column > cellColumns) throw new ApplicationException("Invalid column selection");
			if (row > cellRows) throw new ApplicationException("Invalid row selection");
			// A column or row below 1 matches no cell and leaves cellNumber 0, so CellPos(0) then
			// throws IndexOutOfRangeException.
			int cellNumber = 0;
			for (int i = 0; i < TotalCells; ++i) {
				if (cells[i, (int)CellDimension.Column] == column && cells[i, (int)CellDimension.Row] == row) {
					cellNumber = (i + 1);
				}
			}
			Point cellPosition = CellPos(cellNumber);
			return cellPosition;
		}

		public void printCells() {
			string msg = "";
			for(int i = 0; i < TotalCells; ++i) {
				// Indices 0 to 3 follow the CellDimension order Column, Row, X, Y.
				string addMsg = String.Format("Cell {0}: Col:{1}, Row:{2}, X:{3}, Y:{4} \n", i+1, cells[i,0], cells[i,1], Math.Round(cells[i,2],3), Math.Round(cells[i,3],3));
				msg += addMsg;
			}
			System.Windows.Forms.MessageBox.Show(msg);
		}

		private enum CellDimension {
			Column,
			Row,
			X,
			Y
		}

		class AFCell{
			public int Col, Row;
			public double X, Y;
			public AFCell(int column = 0, int row = 0, double xCenter = 0, double yCenter = 0) {
				Col = column;
				Row = row;
				X = xCenter;
				Y = yCenter;
			}
		}
	}
}
