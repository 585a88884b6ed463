/*
 * Gives code outside a form typed, read-only access to that form's Windows Forms controls. Logic
 * can then read and set radio buttons, check boxes, numeric fields, text boxes, combo boxes, tree
 * views, labels and buttons without knowing the concrete form class. The interface carries no
 * behaviour; every member is a getter returning a control instance held by the implementer.
 */
namespace CalraBex
{
    using System.Windows.Forms;

    /// <summary>
    /// Because there are only getters, callers may change a control's properties or attach event
    /// handlers, but cannot replace the control itself through this interface.
    /// </summary>
    public interface IScheduleUtility
    {
        /// <summary>
        /// With default settings, only one RadioButton under the same parent stays checked at a
        /// time. Which of these radio buttons exclude each other therefore depends on how the
        /// implementer lays them out.
        /// </summary>
        RadioButton RbnTackOnlyTackElect { get; }

        RadioButton RbnTackOnlyWeldElect { get; }

        RadioButton RbnWeldOnly { get; }

        RadioButton RbnTackAndWeld { get; }

        RadioButton RbnLiftArm { get; }

        RadioButton RbnTackWeldLiftArm { get; }

        RadioButton RbnFront { get; }

        RadioButton RbnRear { get; }

        RadioButton RbnShortest { get; }

        CheckBox CkbEnable { get; }

        CheckBox CkbPowerEnabled { get; }

        CheckBox ChkbNoPickAndPlace { get; }

        CheckBox ChkbNoVision { get; }

        CheckBox ChkbNoWeld { get; }

        CheckBox ChkbLidMagazin { get; }

        CheckBox ChkbNoThetaRotation { get; }

        CheckBox ChkbTackRollback { get; }

        CheckBox Chkb4PassWeld { get; }

        CheckBox ChkFixedPick { get; }

        CheckBox ChkWeldArmCycle { get; }

        /// <summary>
        /// A NumericUpDown keeps its decimal Value clamped between its Minimum and Maximum, so
        /// readers get an in-range number without parsing.
        /// </summary>
        NumericUpDown NudNoCycleIncrement { get; }

        Label LblNoCycle { get; }

        CheckBox ChkFirstPassPause { get; }

        ComboBox CmbPartialWeldPercentX { get; }

        ComboBox CmbPartialWeldPercentY { get; }

        NumericUpDown NudTrackSpecsMin { get; }

        NumericUpDown NudTrackSpecsMax { get; }

        NumericUpDown NudTrackSpecsIncrement { get; }
    
        /// <summary>
        /// TextBox members hand back text only; any numeric use needs parsing by the caller, which
        /// must handle empty or malformed input.
        /// </summary>
        TextBox TxtLeftArmOffset { get; }

        TextBox TxtRightArmOffset { get; }

        TextBox TxtArraySizeX { get; }

        TextBox TxtArraySizeY { get; }

        TextBox TxtCenterArrayX { get; }

        TextBox TxtCenterArrayY { get; }

        TextBox TxtLidSizeX { get; }

        TextBox TxtLidSizeY { get; }

        TextBox TxtArrayOffsetX { get; }

        TextBox TxtArrayOffsetY { get; }

        TextBox TxtPickArrayName { get; }

        TextBox TxtArraySizeXPick { get; }

        TextBox TxtArraySizeYPick { get; }

        TextBox TxtCenterXPick { get; }

        TextBox TxtCenterYPick { get; }

        TextBox TxtOffsetXPick { get; }

        TextBox TxtOffsetYPick { get; }

        TextBox TxtPlaceArrayName { get; }

        NumericUpDown NudDensityY1 { get; }

        NumericUpDown NudDensityY2 { get; }

        NumericUpDown NudSpotSpacingY { get; }

        NumericUpDown NudWeldSpeedY { get; }

        NumericUpDown NudOverTravelY { get; }

        NumericUpDown NudDensityX1 { get; }

        NumericUpDown NudDensityX2 { get; }

        NumericUpDown NudSpotSpacingX { get; }

        NumericUpDown NudWeldSpeedX { get; }

        NumericUpDown NudOverTravelX { get; }

        Button BtnAddPickArray { get; }

        Button BtnEditPickArray { get; }

        Button BtnDeletePickArray { get; }

        Button BtnAddPlaceArray { get; }

        Button BtnEditPlaceArray { get; }

        Button BtnDeletePlaceArray { get; }

        Button BtnViewPlaceArray { get; }

        Button BtnViewPickArray { get; }

        ComboBox CobAxis { get; }

        ComboBox CobPickArray { get; }

        /// <summary>
        /// TreeView contents are read and changed through each control's Nodes collection.
        /// </summary>
        TreeView TVPlaceArray { get; }

        TreeView TVPickArray { get; }

        TreeView TVScheduleList { get; }

        Label LabelScheduleName { get; }

        Button BtnAdd { get; }

        Button BtnEdit { get; }

        Button BtnDelete { get; }

        Button BtnSelect { get; }

        Button BtnSaveAs { get; }

        Button BtnClose { get; }

        Label Label11 { get; }

        Label Label13 { get; }

        Label Label15 { get; }

        Label InitVariable { get; }
    }

}
