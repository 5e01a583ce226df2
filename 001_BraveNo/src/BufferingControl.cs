/*
 * Requests readouts from a module, either once by a button or repeatedly on a timer, and shows the
 * latest received message. SetMain must be called before any button or timer handler runs, because
 * those handlers reach the main form's connection and resource strings through RefMain. Init fixes
 * the user or operator form of the command, and Enable sets which elements are usable from a
 * Status mode and whether the timer is running. bOn marks a running periodic readout and bOnOnce a
 * pending single readout. GetStatus reports either flag, and GetMeasUnitControl clears the single
 * one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraveNo
{
	/// <summary>
	/// Summary description for BufferingControl.
	/// </summary>
	public class BufferingControl : System.Windows.Forms.UserControl
	{
		private MeasUnitControl measUnitControl;
        internal System.Windows.Forms.GroupBox GroupBoxSampledReadOutBuffering;
        internal System.Windows.Forms.Button btStopSampledReadOut;
        internal System.Windows.Forms.TextBox tbSampleTimeReadOut;
        internal System.Windows.Forms.Button btStartSampledReadOut;
        internal System.Windows.Forms.Label lbSampleTimeReadOutUnit;
        internal System.Windows.Forms.Label lbSampleTimeReadOut;
        internal System.Windows.Forms.GroupBox groupBoxManReadOutBuffering;
        internal System.Windows.Forms.Button btManualReadOut;
        internal System.Windows.Forms.GroupBox GroupBoxMeasurementsBuffering;
        internal System.Windows.Forms.Label labelBufferingDist;
        internal System.Windows.Forms.Label LabelNewDistBuffering;
        internal System.Windows.Forms.Label tbNewMessageBuffering;
        private System.Windows.Forms.Timer tmrSampledReadOut;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private frmMain RefMain;
		/// <summary>
		/// Chooses between the two command strings sent by the tick handler and the manual handler.
		/// </summary>
		private bool m_bUser;

		/// <summary>
		/// True while the periodic timer runs; it also decides which buttons Enable turns on.
		/// </summary>
		private bool bOn;
		/// <summary>
		/// Set by a manual readout and cleared by GetMeasUnitControl, so GetStatus stays true until
		/// the result is fetched.
		/// </summary>
		private bool bOnOnce;

		/// <summary>
		/// The modes of Enable(int).
		/// </summary>
		public enum Status { Disabled = 0, Onhold = 1, Enabled = 2 }

		public BufferingControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Initializations
			bOn = false;
			bOnOnce = false;

			// The whole control starts disabled until a caller enables it.
			Enable((int)Status.Disabled);
		}

		public void SetMain(frmMain FrmMain)
		{
			RefMain = FrmMain;
		}

		public bool GetStatus()
		{
			return(bOn || bOnOnce);
		}

		public void Init(Boolean bUser)
		{
			m_bUser = bUser;
			// Each call appends a suffix to the group box captions, so calling Init twice appends
			// it twice.
			if (bUser)
			{
				groupBoxManReadOutBuffering.Text += " sNuq";
				GroupBoxSampledReadOutBuffering.Text += " sNuq";
			}
			else
			{
				groupBoxManReadOutBuffering.Text += " sNq";
				GroupBoxSampledReadOutBuffering.Text += " sNq";
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)  components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Set the sample time in the readout buffering group box
		/// </summary>
		/// <param name="SampleTime">Sample time in seconds</param>
		public void SetSampleTime(float SampleTime)
		{
			tbSampleTimeReadOut.Text = SampleTime.ToString();
		}

		/// <summary>
		/// Refers to MeasUnitControl (access control)
		/// </summary>
		/// <returns> MeasUnitControl </returns>
		public MeasUnitControl GetMeasUnitControl()
		{
			// Receive one measurement -> switch off
			bOnOnce = false;
			return measUnitControl;
		}

		/// <summary>
		/// Returns the sample time in the text box tbSampleTimeReadOut
		/// </summary>
		/// <returns>SampleTime</returns>
		public float GetSampleTime()
		{
			// Throws FormatException on text that is not a number; callers catch it. A comma or a
			// dot is the decimal point, whatever the culture.
			return System.Convert.ToSingle(tbSampleTimeReadOut.Text.Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Sets the new received message
		/// </summary>
		public void SetNewMessage(string sMsg)
		{
			tbNewMessageBuffering.Text = sMsg;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BufferingControl));
            this.GroupBoxSampledReadOutBuffering = new System.Windows.Forms.GroupBox();
            this.btStopSampledReadOut = new System.Windows.Forms.Button();
            this.tbSampleTimeReadOut = new System.Windows.Forms.TextBox();
            this.btStartSampledReadOut = new System.Windows.Forms.Button();
            this.lbSampleTimeReadOutUnit = new System.Windows.Forms.Label();
            this.lbSampleTimeReadOut = new System.Windows.Forms.Label();
            this.groupBoxManReadOutBuffering = new System.Windows.Forms.GroupBox();
            this.btManualReadOut = new System.Windows.Forms.Button();
            this.GroupBoxMeasurementsBuffering = new System.Windows.Forms.GroupBox();
            this.measUnitControl = new BraveNo.MeasUnitControl();
            this.labelBufferingDist = new System.Windows.Forms.Label();
            this.LabelNewDistBuffering = new System.Windows.Forms.Label();
            this.tbNewMessageBuffering = new System.Windows.Forms.Label();
            this.tmrSampledReadOut = new System.Windows.Forms.Timer(this.components);
            this.GroupBoxSampledReadOutBuffering.SuspendLayout();
            this.groupBoxManReadOutBuffering.SuspendLayout();
            this.GroupBoxMeasurementsBuffering.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBoxSampledReadOutBuffering
            // 
            this.GroupBoxSampledReadOutBuffering.Controls.Add(this.btStopSampledReadOut);
            this.GroupBoxSampledReadOutBuffering.Controls.Add(this.tbSampleTimeReadOut);
            this.GroupBoxSampledReadOutBuffering.Controls.Add(this.btStartSampledReadOut);
            this.GroupBoxSampledReadOutBuffering.Controls.Add(this.lbSampleTimeReadOutUnit);
            this.GroupBoxSampledReadOutBuffering.Controls.Add(this.lbSampleTimeReadOut);
            resources.ApplyResources(this.GroupBoxSampledReadOutBuffering, "GroupBoxSampledReadOutBuffering");
            this.GroupBoxSampledReadOutBuffering.Name = "GroupBoxSampledReadOutBuffering";
            this.GroupBoxSampledReadOutBuffering.TabStop = false;
            // 
            // btStopSampledReadOut
            // 
            this.btStopSampledReadOut.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btStopSampledReadOut, "btStopSampledReadOut");
            this.btStopSampledReadOut.Name = "btStopSampledReadOut";
            this.btStopSampledReadOut.UseVisualStyleBackColor = false;
            this.btStopSampledReadOut.Click += new System.EventHandler(this.btStopSampledReadOut_Click);
            // 
            // tbSampleTimeReadOut
            // 
            resources.ApplyResources(this.tbSampleTimeReadOut, "tbSampleTimeReadOut");
            this.tbSampleTimeReadOut.Name = "tbSampleTimeReadOut";
            // 
            // btStartSampledReadOut
            // 
            this.btStartSampledReadOut.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btStartSampledReadOut, "btStartSampledReadOut");
            this.btStartSampledReadOut.Name = "btStartSampledReadOut";
            this.btStartSampledReadOut.UseVisualStyleBackColor = false;
            this.btStartSampledReadOut.Click += new System.EventHandler(this.btStartSampledReadOut_Click);
            // 
            // lbSampleTimeReadOutUnit
            // 
            resources.ApplyResources(this.lbSampleTimeReadOutUnit, "lbSampleTimeReadOutUnit");
            this.lbSampleTimeReadOutUnit.Name = "lbSampleTimeReadOutUnit";
            // 
            // lbSampleTimeReadOut
            // 
            resources.ApplyResources(this.lbSampleTimeReadOut, "lbSampleTimeReadOut");
            this.lbSampleTimeReadOut.Name = "lbSampleTimeReadOut";
            // 
            // groupBoxManReadOutBuffering
            // 
            this.groupBoxManReadOutBuffering.Controls.Add(this.btManualReadOut);
            resources.ApplyResources(this.groupBoxManReadOutBuffering, "groupBoxManReadOutBuffering");
            this.groupBoxManReadOutBuffering.Name = "groupBoxManReadOutBuffering";
            this.groupBoxManReadOutBuffering.TabStop = false;
            // 
            // btManualReadOut
            // 
            this.btManualReadOut.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btManualReadOut, "btManualReadOut");
            this.btManualReadOut.Name = "btManualReadOut";
            this.btManualReadOut.UseVisualStyleBackColor = false;
            this.btManualReadOut.Click += new System.EventHandler(this.btManualReadOut_Click);
            // 
            // GroupBoxMeasurementsBuffering
            // 
            this.GroupBoxMeasurementsBuffering.Controls.Add(this.measUnitControl);
            this.GroupBoxMeasurementsBuffering.Controls.Add(this.labelBufferingDist);
            this.GroupBoxMeasurementsBuffering.Controls.Add(this.LabelNewDistBuffering);
            this.GroupBoxMeasurementsBuffering.Controls.Add(this.tbNewMessageBuffering);
            resources.ApplyResources(this.GroupBoxMeasurementsBuffering, "GroupBoxMeasurementsBuffering");
            this.GroupBoxMeasurementsBuffering.Name = "GroupBoxMeasurementsBuffering";
            this.GroupBoxMeasurementsBuffering.TabStop = false;
            // 
            // measUnitControl
            // 
            this.measUnitControl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.measUnitControl, "measUnitControl");
            this.measUnitControl.Name = "measUnitControl";
            // 
            // labelBufferingDist
            // 
            resources.ApplyResources(this.labelBufferingDist, "labelBufferingDist");
            this.labelBufferingDist.Name = "labelBufferingDist";
            // 
            // LabelNewDistBuffering
            // 
            resources.ApplyResources(this.LabelNewDistBuffering, "LabelNewDistBuffering");
            this.LabelNewDistBuffering.Name = "LabelNewDistBuffering";
            // 
            // tbNewMessageBuffering
            // 
            this.tbNewMessageBuffering.BackColor = System.Drawing.SystemColors.ControlLight;
            this.tbNewMessageBuffering.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.tbNewMessageBuffering, "tbNewMessageBuffering");
            this.tbNewMessageBuffering.Name = "tbNewMessageBuffering";
            // 
            // tmrSampledReadOut
            // 
            this.tmrSampledReadOut.Interval = 10;
            this.tmrSampledReadOut.Tick += new System.EventHandler(this.tmrSampledReadOut_Tick);
            // 
            // BufferingControl
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.GroupBoxSampledReadOutBuffering);
            this.Controls.Add(this.groupBoxManReadOutBuffering);
            this.Controls.Add(this.GroupBoxMeasurementsBuffering);
            this.Name = "BufferingControl";
            resources.ApplyResources(this, "$this");
            this.GroupBoxSampledReadOutBuffering.ResumeLayout(false);
            this.GroupBoxSampledReadOutBuffering.PerformLayout();
            this.groupBoxManReadOutBuffering.ResumeLayout(false);
            this.GroupBoxMeasurementsBuffering.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Buffering Control Elements
		/// <summary>
		/// Enables the UserControl and all of its elements
		/// depending on parameter iEnable
		/// </summary>
		/// <param name="iEnable">Mode 0: no access to control and elements
		///						 1: access to control, disable elements
		///						 2: access to control and elements
		/// </param>
		public void Enable(int iEnable)
		{
			// are the Measurement buttons enabled
			bool bEnable = (iEnable != (int)Status.Disabled);
			
			
			if (!bEnable)	this.Enabled = false;
			else
			{
				this.Enabled = true;
				
				// The start and manual elements are usable only in Enabled mode and while no
				// periodic readout runs. Stop is the reverse: with Status.Enabled and bOn true,
				// only Stop is enabled. In Onhold every element is disabled, even while the timer
				// runs.
				bEnable = ( (iEnable == (int)Status.Enabled) && !bOn );
				btManualReadOut.Enabled = bEnable;

				lbSampleTimeReadOut.Enabled = bEnable;
				lbSampleTimeReadOutUnit.Enabled = bEnable;
				tbSampleTimeReadOut.Enabled = bEnable;
				btStartSampledReadOut.Enabled = bEnable;
				btStopSampledReadOut.Enabled = (bOn && (iEnable == (int)Status.Enabled));
			}
		}

		private void btStartSampledReadOut_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Check users input
				tbSampleTimeReadOut.Text = tbSampleTimeReadOut.Text.Replace(",",".");
				// Seconds are turned into a timer interval in milliseconds: 0.5 gives 500. A value
				// of 0.005 gives 5 and is rejected by the check below. A value too large for Int32
				// throws OverflowException, and text that is not a number throws FormatException
				// from GetSampleTime; the catch blocks below report both cases.
				int iTemp = System.Convert.ToInt32(GetSampleTime()*1000);
				if (iTemp < 10) throw new ArgumentOutOfRangeException();
				
				// Start Timer
				tmrSampledReadOut.Interval = iTemp;
				tmrSampledReadOut.Enabled = true;
		
				// Adapte Buttons
				btManualReadOut.Enabled = false;
				lbSampleTimeReadOut.Enabled = false;
				lbSampleTimeReadOutUnit.Enabled = false;
				tbSampleTimeReadOut.Enabled = false;
				btStartSampledReadOut.Enabled = false;
				btStopSampledReadOut.Enabled = true;

				// Setting bOn here, after the timer and buttons are set, keeps the flag in step
				// with the timer.
				bOn = true;
			}
			catch (System.FormatException)
			{
				System.Windows.Forms.MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"),
													 RefMain.ResMsg.GetString("FormatCheck_Title"),
													 MessageBoxButtons.OK,
													 MessageBoxIcon.Warning);
			}
			catch (System.OverflowException)
			{
				System.Windows.Forms.MessageBox.Show(RefMain.ResMsg.GetString("SampleTimeCheck_Line1"),
													 RefMain.ResMsg.GetString("SampleTimeCheck_Title"),
													 MessageBoxButtons.OK,
													 MessageBoxIcon.Warning);
			}
			catch (ArgumentOutOfRangeException)
			{
				System.Windows.Forms.MessageBox.Show(RefMain.ResMsg.GetString("SampleTimeCheck_Line1"),
													 RefMain.ResMsg.GetString("SampleTimeCheck_Title"),
													 MessageBoxButtons.OK,
													 MessageBoxIcon.Warning);
			}
		}

        /// <summary>
        /// If connection is close due to failure, we have to stop the periodic readout manually
        /// </summary>
        public void StopReadOut()
        {
            // Timer off
            tmrSampledReadOut.Enabled = false;
            // Only the timer and flag are reset here; the buttons are left as they were, so a
            // caller stopping after a failure must restore them, for example through Enable.
            bOn = false; 
 
        }

		private void btStopSampledReadOut_Click(object sender, System.EventArgs e)
		{
            // The button states below mirror those that btStartSampledReadOut_Click sets.
            StopReadOut();

			// Adapte Buttons
			btManualReadOut.Enabled = true;
			lbSampleTimeReadOut.Enabled = true;
			lbSampleTimeReadOutUnit.Enabled = true;
			tbSampleTimeReadOut.Enabled = true;
			btStartSampledReadOut.Enabled = true;
			btStopSampledReadOut.Enabled = false;
		}

		// Handling OnTick event of periodical readout
		private void tmrSampledReadOut_Tick(object sender, EventArgs e)
		{			
			// Scan required
			int iTemp = RefMain.connection.ModuleID;
			// not busy ?
			if (RefMain.connection.btDisconnect.Enabled)
			{
				// User or Operator Mode ?
				if (m_bUser)
					RefMain.connection.WriteComm("s" + iTemp.ToString() + "uq", false);
				else
					RefMain.connection.WriteComm("s" + iTemp.ToString() + "q", false);
			}
			else
				btStopSampledReadOut_Click(this, EventArgs.Empty);
		}

		/// <summary>
		/// A single request is sent, built from the current module ID, with the same command forms
		/// the tick handler uses but true as the second argument.
		/// </summary>
		private void btManualReadOut_Click(object sender, System.EventArgs e)
		{
			// Scan required
			int iTemp = RefMain.connection.ModuleID;
			if (m_bUser)
				RefMain.connection.WriteComm("s" + iTemp.ToString() + "uq", true);
			else
				RefMain.connection.WriteComm("s" + iTemp.ToString() + "q", true);

			// Set bOn for one measurement
			bOnOnce = true;
		}
		#endregion
    }
}
