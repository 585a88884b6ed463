/*
 * Builds and maintains the WinForms tree views that show welding schedules: it fills read-only
 * value subtrees for a schedule's specification, tack, X and Y settings, finds and selects
 * schedule nodes, adds and removes schedule nodes, deletes folders and linked schedules through
 * _database, and writes the tree layout and schedule chains back through _database. Linked
 * schedules are modelled as first-child chains, where a schedule node's first child is the next
 * schedule in its chain, and the search, delete and save walks all follow FirstNode downward. Most
 * methods locate the tree by scanning the form's direct controls for a Panel named
 * "panelScheduleInfo" and using a TreeView inside it. Shared state includes
 * ISchedUtil.TVScheduleList, the _placeArray and _pickArray fields reused as lookup buffers,
 * CurrentScheduleInUse, ScheduleNameFromTree and _fDeleteLinkSchedule.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarsaRix;
using System.Drawing;
using MELDERIX_INI_AF1250;

namespace CalraBex
{
    public partial class ScheduleUtility
    {
        /// <summary>
        /// Adds a fixed set of specification label nodes under tn, chosen by PartType: "ROTARY"
        /// gets the rotary layout and any other value, including null, falls to the default layout.
        /// Labels that are passed to SetNodeFontAndColor end up red, bold and with image 2; labels
        /// that only get image 7 keep it and act as group headings.
        /// </summary>
        private void PopulateNodesForSpecification(TreeNode tn, string PartType, Schedule sched)
        {
            TreeNode tn2 = null;
            switch (PartType)
            {
                // Rotary parts show diameter and angle rotation instead of shape, side and
                // tack/weld side options.
                case "ROTARY":                   
                    tn2 = tn.Nodes.Add("Part Type");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;
                    SetNodeFontAndColor(tn2);

                    tn2 = tn.Nodes.Add("Part Diameter");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;
                    SetNodeFontAndColor(tn2);                 

                    tn2 = tn.Nodes.Add("Angle Rotation");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;
                    SetNodeFontAndColor(tn2);                  

                    tn2 = tn.Nodes.Add("Tack And Weld Option");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;
                    // tn2 is reassigned to the new child, so only "Tack And Weld" is styled as a
                    // leaf while its parent keeps image 7.
                    tn2 = tn2.Nodes.Add("Tack And Weld");
                    SetNodeFontAndColor(tn2);
                    
                    tn2 = tn.Nodes.Add("Track");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;
                    tn2 = tn2.Nodes.Add("Min Track");
                    SetNodeFontAndColor(tn2);

                    // "Max Track" is added to tn itself, next to "Track", not under it; only "Min
                    // Track" sits under "Track" in this layout.
                    tn2 = tn.Nodes.Add("Max Track");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;
                    SetNodeFontAndColor(tn2);
                    break;

                // Non-rotary layout: each option heading holds its current choice as a styled
                // child, for example "Tack Option" holds "Double Side Tack".
                default:
                    tn2 = tn.Nodes.Add("Part Type");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;
                    SetNodeFontAndColor(tn2);

                    tn2 = tn.Nodes.Add("Shape Selection");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;
                    SetNodeFontAndColor(tn2);
                    
                    tn2 = tn.Nodes.Add("Tack Option");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;

                    tn2 = tn2.Nodes.Add("Double Side Tack");
                    SetNodeFontAndColor(tn2);
                    
                    tn2 = tn.Nodes.Add("Weld Option");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;

                    tn2 = tn2.Nodes.Add("Single Side Weld");
                    SetNodeFontAndColor(tn2);
                    
                    tn2 = tn.Nodes.Add("Side Option");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;

                    // Three levels deep: "Side Option" holds "Side Two First", which in turn holds
                    // the styled "False" leaf.
                    tn2 = tn2.Nodes.Add("Side Two First");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;
                    tn2 = tn2.Nodes.Add("False");
                    SetNodeFontAndColor(tn2);                   
                    
                    tn2 = tn.Nodes.Add("Tack And Weld Option");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;                    
                    SetNodeFontAndColor(tn2);
                    
                    tn2 = tn.Nodes.Add("Side X");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;
                    SetNodeFontAndColor(tn2);
                    
                    tn2 = tn.Nodes.Add("Side Y");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;                    
                    SetNodeFontAndColor(tn2);
                    
                    tn2 = tn.Nodes.Add("Track");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;

                    // Separate tn3 and tn4 keep tn2 pointing at "Track", so "Min Track" and "Max
                    // Track" both land under it as siblings.
                    TreeNode tn3 = null; TreeNode tn4 = null;
                    tn3 = tn2.Nodes.Add("Min Track");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;                    
                    SetNodeFontAndColor(tn3);

                    tn4 = tn2.Nodes.Add("Max Track");
                    tn2.ImageIndex = 7;
                    tn2.SelectedImageIndex = 7;                    
                    SetNodeFontAndColor(tn4);

                    break;
            }
        }

        /// <summary>
        /// Marks a node as a value leaf: red foreground, 7 point bold font and image 2. Because it
        /// runs after the callers set image 7, the 2 here is what the leaf finally shows; each call
        /// creates its own Font instance.
        /// </summary>
        private void SetNodeFontAndColor(TreeNode tn)
        {            
            tn.ForeColor = Color.Red;
            tn.NodeFont = new Font("Time New Roman", 7, FontStyle.Bold);
            tn.ImageIndex = 2;
            tn.SelectedImageIndex = 2;
        }

        /// <summary>
        /// Adds the tack settings under tn: "Pulse One" and "Pulse Two" headings, each with
        /// Current, Up Slope, Weld and Down Slope labels that each hold one styled value leaf,
        /// followed by "Tack Hold" and "Tack Force". Every value is shown as its ToString() text,
        /// so the tree is a snapshot and does not update when sched changes later.
        /// </summary>
        private void PopulateNodesForTack(TreeNode tn, Schedule sched)
        {
            TreeNode tn2 = null;             
            TreeNode tn3 = null; TreeNode tn4 = null; TreeNode tn5 = null; TreeNode tn6 = null;

            tn2 = tn.Nodes.Add("Pulse One");
            tn2.ImageIndex = 7;
            tn2.SelectedImageIndex = 7;

            tn3 = tn2.Nodes.Add("Current");
            tn3.ImageIndex = 7;
            tn3.SelectedImageIndex = 7;
            // The explicit cast throws InvalidCastException when sched is a Schedule that is not
            // an HFPowerSuppy, so this method only works for that subtype; a null sched fails on
            // the member access.
            tn3 = tn3.Nodes.Add(((HFPowerSuppy)sched).Pulse1FeedbackT.ToString());
            SetNodeFontAndColor(tn3);

            tn4 = tn2.Nodes.Add("Up Slope");
            tn4.ImageIndex = 7;
            tn4.SelectedImageIndex = 7;
            tn4 = tn4.Nodes.Add(((HFPowerSuppy)sched).Pulse1UpSlopeT.ToString());
            SetNodeFontAndColor(tn4);

            tn5 = tn2.Nodes.Add("Weld");
            tn5.ImageIndex = 7;
            tn5.SelectedImageIndex = 7;
            tn5 = tn5.Nodes.Add(((HFPowerSuppy)sched).Pulse1TimeT.ToString());
            SetNodeFontAndColor(tn5);

            tn6 = tn2.Nodes.Add("Down Slope");
            tn6.ImageIndex = 7;
            tn6.SelectedImageIndex = 7;
            tn6 = tn6.Nodes.Add(((HFPowerSuppy)sched).Pulse1DownSlopeT.ToString());
            SetNodeFontAndColor(tn6);

            // Pulse Two repeats the Pulse One shape with the Pulse2*T fields, reusing tn3 to tn6
            // for the new labels.
            tn2 = tn.Nodes.Add("Pulse Two");
            tn2.ImageIndex = 7;
            tn2.SelectedImageIndex = 7;

            tn3 = tn2.Nodes.Add("Current");
            tn3.ImageIndex = 7;
            tn3.SelectedImageIndex = 7;
            tn3 = tn3.Nodes.Add(((HFPowerSuppy)sched).Pulse2FeedbackT.ToString());
            SetNodeFontAndColor(tn3);

            tn4 = tn2.Nodes.Add("Up Slope");
            tn4.ImageIndex = 7;
            tn4.SelectedImageIndex = 7;
            tn4 = tn4.Nodes.Add(((HFPowerSuppy)sched).Pulse2UpSlopeT.ToString());
            SetNodeFontAndColor(tn4);

            tn5 = tn2.Nodes.Add("Weld");
            tn5.ImageIndex = 7;
            tn5.SelectedImageIndex = 7;
            tn5 = tn5.Nodes.Add(((HFPowerSuppy)sched).Pulse2TimeT.ToString());
            SetNodeFontAndColor(tn5);

            tn6 = tn2.Nodes.Add("Down Slope");
            tn6.ImageIndex = 7;
            tn6.SelectedImageIndex = 7;
            tn6 = tn6.Nodes.Add(((HFPowerSuppy)sched).Pulse2DownSlopeT.ToString());
            SetNodeFontAndColor(tn6);

            // TackHold and TackForce are read from the base Schedule, so these two entries need no
            // cast.
            tn2 = tn.Nodes.Add("Tack Hold");
            tn2.ImageIndex = 7;
            tn2.SelectedImageIndex = 7;
            tn2 = tn2.Nodes.Add(sched.TackHold.ToString());
            SetNodeFontAndColor(tn2);

            tn2 = tn.Nodes.Add("Tack Force");
            tn2.ImageIndex = 7;
            tn2.SelectedImageIndex = 7;
            tn2 = tn2.Nodes.Add(sched.TackForce.ToString());
            SetNodeFontAndColor(tn2);
        }
        
        /// <summary>
        /// Adds the X-side weld settings under tn with the same two-pulse layout as the tack
        /// subtree, using the *X fields. It then adds a "Corner Density" group and single-value
        /// entries for spot spacing, weld speed, weld force and rollback.
        /// </summary>
        private void PopulateNodesForX(TreeNode tn, Schedule sched)
        {
            TreeNode tn2 = null;
            TreeNode tn3 = null;
            TreeNode tn4 = null;
            TreeNode tn5 = null;
            TreeNode tn6 = null;
            TreeNode tn7 = null;
            TreeNode tn8 = null;
            TreeNode tn9 = null;
            TreeNode tn10 = null;

            tn2 = tn.Nodes.Add("Pulse One");
            tn2.ImageIndex = 7;
            tn2.SelectedImageIndex = 7;

            tn3 = tn2.Nodes.Add("Current");
            tn3.ImageIndex = 7;
            tn3.SelectedImageIndex = 7;
            tn3 = tn3.Nodes.Add(((HFPowerSuppy)sched).Pulse1FeedbackX.ToString());
            SetNodeFontAndColor(tn3);

            tn4 = tn2.Nodes.Add("Up Slope");
            tn4.ImageIndex = 7;
            tn4.SelectedImageIndex = 7;
            tn4 = tn4.Nodes.Add(((HFPowerSuppy)sched).Pulse1UpSlopeX.ToString());
            SetNodeFontAndColor(tn4);

            tn5 = tn2.Nodes.Add("Weld");
            tn5.ImageIndex = 7;
            tn5.SelectedImageIndex = 7;
            tn5 = tn5.Nodes.Add(((HFPowerSuppy)sched).Pulse1TimeX.ToString());
            SetNodeFontAndColor(tn5);

            tn6 = tn2.Nodes.Add("Down Slope");
            tn6.ImageIndex = 7;
            tn6.SelectedImageIndex = 7;
            tn6 = tn6.Nodes.Add(((HFPowerSuppy)sched).Pulse1DownSlopeX.ToString());
            SetNodeFontAndColor(tn6);

            tn2 = tn.Nodes.Add("Pulse Two");
            tn2.ImageIndex = 7;
            tn2.SelectedImageIndex = 7;

            tn3 = tn2.Nodes.Add("Current");
            tn3.ImageIndex = 7;
            tn3.SelectedImageIndex = 7;
            tn3 = tn3.Nodes.Add(((HFPowerSuppy)sched).Pulse2FeedbackX.ToString());
            SetNodeFontAndColor(tn3);

            tn4 = tn2.Nodes.Add("Up Slope");
            tn4.ImageIndex = 7;
            tn4.SelectedImageIndex = 7;
            tn4 = tn4.Nodes.Add(((HFPowerSuppy)sched).Pulse2UpSlopeX.ToString());
            SetNodeFontAndColor(tn4);

            tn5 = tn2.Nodes.Add("Weld");
            tn5.ImageIndex = 7;
            tn5.SelectedImageIndex = 7;
            tn5 = tn5.Nodes.Add(((HFPowerSuppy)sched).Pulse2TimeX.ToString());
            SetNodeFontAndColor(tn5);

            tn6 = tn2.Nodes.Add("Down Slope");
            tn6.ImageIndex = 7;
            tn6.SelectedImageIndex = 7;
            tn6 = tn6.Nodes.Add(((HFPowerSuppy)sched).Pulse2DownSlopeX.ToString());
            SetNodeFontAndColor(tn6);

            // Corner Density
            tn2 = tn.Nodes.Add("Corner Density");
            tn2.ImageIndex = 7;
            tn2.SelectedImageIndex = 7;

            // Start entries read MultiplierX1 and DensityLengthX1 and end entries read
            // MultiplierX2 and DensityLengthX2; the multipliers come from HFPowerSuppy and the
            // lengths from the base Schedule.
            tn7 = tn2.Nodes.Add("Start Multiplier");
            tn7.ImageIndex = 7;
            tn7.SelectedImageIndex = 7;
            tn7 = tn7.Nodes.Add(((HFPowerSuppy)sched).MultiplierX1.ToString());
            SetNodeFontAndColor(tn7);

            tn8 = tn2.Nodes.Add("Start Multiplier Length");
            tn8.ImageIndex = 7;
            tn8.SelectedImageIndex = 7;
            tn8 = tn8.Nodes.Add(sched.DensityLengthX1.ToString());
            SetNodeFontAndColor(tn8);

            tn9 = tn2.Nodes.Add("End Multiplier");
            tn9.ImageIndex = 7;
            tn9.SelectedImageIndex = 7;
            tn9 = tn9.Nodes.Add(((HFPowerSuppy)sched).MultiplierX2.ToString());
            SetNodeFontAndColor(tn9);

            tn10 = tn2.Nodes.Add("End Multiplier Length");
            tn10.ImageIndex = 7;
            tn10.SelectedImageIndex = 7;
            tn10 = tn10.Nodes.Add(sched.DensityLengthX2.ToString());
            SetNodeFontAndColor(tn10);

            // From here on, the value leaf goes into tn3, so tn2 stays the label; each of these
            // four entries is a label with exactly one styled value child.
            tn2 = tn.Nodes.Add("Spot Spacing");
            tn2.ImageIndex = 7;
            tn2.SelectedImageIndex = 7;
            tn3 = tn2.Nodes.Add(((HFPowerSuppy)sched).SpotSpacingX.ToString());
            SetNodeFontAndColor(tn3);

            tn2 = tn.Nodes.Add("Weld Speed");
            tn2.ImageIndex = 7;
            tn2.SelectedImageIndex = 7;
            tn3 = tn2.Nodes.Add(sched.WeldSpeedX.ToString());
            SetNodeFontAndColor(tn3);

            tn2 = tn.Nodes.Add("Weld Force");
            tn2.ImageIndex = 7;
            tn2.SelectedImageIndex = 7;
            // The force shown is the WeldForceXVolt field, not a separate force unit value.
            tn3 = tn2.Nodes.Add(sched.WeldForceXVolt.ToString());
            SetNodeFontAndColor(tn3);

            tn2 = tn.Nodes.Add("Rollback");
            tn2.ImageIndex = 7;
            tn2.SelectedImageIndex = 7;
            tn3 = tn2.Nodes.Add(sched.RollBackX.ToString());
            SetNodeFontAndColor(tn3);
        }

        /// <summary>
        /// Same tree shape and field pairing as PopulateNodesForX, but with the *Y fields. The
        /// label nodes here never get image 7, so they keep the TreeView's default image, while the
        /// value leaves still get image 2 from SetNodeFontAndColor.
        /// </summary>
        private void PopulateNodesForY(TreeNode tn, Schedule sched)
        {
            TreeNode tn2 = null;
            TreeNode tn3 = null;
            TreeNode tn4 = null;
            TreeNode tn5 = null;
            TreeNode tn6 = null;
            TreeNode tn7 = null;
            TreeNode tn8 = null;
            TreeNode tn9 = null;
            TreeNode tn10 = null;

            tn2 = tn.Nodes.Add("Pulse One");

            tn3 = tn2.Nodes.Add("Current");            
            tn3 = tn3.Nodes.Add(((HFPowerSuppy)sched).Pulse1FeedbackY.ToString());
            SetNodeFontAndColor(tn3);

            tn4 = tn2.Nodes.Add("Up Slope");            
            tn4 = tn4.Nodes.Add(((HFPowerSuppy)sched).Pulse1UpSlopeY.ToString());
            SetNodeFontAndColor(tn4);

            tn5 = tn2.Nodes.Add("Weld");            
            tn5 = tn5.Nodes.Add(((HFPowerSuppy)sched).Pulse1TimeY.ToString());
            SetNodeFontAndColor(tn5);

            tn6 = tn2.Nodes.Add("Down Slope");            
            tn6 = tn6.Nodes.Add(((HFPowerSuppy)sched).Pulse1DownSlopeY.ToString());
            SetNodeFontAndColor(tn6);

            tn2 = tn.Nodes.Add("Pulse Two");

            tn3 = tn2.Nodes.Add("Current");            
            tn3 = tn3.Nodes.Add(((HFPowerSuppy)sched).Pulse2FeedbackY.ToString());
            SetNodeFontAndColor(tn3);

            tn4 = tn2.Nodes.Add("Up Slope");
            tn4 = tn4.Nodes.Add(((HFPowerSuppy)sched).Pulse2UpSlopeY.ToString());
            SetNodeFontAndColor(tn4);

            tn5 = tn2.Nodes.Add("Weld");
            tn5 = tn5.Nodes.Add(((HFPowerSuppy)sched).Pulse2TimeY.ToString());
            SetNodeFontAndColor(tn5);

            tn6 = tn2.Nodes.Add("Down Slope");
            tn6 = tn6.Nodes.Add(((HFPowerSuppy)sched).Pulse2DownSlopeY.ToString());
            SetNodeFontAndColor(tn6);

            // Start and end entries pair MultiplierY1 with DensityLengthY1 and MultiplierY2 with
            // DensityLengthY2, as on the X side.
            tn2 = tn.Nodes.Add("Corner Density");

            tn7 = tn2.Nodes.Add("Start Multiplier");
            tn7 = tn7.Nodes.Add(((HFPowerSuppy)sched).MultiplierY1.ToString());
            SetNodeFontAndColor(tn7);

            tn8 = tn2.Nodes.Add("Start Multiplier Length");            
            tn8 = tn8.Nodes.Add(sched.DensityLengthY1.ToString());
            SetNodeFontAndColor(tn8);

            tn9 = tn2.Nodes.Add("End Multiplier");           
            tn9 = tn9.Nodes.Add(((HFPowerSuppy)sched).MultiplierY2.ToString());
            SetNodeFontAndColor(tn9);

            tn10 = tn2.Nodes.Add("End Multiplier Length");
            tn10 = tn10.Nodes.Add(sched.DensityLengthY2.ToString());
            SetNodeFontAndColor(tn10);

            // tn2 is reused for the value leaf, which is safe because the next entry reassigns tn2
            // from tn again.
            tn2 = tn.Nodes.Add("Spot Spacing");                    
            tn2 = tn2.Nodes.Add(((HFPowerSuppy)sched).SpotSpacingY.ToString());
            SetNodeFontAndColor(tn2);

            tn2 = tn.Nodes.Add("Weld Speed");                        
            tn2 = tn2.Nodes.Add(sched.WeldSpeedY.ToString());
            SetNodeFontAndColor(tn2);

            tn2 = tn.Nodes.Add("Weld Force");                       
            tn2 = tn2.Nodes.Add(sched.WeldForceYVolt.ToString());
            SetNodeFontAndColor(tn2);

            tn2 = tn.Nodes.Add("Rollback");                         
            tn2 = tn2.Nodes.Add(sched.RollBackY.ToString());
            SetNodeFontAndColor(tn2);
        }

        /// <summary>
        /// Searches ISchedUtil.TVScheduleList for the first node whose text contains schedName,
        /// then focuses the tree, selects and expands that node and returns true; it returns false
        /// when nothing matches. Only top-level nodes' children and their first-child chains are
        /// searched; top-level nodes themselves and the later siblings of deeper nodes are not
        /// visited.
        /// </summary>
        private bool FindScheduleFromTreeSchedule(string schedName)
        {
            TreeNode tn = null;

            for (int index = 0; index < ISchedUtil.TVScheduleList.Nodes.Count; index++)
            {
                if (ISchedUtil.TVScheduleList.Nodes[index] != null)
                {
                    for (int index2 = 0; index2 < ISchedUtil.TVScheduleList.Nodes[index].Nodes.Count; index2++)
                    {
                        tn = ISchedUtil.TVScheduleList.Nodes[index].Nodes[index2];

                        // Walks down the first-child chain, which is how linked schedules are
                        // nested, stopping when a node has no children.
                        for (; tn != null;tn = tn.FirstNode )
                        {
                            // This is a substring test, so "S1" also matches "S10" and whichever
                            // of them comes first in the walk wins.
                            if (tn.Text.IndexOf(schedName) > -1)
                            {
                                // ScheduleNameFromTree is cleared before the selection changes, on
                                // the success path only; on failure it is left as it was.
                                ScheduleNameFromTree = string.Empty;
                                ISchedUtil.TVScheduleList.Focus();
                                ISchedUtil.TVScheduleList.SelectedNode = tn;
                                tn.Expand();
                                return true;
                            }                            
                        }                    
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns information about the node selected in the schedule tree of form. When isDelete
        /// is false it simply returns the selected node's text. When isDelete is true it deletes a
        /// folder or a linked chain after confirmation, and it returns "DELETED" when the caller
        /// should take no further action, "" when nothing applies, or the schedule name to delete.
        /// NextNodeText receives the next sibling's text only on the schedule-name delete path.
        /// </summary>
        private string GetSelectedScheduleFromTree(object form, ref TreeNode treenode, bool isDelete, out string NextNodeText)
        {            
            int bankindex = 0;
            System.Windows.Forms.Form Frm = (Form)form;
            string scheduleName = string.Empty;
            NextNodeText = string.Empty;

            TreeNode tn = null;

            for (int i = 0; i < Frm.Controls.Count; i++)
            {
                // Matching is on the exact runtime type names "Panel" and "TreeView", so
                // subclasses of those controls are skipped; only direct children of the form are
                // examined.
                if (Frm.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (Frm.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel pnl = (Panel)Frm.Controls[i];
                        for (int j = 0; j < pnl.Controls.Count; j++)
                        {
                            if (pnl.Controls[j].GetType().Name.Equals("TreeView"))
                            {
                                TreeNode tnSelectNode = ((TreeView)pnl.Controls[j]).SelectedNode;

                                // No selection returns "" immediately, even if a later TreeView in
                                // the panel has one.
                                if (tnSelectNode == null) return "";
                                
                                if (isDelete)
                                {
                                    // Tag is cast straight to TreeInfo, so a Tag of any other type
                                    // throws here; a null Tag falls through to the final
                                    // "attribute" branch.
                                    if (tnSelectNode.Tag != null && ((TreeInfo)tnSelectNode.Tag).ItemData.Equals("CONTAINER"))
                                    {                                       
                                        // Any container whose text contains "Schedule" is treated
                                        // as the protected root folder and is never deleted.
                                        if (tnSelectNode.Text.IndexOf("Schedule") > -1)
                                        {
                                            MessageBox.Show("Deleting the Schedule folder is not allowed.", "Delete Schedule", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            ISchedUtil.TVScheduleList.Focus();                                    
                                            return "DELETED";
                                        }

                                        // A confirmed folder delete removes, for every schedule
                                        // directly under the folder, its pick arrays, then its
                                        // place arrays, then its weld cycle and schedule records,
                                        // and finally removes the folder node from the tree.
                                        if (MessageBox.Show("Delete this folder will permanently remove all the schedules.", "WARNING", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                                        {
                                            for (int k = 0; k < tnSelectNode.Nodes.Count; k++)
                                            {     
                                                // Reset before each lookup so the null check below
                                                // reflects only this schedule's place arrays and not
                                                // a previous iteration's result.
                                                _placeArray = null;
                                                _database.RetrievePlaceArrayRecord(tnSelectNode.Nodes[k].Text, ref bankindex, ref _placeArray);
                                                if (_placeArray != null)
                                                {
                                                    // GetUpperBound(0) is the last valid index, hence <=
                                                    // here and in the pick loop; a two-element array
                                                    // runs m = 0 and 1.
                                                    for (int m = 0; m <= _placeArray.GetUpperBound(0); m++)
                                                    {
                                                        _pickArray = null;
                                                        _database.RetrievePickArraysRecordBaseOnPlaceArrayName(_placeArray[m].PlaceArrayName, ref _pickArray);
                                                        if (_pickArray != null)
                                                        {
                                                            for (int n = 0; n <= _pickArray.GetUpperBound(0); n++)
                                                            {
                                                                _database.DeletePickArray(_pickArray[n].PickArrayNameOfPickArray);
                                                            }
                                                        }
                                                        _database.DeletePlaceArray(_placeArray[m].PlaceArrayName);
                                                    }
                                                }
                                                _database.DeleteWeldCyc(tnSelectNode.Nodes[k].Text);
                                                _database.DeleteSchedule(tnSelectNode.Nodes[k].Text);
                                            }
                                            ((TreeView)pnl.Controls[j]).Nodes.Remove(tnSelectNode);
                                        }

                                        // "DELETED" is returned whether the user confirmed or
                                        // cancelled, so the caller cannot tell the two apart from
                                        // the return value.
                                        return "DELETED";
                                    }
                                    else if (tnSelectNode.Tag != null && ((TreeInfo)tnSelectNode.Tag).ItemData.Equals("SCHEDULENAME"))
                                    {                                       
                                        // The schedule currently in use cannot be deleted; focus
                                        // moves to ISchedUtil.TVPickArray and "DELETED" stops the
                                        // caller.
                                        if (tnSelectNode.Text.Equals(CurrentScheduleInUse))
                                        {
                                            MessageBox.Show(string.Format("Cannot delete current schedule: {0}.\r\nSelect another schedule first, then delete {0}.", tnSelectNode.Text), "DELETE SCHEDULE ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);                                            
                                            ISchedUtil.TVPickArray.Focus();                                     
                                            return "DELETED";
                                        }

                                        // The next sibling's text is reported so the caller has a
                                        // neighbouring schedule to move to after the delete.
                                        if (tnSelectNode.NextNode != null)
                                            NextNodeText = tnSelectNode.NextNode.Text;
                                        else
                                            NextNodeText = string.Empty;

                                        scheduleName = tnSelectNode.Text;
                                        // A schedule with children is the head of a linked chain.
                                        // "Yes" deletes every linked schedule below it here and
                                        // still returns the head's name; "No" returns "DELETED"
                                        // and deletes nothing.
                                        if (tnSelectNode.Nodes.Count > 0)
                                        {
                                            DialogResult result = MessageBox.Show("This schedule is linked schedule.\r\nDelete this schedule will delete\r\nall linked schedules", "DELETE LINK SCHEDULE", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                                            if (result == DialogResult.Yes)
                                            {
                                                _fDeleteLinkSchedule = true;
                                                tn = tnSelectNode;
                                                System.Collections.ArrayList arrlistTemp = new System.Collections.ArrayList();

                                                // Collects the chain top-down, one FirstNode per
                                                // level: for head A with A→B→C the list is [B, C].
                                                for (; tn.FirstNode != null; tn = tn.FirstNode)
                                                {
                                                    arrlistTemp.Add(tn.FirstNode.Text);
                                                }
                                                // Deletes in reverse, deepest first: x = 2 deletes
                                                // C, then x = 1 deletes B. Each link is removed from
                                                // the place and pick arrays, the schedule table, the
                                                // tree-schedule table and the tree node. The head
                                                // itself is left for the caller.
                                                for (int x = arrlistTemp.Count; x > 0; x--)
                                                {
                                                    DeletePlaceAndPickArray(arrlistTemp[x - 1].ToString());                                                        
                                                    _database.DeleteSchedule(arrlistTemp[x - 1].ToString());
                                                    _database.DeleteTreeSchedule(arrlistTemp[x - 1].ToString());
                                                    InsertOrDeleteScheduleTree(false, arrlistTemp[x - 1].ToString(), _FormParent);
                                                }
                                            }
                                            else scheduleName = "DELETED";
                                        }

                                        // With no linked children the name is returned without any
                                        // prompt.
                                        return scheduleName;
                                    }
                                    else
                                    {
                                        // Covers nodes whose Tag is null or whose ItemData is
                                        // neither CONTAINER nor SCHEDULENAME, such as the value
                                        // leaves added by the PopulateNodesFor methods.
                                        MessageBox.Show("Cannot delete schedule attribute.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return "";
                                    }
                                }
                                else
                                    return tnSelectNode.Text;
                            }
                        }
                    }
                }
            }
            return "";
        }
        
        /// <summary>
        /// Adds a schedule node named sSchedName when bInsert is true, or removes a node with that
        /// exact text when it is false, in the schedule tree of form. Only one TreeView is handled:
        /// the break at the end leaves the panel's control loop after the first TreeView that was
        /// not resolved by an early return.
        /// </summary>
        private void InsertOrDeleteScheduleTree(bool bInsert, string sSchedName, object form)
        {
            System.Windows.Forms.Form Frm = (Form)form;

            for (int i = 0; i < Frm.Controls.Count; i++)
            {
                if (Frm.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (Frm.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel pnl = (Panel)Frm.Controls[i];
                        for (int j = 0; j < pnl.Controls.Count; j++)
                        {
                            if (pnl.Controls[j].GetType().Name.Equals("TreeView"))
                            {                         
                                TreeNode tn = ((TreeView)pnl.Controls[j]).SelectedNode;
                                if (tn == null)
                                {
                                    // With nothing selected, the first visible node is used as is,
                                    // without the container search below, for both insert and
                                    // delete.
                                    tn = ((TreeView)pnl.Controls[j]).TopNode;                                                                        
                                }
                                else
                                {
                                    if (bInsert)
                                    {
                                        // For insert, climbs from the selection through its
                                        // parents until it reaches a node tagged CONTAINER, so a
                                        // schedule is always added to the folder that holds the
                                        // selection. If no ancestor is a container, tn ends as
                                        // null and the Tag access below throws.
                                        while (tn != null)
                                        {
                                            if (tn.Tag != null && ((TreeInfo)tn.Tag).ItemData.Equals("CONTAINER"))
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                if (tn.Tag != null && !((TreeInfo)tn.Tag).ItemData.Equals("CONTAINER"))
                                                    tn = tn.Parent;
                                                else
                                                    tn = tn.Parent;
                                            }
                                        }
                                    }                                                                                                 
                                }

                                if (bInsert)
                                {
                                    TreeInfo treeTemp = new TreeInfo();
                                    treeTemp.ItemData = "SCHEDULENAME";
                                    treeTemp.ItemName = sSchedName;
                                    // The new node is one indent level deeper than its container,
                                    // so the level stored in the tree table stays in step with the
                                    // node's depth.
                                    treeTemp.ItemIdentLevel = ((TreeInfo)tn.Tag).ItemIdentLevel + 1;

                                    TreeNode tn2 = tn.Nodes.Add(sSchedName);
                                    // Image 0 when unselected and 1 when selected marks schedule
                                    // nodes, unlike the 7 and 2 used for setting labels and
                                    // values.
                                    tn2.ImageIndex = 0;
                                    tn2.SelectedImageIndex = 1;
                                    tn2.Tag = treeTemp;
                                return;                                    
                                }
                                else 
                                {
                                    // Walks the first-child chain: i1-- followed by the loop's
                                    // i1++ keeps the index at 0, so each level's first child is
                                    // compared. For tn→B→C deleting "C": B does not match, tn
                                    // becomes B, then B's first child C matches and is removed.
                                    // The walk stops without a match when it reaches a node with
                                    // no children.
                                    if (tn.Nodes.Count > 0)
                                    {
                                        for (int i1 = 0; i1 < tn.Nodes.Count; i1++)
                                        {
                                            if (tn.Nodes[i1].Text == sSchedName)
                                            {
                                                tn.Nodes[i1].Remove();
                                                return;
                                            }
                                            tn = tn.FirstNode;
                                            i1--;
                                        }
                                    }
                                    else
                                    {
                                        // A childless starting node is compared with the name
                                        // itself and removed when it matches.
                                        if (tn.Text == sSchedName)
                                        {
                                            tn.Remove();
                                            return;
                                        }
                                    }                                                                                               
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects, expands and focuses the first node whose text exactly equals sItemName. For
        /// each top-level node it visits every second-level child and, from each, its first-child
        /// chain, so deeper siblings are never visited. Any exception raised during the search ends
        /// it silently without selecting anything.
        /// </summary>
        private void SelectScheduleItemInTheTree(string sItemName, object form)
        {
            System.Windows.Forms.Form Frm = (Form)form;
            TreeNode tn = null;            
            TreeNode tnTemp = null;
            TreeNode tnTemp2 = null;

            for (int i = 0; i < Frm.Controls.Count; i++)
            {
                if (Frm.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (Frm.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel pnl = (Panel)Frm.Controls[i];
                        for (int j = 0; j < pnl.Controls.Count; j++)
                        {
                            if (pnl.Controls[j].GetType().Name.Equals("TreeView"))
                            {
                                try
                                {
                                    for (int i2 = 0; i2 < ((TreeView)pnl.Controls[j]).Nodes.Count; i2++)
                                    {
                                        tn = ((TreeView)pnl.Controls[j]).Nodes[i2];
                                        if (tn != null)
                                        {
                                            // tnTemp walks down the current chain while tnTemp2
                                            // remembers the second-level node the chain started
                                            // from.
                                            tnTemp2 = tnTemp = tn.FirstNode;
                                            while (tnTemp != null)
                                            {
                                                if (tnTemp.Text == sItemName)
                                                {
                                                    tnTemp.Expand();
                                                    ((TreeView)pnl.Controls[j]).SelectedNode = tnTemp;
                                                    ((TreeView)pnl.Controls[j]).Focus();
                                                    return;
                                                }
                                                // When a chain ends, the search moves to the next
                                                // second-level sibling and restarts its chain; after
                                                // the last sibling, tnTemp is null and the while
                                                // loop exits.
                                                tnTemp = tnTemp.FirstNode;
                                                if (tnTemp == null)
                                                {
                                                    tnTemp = tnTemp2.NextNode;
                                                    tnTemp2 = tnTemp;
                                                    if (tnTemp != null) continue;
                                                }
                                            }
                                        }
                                        else return;
                                    }
                                }
                                catch
                                {}
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Save the tree tree start at Schedule => parent(ItemData = CONTAINER) => child(parent and child ItemData = SCHEDULENAME)
        /// If there is linked schedule, then save it also.  
        /// </summary>
        public void SaveTreeSchedule(object form)
        {
            // Rebuilds the persisted tree in two steps: all chain records are cleared first, then
            // every collected TreeInfo is written by one InsertDataForTreeTable call. If the tree
            // is empty the method returns after the clear, so no chains remain stored and the tree
            // table is not written.
            int nCount = 0;            
            System.Collections.ArrayList arrlistTreeNode = new System.Collections.ArrayList();
            TreeNode tn = null;
            TreeNode tnChild = null;
            TreeNode tnLast = null;

            _database.DeleteChainSchedule();
            System.Windows.Forms.Form Frm = (Form)form;

            for (int i = 0; i < Frm.Controls.Count; i++)
            {
                if (Frm.Controls[i].GetType().Name.Equals("Panel"))
                {
                    if (Frm.Controls[i].Name.Equals("panelScheduleInfo"))
                    {
                        Panel pnl = (Panel)Frm.Controls[i];
                        for (int j = 0; j < pnl.Controls.Count; j++)
                        {
                            if (pnl.Controls[j].GetType().Name.Equals("TreeView"))
                            {
                                if (((TreeView)pnl.Controls[j]).Nodes.Count > 0)
                                {
                                    for (int j1 = 0; j1 < ((TreeView)pnl.Controls[j]).Nodes.Count; j1++)
                                    {
                                        tn = ((TreeView)pnl.Controls[j]).Nodes[j1];
                                        if (tn != null)
                                        {
                                            // The list order is top-level node, then each
                                            // second-level node followed by its first-child chain.
                                            // A root R with children A (holding B) and D gives [R,
                                            // A, B, D]. Tags are cast to TreeInfo, so a Tag of
                                            // another type throws, and a null Tag is stored as a
                                            // null entry.
                                            arrlistTreeNode.Add((TreeInfo)tn.Tag);
                                            nCount++;
                                        }
                                        else return;

                                        // tnLast tracks the second-level node whose chain is being
                                        // walked, so the walk can move on to its next sibling when
                                        // the chain ends.
                                        tnLast = tnChild = tn.FirstNode;
                                        if (tnChild != null)
                                        {
                                            arrlistTreeNode.Add((TreeInfo)tnChild.Tag);
                                            nCount++;
                                        }
                                        while (tnChild != null)
                                        {
                                            // Only a second-level node (its grandparent is null,
                                            // so its parent is a top-level node) with children
                                            // starts a chain record; deeper nodes are already
                                            // included in that chain.
                                            if (tnChild.Nodes.Count > 0 && tnChild.Parent.Parent == null)
                                            {
                                                SavesChainSchedule(tnChild);
                                            }
                                            tnChild = tnChild.FirstNode;

                                            if (tnChild != null)
                                            {
                                                arrlistTreeNode.Add((TreeInfo)tnChild.Tag);
                                                nCount++;
                                            }
                                            else
                                            {
                                                // At the end of a chain the walk moves to tnLast's
                                                // next sibling; after the last sibling both become
                                                // null and the while loop ends.
                                                tnChild = tnLast.NextNode;
                                                tnLast = tnLast.NextNode;
                                                if (tnChild != null)
                                                {
                                                    arrlistTreeNode.Add((TreeInfo)tnChild.Tag);
                                                    nCount++;
                                                }
                                            }
                                        }
                                    }                                                                                           
                                    // Called once per tree after all top-level nodes are
                                    // collected, so the table receives the whole tree at once
                                    // rather than one row set per root.
                                    _database.InsertDataForTreeTable(arrlistTreeNode);
                                }
                                else return;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores one chain as an ordered list of schedule names starting with node and following
        /// FirstNode down to the last link. A→B→C is saved as [A, B, C], and a node without
        /// children is saved as a one-name list.
        /// </summary>
        private void SavesChainSchedule(TreeNode node)
        {
            System.Collections.ArrayList arrlistScheduleNameList = new System.Collections.ArrayList();

            arrlistScheduleNameList.Add(node.Text);
            while(node != null)
            {
                node = node.FirstNode;
                if (node != null)
                {
                    arrlistScheduleNameList.Add(node.Text);
                }                
                else 
                {
                    // The save happens only once the chain has ended, so _database receives the
                    // complete list in a single call.
                    _database.SaveChainSchedule(arrlistScheduleNameList);
                    return;
                }
            }
        }
    }
}
