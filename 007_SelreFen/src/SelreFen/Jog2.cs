/*
 * Jog form where the operator picks a tool and a reference point, sees absolute and relative axis
 * readouts, and sends moves through a Jog2Utility. The utility holds all position state and
 * display strings, and the form only forwards selections and button presses to it. After each
 * action the form copies the utility's strings back into its text boxes. Each dropdown's
 * SelectedIndex is cast straight to a Jog2Utility enum, so the order items are added in must match
 * the order of the enum members.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DALDATIX;
using GarsaRix;

namespace SelreFen
{
    public partial class Jog2 : Form
    {
        /// <summary>
        /// Set in either constructor before any dropdown is filled; every handler dereferences it
        /// without a null check.
        /// </summary>
        Jog2Utility Jog2Util = null;

        public Jog2(Object Util, DMC dmc, DatabaseCentre db, Schedule sched)
        {
            InitializeComponent();
            // Must run before populateToolDropDown, because selecting "Free Jog" there raises
            // ToolDropDown_SelectedIndexChanged, which already uses Jog2Util.
            Jog2Util = new Jog2Utility(Util, dmc, db, sched);

            populateToolDropDown();
            updateRefPointDropDown();
            // Tool index 0 ("Free Jog") and reference index 1 ("Park") are cast to the enums here,
            // so the first target shown is Park for free jogging.
            Jog2Util.ChangeTargetPosition((Jog2Utility.ToolList)ToolDropDown.SelectedIndex, 
                                            (Jog2Utility.ReferencePositions)RefPointDropDown.SelectedIndex);
            updateDisplayPosition();            
        }

        //isSimulation variable prevents user from using the Jog2 Menu during simulation
        public Jog2(ContainerUtility.AFCoordinate ParkPosition, ContainerUtility.AFCoordinate WeldOffSet, 
                            ContainerUtility.AFCoordinate PickStemTableCenter, ContainerUtility.AFCoordinate CameraTableCenter, 
                            ContainerUtility.AFArray PickArray, ContainerUtility.AFArray PlaceArray, bool isSimulation=false)
        {
            InitializeComponent();
            // Same start-up order as the other constructor; only the way the utility is built
            // differs.
            Jog2Util = new Jog2Utility(ParkPosition, WeldOffSet, PickStemTableCenter, CameraTableCenter,
                                             PickArray, PlaceArray, isSimulation);

            populateToolDropDown();
            updateRefPointDropDown();
            Jog2Util.ChangeTargetPosition((Jog2Utility.ToolList)ToolDropDown.SelectedIndex,
                                            (Jog2Utility.ReferencePositions)RefPointDropDown.SelectedIndex);
            updateDisplayPosition();      
        }

        /// <summary>
        /// Item order is the ToolList order, e.g. index 1, "Pick Stem", is cast to
        /// ToolList.PickStem.
        /// </summary>
        private void populateToolDropDown()
        {
            ToolDropDown.Items.Add("Free Jog");
            ToolDropDown.Items.Add("Pick Stem");
            ToolDropDown.Items.Add("Camera");
            ToolDropDown.Items.Add("Weld Electrode 0.5 in Spacing");
            ToolDropDown.Items.Add("Left Weld Electrode Track Zero");
            ToolDropDown.Items.Add("Right Weld Electrode Track Zero");
            // Changing the index from -1 to 0 fires ToolDropDown_SelectedIndexChanged, which
            // builds the reference list.
            ToolDropDown.SelectedItem = "Free Jog";
        }

        private void updateRefPointDropDown()
        {
            // Read before the list is cleared so the tool-specific entries match the current tool.
            Jog2Utility.ToolList selectedIndex = (Jog2Utility.ToolList)ToolDropDown.SelectedIndex;

            RefPointDropDown.Items.Clear();

            //Items in drop down list will change depending on tool selected
            //There will also be a list of common positions
            RefPointDropDown.Items.Add("Home");
            // "Home" and "Park" always occupy indexes 0 and 1 so their enum casts stay the same
            // for every tool.
            RefPointDropDown.Items.Add("Park");

            // Weld tools get only three entries, so indexes beyond 2 never reach
            // ChangeTargetPosition for them; Free Jog gets only Home and Park.
            switch (selectedIndex)
            {
                case (Jog2Utility.ToolList.PickStem):
                case (Jog2Utility.ToolList.Camera):
                    RefPointDropDown.Items.Add("Table Center");
                    RefPointDropDown.Items.Add("Pick Array Center");
                    RefPointDropDown.Items.Add("Place Array Center");
                    RefPointDropDown.Items.Add("Pick Array Zero");
                    RefPointDropDown.Items.Add("Place Array Zero");
                    break;
                case (Jog2Utility.ToolList.WeldElectrodeHalfInchSpacing):
                    RefPointDropDown.Items.Add("Table Center");
                    break;
                case (Jog2Utility.ToolList.WeldElectrodeTrackZeroLeft):
                    RefPointDropDown.Items.Add("Table Center");
                    break;
                case (Jog2Utility.ToolList.WeldElectrodeTrackZeroRight):
                    RefPointDropDown.Items.Add("Table Center");
                    break;
                default:
                    break;
            }

            //Default ref pt in drop down menu is "PARK"
            RefPointDropDown.SelectedItem = "Park";


            //Update Position Table
            Jog2Util.ChangeTargetPosition((Jog2Utility.ToolList)ToolDropDown.SelectedIndex,
                                        (Jog2Utility.ReferencePositions)RefPointDropDown.SelectedIndex);

            updateDisplayPosition();
        }

        /// <summary>
        /// Only copies strings already formatted by Jog2Util; the form does no math of its own
        /// here.
        /// </summary>
        private void updateDisplayPosition()
        {
            XLeftAbsPosDisplay.Text = Jog2Util.XLeftAbsPosDisplay;
            YAbsPosDisplay.Text = Jog2Util.YAbsPosDisplay;
            XRightAbsPosDisplay.Text = Jog2Util.XRightAbsPosDisplay;
            RAbsPosDisplay.Text = Jog2Util.RAbsPosDisplay;

            XLeftRelPosDisplay.Text = Jog2Util.XLeftRelPosDisplay;
            YRelPosDisplay.Text = Jog2Util.YRelPosDisplay;
            XRightRelPosDisplay.Text = Jog2Util.XRightRelPosDisplay;
        }

        //Round off and put display in right format
        private String formatForDisplay(double value, bool isRotary = false)
        {
            // Linear values use four decimals and rotary values two, e.g. 12.345678 becomes
            // "12.3457" and a rotary 45.678 becomes "45.68".
            String toDisplay = "";

            if (isRotary)
            {
                double temp = Math.Round(value, 2);
                toDisplay = String.Format("{0:0.00}", temp);
            }
            else
            {
                double temp = Math.Round(value, 4);
                toDisplay = String.Format("{0:0.0000}", temp);
            }

            return toDisplay;
        }

        private void RefPointDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            Jog2Util.ChangeTargetPosition((Jog2Utility.ToolList)ToolDropDown.SelectedIndex,
                                        (Jog2Utility.ReferencePositions)RefPointDropDown.SelectedIndex);
            updateDisplayPosition();
        }

        /// <summary>
        /// Also runs when Enter is pressed, since this button is the form's AcceptButton.
        /// </summary>
        private void GoToRefButtonClick(object sender, EventArgs e)
        {
            Jog2Util.GoToTargetPosition();
            updateDisplayPosition();
        }

        /// <summary>
        /// Rebuilding the reference list also resets it to "Park" and refreshes the target.
        /// </summary>
        private void ToolDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateRefPointDropDown();
        }

        /// <summary>
        /// Wired to MouseClick, so only a mouse click triggers it, not keyboard activation.
        /// </summary>
        private void RotateTable_MouseClick(object sender, MouseEventArgs e)
        {
            Jog2Util.rotateTable();
            updateDisplayPosition();
        }

        /// <summary>
        /// Also reached by Escape, since CloseButton is the CancelButton.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ParkButton_Click(object sender, EventArgs e)
        {
            // Always moves as Free Jog to Park, whatever tool and reference point are selected;
            // the dropdowns are left unchanged.
            Jog2Util.GoToThisPosition(Jog2Utility.ToolList.FreeJog, Jog2Utility.ReferencePositions.Park);
            updateDisplayPosition();
        }

        private void HomeButton_Click(object sender, EventArgs e)
        {
            // Like Park, this ignores the dropdown selections and leaves them as they are.
            Jog2Util.GoToThisPosition(Jog2Utility.ToolList.FreeJog, Jog2Utility.ReferencePositions.Home);
            updateDisplayPosition();
        }
    }
}
