using System;
using System.Windows;
using ContainerUtility;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    /// <summary>
    /// Holds the tool and reference position chosen on Jog2 and moves the machine to it. Home and
    /// Park are controller programs; the other targets are the tool's table-centre position plus
    /// the array point, in inches (20000 counts each) on XL (X), Y and XR (Z). The table turns
    /// between 0 and 90 degrees, which turns the array offsets with it.
    /// </summary>
    public class Jog2Utility
    {
        // The order must match Jog2's ToolDropDown items, because the selected index is cast.
        public enum ToolList { FreeJog, PickStem, Camera, WeldElectrodeHalfInchSpacing, WeldElectrodeTrackZeroLeft, WeldElectrodeTrackZeroRight }

        // The order must match Jog2's RefPointDropDown items.
        public enum ReferencePositions { Home, Park, TableCenter, PickArrayCenter, PlaceArrayCenter, PickArrayZero, PlaceArrayZero }

        private object _utility;
        private DMC _dmc;
        private DatabaseCentre _database;
        private Schedule _schedule;
        private AFCoordinate _park, _weldOffSet, _pickStemTableCenter, _cameraTableCenter;
        private AFArray _pickArray, _placeArray;
        private bool _isSimulation;
        private ToolList _tool = ToolList.FreeJog;
        private ReferencePositions _refPosition = ReferencePositions.Park;

        public Jog2Utility(object util, DMC dmc, DatabaseCentre db, Schedule sched)
        {
            _utility = util;
            _dmc = dmc;
            _database = db;
            _schedule = sched;
            // The park position and the offsets WindowUtility read from AFLOW.ini [Offsets], taken
            // from the table centre as it sends them to the controller (PKXL.., WXL.., LPX.., LUVX..).
            WindowUtility utility = (WindowUtility)util;
            _park = new AFCoordinate(utility.ParkXL, utility.ParkY, utility.ParkXR, 0);
            _weldOffSet = new AFCoordinate(utility.WeldoffXL - utility.TblCtrX, utility.WeldoffY - utility.TblCtrY, utility.WeldoffXR + utility.TblCtrX, 0);
            _pickStemTableCenter = new AFCoordinate(utility.XLPPoffX - utility.TblCtrX, utility.XLPPoffY - utility.TblCtrY, 0, 0);
            _cameraTableCenter = new AFCoordinate(utility.XLCoffX - utility.TblCtrX, utility.XLCoffY - utility.TblCtrY, 0, 0);
            _pickArray = NewArray(() => new AFArray(sched.pickarray[0].PaCols, sched.pickarray[0].PaRows, sched.pickarray[0].ColCtr,
                sched.pickarray[0].RowCtr, sched.pickarray[0].ArrayOffsetX, sched.pickarray[0].ArrayOffsetY));
            _placeArray = NewArray(() => new AFArray(sched.XarraySiz, sched.YarraySiz, sched.XctrDist, sched.YctrDist,
                sched.arrays[0].ASoffX, sched.arrays[0].ASoffY));
        }

        /// <summary>   A schedule without the array (or with an empty one) gives a single cell at the centre. </summary>
        private static AFArray NewArray(Func<AFArray> array)
        {
            try
            {
                return array();
            }
            catch (Exception)
            {
                return new AFArray(1, 1, 1, 1);
            }
        }

        public Jog2Utility(AFCoordinate park, AFCoordinate weldOffSet, AFCoordinate pickStemTableCenter,
                           AFCoordinate cameraTableCenter, AFArray pickArray, AFArray placeArray, bool isSimulation)
        {
            _park = park;
            _weldOffSet = weldOffSet;
            _pickStemTableCenter = pickStemTableCenter;
            _cameraTableCenter = cameraTableCenter;
            _pickArray = pickArray;
            _placeArray = placeArray;
            _isSimulation = isSimulation;
            // No controller is handed in: connect to the one the settings name.
            _dmc = new DMC();
            if (!isSimulation)
                _dmc.ConnectMotionController();
        }

        public string XLeftAbsPosDisplay { get { return Format(Target.XL); } }
        public string YAbsPosDisplay { get { return Format(Target.Y); } }
        public string XRightAbsPosDisplay { get { return Format(Target.XR); } }
        public string RAbsPosDisplay { get { return String.Format("{0:0.00}", Target.R); } }
        public string XLeftRelPosDisplay { get { return Format(Target.XL - Current.XL); } }
        public string YRelPosDisplay { get { return Format(Target.Y - Current.Y); } }
        public string XRightRelPosDisplay { get { return Format(Target.XR - Current.XR); } }

        private static string Format(double dValue)
        {
            return String.Format("{0:0.0000}", Math.Round(dValue, 4));
        }

        private AFCoordinate Target
        {
            get { return TargetPosition(_tool, _refPosition); }
        }

        /// <summary>   The controller's XL, Y and XR positions in inches; zero when it can't be read. </summary>
        private AFCoordinate Current
        {
            get
            {
                string sReply;
                AFCoordinate current = new AFCoordinate();
                if (_dmc != null && !_isSimulation && _dmc.GetDMCApiObject.apiCommand("TPXYZ", out sReply) != null)
                {
                    string[] sCounts = sReply.Replace("\r\n:", "").Split(',');
                    current.Set(Convert.ToDouble(sCounts[0]) / 20000, Convert.ToDouble(sCounts[1]) / 20000, Convert.ToDouble(sCounts[2]) / 20000);
                }
                return current;
            }
        }

        /// <summary>
        /// Home is 0; Park is the park position whatever the tool. Otherwise the tool's table centre:
        /// the weld electrodes at the weld offset (each 0.25 in further out for 0.5 in spacing, or one
        /// arm at track zero with the other parked), plus the array's centre or first cell.
        /// </summary>
        private AFCoordinate TargetPosition(ToolList tool, ReferencePositions refPosition)
        {
            AFCoordinate target = new AFCoordinate();
            bool fRotated = Rotated;
            if (refPosition == ReferencePositions.Park)
                target.Set(_park);
            else if (refPosition != ReferencePositions.Home)
            {
                target.Set(tool == ToolList.PickStem ? _pickStemTableCenter : tool == ToolList.Camera ? _cameraTableCenter : _weldOffSet);
                if (tool == ToolList.WeldElectrodeHalfInchSpacing)
                    target.Add(-0.25, 0, -0.25, 0);
                else if (tool == ToolList.WeldElectrodeTrackZeroLeft)
                    target.Set(AFCoordinate.axisName.XR, _park.XR);
                else if (tool == ToolList.WeldElectrodeTrackZeroRight)
                    target.Set(AFCoordinate.axisName.XL, _park.XL);

                Point offset = new Point(0, 0);
                if (refPosition == ReferencePositions.PickArrayCenter) offset = _pickArray.Center();
                else if (refPosition == ReferencePositions.PlaceArrayCenter) offset = _placeArray.Center();
                else if (refPosition == ReferencePositions.PickArrayZero) offset = _pickArray.CellPos(1);
                else if (refPosition == ReferencePositions.PlaceArrayZero) offset = _placeArray.CellPos(1);
                // Turned, the array's X runs along -Y and its Y along X, as WindowUtility.SetPartPos places it.
                if (fRotated)
                    target.Add(offset.Y, -offset.X, 0, 0);
                else
                    target.Add(offset.X, offset.Y, 0, 0);
            }
            target.Set(AFCoordinate.axisName.R, fRotated ? 90 : 0);
            return target;
        }

        /// <summary>
        /// The table is turned to 90 while the controller's output 8 is set: #ROTYPOS sets it,
        /// #ROTXPOS and #HOME clear it.
        /// </summary>
        private bool Rotated
        {
            get
            {
                string sReply;
                return _dmc != null && !_isSimulation && _dmc.GetDMCApiObject.apiCommand("MG @OUT[8]", out sReply) != null
                    && Convert.ToDouble(sReply.Replace("\r\n:", "")) == 1;
            }
        }

        /// <summary>   An index of -1 (nothing selected in a drop-down) leaves the target unchanged. </summary>
        public void ChangeTargetPosition(ToolList tool, ReferencePositions refPosition)
        {
            if ((int)tool < 0 || (int)refPosition < 0)
                return;
            _tool = tool;
            _refPosition = refPosition;
        }

        public void GoToTargetPosition()
        {
            GoToThisPosition(_tool, _refPosition);
        }

        public void GoToThisPosition(ToolList tool, ReferencePositions refPosition)
        {
            if (_dmc == null || _isSimulation)
                return;
            switch (refPosition)
            {
                case ReferencePositions.Home:
                    _dmc.Home();
                    break;
                case ReferencePositions.Park:
                    _dmc.Park();
                    break;
                default:
                    string sReply;
                    AFCoordinate target = TargetPosition(tool, refPosition);
                    _dmc.ElectrodeUp();
                    _dmc.GetDMCApiObject.apiCommand(String.Format(System.Globalization.CultureInfo.InvariantCulture, "PA {0},{1},{2};BGXYZ",
                        Math.Round(target.XL * 20000), Math.Round(target.Y * 20000), Math.Round(target.XR * 20000)), out sReply);
                    break;
            }
        }

        public void rotateTable()
        {
            if (_dmc == null || _isSimulation)
                return;
            if (Rotated)
                _dmc.Table0();
            else
                _dmc.Table90();
        }
    }
}
