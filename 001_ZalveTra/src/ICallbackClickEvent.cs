using System.Windows.Forms;

namespace ZalveTra
{
    /// <summary>
    /// Callback contract the hosting application implements; the visualization control calls it on
    /// weld clicks and to request an archive of its data.
    /// </summary>
    public interface ICallbackClickEvent
    {
        /// <summary>
        ///     This function is called by the Autoflow Visualization custom control if the user clicks 
        ///     on one of the welds in the detail image. The customer implements this function so that they
        ///     can update the Multihead Weld Screen to correctly display the weld process result screen 
        ///     for the correct weld head position in the 2x2 multihead screen.
        /// </summary>
        /// <param name="index">0 Based index of weld/position in the multihead screen. For example position 3 would have index 2.</param>
        /// <param name="partSelected">Zero based index of part selected by the user in the VisualizationCustomControl</param>

        void SetPartStatus(int index, int partSelected);
        /// <summary>
        /// Asks the host to create an archive of the visualization data; the host decides where and
        /// how it is written.
        /// </summary>
        void CreateVisZipFile();
    }

}
