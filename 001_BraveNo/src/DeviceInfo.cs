/*
 * A device-information tab that queries the connected device over RefMain.commInterface and shows
 * its error stack. Each button handler follows the same path: an optional EDS_C preliminary
 * exchange, then clearing the main form's tracking and automatic flags and stopping all three
 * buffering readouts, then the device commands, each checked through WaitForAnswer. Any zero
 * return becomes a "no answer" exception. The error-stack reply is taken from the shared
 * RefMain.sMoreAnswer string and written into the sixteen rows that lvErrors gets from resources.
 * SetMain must run before any handler, and Init must run before VisibilityChanged does anything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Collections.Generic;

namespace BraveNo
{
	/// <summary>
	/// Device Version Tab menu.
	/// </summary>
	public class DeviceInfo : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Timeout passed to every WaitForAnswer call here except the error-stack read, which uses
		/// 400.
		/// </summary>
		private const int AnswerTimeOut = 200;			// time out for answer
		
		/// <summary> Main Reference </summary>
		private frmMain RefMain;

		#region Grey zone for VS.NET, don't edit this !!!
		internal System.Windows.Forms.GroupBox gbVersion;
		internal System.Windows.Forms.Label txtVerSWModule;
		internal System.Windows.Forms.Label Label;
		internal System.Windows.Forms.Label txtVerSWInterface;
		internal System.Windows.Forms.Label label12;
		internal System.Windows.Forms.Label txtVerSerialNumber;
		internal System.Windows.Forms.Label label17;
		internal System.Windows.Forms.Button btGetVersion;
		private System.Windows.Forms.Button btgetErrorStack;
		private System.Windows.Forms.ListView lvErrors;
		private System.Windows.Forms.ColumnHeader Errors;
		private System.Windows.Forms.Button btClearErrorStack;
		private System.Windows.Forms.ColumnHeader Description;
        private System.Windows.Forms.ColumnHeader Nb;
        private System.Windows.Forms.Label lbNumbersDescription;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
	
		#endregion

		/// <summary>
		/// Stays false until Init, so VisibilityChanged does nothing during construction and
		/// layout. Without it, that handler would read RefMain.deviceGeneration before SetMain has
		/// supplied RefMain.
		/// </summary>
		private bool m_bInit=false;
		
		/// <summary> Constructor </summary>
		public DeviceInfo()
		{
			InitializeComponent();
		}

		/// <summary> Set Main Frame Reference </summary>
		/// <param name="FrmMain">Main Frame Reference</param>
		public void SetMain( frmMain FrmMain )
		{
			// Every handler reaches the device, the other tabs and the resource strings only
			// through this reference, so it must be set before any button can be clicked.
			RefMain = FrmMain;
		}

		/// <summary> Clean up any resources being used. </summary>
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


		#region Windows Designer Code
		/// <summary> Required method for Designer support - do not modify </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeviceInfo));
			this.gbVersion = new System.Windows.Forms.GroupBox();
			this.txtVerSWModule = new System.Windows.Forms.Label();
			this.Label = new System.Windows.Forms.Label();
			this.txtVerSWInterface = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.txtVerSerialNumber = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.btGetVersion = new System.Windows.Forms.Button();
			this.btgetErrorStack = new System.Windows.Forms.Button();
			this.lvErrors = new System.Windows.Forms.ListView();
			this.Nb = new System.Windows.Forms.ColumnHeader();
			this.Errors = new System.Windows.Forms.ColumnHeader();
			this.Description = new System.Windows.Forms.ColumnHeader();
			this.btClearErrorStack = new System.Windows.Forms.Button();
			this.lbNumbersDescription = new System.Windows.Forms.Label();
			this.gbVersion.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbVersion
			// 
			this.gbVersion.AccessibleDescription = ((string)(resources.GetObject("gbVersion.AccessibleDescription")));
			this.gbVersion.AccessibleName = ((string)(resources.GetObject("gbVersion.AccessibleName")));
			this.gbVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gbVersion.Anchor")));
			this.gbVersion.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbVersion.BackgroundImage")));
			this.gbVersion.Controls.Add(this.txtVerSWModule);
			this.gbVersion.Controls.Add(this.Label);
			this.gbVersion.Controls.Add(this.txtVerSWInterface);
			this.gbVersion.Controls.Add(this.label12);
			this.gbVersion.Controls.Add(this.txtVerSerialNumber);
			this.gbVersion.Controls.Add(this.label17);
			this.gbVersion.Controls.Add(this.btGetVersion);
			this.gbVersion.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gbVersion.Dock")));
			this.gbVersion.Enabled = ((bool)(resources.GetObject("gbVersion.Enabled")));
			this.gbVersion.Font = ((System.Drawing.Font)(resources.GetObject("gbVersion.Font")));
			this.gbVersion.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gbVersion.ImeMode")));
			this.gbVersion.Location = ((System.Drawing.Point)(resources.GetObject("gbVersion.Location")));
			this.gbVersion.Name = "gbVersion";
			this.gbVersion.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gbVersion.RightToLeft")));
			this.gbVersion.Size = ((System.Drawing.Size)(resources.GetObject("gbVersion.Size")));
			this.gbVersion.TabIndex = ((int)(resources.GetObject("gbVersion.TabIndex")));
			this.gbVersion.TabStop = false;
			this.gbVersion.Text = resources.GetString("gbVersion.Text");
			this.gbVersion.Visible = ((bool)(resources.GetObject("gbVersion.Visible")));
			// 
			// txtVerSWModule
			// 
			this.txtVerSWModule.AccessibleDescription = ((string)(resources.GetObject("txtVerSWModule.AccessibleDescription")));
			this.txtVerSWModule.AccessibleName = ((string)(resources.GetObject("txtVerSWModule.AccessibleName")));
			this.txtVerSWModule.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtVerSWModule.Anchor")));
			this.txtVerSWModule.AutoSize = ((bool)(resources.GetObject("txtVerSWModule.AutoSize")));
			this.txtVerSWModule.BackColor = System.Drawing.SystemColors.ControlLight;
			this.txtVerSWModule.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtVerSWModule.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtVerSWModule.Dock")));
			this.txtVerSWModule.Enabled = ((bool)(resources.GetObject("txtVerSWModule.Enabled")));
			this.txtVerSWModule.Font = ((System.Drawing.Font)(resources.GetObject("txtVerSWModule.Font")));
			this.txtVerSWModule.Image = ((System.Drawing.Image)(resources.GetObject("txtVerSWModule.Image")));
			this.txtVerSWModule.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("txtVerSWModule.ImageAlign")));
			this.txtVerSWModule.ImageIndex = ((int)(resources.GetObject("txtVerSWModule.ImageIndex")));
			this.txtVerSWModule.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtVerSWModule.ImeMode")));
			this.txtVerSWModule.Location = ((System.Drawing.Point)(resources.GetObject("txtVerSWModule.Location")));
			this.txtVerSWModule.Name = "txtVerSWModule";
			this.txtVerSWModule.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtVerSWModule.RightToLeft")));
			this.txtVerSWModule.Size = ((System.Drawing.Size)(resources.GetObject("txtVerSWModule.Size")));
			this.txtVerSWModule.TabIndex = ((int)(resources.GetObject("txtVerSWModule.TabIndex")));
			this.txtVerSWModule.Text = resources.GetString("txtVerSWModule.Text");
			this.txtVerSWModule.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("txtVerSWModule.TextAlign")));
			this.txtVerSWModule.Visible = ((bool)(resources.GetObject("txtVerSWModule.Visible")));
			// 
			// Label
			// 
			this.Label.AccessibleDescription = ((string)(resources.GetObject("Label.AccessibleDescription")));
			this.Label.AccessibleName = ((string)(resources.GetObject("Label.AccessibleName")));
			this.Label.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Label.Anchor")));
			this.Label.AutoSize = ((bool)(resources.GetObject("Label.AutoSize")));
			this.Label.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Label.Dock")));
			this.Label.Enabled = ((bool)(resources.GetObject("Label.Enabled")));
			this.Label.Font = ((System.Drawing.Font)(resources.GetObject("Label.Font")));
			this.Label.Image = ((System.Drawing.Image)(resources.GetObject("Label.Image")));
			this.Label.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label.ImageAlign")));
			this.Label.ImageIndex = ((int)(resources.GetObject("Label.ImageIndex")));
			this.Label.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Label.ImeMode")));
			this.Label.Location = ((System.Drawing.Point)(resources.GetObject("Label.Location")));
			this.Label.Name = "Label";
			this.Label.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Label.RightToLeft")));
			this.Label.Size = ((System.Drawing.Size)(resources.GetObject("Label.Size")));
			this.Label.TabIndex = ((int)(resources.GetObject("Label.TabIndex")));
			this.Label.Text = resources.GetString("Label.Text");
			this.Label.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label.TextAlign")));
			this.Label.Visible = ((bool)(resources.GetObject("Label.Visible")));
			// 
			// txtVerSWInterface
			// 
			this.txtVerSWInterface.AccessibleDescription = ((string)(resources.GetObject("txtVerSWInterface.AccessibleDescription")));
			this.txtVerSWInterface.AccessibleName = ((string)(resources.GetObject("txtVerSWInterface.AccessibleName")));
			this.txtVerSWInterface.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtVerSWInterface.Anchor")));
			this.txtVerSWInterface.AutoSize = ((bool)(resources.GetObject("txtVerSWInterface.AutoSize")));
			this.txtVerSWInterface.BackColor = System.Drawing.SystemColors.ControlLight;
			this.txtVerSWInterface.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtVerSWInterface.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtVerSWInterface.Dock")));
			this.txtVerSWInterface.Enabled = ((bool)(resources.GetObject("txtVerSWInterface.Enabled")));
			this.txtVerSWInterface.Font = ((System.Drawing.Font)(resources.GetObject("txtVerSWInterface.Font")));
			this.txtVerSWInterface.Image = ((System.Drawing.Image)(resources.GetObject("txtVerSWInterface.Image")));
			this.txtVerSWInterface.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("txtVerSWInterface.ImageAlign")));
			this.txtVerSWInterface.ImageIndex = ((int)(resources.GetObject("txtVerSWInterface.ImageIndex")));
			this.txtVerSWInterface.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtVerSWInterface.ImeMode")));
			this.txtVerSWInterface.Location = ((System.Drawing.Point)(resources.GetObject("txtVerSWInterface.Location")));
			this.txtVerSWInterface.Name = "txtVerSWInterface";
			this.txtVerSWInterface.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtVerSWInterface.RightToLeft")));
			this.txtVerSWInterface.Size = ((System.Drawing.Size)(resources.GetObject("txtVerSWInterface.Size")));
			this.txtVerSWInterface.TabIndex = ((int)(resources.GetObject("txtVerSWInterface.TabIndex")));
			this.txtVerSWInterface.Text = resources.GetString("txtVerSWInterface.Text");
			this.txtVerSWInterface.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("txtVerSWInterface.TextAlign")));
			this.txtVerSWInterface.Visible = ((bool)(resources.GetObject("txtVerSWInterface.Visible")));
			// 
			// label12
			// 
			this.label12.AccessibleDescription = ((string)(resources.GetObject("label12.AccessibleDescription")));
			this.label12.AccessibleName = ((string)(resources.GetObject("label12.AccessibleName")));
			this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label12.Anchor")));
			this.label12.AutoSize = ((bool)(resources.GetObject("label12.AutoSize")));
			this.label12.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label12.Dock")));
			this.label12.Enabled = ((bool)(resources.GetObject("label12.Enabled")));
			this.label12.Font = ((System.Drawing.Font)(resources.GetObject("label12.Font")));
			this.label12.Image = ((System.Drawing.Image)(resources.GetObject("label12.Image")));
			this.label12.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label12.ImageAlign")));
			this.label12.ImageIndex = ((int)(resources.GetObject("label12.ImageIndex")));
			this.label12.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label12.ImeMode")));
			this.label12.Location = ((System.Drawing.Point)(resources.GetObject("label12.Location")));
			this.label12.Name = "label12";
			this.label12.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label12.RightToLeft")));
			this.label12.Size = ((System.Drawing.Size)(resources.GetObject("label12.Size")));
			this.label12.TabIndex = ((int)(resources.GetObject("label12.TabIndex")));
			this.label12.Text = resources.GetString("label12.Text");
			this.label12.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label12.TextAlign")));
			this.label12.Visible = ((bool)(resources.GetObject("label12.Visible")));
			// 
			// txtVerSerialNumber
			// 
			this.txtVerSerialNumber.AccessibleDescription = ((string)(resources.GetObject("txtVerSerialNumber.AccessibleDescription")));
			this.txtVerSerialNumber.AccessibleName = ((string)(resources.GetObject("txtVerSerialNumber.AccessibleName")));
			this.txtVerSerialNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtVerSerialNumber.Anchor")));
			this.txtVerSerialNumber.AutoSize = ((bool)(resources.GetObject("txtVerSerialNumber.AutoSize")));
			this.txtVerSerialNumber.BackColor = System.Drawing.SystemColors.ControlLight;
			this.txtVerSerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtVerSerialNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtVerSerialNumber.Dock")));
			this.txtVerSerialNumber.Enabled = ((bool)(resources.GetObject("txtVerSerialNumber.Enabled")));
			this.txtVerSerialNumber.Font = ((System.Drawing.Font)(resources.GetObject("txtVerSerialNumber.Font")));
			this.txtVerSerialNumber.Image = ((System.Drawing.Image)(resources.GetObject("txtVerSerialNumber.Image")));
			this.txtVerSerialNumber.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("txtVerSerialNumber.ImageAlign")));
			this.txtVerSerialNumber.ImageIndex = ((int)(resources.GetObject("txtVerSerialNumber.ImageIndex")));
			this.txtVerSerialNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtVerSerialNumber.ImeMode")));
			this.txtVerSerialNumber.Location = ((System.Drawing.Point)(resources.GetObject("txtVerSerialNumber.Location")));
			this.txtVerSerialNumber.Name = "txtVerSerialNumber";
			this.txtVerSerialNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtVerSerialNumber.RightToLeft")));
			this.txtVerSerialNumber.Size = ((System.Drawing.Size)(resources.GetObject("txtVerSerialNumber.Size")));
			this.txtVerSerialNumber.TabIndex = ((int)(resources.GetObject("txtVerSerialNumber.TabIndex")));
			this.txtVerSerialNumber.Text = resources.GetString("txtVerSerialNumber.Text");
			this.txtVerSerialNumber.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("txtVerSerialNumber.TextAlign")));
			this.txtVerSerialNumber.Visible = ((bool)(resources.GetObject("txtVerSerialNumber.Visible")));
			// 
			// label17
			// 
			this.label17.AccessibleDescription = ((string)(resources.GetObject("label17.AccessibleDescription")));
			this.label17.AccessibleName = ((string)(resources.GetObject("label17.AccessibleName")));
			this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label17.Anchor")));
			this.label17.AutoSize = ((bool)(resources.GetObject("label17.AutoSize")));
			this.label17.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label17.Dock")));
			this.label17.Enabled = ((bool)(resources.GetObject("label17.Enabled")));
			this.label17.Font = ((System.Drawing.Font)(resources.GetObject("label17.Font")));
			this.label17.Image = ((System.Drawing.Image)(resources.GetObject("label17.Image")));
			this.label17.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label17.ImageAlign")));
			this.label17.ImageIndex = ((int)(resources.GetObject("label17.ImageIndex")));
			this.label17.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label17.ImeMode")));
			this.label17.Location = ((System.Drawing.Point)(resources.GetObject("label17.Location")));
			this.label17.Name = "label17";
			this.label17.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label17.RightToLeft")));
			this.label17.Size = ((System.Drawing.Size)(resources.GetObject("label17.Size")));
			this.label17.TabIndex = ((int)(resources.GetObject("label17.TabIndex")));
			this.label17.Text = resources.GetString("label17.Text");
			this.label17.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label17.TextAlign")));
			this.label17.Visible = ((bool)(resources.GetObject("label17.Visible")));
			// 
			// btGetVersion
			// 
			this.btGetVersion.AccessibleDescription = ((string)(resources.GetObject("btGetVersion.AccessibleDescription")));
			this.btGetVersion.AccessibleName = ((string)(resources.GetObject("btGetVersion.AccessibleName")));
			this.btGetVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btGetVersion.Anchor")));
			this.btGetVersion.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btGetVersion.BackgroundImage")));
			this.btGetVersion.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btGetVersion.Dock")));
			this.btGetVersion.Enabled = ((bool)(resources.GetObject("btGetVersion.Enabled")));
			this.btGetVersion.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btGetVersion.FlatStyle")));
			this.btGetVersion.Font = ((System.Drawing.Font)(resources.GetObject("btGetVersion.Font")));
			this.btGetVersion.Image = ((System.Drawing.Image)(resources.GetObject("btGetVersion.Image")));
			this.btGetVersion.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btGetVersion.ImageAlign")));
			this.btGetVersion.ImageIndex = ((int)(resources.GetObject("btGetVersion.ImageIndex")));
			this.btGetVersion.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btGetVersion.ImeMode")));
			this.btGetVersion.Location = ((System.Drawing.Point)(resources.GetObject("btGetVersion.Location")));
			this.btGetVersion.Name = "btGetVersion";
			this.btGetVersion.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btGetVersion.RightToLeft")));
			this.btGetVersion.Size = ((System.Drawing.Size)(resources.GetObject("btGetVersion.Size")));
			this.btGetVersion.TabIndex = ((int)(resources.GetObject("btGetVersion.TabIndex")));
			this.btGetVersion.Text = resources.GetString("btGetVersion.Text");
			this.btGetVersion.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btGetVersion.TextAlign")));
			this.btGetVersion.Visible = ((bool)(resources.GetObject("btGetVersion.Visible")));
			this.btGetVersion.Click += new System.EventHandler(this.btGetVersion_Click);
			// 
			// btgetErrorStack
			// 
			this.btgetErrorStack.AccessibleDescription = ((string)(resources.GetObject("btgetErrorStack.AccessibleDescription")));
			this.btgetErrorStack.AccessibleName = ((string)(resources.GetObject("btgetErrorStack.AccessibleName")));
			this.btgetErrorStack.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btgetErrorStack.Anchor")));
			this.btgetErrorStack.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btgetErrorStack.BackgroundImage")));
			this.btgetErrorStack.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btgetErrorStack.Dock")));
			this.btgetErrorStack.Enabled = ((bool)(resources.GetObject("btgetErrorStack.Enabled")));
			this.btgetErrorStack.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btgetErrorStack.FlatStyle")));
			this.btgetErrorStack.Font = ((System.Drawing.Font)(resources.GetObject("btgetErrorStack.Font")));
			this.btgetErrorStack.Image = ((System.Drawing.Image)(resources.GetObject("btgetErrorStack.Image")));
			this.btgetErrorStack.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btgetErrorStack.ImageAlign")));
			this.btgetErrorStack.ImageIndex = ((int)(resources.GetObject("btgetErrorStack.ImageIndex")));
			this.btgetErrorStack.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btgetErrorStack.ImeMode")));
			this.btgetErrorStack.Location = ((System.Drawing.Point)(resources.GetObject("btgetErrorStack.Location")));
			this.btgetErrorStack.Name = "btgetErrorStack";
			this.btgetErrorStack.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btgetErrorStack.RightToLeft")));
			this.btgetErrorStack.Size = ((System.Drawing.Size)(resources.GetObject("btgetErrorStack.Size")));
			this.btgetErrorStack.TabIndex = ((int)(resources.GetObject("btgetErrorStack.TabIndex")));
			this.btgetErrorStack.Text = resources.GetString("btgetErrorStack.Text");
			this.btgetErrorStack.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btgetErrorStack.TextAlign")));
			this.btgetErrorStack.Visible = ((bool)(resources.GetObject("btgetErrorStack.Visible")));
			this.btgetErrorStack.Click += new System.EventHandler(this.btgetErrorStack_Click);
			// 
			// lvErrors
			// 
			this.lvErrors.AccessibleDescription = ((string)(resources.GetObject("lvErrors.AccessibleDescription")));
			this.lvErrors.AccessibleName = ((string)(resources.GetObject("lvErrors.AccessibleName")));
			this.lvErrors.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("lvErrors.Alignment")));
			this.lvErrors.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lvErrors.Anchor")));
			this.lvErrors.AutoArrange = false;
			this.lvErrors.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lvErrors.BackgroundImage")));
			this.lvErrors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.Nb,
																						this.Errors,
																						this.Description});
			this.lvErrors.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lvErrors.Dock")));
			this.lvErrors.Enabled = ((bool)(resources.GetObject("lvErrors.Enabled")));
			this.lvErrors.Font = ((System.Drawing.Font)(resources.GetObject("lvErrors.Font")));
			this.lvErrors.GridLines = true;
			this.lvErrors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvErrors.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lvErrors.ImeMode")));
			this.lvErrors.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items1"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items2"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items3"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items4"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items5"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items6"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items7"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items8"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items9"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items10"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items11"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items12"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items13"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items14"))),
																					 ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvErrors.Items15")))});
			this.lvErrors.LabelWrap = ((bool)(resources.GetObject("lvErrors.LabelWrap")));
			this.lvErrors.Location = ((System.Drawing.Point)(resources.GetObject("lvErrors.Location")));
			this.lvErrors.MultiSelect = false;
			this.lvErrors.Name = "lvErrors";
			this.lvErrors.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lvErrors.RightToLeft")));
			this.lvErrors.Size = ((System.Drawing.Size)(resources.GetObject("lvErrors.Size")));
			this.lvErrors.TabIndex = ((int)(resources.GetObject("lvErrors.TabIndex")));
			this.lvErrors.TabStop = false;
			this.lvErrors.Text = resources.GetString("lvErrors.Text");
			this.lvErrors.View = System.Windows.Forms.View.Details;
			this.lvErrors.Visible = ((bool)(resources.GetObject("lvErrors.Visible")));
			// 
			// Nb
			// 
			this.Nb.Text = resources.GetString("Nb.Text");
			this.Nb.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("Nb.TextAlign")));
			this.Nb.Width = ((int)(resources.GetObject("Nb.Width")));
			// 
			// Errors
			// 
			this.Errors.Text = resources.GetString("Errors.Text");
			this.Errors.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("Errors.TextAlign")));
			this.Errors.Width = ((int)(resources.GetObject("Errors.Width")));
			// 
			// Description
			// 
			this.Description.Text = resources.GetString("Description.Text");
			this.Description.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("Description.TextAlign")));
			this.Description.Width = ((int)(resources.GetObject("Description.Width")));
			// 
			// btClearErrorStack
			// 
			this.btClearErrorStack.AccessibleDescription = ((string)(resources.GetObject("btClearErrorStack.AccessibleDescription")));
			this.btClearErrorStack.AccessibleName = ((string)(resources.GetObject("btClearErrorStack.AccessibleName")));
			this.btClearErrorStack.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btClearErrorStack.Anchor")));
			this.btClearErrorStack.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btClearErrorStack.BackgroundImage")));
			this.btClearErrorStack.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btClearErrorStack.Dock")));
			this.btClearErrorStack.Enabled = ((bool)(resources.GetObject("btClearErrorStack.Enabled")));
			this.btClearErrorStack.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btClearErrorStack.FlatStyle")));
			this.btClearErrorStack.Font = ((System.Drawing.Font)(resources.GetObject("btClearErrorStack.Font")));
			this.btClearErrorStack.Image = ((System.Drawing.Image)(resources.GetObject("btClearErrorStack.Image")));
			this.btClearErrorStack.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btClearErrorStack.ImageAlign")));
			this.btClearErrorStack.ImageIndex = ((int)(resources.GetObject("btClearErrorStack.ImageIndex")));
			this.btClearErrorStack.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btClearErrorStack.ImeMode")));
			this.btClearErrorStack.Location = ((System.Drawing.Point)(resources.GetObject("btClearErrorStack.Location")));
			this.btClearErrorStack.Name = "btClearErrorStack";
			this.btClearErrorStack.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btClearErrorStack.RightToLeft")));
			this.btClearErrorStack.Size = ((System.Drawing.Size)(resources.GetObject("btClearErrorStack.Size")));
			this.btClearErrorStack.TabIndex = ((int)(resources.GetObject("btClearErrorStack.TabIndex")));
			this.btClearErrorStack.Text = resources.GetString("btClearErrorStack.Text");
			this.btClearErrorStack.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btClearErrorStack.TextAlign")));
			this.btClearErrorStack.Visible = ((bool)(resources.GetObject("btClearErrorStack.Visible")));
			this.btClearErrorStack.Click += new System.EventHandler(this.btClearErrorStack_Click);
			// 
			// lbNumbersDescription
			// 
			this.lbNumbersDescription.AccessibleDescription = ((string)(resources.GetObject("lbNumbersDescription.AccessibleDescription")));
			this.lbNumbersDescription.AccessibleName = ((string)(resources.GetObject("lbNumbersDescription.AccessibleName")));
			this.lbNumbersDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbNumbersDescription.Anchor")));
			this.lbNumbersDescription.AutoSize = ((bool)(resources.GetObject("lbNumbersDescription.AutoSize")));
			this.lbNumbersDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbNumbersDescription.Dock")));
			this.lbNumbersDescription.Enabled = ((bool)(resources.GetObject("lbNumbersDescription.Enabled")));
			this.lbNumbersDescription.Font = ((System.Drawing.Font)(resources.GetObject("lbNumbersDescription.Font")));
			this.lbNumbersDescription.Image = ((System.Drawing.Image)(resources.GetObject("lbNumbersDescription.Image")));
			this.lbNumbersDescription.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbNumbersDescription.ImageAlign")));
			this.lbNumbersDescription.ImageIndex = ((int)(resources.GetObject("lbNumbersDescription.ImageIndex")));
			this.lbNumbersDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbNumbersDescription.ImeMode")));
			this.lbNumbersDescription.Location = ((System.Drawing.Point)(resources.GetObject("lbNumbersDescription.Location")));
			this.lbNumbersDescription.Name = "lbNumbersDescription";
			this.lbNumbersDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbNumbersDescription.RightToLeft")));
			this.lbNumbersDescription.Size = ((System.Drawing.Size)(resources.GetObject("lbNumbersDescription.Size")));
			this.lbNumbersDescription.TabIndex = ((int)(resources.GetObject("lbNumbersDescription.TabIndex")));
			this.lbNumbersDescription.Text = resources.GetString("lbNumbersDescription.Text");
			this.lbNumbersDescription.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbNumbersDescription.TextAlign")));
			this.lbNumbersDescription.Visible = ((bool)(resources.GetObject("lbNumbersDescription.Visible")));
			// 
			// DeviceInfo
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.lbNumbersDescription);
			this.Controls.Add(this.btClearErrorStack);
			this.Controls.Add(this.lvErrors);
			this.Controls.Add(this.btgetErrorStack);
			this.Controls.Add(this.gbVersion);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DeviceInfo";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.VisibleChanged += new System.EventHandler(this.VisibilityChanged);
			this.gbVersion.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Call this function once all component have been created
		/// </summary>
		public void Init()
		{
			// Lets VisibilityChanged start adjusting the controls; the flag is never cleared
			// again.
			m_bInit=true;
		}


		/// <summary>
		/// Runs the version query. The labels are reset to "-" first, so a failed query never
		/// leaves the previous values on screen. This handler itself reads none of the replies.
		/// </summary>
		private void btGetVersion_Click(object sender, System.EventArgs e)
		{
		
			try
			{
				// reset all labels
				RefMain.devInfo.txtVerSWModule.Text = "-";
				RefMain.devInfo.txtVerSWInterface.Text = "-";
				RefMain.devInfo.txtVerSerialNumber.Text = "-";
				
				if( RefMain.deviceGeneration == PageEnable.DeviceGeneration.EDS_C )
				{
					// EDS_C needs a preliminary exchange before anything else. If it fails, the
					// exception skips the mode shutdown below, so running modes are left
					// untouched.
					if( RefMain.commInterface.WaitForAnswer("s0c","g0?",AnswerTimeOut,true)==0 )
						throw new System.ApplicationException("no answer");
				}
				else
				{
					if( RefMain.commInterface.WaitForAnswer("c","?",AnswerTimeOut,true)==0 )
						throw new System.ApplicationException("no answer");
				}

				// The main form's run flags are cleared and every buffering readout is stopped
				// before the query commands go out.
				RefMain.bTrackingStarted = false;
				RefMain.bUserTrackingStarted = false;
				RefMain.bTrackingBufferingStarted = false; 
				RefMain.bUserTrackingBufferingStarted = false; 
				RefMain.bAutomaticStarted = false; 
				RefMain.AutomaticBufferingControl.Enable((int)BufferingControl.Status.Disabled);
				RefMain.automatic.unCheck(); 
				RefMain.trackingBuffering.trackingbufferingControl.StopReadOut(); 
				RefMain.ConfigTrackingBuffering.trackingbufferingControl.StopReadOut();  
				RefMain.AutomaticBufferingControl.StopReadOut(); 
				// Processes pending window messages before the tab control is disabled.
				Application.DoEvents(); 

				// Blocks tab switching during the exchange. The line after the catch re-enables it
				// on every path, including after an exception.
				RefMain.tabMain.Enabled = false;

				// The module address is part of the CALROREX_A and EDS_C commands. LSM_3 commands carry
				// no address.
				int iAdr = RefMain.commInterface.ModuleID;

				// Commands embed ModuleID. For example, with ModuleID 3, CALROREX_A sends "s3N00N"
				// and waits for "g3N00N", while EDS_C sends "s3sv" and waits for "g3sv". The LSM_3
				// branch sends fixed strings with no address.
				if( RefMain.deviceGeneration == PageEnable.DeviceGeneration.CALROREX_A )
				{
					// firmware version
					if( RefMain.commInterface.WaitForAnswer( "s"+iAdr.ToString()+"N00N","g"+iAdr.ToString()+"N00N",AnswerTimeOut,true)==0 )
						throw new System.ApplicationException("no answer");
				
					// hardware serial number
					if( RefMain.commInterface.WaitForAnswer( "s"+iAdr.ToString()+"N02N","g"+iAdr.ToString()+"N02N",AnswerTimeOut,true)==0 )
						throw new System.ApplicationException("no answer");
				}
				else
				if( RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_3 )
				{
					// firmware version
					if( RefMain.commInterface.WaitForAnswer( "N00N","13....",AnswerTimeOut,true)==0 )
						throw new System.ApplicationException("no answer");
				
					// hardware serial number
					if( RefMain.commInterface.WaitForAnswer( "N02N","12....",AnswerTimeOut,true)==0 )
						throw new System.ApplicationException("no answer");
				}
				else // EDS_C
				{
					// firmware version
					if( RefMain.commInterface.WaitForAnswer( "s"+iAdr.ToString()+"sv","g"+iAdr.ToString()+"sv",AnswerTimeOut,true)==0 )
						throw new System.ApplicationException("no answer");
				
					// hardware serial number
					if( RefMain.commInterface.WaitForAnswer( "s"+iAdr.ToString()+"sn","g"+iAdr.ToString()+"sn",AnswerTimeOut,true)==0 )
						throw new System.ApplicationException("no answer");
				}
			}
			catch( System.Exception ex )
			{
				// Failures are told apart by the message text alone. Anything other than "no
				// answer" (for example a null reference) goes to the status bar, prefixed with the
				// handler name.
				if( ex.Message == "no answer" )
				{
					// display message error
					MessageBox.Show(	
						RefMain.ResMsg.GetString("VersionError_Line1") + "\r\n" +
						RefMain.ResMsg.GetString("DownloadError_Line2")+"\r\n" +
						RefMain.ResMsg.GetString("DownloadError_Line3") ,
						RefMain.ResMsg.GetString("VersionError_Title"), 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Warning);
				}
				else
					RefMain.SetStatusText( "btGetVersion_Click: "+ex.Message,"Error",SEVERITY.Error);
			}
			RefMain.tabMain.Enabled = true;
		}

		/// <summary>
		/// Reads the error stack. The read command uses address 0 and a 400 timeout whatever
		/// ModuleID is.
		/// </summary>
		private void btgetErrorStack_Click(object sender, System.EventArgs e)
		{
			try
			{
				RefMain.tabMain.Enabled = false;
				if(	(RefMain.deviceGeneration == PageEnable.DeviceGeneration.EDS_C) && 
					( RefMain.commInterface.WaitForAnswer("s0c","g0?",AnswerTimeOut,true)==0 ) )
					throw new System.ApplicationException("no answer");
				if( RefMain.commInterface.WaitForAnswer("s0re","g0re",400,true)==0 )
					throw new System.ApplicationException("no answer");

				RefMain.bTrackingStarted = false;
				RefMain.bUserTrackingStarted = false;
				RefMain.bTrackingBufferingStarted = false; 
				RefMain.bUserTrackingBufferingStarted = false; 
				RefMain.bAutomaticStarted = false; 
				RefMain.AutomaticBufferingControl.Enable((int)BufferingControl.Status.Disabled);
				RefMain.automatic.unCheck(); 
				RefMain.trackingBuffering.trackingbufferingControl.StopReadOut(); 
				RefMain.ConfigTrackingBuffering.trackingbufferingControl.StopReadOut();  
				RefMain.AutomaticBufferingControl.StopReadOut(); 

				// Every row is reset to "---" before parsing, so rows past the last returned code
				// keep showing "---".
				FillErrors("---");
			
				// Only the first '?' is removed. The trailing '+' terminates the last code so the
				// loop also catches it. This rewrites the shared RefMain.sMoreAnswer, not a local
				// copy.
				int iIndex = RefMain.sMoreAnswer.IndexOf('?');
				if( iIndex != -1 )
					RefMain.sMoreAnswer = RefMain.sMoreAnswer.Remove( iIndex, 1 );
				RefMain.sMoreAnswer+='+';

				int iError=0;
				int iStartPoint=0, iEndPoint, i=0;
               
				// Trace: "?200+231" becomes "200+231+". The first segment is "200", written to row
				// 0 as "1", "200" and its description. The start then moves to 4, giving "231" in
				// row 1. From index 8 no '+' is found, so the loop ends.
				iEndPoint=RefMain.sMoreAnswer.IndexOf('+',iStartPoint);
				while( iEndPoint!= -1 )
				{
					// Shows at most as many codes as there are rows (sixteen from resources);
					// further codes are ignored.
					if( i>=lvErrors.Items.Count )
						break;          
			
					// Empty segments, as from "++", are skipped without using a row.
					if( iEndPoint != iStartPoint )
					{
						// A non-numeric segment throws FormatException, and a value outside the
						// Int16 range throws OverflowException. Either one goes to the status bar,
						// and the rows already filled stay as written.
						iError = Convert.ToInt16(RefMain.sMoreAnswer.Substring(iStartPoint,iEndPoint-iStartPoint),10);
					
						// SubItems[0] is the item's own Text, which is shown in the Nb column.
						lvErrors.Items[i].SubItems[0].Text = (i+1).ToString();
						lvErrors.Items[i].SubItems[1].Text = iError.ToString();
						lvErrors.Items[i].SubItems[2].Text = GetErrorDescription(iError);
						i++;
					}

					iStartPoint= iEndPoint+1;
					iEndPoint=RefMain.sMoreAnswer.IndexOf('+',iStartPoint);
                
				} // end while
			}
			catch( System.Exception ex )
			{
				if( ex.Message == "no answer" )
				{
					// display message error
					MessageBox.Show(	
						RefMain.ResMsg.GetString("VersionError_Line1") + "\r\n" +
						RefMain.ResMsg.GetString("DownloadError_Line2")+"\r\n" +
						RefMain.ResMsg.GetString("DownloadError_Line3") ,
						RefMain.ResMsg.GetString("VersionError_Title"), 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Warning);
				}
				else
				{
					RefMain.SetStatusText( "btgetErrorStack_Click: "+ex.Message,"Error",SEVERITY.Error);
				}
			}
			RefMain.tabMain.Enabled = true;
		}


		/// <summary>
		/// Known codes map to the resource key "Error_" plus the code; for example, 231 reads
		/// "Error_231". Any other code, such as 235, gets "Error_Else" followed by
		/// RefMain.BrandLabel. An exception during lookup returns the fixed English text instead.
		/// </summary>
		private string GetErrorDescription( int iErrorCode )
		{
			try
			{
				switch( iErrorCode )
				{
					case 200:	return  RefMain.ResErr.GetString("Error_200");
					case 203:	return  RefMain.ResErr.GetString("Error_203");
					case 210:	return  RefMain.ResErr.GetString("Error_210");
					case 211:	return  RefMain.ResErr.GetString("Error_211");
					case 212:	return  RefMain.ResErr.GetString("Error_212");
					
					case 220:	return  RefMain.ResErr.GetString("Error_220");
					
					case 230:	return  RefMain.ResErr.GetString("Error_230");
					case 231:	return  RefMain.ResErr.GetString("Error_231");
					case 232:	return  RefMain.ResErr.GetString("Error_232");
					case 233:	return  RefMain.ResErr.GetString("Error_233");
					case 234:	return  RefMain.ResErr.GetString("Error_234");
					case 236:	return  RefMain.ResErr.GetString("Error_236");

					case 252:	return  RefMain.ResErr.GetString("Error_252");
					case 253:	return  RefMain.ResErr.GetString("Error_253");
					case 254:	return  RefMain.ResErr.GetString("Error_254");
					case 255:	return  RefMain.ResErr.GetString("Error_255");
					case 256:	return  RefMain.ResErr.GetString("Error_256");
					case 257:	return  RefMain.ResErr.GetString("Error_257");
					
					case 260:	return  RefMain.ResErr.GetString("Error_260");

					case 360:	return  RefMain.ResErr.GetString("Error_360");
					case 361:	return  RefMain.ResErr.GetString("Error_361");
					
					default:	return  RefMain.ResErr.GetString("Error_Else")+" "+RefMain.BrandLabel;
				}
			}
			catch( System.Exception )
			{
				return "Unknown error.";
			}
		}


		/// <summary>
		/// Only overwrites the existing rows; it never adds or removes any. Text and SubItems[0]
		/// are the same cell, so the first column is set once.
		/// </summary>
		private void FillErrors(string s)
		{
			for(int i=0;i<lvErrors.Items.Count;i++)
			{	
				lvErrors.Items[i].Text = s;
				lvErrors.Items[i].SubItems[1].Text = s;
				lvErrors.Items[i].SubItems[2].Text = s;
			}
		}


		/// <summary>
		/// Clears the device error stack. The rows are reset to "---" only after the device
		/// acknowledges, so on failure they keep the codes last read.
		/// </summary>
		private void btClearErrorStack_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(	(RefMain.deviceGeneration == PageEnable.DeviceGeneration.EDS_C) &&
					( RefMain.commInterface.WaitForAnswer("s0c","g0?",AnswerTimeOut,true)==0 ) )
					throw new System.ApplicationException("no answer");
				
				RefMain.bTrackingStarted = false;
				RefMain.bUserTrackingStarted = false;
				RefMain.bTrackingBufferingStarted = false; 
				RefMain.bUserTrackingBufferingStarted = false; 
				RefMain.bAutomaticStarted = false; 
				RefMain.AutomaticBufferingControl.Enable((int)BufferingControl.Status.Disabled);
				RefMain.automatic.unCheck(); 
				RefMain.trackingBuffering.trackingbufferingControl.StopReadOut(); 
				RefMain.ConfigTrackingBuffering.trackingbufferingControl.StopReadOut();  
				RefMain.AutomaticBufferingControl.StopReadOut(); 

				
				// Like the read command, the clear command uses address 0 regardless of ModuleID.
				if( RefMain.commInterface.WaitForAnswer("s0ce","g0ce",AnswerTimeOut,true)==0 )
					throw new System.ApplicationException("no answer");

				FillErrors("---");
			}
  			catch( System.Exception ex )
			{
				if( ex.Message == "no answer" )
				{
					// display message error
					MessageBox.Show(	
						RefMain.ResMsg.GetString("VersionError_Line1") + "\r\n" +
						RefMain.ResMsg.GetString("DownloadError_Line2")+"\r\n" +
						RefMain.ResMsg.GetString("DownloadError_Line3") ,
						RefMain.ResMsg.GetString("VersionError_Title"), 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Warning);
				}
				else
					RefMain.SetStatusText( "btClearErrorStack_Click: "+ex.Message,"Error",SEVERITY.Error);
			}
		}

		/// <summary>
		/// Enable / Disable button 
		/// </summary>
		private void VisibilityChanged(object sender, System.EventArgs e)
		{
			// This runs on both show and hide. After Init, each run on EDS_C refills the rows with
			// "???", which discards codes read earlier.
			if( !m_bInit )
				return;
			switch( RefMain.deviceGeneration )
			{
				case PageEnable.DeviceGeneration.EDS_C:
					btgetErrorStack.Enabled=true;
					btClearErrorStack.Enabled=true;
					lbNumbersDescription.Visible=true;
					lvErrors.Visible=true;
					FillErrors("???");
					break;
				default:
					btgetErrorStack.Enabled=false;
					btClearErrorStack.Enabled=false;
					lvErrors.Visible=false;
    				lbNumbersDescription.Visible=false;
					break;
			}
			// Forces an immediate repaint so the changed visibility and row texts appear at once.
			Update();
		}


	}
}
