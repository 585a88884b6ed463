/*
 * Lets WindowUtility drive the main window through get-only references to its controls, so it can
 * enable, fill and read them directly, plus four void callbacks. CurrentSchedule is the only
 * member it can also set.
 */
using System;
using System.Windows.Forms;
using GarsaRix;
using ZalveTra;
using MITATOR;
using NationalInstruments.UI.WindowsForms;
using Cognex.VisionPro;
using Cognex.VisionPro.Display;

namespace SelreFen
{
    /// <summary>
    /// What WindowUtility reads from the operator's main window: the current user and schedule,
    /// the controls it drives and the few window actions it calls back.
    /// </summary>
    public interface IWindowUtility
    {
        Schedule CurrentSchedule { get; set; }
        UserInfo CurrentUserInfo { get; }
        /// <summary>
        /// Typed object: Jog.AddScheduleToCopy takes the same type and casts it with as, so
        /// anything other than a Schedule makes the jog loop use shape 1.
        /// </summary>
        object IScheduleToCopy { get; }
        bool RedrawControl { get; }

        SM8000CustomControl AF1250CustomControl { get; }
        PlaceArrayCustomControl PACustomControl { get; }
        /// <summary>
        /// Switch and Led come from NationalInstruments.UI.WindowsForms, and CogDisplay and
        /// CogToolDisplay from Cognex.VisionPro.Display. The Jog dialog uses the same Led type for
        /// its input lamps.
        /// </summary>
        Switch StartButton { get; }
        Led LEDMain { get; }
        CogDisplay VisDisplayMain { get; }
        CogToolDisplay VisToolDisplay { get; }

        Button BtnWeld { get; }
        Button BtnStop { get; }
        Button BtnJog { get; }
        Button BtnClose { get; }
        Button BtnPark { get; }
        Button BtnHome { get; }
        Button BtnSchedule { get; }
        Button BtnCheck { get; }
        Button BtnPower { get; }
        Button BtnPickAndPlace { get; }
        Button BtnVision { get; }
        Button BtnVisionSchedule { get; }
        Button ButtonGetBoat { get; }
        Button ButtonRemoveBoat { get; }
        Button ButtonWeldCountReset { get; }

        Label LabelPower { get; }
        Label LabelScheduleName { get; }
        Label LabelUserName { get; }
        Label LabelTracks { get; }
        Label LabelRowMain { get; }
        Label LabelColumnMain { get; }
        Label LabelElectrodeUsage { get; }
        Label LidFound { get; }
        Label BaseFound { get; }

        Panel PanelParent { get; }
        Panel PanelStopWeld { get; }
        Panel PanelPickPlaceAndVision { get; }
        Panel PanelJog { get; }
        Panel PanelHomePark { get; }
        Panel PanelSchedule { get; }

        CheckBox CkbNoWeldPower { get; }
        CheckBox CkbHaltOnError { get; }
        CheckBox ChkStopOnVisionError { get; }
        CheckBox ChkSaveImages { get; }
        CheckBox AutoLoad { get; }

        TextBox TextboxtWeldCount { get; }
        ComboBox CboSpeed { get; }
        ComboBox JogSpeed { get; }
        TabControl TabcontrolMain { get; }
        TabPage TabpageVision { get; }
        MenuItem MenuIO { get; }

        void EnabledFindLidFindBaseButton();
        void DisabledFindLidFindBaseButton();
        void EnableDisableLiveImage();
        /// <summary>
        /// Only the parameter order is fixed here: two times, an int, a string, then three ints.
        /// </summary>
        void AddRecordToBatchData(DateTime start, DateTime end, int part, string pass, int row, int col, int kind);
    }
}
