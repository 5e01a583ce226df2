/*
 * A WinForms panel that sends the device's auto start setting, for either the operator or the user
 * instance depending on Init. SetMain must be called before any handler runs, because every device
 * command, status flag and buffering control is reached through the main form. Once Init has run,
 * editing the sample time or the serial output box turns the download button gold. A download
 * stops all read-outs and modes, optionally sends the new sample time, and records the started
 * flag on the main form, which Refresh reads to enable or disable the matching buffering control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraveNo
{
	/// <summary>
	/// Auto start panel of the stand-alone mode tab: the operator instance (auto start "A") and
	/// the user instance (user auto start "uA").
	/// </summary>
	public class AutoStart : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Timeout passed to every WaitForAnswer call in the download handler.
		/// </summary>
		private const int AnswerTimeOut = 800;

		internal System.Windows.Forms.Button btDownloadAutomatic;
		internal System.Windows.Forms.GroupBox GroupBox9;
		internal System.Windows.Forms.CheckBox cbFastTracking;
		internal System.Windows.Forms.CheckBox cbAutoMode;
		internal System.Windows.Forms.Label lbAutoSampleTime;
		internal System.Windows.Forms.Label lbAutoSampleTimeUnit;
		internal System.Windows.Forms.TextBox tbAutoSampleTime;
		internal System.Windows.Forms.CheckBox cbAutoStartSerialOutput;

		/// <summary>
		/// private references
		/// </summary>
		private frmMain RefMain;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool m_bUser = false;
		/// <summary>
		/// Stays false until Init runs, so ChangeDownloadColor ignores edits made before then.
		/// </summary>
		private bool ChangeSettings = false;

		public AutoStart()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		/// <summary>
		/// set reference to the applications MainForm 
		/// </summary>
		public void SetMain(frmMain FrmMain)
		{
			RefMain=FrmMain;
		}

		/// <summary>
		/// True makes this the user auto start panel. Takes effect on the next Refresh.
		/// </summary>
		public void Init(bool bUser)
		{
			// This flag picks the command prefix, the started flag and the buffering control used
			// everywhere below.
			m_bUser = bUser;
			// The serial output switch belongs to the D-Series auto start only.
			cbAutoStartSerialOutput.Visible = !bUser;
			ChangeSettings = true;
		}

		/// <summary>
		/// Marks the download button while the panel holds settings not yet sent (reset=false),
		/// or clears the mark (reset=true).
		/// </summary>
		public void ChangeDownloadColor(bool reset)
		{
			if (ChangeSettings)
			{
				if (reset)
				{
					// default color
					btDownloadAutomatic.BackColor = System.Drawing.Color.Empty;
				}
				else
				{
					// change color
					btDownloadAutomatic.BackColor = System.Drawing.Color.Gold;
				}
			}
		}

		private void Settings_Changed(object sender, System.EventArgs e)
		{
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Requires SetMain to have been called, since RefMain is dereferenced directly.
		/// </summary>
		private BufferingControl MyBufferingControl
		{
			get { return m_bUser ? RefMain.UserAutoStartConfigBufferingControl : RefMain.AutoStartConfigBufferingControl; }
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AutoStart));
			this.btDownloadAutomatic = new System.Windows.Forms.Button();
			this.GroupBox9 = new System.Windows.Forms.GroupBox();
			this.cbFastTracking = new System.Windows.Forms.CheckBox();
			this.lbAutoSampleTime = new System.Windows.Forms.Label();
			this.lbAutoSampleTimeUnit = new System.Windows.Forms.Label();
			this.tbAutoSampleTime = new System.Windows.Forms.TextBox();
			this.cbAutoMode = new System.Windows.Forms.CheckBox();
			this.cbAutoStartSerialOutput = new System.Windows.Forms.CheckBox();
			this.GroupBox9.SuspendLayout();
			this.SuspendLayout();
			// 
			// btDownloadAutomatic
			// 
			this.btDownloadAutomatic.AccessibleDescription = ((string)(resources.GetObject("btDownloadAutomatic.AccessibleDescription")));
			this.btDownloadAutomatic.AccessibleName = ((string)(resources.GetObject("btDownloadAutomatic.AccessibleName")));
			this.btDownloadAutomatic.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btDownloadAutomatic.Anchor")));
			this.btDownloadAutomatic.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btDownloadAutomatic.BackgroundImage")));
			this.btDownloadAutomatic.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btDownloadAutomatic.Dock")));
			this.btDownloadAutomatic.Enabled = ((bool)(resources.GetObject("btDownloadAutomatic.Enabled")));
			this.btDownloadAutomatic.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btDownloadAutomatic.FlatStyle")));
			this.btDownloadAutomatic.Font = ((System.Drawing.Font)(resources.GetObject("btDownloadAutomatic.Font")));
			this.btDownloadAutomatic.Image = ((System.Drawing.Image)(resources.GetObject("btDownloadAutomatic.Image")));
			this.btDownloadAutomatic.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btDownloadAutomatic.ImageAlign")));
			this.btDownloadAutomatic.ImageIndex = ((int)(resources.GetObject("btDownloadAutomatic.ImageIndex")));
			this.btDownloadAutomatic.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btDownloadAutomatic.ImeMode")));
			this.btDownloadAutomatic.Location = ((System.Drawing.Point)(resources.GetObject("btDownloadAutomatic.Location")));
			this.btDownloadAutomatic.Name = "btDownloadAutomatic";
			this.btDownloadAutomatic.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btDownloadAutomatic.RightToLeft")));
			this.btDownloadAutomatic.Size = ((System.Drawing.Size)(resources.GetObject("btDownloadAutomatic.Size")));
			this.btDownloadAutomatic.TabIndex = ((int)(resources.GetObject("btDownloadAutomatic.TabIndex")));
			this.btDownloadAutomatic.Text = resources.GetString("btDownloadAutomatic.Text");
			this.btDownloadAutomatic.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btDownloadAutomatic.TextAlign")));
			this.btDownloadAutomatic.Visible = ((bool)(resources.GetObject("btDownloadAutomatic.Visible")));
			this.btDownloadAutomatic.Click += new System.EventHandler(this.btDownloadAutomatic_Click);
			// 
			// GroupBox9
			// 
			this.GroupBox9.AccessibleDescription = ((string)(resources.GetObject("GroupBox9.AccessibleDescription")));
			this.GroupBox9.AccessibleName = ((string)(resources.GetObject("GroupBox9.AccessibleName")));
			this.GroupBox9.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("GroupBox9.Anchor")));
			this.GroupBox9.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("GroupBox9.BackgroundImage")));
			this.GroupBox9.Controls.Add(this.cbFastTracking);
			this.GroupBox9.Controls.Add(this.lbAutoSampleTime);
			this.GroupBox9.Controls.Add(this.lbAutoSampleTimeUnit);
			this.GroupBox9.Controls.Add(this.tbAutoSampleTime);
			this.GroupBox9.Controls.Add(this.cbAutoMode);
			this.GroupBox9.Controls.Add(this.cbAutoStartSerialOutput);
			this.GroupBox9.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("GroupBox9.Dock")));
			this.GroupBox9.Enabled = ((bool)(resources.GetObject("GroupBox9.Enabled")));
			this.GroupBox9.Font = ((System.Drawing.Font)(resources.GetObject("GroupBox9.Font")));
			this.GroupBox9.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("GroupBox9.ImeMode")));
			this.GroupBox9.Location = ((System.Drawing.Point)(resources.GetObject("GroupBox9.Location")));
			this.GroupBox9.Name = "GroupBox9";
			this.GroupBox9.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("GroupBox9.RightToLeft")));
			this.GroupBox9.Size = ((System.Drawing.Size)(resources.GetObject("GroupBox9.Size")));
			this.GroupBox9.TabIndex = ((int)(resources.GetObject("GroupBox9.TabIndex")));
			this.GroupBox9.TabStop = false;
			this.GroupBox9.Text = resources.GetString("GroupBox9.Text");
			this.GroupBox9.Visible = ((bool)(resources.GetObject("GroupBox9.Visible")));
			// 
			// cbFastTracking
			// 
			this.cbFastTracking.AccessibleDescription = ((string)(resources.GetObject("cbFastTracking.AccessibleDescription")));
			this.cbFastTracking.AccessibleName = ((string)(resources.GetObject("cbFastTracking.AccessibleName")));
			this.cbFastTracking.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbFastTracking.Anchor")));
			this.cbFastTracking.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("cbFastTracking.Appearance")));
			this.cbFastTracking.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbFastTracking.BackgroundImage")));
			this.cbFastTracking.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbFastTracking.CheckAlign")));
			this.cbFastTracking.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbFastTracking.Dock")));
			this.cbFastTracking.Enabled = ((bool)(resources.GetObject("cbFastTracking.Enabled")));
			this.cbFastTracking.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cbFastTracking.FlatStyle")));
			this.cbFastTracking.Font = ((System.Drawing.Font)(resources.GetObject("cbFastTracking.Font")));
			this.cbFastTracking.Image = ((System.Drawing.Image)(resources.GetObject("cbFastTracking.Image")));
			this.cbFastTracking.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbFastTracking.ImageAlign")));
			this.cbFastTracking.ImageIndex = ((int)(resources.GetObject("cbFastTracking.ImageIndex")));
			this.cbFastTracking.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbFastTracking.ImeMode")));
			this.cbFastTracking.Location = ((System.Drawing.Point)(resources.GetObject("cbFastTracking.Location")));
			this.cbFastTracking.Name = "cbFastTracking";
			this.cbFastTracking.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbFastTracking.RightToLeft")));
			this.cbFastTracking.Size = ((System.Drawing.Size)(resources.GetObject("cbFastTracking.Size")));
			this.cbFastTracking.TabIndex = ((int)(resources.GetObject("cbFastTracking.TabIndex")));
			this.cbFastTracking.Text = resources.GetString("cbFastTracking.Text");
			this.cbFastTracking.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbFastTracking.TextAlign")));
			this.cbFastTracking.Visible = ((bool)(resources.GetObject("cbFastTracking.Visible")));
			// 
			// lbAutoSampleTime
			// 
			this.lbAutoSampleTime.AccessibleDescription = ((string)(resources.GetObject("lbAutoSampleTime.AccessibleDescription")));
			this.lbAutoSampleTime.AccessibleName = ((string)(resources.GetObject("lbAutoSampleTime.AccessibleName")));
			this.lbAutoSampleTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbAutoSampleTime.Anchor")));
			this.lbAutoSampleTime.AutoSize = ((bool)(resources.GetObject("lbAutoSampleTime.AutoSize")));
			this.lbAutoSampleTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbAutoSampleTime.Dock")));
			this.lbAutoSampleTime.Enabled = ((bool)(resources.GetObject("lbAutoSampleTime.Enabled")));
			this.lbAutoSampleTime.Font = ((System.Drawing.Font)(resources.GetObject("lbAutoSampleTime.Font")));
			this.lbAutoSampleTime.Image = ((System.Drawing.Image)(resources.GetObject("lbAutoSampleTime.Image")));
			this.lbAutoSampleTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbAutoSampleTime.ImageAlign")));
			this.lbAutoSampleTime.ImageIndex = ((int)(resources.GetObject("lbAutoSampleTime.ImageIndex")));
			this.lbAutoSampleTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbAutoSampleTime.ImeMode")));
			this.lbAutoSampleTime.Location = ((System.Drawing.Point)(resources.GetObject("lbAutoSampleTime.Location")));
			this.lbAutoSampleTime.Name = "lbAutoSampleTime";
			this.lbAutoSampleTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbAutoSampleTime.RightToLeft")));
			this.lbAutoSampleTime.Size = ((System.Drawing.Size)(resources.GetObject("lbAutoSampleTime.Size")));
			this.lbAutoSampleTime.TabIndex = ((int)(resources.GetObject("lbAutoSampleTime.TabIndex")));
			this.lbAutoSampleTime.Text = resources.GetString("lbAutoSampleTime.Text");
			this.lbAutoSampleTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbAutoSampleTime.TextAlign")));
			this.lbAutoSampleTime.Visible = ((bool)(resources.GetObject("lbAutoSampleTime.Visible")));
			// 
			// lbAutoSampleTimeUnit
			// 
			this.lbAutoSampleTimeUnit.AccessibleDescription = ((string)(resources.GetObject("lbAutoSampleTimeUnit.AccessibleDescription")));
			this.lbAutoSampleTimeUnit.AccessibleName = ((string)(resources.GetObject("lbAutoSampleTimeUnit.AccessibleName")));
			this.lbAutoSampleTimeUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbAutoSampleTimeUnit.Anchor")));
			this.lbAutoSampleTimeUnit.AutoSize = ((bool)(resources.GetObject("lbAutoSampleTimeUnit.AutoSize")));
			this.lbAutoSampleTimeUnit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbAutoSampleTimeUnit.Dock")));
			this.lbAutoSampleTimeUnit.Enabled = ((bool)(resources.GetObject("lbAutoSampleTimeUnit.Enabled")));
			this.lbAutoSampleTimeUnit.Font = ((System.Drawing.Font)(resources.GetObject("lbAutoSampleTimeUnit.Font")));
			this.lbAutoSampleTimeUnit.Image = ((System.Drawing.Image)(resources.GetObject("lbAutoSampleTimeUnit.Image")));
			this.lbAutoSampleTimeUnit.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbAutoSampleTimeUnit.ImageAlign")));
			this.lbAutoSampleTimeUnit.ImageIndex = ((int)(resources.GetObject("lbAutoSampleTimeUnit.ImageIndex")));
			this.lbAutoSampleTimeUnit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbAutoSampleTimeUnit.ImeMode")));
			this.lbAutoSampleTimeUnit.Location = ((System.Drawing.Point)(resources.GetObject("lbAutoSampleTimeUnit.Location")));
			this.lbAutoSampleTimeUnit.Name = "lbAutoSampleTimeUnit";
			this.lbAutoSampleTimeUnit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbAutoSampleTimeUnit.RightToLeft")));
			this.lbAutoSampleTimeUnit.Size = ((System.Drawing.Size)(resources.GetObject("lbAutoSampleTimeUnit.Size")));
			this.lbAutoSampleTimeUnit.TabIndex = ((int)(resources.GetObject("lbAutoSampleTimeUnit.TabIndex")));
			this.lbAutoSampleTimeUnit.Text = resources.GetString("lbAutoSampleTimeUnit.Text");
			this.lbAutoSampleTimeUnit.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbAutoSampleTimeUnit.TextAlign")));
			this.lbAutoSampleTimeUnit.Visible = ((bool)(resources.GetObject("lbAutoSampleTimeUnit.Visible")));
			// 
			// tbAutoSampleTime
			// 
			this.tbAutoSampleTime.AccessibleDescription = ((string)(resources.GetObject("tbAutoSampleTime.AccessibleDescription")));
			this.tbAutoSampleTime.AccessibleName = ((string)(resources.GetObject("tbAutoSampleTime.AccessibleName")));
			this.tbAutoSampleTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbAutoSampleTime.Anchor")));
			this.tbAutoSampleTime.AutoSize = ((bool)(resources.GetObject("tbAutoSampleTime.AutoSize")));
			this.tbAutoSampleTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbAutoSampleTime.BackgroundImage")));
			this.tbAutoSampleTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbAutoSampleTime.Dock")));
			this.tbAutoSampleTime.Enabled = ((bool)(resources.GetObject("tbAutoSampleTime.Enabled")));
			this.tbAutoSampleTime.Font = ((System.Drawing.Font)(resources.GetObject("tbAutoSampleTime.Font")));
			this.tbAutoSampleTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbAutoSampleTime.ImeMode")));
			this.tbAutoSampleTime.Location = ((System.Drawing.Point)(resources.GetObject("tbAutoSampleTime.Location")));
			this.tbAutoSampleTime.MaxLength = ((int)(resources.GetObject("tbAutoSampleTime.MaxLength")));
			this.tbAutoSampleTime.Multiline = ((bool)(resources.GetObject("tbAutoSampleTime.Multiline")));
			this.tbAutoSampleTime.Name = "tbAutoSampleTime";
			this.tbAutoSampleTime.PasswordChar = ((char)(resources.GetObject("tbAutoSampleTime.PasswordChar")));
			this.tbAutoSampleTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbAutoSampleTime.RightToLeft")));
			this.tbAutoSampleTime.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tbAutoSampleTime.ScrollBars")));
			this.tbAutoSampleTime.Size = ((System.Drawing.Size)(resources.GetObject("tbAutoSampleTime.Size")));
			this.tbAutoSampleTime.TabIndex = ((int)(resources.GetObject("tbAutoSampleTime.TabIndex")));
			this.tbAutoSampleTime.Text = resources.GetString("tbAutoSampleTime.Text");
			this.tbAutoSampleTime.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tbAutoSampleTime.TextAlign")));
			this.tbAutoSampleTime.Visible = ((bool)(resources.GetObject("tbAutoSampleTime.Visible")));
			this.tbAutoSampleTime.WordWrap = ((bool)(resources.GetObject("tbAutoSampleTime.WordWrap")));
			this.tbAutoSampleTime.TextChanged += new System.EventHandler(this.Settings_Changed);
			// 
			// cbAutoStartSerialOutput
			// 
			this.cbAutoStartSerialOutput.Location = ((System.Drawing.Point)(resources.GetObject("cbAutoStartSerialOutput.Location")));
			this.cbAutoStartSerialOutput.Name = "cbAutoStartSerialOutput";
			this.cbAutoStartSerialOutput.Size = ((System.Drawing.Size)(resources.GetObject("cbAutoStartSerialOutput.Size")));
			this.cbAutoStartSerialOutput.TabIndex = ((int)(resources.GetObject("cbAutoStartSerialOutput.TabIndex")));
			this.cbAutoStartSerialOutput.Text = resources.GetString("cbAutoStartSerialOutput.Text");
			this.cbAutoStartSerialOutput.CheckedChanged += new System.EventHandler(this.Settings_Changed);
			// 
			// cbAutoMode
			// 
			this.cbAutoMode.AccessibleDescription = ((string)(resources.GetObject("cbAutoMode.AccessibleDescription")));
			this.cbAutoMode.AccessibleName = ((string)(resources.GetObject("cbAutoMode.AccessibleName")));
			this.cbAutoMode.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbAutoMode.Anchor")));
			this.cbAutoMode.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("cbAutoMode.Appearance")));
			this.cbAutoMode.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbAutoMode.BackgroundImage")));
			this.cbAutoMode.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbAutoMode.CheckAlign")));
			this.cbAutoMode.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbAutoMode.Dock")));
			this.cbAutoMode.Enabled = ((bool)(resources.GetObject("cbAutoMode.Enabled")));
			this.cbAutoMode.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cbAutoMode.FlatStyle")));
			this.cbAutoMode.Font = ((System.Drawing.Font)(resources.GetObject("cbAutoMode.Font")));
			this.cbAutoMode.Image = ((System.Drawing.Image)(resources.GetObject("cbAutoMode.Image")));
			this.cbAutoMode.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbAutoMode.ImageAlign")));
			this.cbAutoMode.ImageIndex = ((int)(resources.GetObject("cbAutoMode.ImageIndex")));
			this.cbAutoMode.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbAutoMode.ImeMode")));
			this.cbAutoMode.Location = ((System.Drawing.Point)(resources.GetObject("cbAutoMode.Location")));
			this.cbAutoMode.Name = "cbAutoMode";
			this.cbAutoMode.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbAutoMode.RightToLeft")));
			this.cbAutoMode.Size = ((System.Drawing.Size)(resources.GetObject("cbAutoMode.Size")));
			this.cbAutoMode.TabIndex = ((int)(resources.GetObject("cbAutoMode.TabIndex")));
			this.cbAutoMode.Text = resources.GetString("cbAutoMode.Text");
			this.cbAutoMode.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbAutoMode.TextAlign")));
			this.cbAutoMode.Visible = ((bool)(resources.GetObject("cbAutoMode.Visible")));
			this.cbAutoMode.CheckedChanged += new System.EventHandler(this.cbAutoMode_CheckedChanged);
			// 
			// AutoStart
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.btDownloadAutomatic);
			this.Controls.Add(this.GroupBox9);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "AutoStart";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.GroupBox9.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handling

		/// <summary>
		/// Button "Download Automatic"
		/// </summary>
		private void btDownloadAutomatic_Click(object sender, System.EventArgs e)
		{
			//check settings
			try
			{
				// The tab control stays disabled while commands run and is re-enabled after the
				// try/catch, also after a caught error.
				RefMain.tabMain.Enabled=false;
				// Keeps fast tracking and a sample time of "0" in step. The comparison is on the
				// string, so text "0.00" leaves the box unchecked.
				if(cbFastTracking.Checked==true)
				{
					tbAutoSampleTime.Text="0";
				}
				else
				{
					if(tbAutoSampleTime.Text=="0")cbFastTracking.Checked=true;
					else cbFastTracking.Checked=false;
				}

				int iTmp;
				// The module id is embedded in each command and expected reply; id 3 gives "s3c"
				// with reply "g3".
				int i=RefMain.connection.ModuleID;

				//stop modes
				RefMain.trackingBuffering.trackingbufferingControl.StopReadOut();
				RefMain.UserTrackingBuffering.trackingbufferingControl.StopReadOut();
				RefMain.AutoStartConfigBufferingControl.StopReadOut();
				RefMain.UserAutoStartConfigBufferingControl.StopReadOut();

                // A zero result is treated as no answer and raised as ApplicationException, which
                // shows the download error dialog and skips clearing the started flags.
                if (RefMain.connection.WaitForAnswer("s" + i.ToString() + "c", "g" + i.ToString(), AnswerTimeOut, false) == 0)
                    throw new ApplicationException("no answer");
                RefMain.bTrackingStarted=false;
                RefMain.bUserTrackingStarted=false;
                RefMain.bTrackingBufferingStarted=false;
				RefMain.bUserTrackingBufferingStarted=false;
				// The stop ends both auto starts, so both flags are cleared.
				RefMain.bAutoStartConfigStarted=false;
				RefMain.bUserAutoStartConfigStarted=false;

				if(cbAutoMode.Checked==true)
				{
					//- sample time: D-Series auto start in 1/1000 s, the others and user auto start in 1/100 s
					bool bDSeries = RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES;
					// Text "1.5" gives 1500 on a D-Series operator panel and 150 otherwise.
					// Non-numeric text throws FormatException, which shows the format warning
					// before any auto start command is sent.
					iTmp=Convert.ToInt32(Convert.ToSingle(tbAutoSampleTime.Text)*(bDSeries && !m_bUser ? 1000 : 100));
					string sCmd = m_bUser ? "uA" : "A";
					// D-Series: serial output of the measured values in auto start on (um+2) or off (um+0)
					if (bDSeries && !m_bUser)
						RefMain.connection.WaitForAnswer("s" + i.ToString() + "um+" + (cbAutoStartSerialOutput.Checked ? "2" : "0"), "g" + i.ToString() + "um?", AnswerTimeOut, false);
                    // The scaled time is formatted by ConvertInt with argument 8 and sent as e.g.
                    // "s3A+…" for module 3, expecting a reply to "g3A?".
                    if (RefMain.connection.WaitForAnswer("s" + i.ToString() + sCmd + "+" + RefMain.ConvertInt(iTmp, 8), "g" + i.ToString() + sCmd + "?", AnswerTimeOut, false) == 0)
                        throw new ApplicationException("no answer");

                    // Set only after a confirmed answer; with auto mode unchecked the flag stays
                    // false from the stop above.
                    SetStarted(true);
                }

				//refresh
				this.Refresh();
				// Clears the gold mark only after a successful download; on error the button keeps
				// it.
				ChangeDownloadColor(true);
				RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");
			}
			catch(InvalidCastException)
			{
			     MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"), RefMain.ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch(FormatException)
			{
			     MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"), RefMain.ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch(ApplicationException)
			{
				MessageBox.Show(	RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
					RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" +
					RefMain.ResMsg.GetString("DownloadError_Line3"),
					RefMain.ResMsg.GetString("DownloadError_Title"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning
					);
			}

			// enable mode area
			RefMain.tabMain.Enabled=true;
		}
		/// <summary>
		/// check Automatic converter mode
		/// </summary>
		private void cbAutoMode_CheckedChanged(object sender, System.EventArgs e)
		{
			// refresh mode area
			Update();
			// Lets pending messages, including paints, run before the panel's own Refresh updates
			// control states.
			Application.DoEvents();
			Refresh();
		}
		

		//------------------------------------------------------------------------------
		// G E N E R A L   M E T H O D S 
		//------------------------------------------------------------------------------

		/// <summary>
		/// refresh Automatic tab
		/// </summary>
		public void Refresh()
		{
			// Declared without override, this hides Control.Refresh: calls through an AutoStart
			// reference, such as those in the handlers above, reach it, while calls through a
			// Control reference do not.
			bool bStarted;
			bool bAutoMode;
			
			// Reads the flag of the instance chosen by Init, the same one SetMain updates through
			// SetStarted.
			bStarted=m_bUser ? RefMain.bUserAutoStartConfigStarted : RefMain.bAutoStartConfigStarted;

			// Automatic area
			bAutoMode=cbAutoMode.Checked;

			lbAutoSampleTime.Enabled=bAutoMode;
			tbAutoSampleTime.Enabled=bAutoMode;
			lbAutoSampleTimeUnit.Enabled=bAutoMode;

			cbFastTracking.Enabled=bAutoMode;

			// The buffering control is enabled only while this auto start is recorded as started.
			if(bStarted==true)
			{
				MyBufferingControl.Enable((int)BufferingControl.Status.Enabled);
			}
			else
			{
				MyBufferingControl.Enable((int)BufferingControl.Status.Disabled);
			}
		}

		private void SetStarted(bool bStarted)
		{
			if (m_bUser)
				RefMain.bUserAutoStartConfigStarted = bStarted;
			else
				RefMain.bAutoStartConfigStarted = bStarted;
		}
		
		/// <summary>
		/// set Automatic check to false
		/// </summary>
		public void unCheck()
		{
			// Raises cbAutoMode_CheckedChanged, and with it a refresh, only if the box was
			// checked.
			cbAutoMode.Checked=false;
		}
		
		/// <summary>
		/// set Automatic check to true
		/// </summary>
		public void Check()
		{
			// Raises cbAutoMode_CheckedChanged, and with it a refresh, only if the box was
			// unchecked.
			cbAutoMode.Checked=true;
		}
		#endregion
	}
}
