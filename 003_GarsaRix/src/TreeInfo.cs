/*
 * Plain holder for one tree item, an integer level, a name and a data string, with no validation
 * in any accessor.
 */
using System;

namespace GarsaRix
{
    public class TreeInfo
    {
        private Int32 _iIndentLevel;
        private String _sItemName;
        private String _sItemData;

        /// <summary>
        /// Both strings start empty rather than null, and the level is left at zero.
        /// </summary>
        public TreeInfo()
        {
            _sItemName = String.Empty;
            _sItemData = String.Empty;
        }

        public Int32 ItemIdentLevel { get { return _iIndentLevel; } set { _iIndentLevel = value; } }
        public String ItemName { get { return _sItemName; } set { _sItemName = value; } }
        public String ItemData { get { return _sItemData; } set { _sItemData = value; } }
    }

}
