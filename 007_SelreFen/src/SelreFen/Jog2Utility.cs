using System;
using ContainerUtility;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    /// <summary>
    /// Holds the tool and reference position chosen on Jog2 and moves the machine to it. Home,
    /// Park and Table Center are controller programs; the table turns between 0 and 90 degrees.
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
        private bool _fRotated;
        private ToolList _tool = ToolList.FreeJog;
        private ReferencePositions _refPosition = ReferencePositions.Park;

        public Jog2Utility(object util, DMC dmc, DatabaseCentre db, Schedule sched)
        {
            _utility = util;
            _dmc = dmc;
            _database = db;
            _schedule = sched;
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
        }

        public string XLeftAbsPosDisplay { get { return ""; } }
        public string YAbsPosDisplay { get { return ""; } }
        public string XRightAbsPosDisplay { get { return ""; } }
        public string RAbsPosDisplay { get { return ""; } }
        public string XLeftRelPosDisplay { get { return ""; } }
        public string YRelPosDisplay { get { return ""; } }
        public string XRightRelPosDisplay { get { return ""; } }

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
                case ReferencePositions.TableCenter:
                    _dmc.TableCenter();
                    break;
            }
        }

        public void rotateTable()
        {
            if (_dmc == null || _isSimulation)
                return;
            if (_fRotated)
                _fRotated = !_dmc.Table0();
            else
                _fRotated = _dmc.Table90();
        }
    }
}
