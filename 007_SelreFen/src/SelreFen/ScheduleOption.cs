/*
 * A borderless, topmost dialog that asks whether to edit the current schedule or switch to another
 * one, and reports the answer through SelectedOption and ScheduleName after it closes. The
 * constructor stores the schedule list and current name and loads the tree icons; Load copies the
 * current name into the combo box and applies AccessLevel. The first click on the combo box builds
 * a TreeView of schedules under it and grows the form; later clicks only hide or show that tree.
 * Double-clicking a schedule leaf, or pressing OK, copies the selected leaf's text into the combo
 * box before it is read. AccessLevel must be set before the form loads to have any effect.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using CalraBex;
using GarsaRix;

namespace SelreFen
{
	/// <summary>
	/// Summary description for ScheduleOption.
	/// </summary>
	public class ScheduleOption : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.RadioButton rbnEditSchedule;
		private System.Windows.Forms.Button btnScheduleCancel;
		private System.Windows.Forms.Button btnScheduleOK;
		private System.Windows.Forms.RadioButton rbnChangeSchedule;
		private System.Windows.Forms.ComboBox cbSchedule;
		/// <summary>
		/// Stays null until OK or Cancel sets it; an OK rejected for a blank name leaves it
		/// unchanged.
		/// </summary>
		public string sSelectOption = null;
		private string sScheduleName;
		
		/// <summary>
		/// True once the tree has been built and added to Controls, so later combo clicks only
		/// toggle it.
		/// </summary>
		private bool				_fCreateTree;			
		private ArrayList			_arrScheduleName;
		private TreeNode			_nodeParent;		
		private ImageList			_imageList;				
		private TreeView			_treeSchedule;	
		/// <summary>
		/// Height captured right after InitializeComponent, used to shrink the form back when the
		/// tree is hidden.
		/// </summary>
		private int					_formHeight;
		
		private string				_currentScheduleName;	
		/// <summary>
		/// Only the value 1 is tested, in the Load handler.
		/// </summary>
		private int					_iAccessLevel = -1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ScheduleOption(ArrayList arrSchedule,string curSchedule)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.CreateTree = false;
			this._formHeight  = this.Height;		
			
			this._arrScheduleName		=  arrSchedule;
			// Root node used only by the fallback branch of PopulateScheduleTree.
			this._nodeParent			=  new TreeNode("Schedule");
			this._nodeParent.Tag		=  "CONTAINER";
			this._currentScheduleName	=  curSchedule;	
			

			this._imageList				= new ImageList();             
			// The order of the images fixes their indexes: 0 closed folder, 1 open folder, 2
			// schedule, matching the ImageIndex values set in PopulateScheduleTree.
			this._imageList.Images.Add(Image.FromFile(System.IO.Path.Combine(Application.StartupPath, "Resource", "CloseFolder.ico")));			
			this._imageList.Images.Add(Image.FromFile(System.IO.Path.Combine(Application.StartupPath, "Resource", "OpenFolder.ico")));
			this._imageList.Images.Add(Image.FromFile(System.IO.Path.Combine(Application.StartupPath, "Resource", "Schedule.ico")));			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rbnEditSchedule = new System.Windows.Forms.RadioButton();
			this.rbnChangeSchedule = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.btnScheduleCancel = new System.Windows.Forms.Button();
			this.btnScheduleOK = new System.Windows.Forms.Button();
			this.cbSchedule = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// rbnEditSchedule
			// 
			this.rbnEditSchedule.Checked = true;
			this.rbnEditSchedule.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rbnEditSchedule.ForeColor = System.Drawing.Color.Yellow;
			this.rbnEditSchedule.Location = new System.Drawing.Point(33, 20);
			this.rbnEditSchedule.Name = "rbnEditSchedule";
			this.rbnEditSchedule.Size = new System.Drawing.Size(122, 21);
			this.rbnEditSchedule.TabIndex = 1;
			this.rbnEditSchedule.TabStop = true;
			this.rbnEditSchedule.Text = "Edit Schedule";
			// 
			// rbnChangeSchedule
			// 
			this.rbnChangeSchedule.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rbnChangeSchedule.ForeColor = System.Drawing.Color.Yellow;
			this.rbnChangeSchedule.Location = new System.Drawing.Point(33, 43);
			this.rbnChangeSchedule.Name = "rbnChangeSchedule";
			this.rbnChangeSchedule.Size = new System.Drawing.Size(145, 21);
			this.rbnChangeSchedule.TabIndex = 2;
			this.rbnChangeSchedule.Text = "Change Schedule";
			this.rbnChangeSchedule.CheckedChanged += new System.EventHandler(this.rbnChangeSchedule_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.panel1.Location = new System.Drawing.Point(21, 5);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(5, 103);
			this.panel1.TabIndex = 4;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.panel2.Location = new System.Drawing.Point(5, 12);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(216, 5);
			this.panel2.TabIndex = 5;
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.panel3.Location = new System.Drawing.Point(204, 5);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(5, 103);
			this.panel3.TabIndex = 6;
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.panel4.Location = new System.Drawing.Point(5, 95);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(216, 5);
			this.panel4.TabIndex = 7;
			// 
			// btnScheduleCancel
			// 
			this.btnScheduleCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnScheduleCancel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.btnScheduleCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnScheduleCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnScheduleCancel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnScheduleCancel.Location = new System.Drawing.Point(118, 105);
			this.btnScheduleCancel.Name = "btnScheduleCancel";
			this.btnScheduleCancel.Size = new System.Drawing.Size(65, 30);
			this.btnScheduleCancel.TabIndex = 8;
			this.btnScheduleCancel.Text = "Cancel";
			this.btnScheduleCancel.UseVisualStyleBackColor = false;
			this.btnScheduleCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnScheduleOK
			// 
			this.btnScheduleOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnScheduleOK.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.btnScheduleOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnScheduleOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnScheduleOK.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnScheduleOK.Location = new System.Drawing.Point(45, 105);
			this.btnScheduleOK.Name = "btnScheduleOK";
			this.btnScheduleOK.Size = new System.Drawing.Size(65, 30);
			this.btnScheduleOK.TabIndex = 9;
			this.btnScheduleOK.Text = "OK";
			this.btnScheduleOK.UseVisualStyleBackColor = false;
			this.btnScheduleOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// cbSchedule
			// 
			this.cbSchedule.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cbSchedule.Enabled = false;
			this.cbSchedule.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbSchedule.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cbSchedule.Location = new System.Drawing.Point(34, 67);
			this.cbSchedule.Name = "cbSchedule";
			this.cbSchedule.Size = new System.Drawing.Size(161, 23);
			this.cbSchedule.TabIndex = 11;
			this.cbSchedule.Click += new System.EventHandler(this.cbSchedule_Click);
			
			// 
			// ScheduleOption
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ClientSize = new System.Drawing.Size(229, 141);
			this.ControlBox = false;
			this.Controls.Add(this.cbSchedule);
			this.Controls.Add(this.btnScheduleOK);
			this.Controls.Add(this.btnScheduleCancel);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.rbnChangeSchedule);
			this.Controls.Add(this.rbnEditSchedule);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScheduleOption";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Schedule Option";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.ScheduleOption_Load);
			this.ResumeLayout(false);
		}
		#endregion
		//
		// private void OK pressed
		//
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (this.rbnEditSchedule.Checked)
				SelectedOption = "EDIT";
			else
			{
				// Copies the tree's selected schedule leaf into the combo text before it is
				// checked; if the tree was never built the handler's empty catch swallows the
				// error and the current combo text is used.
				_treeSchedule_DoubleClick(sender,e);				
				if (this.cbSchedule.Text != "")
				{
					SelectedOption = "CHANGE";
					this.ScheduleName = cbSchedule.Text;
				}
				else
				{
					// Returning here keeps the dialog open so the user can pick again.
					MessageBox.Show("Cannot select a blank schedule!", "Schedule Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}				
			}
			this.Close();
		}
		//
		// private void Cancel pressed
		//
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			SelectedOption = "CANCEL";
			this.Close();
		}
		//
		// when change schedule button checked,
		// the schedule combo box will enabled
		//
		private void rbnChangeSchedule_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rbnChangeSchedule.Checked.Equals(true))
			{
				this.cbSchedule.Enabled = true;
			}
			else
			{
				this.cbSchedule.Enabled = false;
			}
		}

		//
		// private void populate the combos when the
		// form is loaded
		//
		private void ScheduleOption_Load(object sender, System.EventArgs e)
		{
			this.cbSchedule.Text= this._currentScheduleName ;
			// Access level 1 removes the edit choice and forces the change choice, which also
			// enables the combo box through the CheckedChanged handler.
			if (this._iAccessLevel==1)
			{
				this.rbnEditSchedule.Enabled	= false;
				this.rbnEditSchedule.Checked	= false;
				this.rbnChangeSchedule.Checked	= true;
			}
		}

		private void cbSchedule_Click(object sender, System.EventArgs e)
		{
			// The first click builds the tree at the combo's left edge, 22 pixels below its top,
			// 250 pixels tall, and grows the form by that height; for example a 141-pixel form
			// becomes 391.
			if (this.CreateTree.Equals(false))
			{
				PopulateScheduleTree(this.cbSchedule.Left,this.cbSchedule.Top+22,this.cbSchedule.Width,250);
				this.CreateTree = true;
				this.Controls.Add(this._treeSchedule);
				this._treeSchedule.Visible= true;
				this._treeSchedule.BringToFront() ;
				this._treeSchedule.Focus();
				this.Height = this.Height + this._treeSchedule.Height ;
				this._treeSchedule.ExpandAll	();
			}
			else if (_treeSchedule.Visible)
			{
				this.cbSchedule.Focus() ;
				this._treeSchedule.Visible= false;
				// Restoring the saved height, rather than subtracting, keeps repeated toggles from
				// drifting.
				this.Height = this._formHeight ;
			}
			else
			{
				this._treeSchedule.Visible = true;
				this._treeSchedule.Focus() ;
				this.Height = this.Height + this._treeSchedule.Height ;
			}
		}

		private void _treeSchedule_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				TreeNode  node = this._treeSchedule.SelectedNode;
				// Only leaves tagged "SCHEDULENAME" are accepted; double-clicking a container does
				// nothing.
				if (node != null				&&
					node.Tag  != null			&&
					node.Tag.ToString().Equals("SCHEDULENAME"))
				{
					this.Height = this._formHeight ;
					this._treeSchedule.Visible= false;
					this.cbSchedule.Focus() ;
					this.cbSchedule.Text=node.Text ;
				}
			}
			catch
			{
			}
		}

		//
		// Create the tree and the node
		// from the _arrayScheduleName array list
		public void PopulateScheduleTree	(int left, int top,int sizex,int sizey)
		{
			TreeNode				childNode		= null;
			TreeNode				parentNode		= null;
			TreeInfo				info			= null;	

			try
			{
				this._treeSchedule						= new TreeView();				
				this._treeSchedule.Location				= new System.Drawing.Point(left,top);
				this._treeSchedule.Size					= new System.Drawing.Size(sizex,sizey);
				this._treeSchedule.BorderStyle			= BorderStyle.None;
				this._treeSchedule.ImageList				= this._imageList;
				this._treeSchedule.Sort					();
				// Each "CONTAINER" entry starts a new top-level folder, and the entries after it
				// become its leaves: [A container, s1, s2, B container, s3] gives A{s1, s2} and
				// B{s3}.
				if (this._arrScheduleName != null && this._arrScheduleName.Count > 0 )																		
				{
					for (int idxLoop=0;	idxLoop < this._arrScheduleName.Count ;idxLoop++)
					{
						info = (TreeInfo) _arrScheduleName[idxLoop];
						if (info.ItemData.Equals("CONTAINER"))
						{
							parentNode		    			= new TreeNode(info.ItemName);							
							parentNode.Tag					= "CONTAINER";
							parentNode.ImageIndex			= 0;
							parentNode.SelectedImageIndex	= 1;	
							this._treeSchedule.Nodes.Add	(parentNode); 							
						}
						else
						{
							// A leaf is attached to the most recent container; a leaf before any
							// container has no parent, and the resulting exception is reported by
							// the catch below.
							childNode = parentNode.Nodes.Add(info.ItemName);
							childNode.Tag					= "SCHEDULENAME";						
							childNode.ImageIndex			= 2;
							childNode.SelectedImageIndex	= 2;
						}
					}					
				}
				else
				{
					// Reached only when the list is null or empty, so the tree ends up with just
					// the "Schedule" root.
					for (int i=0;i < this._arrScheduleName.Count ;i++)
					{
						childNode = this._nodeParent.Nodes.Add(this._arrScheduleName[i].ToString());
						childNode.Tag					= "SCHEDULENAME";
						childNode.ImageIndex			= 2;
						childNode.SelectedImageIndex	= 2;
						
					}
					this._treeSchedule.Nodes.Add(this._nodeParent);					
					this._treeSchedule.ImageList		= this._imageList;
					this._treeSchedule.ImageIndex		= 0;
					this._treeSchedule.SelectedImageIndex = 1;					
				}
				//Add the event handler to the treeview control
				this._treeSchedule.DoubleClick			+= new System.EventHandler(this._treeSchedule_DoubleClick);				
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		//
		// Selected Option Property public
		//
		public string SelectedOption
		{
			get
			{
				return this.sSelectOption;
			}
			set
			{
				this.sSelectOption = value;
			}
		}

		//
		// Schedule Name Property
		//
		public string ScheduleName
		{
			get
			{
				return this.sScheduleName ;
			}
			set
			{
				this.sScheduleName = value;
			}
		}

		public int AccessLevel
		{
			get
			{
				return this._iAccessLevel;
			}
			set
			{
				this._iAccessLevel=value;
			}
		}
		/// <summary>
		/// Set to true by the first combo click; setting it back to false would make the next click
		/// build and add a new tree.
		/// </summary>
		public bool CreateTree
		{
			get
			{
				return this._fCreateTree ;
			}
			set
			{
				this._fCreateTree = value;
			}
		}
	}
}
