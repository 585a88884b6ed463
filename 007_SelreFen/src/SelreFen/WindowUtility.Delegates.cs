using System.Drawing;
using ZalveTra;

namespace SelreFen
{
    /// <summary>
    /// The part grid reports clicks to WindowUtility (SetPartStatus, CreateVisZipFile).
    /// </summary>
    public partial class WindowUtility : ICallbackClickEvent
    {
        private delegate void __delSetupControlBehavior(string sText, Color BackgroundColor, Color TextColor);
        private delegate bool __StartNewDoStartSeq();
        private delegate void __StartNewProcess();
        private delegate void __delEnableNoPowerControl(bool enable);
    }
}
