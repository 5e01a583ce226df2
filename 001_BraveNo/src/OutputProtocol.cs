/*
 * A user control for setting up the device's user output format: whether it is on, how many digits
 * in all (1 to 9) and how many after the decimal point. The digits after the point come either
 * from a unit and precision pair or from a manual spinner. Nine read-only boxes preview the
 * layout, and the unit label is moved to sit just after the last box shown. Enable() keeps the
 * controls' enabled state and the derived digit count in step with the selections. GetuoValue and
 * SetuoValue turn the settings into one integer and back, and the download button sends that
 * integer and a matching gain to the device through the main form. SetMain must be called before
 * any unit is chosen, because Enable reads message strings through RefMain.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraveNo
{
	public class OutputProtocol : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox gbUserOutputProtocol;
		private System.Windows.Forms.CheckBox cbOutputProtocol;
		private System.Windows.Forms.Label lbDigitsTotal;
		private System.Windows.Forms.Label lbDigitsAfterDecPt;
		internal System.Windows.Forms.Button btDownloadOutputProtocol;
		private System.Windows.Forms.Label lbOutputDisplay;
		
		private System.Windows.Forms.TextBox tbDigit1;
		private System.Windows.Forms.NumericUpDown numUpDownDigitsAfterDecPt;
		private System.Windows.Forms.NumericUpDown numUpDownTotalDigits;
		private System.Windows.Forms.TextBox tbDigit2;
		private System.Windows.Forms.TextBox tbDigit3;
		private System.Windows.Forms.TextBox tbDigit4;
		private System.Windows.Forms.TextBox tbDigit5;
		private System.Windows.Forms.TextBox tbDigit6;
		private System.Windows.Forms.TextBox tbDigit7;
		private System.Windows.Forms.TextBox tbDigit8;
		private System.Windows.Forms.TextBox tbDigit9;
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Main form reference, set only by SetMain. It gives access to the connection, the gain
		/// settings, the other tabs and the localized strings.
		/// </summary>
		private frmMain RefMain;
		/// <summary>
		/// Passed as the wait limit to every WaitForAnswer call made here.
		/// </summary>
		private const int AnswerTimeOut = 800;
		
		public OutputProtocol()
		{			
			// Required by the Windows Form Designer
			//
			InitializeComponent();
		}
		
		public void SetMain(frmMain FrmMain)
		{
			RefMain = FrmMain;
			// Until this runs, ChangeDownloadColor does nothing, so setup-time value changes never
			// tint the download button.
			ChangeSettings = true;
		}
		
		public void Init()
		{
			// The total is set before the digits after the point because the total's handler
			// resets the after-point maximum to the new total.
			numUpDownTotalDigits.Value = 9;
			numUpDownDigitsAfterDecPt.Value = 4;
		}
		
		
		/// Clean up any resources being used.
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

	
		#region Component Designer generated code
	
		private System.Windows.Forms.Button btGetMeas;
		private System.Windows.Forms.GroupBox gbOutputProtocolMode;
		private System.Windows.Forms.RadioButton rbUnitPrec;
		private System.Windows.Forms.RadioButton rbManual;
		private System.Windows.Forms.Label lbmm;
		private System.Windows.Forms.Label lbUnitDisplay;
		private System.Windows.Forms.ComboBox cbPrec;
		private System.Windows.Forms.ComboBox cbUnit;
		private System.Windows.Forms.Label lbPrec;
		private System.Windows.Forms.Label lbUnit;
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputProtocol));
			this.gbUserOutputProtocol = new System.Windows.Forms.GroupBox();
			this.lbUnitDisplay = new System.Windows.Forms.Label();
			this.gbOutputProtocolMode = new System.Windows.Forms.GroupBox();
			this.rbManual = new System.Windows.Forms.RadioButton();
			this.rbUnitPrec = new System.Windows.Forms.RadioButton();
			this.lbDigitsAfterDecPt = new System.Windows.Forms.Label();
			this.numUpDownDigitsAfterDecPt = new System.Windows.Forms.NumericUpDown();
			this.cbPrec = new System.Windows.Forms.ComboBox();
			this.cbUnit = new System.Windows.Forms.ComboBox();
			this.lbmm = new System.Windows.Forms.Label();
			this.lbUnit = new System.Windows.Forms.Label();
			this.lbPrec = new System.Windows.Forms.Label();
			this.btGetMeas = new System.Windows.Forms.Button();
			this.tbDigit9 = new System.Windows.Forms.TextBox();
			this.tbDigit8 = new System.Windows.Forms.TextBox();
			this.tbDigit7 = new System.Windows.Forms.TextBox();
			this.tbDigit6 = new System.Windows.Forms.TextBox();
			this.tbDigit5 = new System.Windows.Forms.TextBox();
			this.tbDigit4 = new System.Windows.Forms.TextBox();
			this.tbDigit3 = new System.Windows.Forms.TextBox();
			this.tbDigit2 = new System.Windows.Forms.TextBox();
			this.tbDigit1 = new System.Windows.Forms.TextBox();
			this.lbOutputDisplay = new System.Windows.Forms.Label();
			this.cbOutputProtocol = new System.Windows.Forms.CheckBox();
			this.lbDigitsTotal = new System.Windows.Forms.Label();
			this.numUpDownTotalDigits = new System.Windows.Forms.NumericUpDown();
			this.btDownloadOutputProtocol = new System.Windows.Forms.Button();
			this.gbUserOutputProtocol.SuspendLayout();
			this.gbOutputProtocolMode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUpDownDigitsAfterDecPt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpDownTotalDigits)).BeginInit();
			this.SuspendLayout();
			// 
			// gbUserOutputProtocol
			// 
			this.gbUserOutputProtocol.BackColor = System.Drawing.Color.Transparent;
			this.gbUserOutputProtocol.Controls.Add(this.lbUnitDisplay);
			this.gbUserOutputProtocol.Controls.Add(this.gbOutputProtocolMode);
			this.gbUserOutputProtocol.Controls.Add(this.btGetMeas);
			this.gbUserOutputProtocol.Controls.Add(this.tbDigit9);
			this.gbUserOutputProtocol.Controls.Add(this.tbDigit8);
			this.gbUserOutputProtocol.Controls.Add(this.tbDigit7);
			this.gbUserOutputProtocol.Controls.Add(this.tbDigit6);
			this.gbUserOutputProtocol.Controls.Add(this.tbDigit5);
			this.gbUserOutputProtocol.Controls.Add(this.tbDigit4);
			this.gbUserOutputProtocol.Controls.Add(this.tbDigit3);
			this.gbUserOutputProtocol.Controls.Add(this.tbDigit2);
			this.gbUserOutputProtocol.Controls.Add(this.tbDigit1);
			this.gbUserOutputProtocol.Controls.Add(this.lbOutputDisplay);
			this.gbUserOutputProtocol.Controls.Add(this.cbOutputProtocol);
			this.gbUserOutputProtocol.Controls.Add(this.lbDigitsTotal);
			this.gbUserOutputProtocol.Controls.Add(this.numUpDownTotalDigits);
			resources.ApplyResources(this.gbUserOutputProtocol, "gbUserOutputProtocol");
			this.gbUserOutputProtocol.Name = "gbUserOutputProtocol";
			this.gbUserOutputProtocol.TabStop = false;
			// 
			// lbUnitDisplay
			// 
			this.lbUnitDisplay.BackColor = System.Drawing.Color.Lavender;
			this.lbUnitDisplay.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lbUnitDisplay, "lbUnitDisplay");
			this.lbUnitDisplay.Name = "lbUnitDisplay";
			// 
			// gbOutputProtocolMode
			// 
			this.gbOutputProtocolMode.Controls.Add(this.rbManual);
			this.gbOutputProtocolMode.Controls.Add(this.rbUnitPrec);
			this.gbOutputProtocolMode.Controls.Add(this.lbDigitsAfterDecPt);
			this.gbOutputProtocolMode.Controls.Add(this.numUpDownDigitsAfterDecPt);
			this.gbOutputProtocolMode.Controls.Add(this.cbPrec);
			this.gbOutputProtocolMode.Controls.Add(this.cbUnit);
			this.gbOutputProtocolMode.Controls.Add(this.lbmm);
			this.gbOutputProtocolMode.Controls.Add(this.lbUnit);
			this.gbOutputProtocolMode.Controls.Add(this.lbPrec);
			resources.ApplyResources(this.gbOutputProtocolMode, "gbOutputProtocolMode");
			this.gbOutputProtocolMode.Name = "gbOutputProtocolMode";
			this.gbOutputProtocolMode.TabStop = false;
			// 
			// rbManual
			// 
			resources.ApplyResources(this.rbManual, "rbManual");
			this.rbManual.Name = "rbManual";
			this.rbManual.TabStop = true;
			this.rbManual.CheckedChanged += new System.EventHandler(this.rbManual_CheckedChanged);
			// 
			// rbUnitPrec
			// 
			this.rbUnitPrec.Checked = true;
			resources.ApplyResources(this.rbUnitPrec, "rbUnitPrec");
			this.rbUnitPrec.Name = "rbUnitPrec";
			this.rbUnitPrec.TabStop = true;
			this.rbUnitPrec.CheckedChanged += new System.EventHandler(this.rbUnitPrec_CheckedChanged);
			// 
			// lbDigitsAfterDecPt
			// 
			resources.ApplyResources(this.lbDigitsAfterDecPt, "lbDigitsAfterDecPt");
			this.lbDigitsAfterDecPt.Name = "lbDigitsAfterDecPt";
			// 
			// numUpDownDigitsAfterDecPt
			// 
			resources.ApplyResources(this.numUpDownDigitsAfterDecPt, "numUpDownDigitsAfterDecPt");
			this.numUpDownDigitsAfterDecPt.Maximum = new decimal(new int[] {
									9,
									0,
									0,
									0});
			this.numUpDownDigitsAfterDecPt.Name = "numUpDownDigitsAfterDecPt";
			this.numUpDownDigitsAfterDecPt.Value = new decimal(new int[] {
									1,
									0,
									0,
									0});
			this.numUpDownDigitsAfterDecPt.ValueChanged += new System.EventHandler(this.numUpDownDigitsAfterDecPt_ValueChanged);
			// 
			// cbPrec
			// 
			this.cbPrec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbPrec, "cbPrec");
			this.cbPrec.Items.AddRange(new object[] {
									resources.GetString("cbPrec.Items"),
									resources.GetString("cbPrec.Items1"),
									resources.GetString("cbPrec.Items2"),
									resources.GetString("cbPrec.Items3"),
									resources.GetString("cbPrec.Items4")});
			this.cbPrec.Name = "cbPrec";
			this.cbPrec.SelectedIndexChanged += new System.EventHandler(this.cbPrec_SelectedIndexChanged);
			// 
			// cbUnit
			// 
			this.cbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbUnit, "cbUnit");
			this.cbUnit.Items.AddRange(new object[] {
									resources.GetString("cbUnit.Items"),
									resources.GetString("cbUnit.Items1"),
									resources.GetString("cbUnit.Items2")});
			this.cbUnit.Name = "cbUnit";
			this.cbUnit.SelectedIndexChanged += new System.EventHandler(this.cbUnit_SelectedIndexChanged);
			// 
			// lbmm
			// 
			resources.ApplyResources(this.lbmm, "lbmm");
			this.lbmm.Name = "lbmm";
			// 
			// lbUnit
			// 
			resources.ApplyResources(this.lbUnit, "lbUnit");
			this.lbUnit.Name = "lbUnit";
			// 
			// lbPrec
			// 
			resources.ApplyResources(this.lbPrec, "lbPrec");
			this.lbPrec.Name = "lbPrec";
			// 
			// btGetMeas
			// 
			this.btGetMeas.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btGetMeas, "btGetMeas");
			this.btGetMeas.Name = "btGetMeas";
			this.btGetMeas.UseVisualStyleBackColor = false;
			this.btGetMeas.Click += new System.EventHandler(this.btGetMeas_Click);
			// 
			// tbDigit9
			// 
			resources.ApplyResources(this.tbDigit9, "tbDigit9");
			this.tbDigit9.Name = "tbDigit9";
			this.tbDigit9.ReadOnly = true;
			this.tbDigit9.TabStop = false;
			// 
			// tbDigit8
			// 
			resources.ApplyResources(this.tbDigit8, "tbDigit8");
			this.tbDigit8.Name = "tbDigit8";
			this.tbDigit8.ReadOnly = true;
			this.tbDigit8.TabStop = false;
			// 
			// tbDigit7
			// 
			resources.ApplyResources(this.tbDigit7, "tbDigit7");
			this.tbDigit7.Name = "tbDigit7";
			this.tbDigit7.ReadOnly = true;
			this.tbDigit7.TabStop = false;
			// 
			// tbDigit6
			// 
			resources.ApplyResources(this.tbDigit6, "tbDigit6");
			this.tbDigit6.Name = "tbDigit6";
			this.tbDigit6.ReadOnly = true;
			this.tbDigit6.TabStop = false;
			// 
			// tbDigit5
			// 
			resources.ApplyResources(this.tbDigit5, "tbDigit5");
			this.tbDigit5.Name = "tbDigit5";
			this.tbDigit5.ReadOnly = true;
			this.tbDigit5.TabStop = false;
			// 
			// tbDigit4
			// 
			resources.ApplyResources(this.tbDigit4, "tbDigit4");
			this.tbDigit4.Name = "tbDigit4";
			this.tbDigit4.ReadOnly = true;
			this.tbDigit4.TabStop = false;
			// 
			// tbDigit3
			// 
			resources.ApplyResources(this.tbDigit3, "tbDigit3");
			this.tbDigit3.Name = "tbDigit3";
			this.tbDigit3.ReadOnly = true;
			this.tbDigit3.TabStop = false;
			// 
			// tbDigit2
			// 
			resources.ApplyResources(this.tbDigit2, "tbDigit2");
			this.tbDigit2.Name = "tbDigit2";
			this.tbDigit2.ReadOnly = true;
			this.tbDigit2.TabStop = false;
			// 
			// tbDigit1
			// 
			resources.ApplyResources(this.tbDigit1, "tbDigit1");
			this.tbDigit1.Name = "tbDigit1";
			this.tbDigit1.ReadOnly = true;
			this.tbDigit1.TabStop = false;
			// 
			// lbOutputDisplay
			// 
			resources.ApplyResources(this.lbOutputDisplay, "lbOutputDisplay");
			this.lbOutputDisplay.Name = "lbOutputDisplay";
			// 
			// cbOutputProtocol
			// 
			resources.ApplyResources(this.cbOutputProtocol, "cbOutputProtocol");
			this.cbOutputProtocol.Name = "cbOutputProtocol";
			this.cbOutputProtocol.CheckedChanged += new System.EventHandler(this.cbOutputProtocol_CheckedChanged);
			// 
			// lbDigitsTotal
			// 
			resources.ApplyResources(this.lbDigitsTotal, "lbDigitsTotal");
			this.lbDigitsTotal.Name = "lbDigitsTotal";
			// 
			// numUpDownTotalDigits
			// 
			resources.ApplyResources(this.numUpDownTotalDigits, "numUpDownTotalDigits");
			this.numUpDownTotalDigits.Maximum = new decimal(new int[] {
									9,
									0,
									0,
									0});
			this.numUpDownTotalDigits.Minimum = new decimal(new int[] {
									1,
									0,
									0,
									0});
			this.numUpDownTotalDigits.Name = "numUpDownTotalDigits";
			this.numUpDownTotalDigits.Value = new decimal(new int[] {
									1,
									0,
									0,
									0});
			this.numUpDownTotalDigits.ValueChanged += new System.EventHandler(this.numUpDownTotalDigits_ValueChanged);
			this.numUpDownTotalDigits.Validated += new System.EventHandler(this.numUpDownTotalDigits_Validated);
			// 
			// btDownloadOutputProtocol
			// 
			this.btDownloadOutputProtocol.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btDownloadOutputProtocol, "btDownloadOutputProtocol");
			this.btDownloadOutputProtocol.Name = "btDownloadOutputProtocol";
			this.btDownloadOutputProtocol.UseVisualStyleBackColor = false;
			this.btDownloadOutputProtocol.Click += new System.EventHandler(this.btDownloadOutputProtocol_Click);
			// 
			// OutputProtocol
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.gbUserOutputProtocol);
			this.Controls.Add(this.btDownloadOutputProtocol);
			resources.ApplyResources(this, "$this");
			this.Name = "OutputProtocol";
			this.gbUserOutputProtocol.ResumeLayout(false);
			this.gbUserOutputProtocol.PerformLayout();
			this.gbOutputProtocolMode.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numUpDownDigitsAfterDecPt)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpDownTotalDigits)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	
		public void Enable()
		{	
			// c gates the whole format. bMode picks unit and precision mode, in which the unit and
			// precision lists are live and the manual spinner is not, or the reverse in manual
			// mode.
			bool c = cbOutputProtocol.Checked;
			gbOutputProtocolMode.Enabled = c;
			rbUnitPrec.Enabled = c;
			rbManual.Enabled = c;
			numUpDownTotalDigits.Enabled = c;
			lbDigitsTotal.Enabled = c;
			lbUnitDisplay.Enabled = c;
			
			bool bMode = rbUnitPrec.Checked;
			cbUnit.Enabled = c && bMode;
			cbPrec.Enabled = c && bMode;
			lbUnit.Enabled = c && bMode;
			lbPrec.Enabled = c && bMode;
			lbmm.Enabled = c && bMode;
			numUpDownDigitsAfterDecPt.Enabled = c && ! bMode;
			lbDigitsAfterDecPt.Enabled = c && ! bMode;
						
			lbUnitDisplay.Visible = bMode;
			tbDigit1.Enabled = c;
			tbDigit2.Enabled = c;
			tbDigit3.Enabled = c;
			tbDigit4.Enabled = c;
			tbDigit5.Enabled = c;
			tbDigit6.Enabled = c;
			tbDigit7.Enabled = c;
			tbDigit8.Enabled = c;
			tbDigit9.Enabled = c;
			// The default of 1 is kept when no unit is selected. The unit sets its own decimals (m
			// 4, cm 2, mm 1), and the precision index then subtracts 4 down to 0. For example, cm
			// at index 2 gives 2 - 2 = 0.
			int DigitsAfterPoint = 1;
			
			switch(cbUnit.SelectedIndex)
			{
				case 0:
				DigitsAfterPoint = 4;
				lbUnitDisplay.Text = RefMain.ResMsg.GetString("Unit_m");
				break;
				
				case 1:
				DigitsAfterPoint = 2;
				lbUnitDisplay.Text = RefMain.ResMsg.GetString("Unit_cm");
				break;
				
				case 2:
				DigitsAfterPoint = 1;
				lbUnitDisplay.Text = RefMain.ResMsg.GetString("Unit_mm");
				break;
			}
			
			switch(cbPrec.SelectedIndex)
			{
				case 0:
				DigitsAfterPoint -= 4;
				break;
				
				case 1:
				DigitsAfterPoint -= 3;
				break;
				
				case 2:
				DigitsAfterPoint -= 2;
				break;
				
				case 3:
				DigitsAfterPoint -= 1;
				break;
				
				case 4:
				break;
			}
									
			// In unit and precision mode the digits after the point come from the unit's decimals
			// minus the precision step. For metres at the coarsest precision that is 4 - 4 = 0,
			// and for mm at the finest it is 1. A value outside the spinner's current range, such
			// as a negative one while no unit is chosen, is left alone rather than raising an
			// error.
			if((bMode == true) && (DigitsAfterPoint <= (int)numUpDownDigitsAfterDecPt.Maximum) && (DigitsAfterPoint >= 0))
			{
				numUpDownDigitsAfterDecPt.Value = DigitsAfterPoint;
			}
			// The measure button stays off after any settings change. Only the download click
			// turns it back on.
			btGetMeas.Enabled = false;
			UpdateUnits();
		}
				
		/// <summary>
		/// Setting the radios raises their CheckedChanged handlers, which rerun Enable.
		/// </summary>
		public void SetMode(bool bMode)
		{
			rbUnitPrec.Checked = bMode;
			rbManual.Checked = !bMode;
		}
		
		public void SetUnit(int iUnit)
		{
			// Changing the index fires cbUnit_SelectedIndexChanged, which may raise the precision
			// and call Enable. The explicit Enable also covers the case where the index did not
			// change and no event fired.
			cbUnit.SelectedIndex = iUnit;
			Enable();
		}
		
		public void SetPrec(int iPrec)
		{
			cbPrec.SelectedIndex = iPrec;
			Enable();
		}
		
		public bool GetMode()
		{
			return rbUnitPrec.Checked;
		}
		
		public int GetUnit()
		{
			return cbUnit.SelectedIndex;
		}
		
		public int GetPrec()
		{
			return cbPrec.SelectedIndex;
		}
		
		private void cbOutputProtocol_CheckedChanged(
			object sender,
			System.EventArgs e
		)
		{
            this.Update();
            // Pending messages are handled so the checkbox is redrawn before the enabling pass
            // runs.
            System.Windows.Forms.Application.DoEvents();
			Enable();
			ChangeDownloadColor(false);
		}
			
		public void SetOutputProtocolOn(bool bON)
		{
			cbOutputProtocol.Checked = bON;
		}
		
		private void btGetMeas_Click(object sender, System.EventArgs e)
		{
			// With module 0 the command written is "s0ug". connection.bUserDist is set after the
			// write.
			int ModuleID = RefMain.connection.ModuleID;
			RefMain.connection.WriteComm("s" + ModuleID + "ug", true);
			RefMain.connection.bUserDist = true;
		}
		
		/// <summary>
		/// Right-aligns sDist into the shown boxes, filling from the last box leftwards. With 5
		/// digits and "12.3", boxes 5, 4, 3 and 2 get '3', '.', '2' and '1', and box 1 is blanked.
		/// Characters beyond the total are dropped from the left.
		/// </summary>
		public void SetDist(string sDist)
		{
			int i = (int)numUpDownTotalDigits.Value;
			int k;
			
			for(k=sDist.Length-1; k>=0; k--) 
			{
				if(i <= 0) break;
				SetDigit(i, sDist[k]);
				i--;
			}
			for(; i>0; i--) SetDigit(i, ' ');
		}
		
		/// <summary>
		/// Encodes the format as 100 + 10 × (digits after the point) + total digits, or 0 when the
		/// format is off. For example, 4 after the point in 9 gives 149. The after-point count
		/// never exceeds the total, which is at most 9, so each part stays in its own decimal
		/// digit.
		/// </summary>
		public int GetuoValue()
		{
			int iuoValue = 0;
			
			if(cbOutputProtocol.Checked)
			{
			iuoValue = 100;
			iuoValue += (int)(numUpDownDigitsAfterDecPt.Value * 10);
			iuoValue += (int)numUpDownTotalDigits.Value;
			}						
			return iuoValue;
		}
		
		public bool HasUserOutputProtocol()
		{
			return cbOutputProtocol.Checked;
		}
				
		/// <summary>
		/// Decodes the format from the device: 100 plus ten times the digits after the point plus
		/// the total digits, so 149 means four after the point in nine in all. A hundreds digit of
		/// zero means the format is off, and so does exactly 200.
		/// </summary>
		public void SetuoValue(int iuoValue)
		{
			if(iuoValue / 100 == 0)
			{
				cbOutputProtocol.Checked = false;
				return;
			}
			else if(iuoValue == 200)
			{
				cbOutputProtocol.Checked = false;
				return;
			}
			else
			{
				cbOutputProtocol.Checked = true;
				// Only the last two digits are kept, so a value such as 249 decodes the same as
				// 149.
				iuoValue = iuoValue % 100;
				// Set the total before the digits after the point, since the total's handler
				// sets the maximum for the digits after the point to the new total.
				numUpDownTotalDigits.Value = (iuoValue % 10);
				numUpDownDigitsAfterDecPt.Value = (iuoValue / 10);
			}			
		}
		
		private void btDownloadOutputProtocol_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The tabs are locked while the exchange runs and unlocked at the end, whether the
				// exchange succeeded or failed with an ApplicationException.
				RefMain.tabMain.Enabled = false;
				int ModuleID = RefMain.connection.ModuleID;

				int uoValue = GetuoValue();
				
				if(cbOutputProtocol.Checked)
				{
					btGetMeas.Enabled = true;
					
					// The gain divisor follows the precision index: index 0 gives 10000 and each
					// step down divides by ten, so index 4 gives 1. With the format off, the gain
					// is 1.
					switch(cbPrec.SelectedIndex) 
					{
						case 0 :
						RefMain.offsetGain.SetGain(1, 10000);
						break;
						
						case 1 :
						RefMain.offsetGain.SetGain(1, 1000);
						break;
						
						case 2 :					
						RefMain.offsetGain.SetGain(1, 100);
						break;
						
						case 3 :					
						RefMain.offsetGain.SetGain(1, 10);
						break;
						
						case 4 :					
						RefMain.offsetGain.SetGain(1, 1);
						break;
					}
				}
				else
				{
					RefMain.offsetGain.SetGain(1, 1);
				}
				// no answer within 0,8s => error
				if(RefMain.connection.WaitForAnswer("s" + ModuleID + "c", 
					"g" + ModuleID, AnswerTimeOut, false) == 0)
					throw new System.ApplicationException("no answer");
				
				// Before the format is sent, tracking, auto-start and their buffering read-outs
				// are all stopped and their flags are cleared in the main form.
				RefMain.bTrackingStarted = false;
				RefMain.bUserTrackingStarted = false;
				RefMain.bTrackingBufferingStarted = false;
				RefMain.bUserTrackingBufferingStarted = false;
				RefMain.bAutoStartConfigStarted = false;
				RefMain.bUserAutoStartConfigStarted = false;

				RefMain.AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled); 
				RefMain.autoStart.unCheck(); 
				RefMain.UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled); 
				RefMain.UserAutoStart.unCheck(); 

				RefMain.trackingBuffering.trackingbufferingControl.StopReadOut(); 
				RefMain.UserTrackingBuffering.trackingbufferingControl.StopReadOut(); 
				RefMain.AutoStartConfigBufferingControl.StopReadOut(); 
				RefMain.UserAutoStartConfigBufferingControl.StopReadOut(); 

				int Result = RefMain.connection.WaitForAnswer("s" + ModuleID + "uo+" + uoValue.ToString(), 
					"g" + ModuleID + "uo", AnswerTimeOut, false);
				// WaitForAnswer returning 0 means no answer. The gain is downloaded only when it
				// returns 1, and any other result skips the gain without an error.
				if(Result == 0)
					throw new System.ApplicationException("no answer");
				else if(Result == 1)
				{
					RefMain.offsetGain.DownloadGain();
				}
			}
			catch(System.ApplicationException)
			{
				MessageBox.Show(
				RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
				RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" +
				RefMain.ResMsg.GetString("DownloadError_Line3"),
				RefMain.ResMsg.GetString("DownloadError_Title"),
				MessageBoxButtons.OK,
				MessageBoxIcon.Warning);
			}
			// The button colour is reset even after a failed download, because the warning has
			// already been shown.
			ChangeDownloadColor(true);
			RefMain.tabMain.Enabled = true;
		}
			
		/// <summary>
		/// Positions run from 1 to 9, left to right. Any other position, including 0, is ignored
		/// silently.
		/// </summary>
		public void SetDigit(int iPos, char c)
		{
			string sChar = c.ToString();
			
			if(iPos > 0)
			{
				switch(iPos)
				{
					case 1:
					tbDigit1.Text = sChar;
					break;
													
					case 2:
					tbDigit2.Text = sChar;
					break;

					case 3:
					tbDigit3.Text = sChar;
					break;

					case 4:
					tbDigit4.Text = sChar;
					break;

					case 5:
					tbDigit5.Text = sChar;
					break;

					case 6:
					tbDigit6.Text = sChar;
					break;

					case 7:
					tbDigit7.Text = sChar;
					break;

					case 8:
					tbDigit8.Text = sChar;
					break;

					case 9:
					tbDigit9.Text = sChar;
					break;
				}
			}
			
		}
		
		/// <summary>
		/// Previews the layout by filling every box with '8' and putting '.' in box total − after.
		/// With 9 in all and 4 after the point, box 5 holds the point and four boxes follow it.
		/// When the after-point count equals the total, the position is 0 and no point is shown.
		/// </summary>
		public void UpdatePoint()
		{
			int iTotalDigits = (int)numUpDownTotalDigits.Value;
			int iDigitsAfterDecPt = (int)numUpDownDigitsAfterDecPt.Value;

			//clear
			tbDigit1.Text = "8";
			tbDigit2.Text = "8";
			tbDigit3.Text = "8";
			tbDigit4.Text = "8";
			tbDigit5.Text = "8";
			tbDigit6.Text = "8";
			tbDigit7.Text = "8";
			tbDigit8.Text = "8";
			tbDigit9.Text = "8";
					
			if(iDigitsAfterDecPt == 0)
			{
				return;
			}

			int iPosDecPt = iTotalDigits - iDigitsAfterDecPt;
			SetDigit(iPosDecPt, '.');
		}
		
		/// <summary>
		/// Box 1 is always shown, and box n is shown only when the total is at least n.
		/// </summary>
		public void UpdateUnits()
		{
			int iTotalDigits = (int)numUpDownTotalDigits.Value;
			
			tbDigit2.Visible = false;
			tbDigit3.Visible = false;
			tbDigit4.Visible = false;
			tbDigit5.Visible = false;
			tbDigit6.Visible = false;
			tbDigit7.Visible = false;
			tbDigit8.Visible = false;
			tbDigit9.Visible = false;
			tbDigit1.Visible = true;

			if(iTotalDigits > 1)
				tbDigit2.Visible = true;
			
			if(iTotalDigits > 2)
				tbDigit3.Visible = true;
			
			if(iTotalDigits > 3)
				tbDigit4.Visible = true;
			
			if(iTotalDigits > 4)
				tbDigit5.Visible = true;
			
			if(iTotalDigits > 5)
				tbDigit6.Visible = true;
			
			if(iTotalDigits > 6)
				tbDigit7.Visible = true;
			
			if(iTotalDigits > 7)
				tbDigit8.Visible = true;
			
			if(iTotalDigits > 8)
				tbDigit9.Visible = true;
			
			int x	= lbUnitDisplay.Bounds.X;
			int y	= lbUnitDisplay.Bounds.Y;
			int Width	= lbUnitDisplay.Bounds.Width;
			int Height	= lbUnitDisplay.Bounds.Height;

			// The unit label is placed 40 pixels per shown box to the right of box 1. With 9
			// digits that is 360 pixels.
			x = tbDigit1.Location.X + iTotalDigits * 40;
			
			lbUnitDisplay.SetBounds(x, y, Width,  Height);
		}
		
		private void numUpDownTotalDigits_ValueChanged(
			object sender, System.EventArgs e)
		{
			UpdateTotalDigits();
			ChangeDownloadColor(false);
		}
		
		/// <summary>
		/// UpdatePoint runs before the maximum changes. If the lower maximum clamps the after-point
		/// value, that spinner's ValueChanged handler redraws the point with the clamped count.
		/// </summary>
		private void UpdateTotalDigits()
		{
			UpdateUnits();
			UpdatePoint();
			
			numUpDownDigitsAfterDecPt.Maximum = (int)numUpDownTotalDigits.Value; 
			btGetMeas.Enabled = false;
		}
			
		private void numUpDownDigitsAfterDecPt_ValueChanged(
			object sender, System.EventArgs e)
		{
			UpdatePoint();
			btGetMeas.Enabled = false;
			ChangeDownloadColor(false);
		}

		private void rbUnitPrec_CheckedChanged(
		    object sender, System.EventArgs e)
		{
			Enable();
			ChangeDownloadColor(false);
		}

		private void rbManual_CheckedChanged(
		    object sender, System.EventArgs e)
		{
			Enable();
			ChangeDownloadColor(false);
		}

		/// <summary>
		/// Keeps the precision no finer than the unit allows: cm forces at least index 2 and mm at
		/// least index 3, so Enable's subtraction never goes below zero. Resetting SelectedIndex
		/// here re-enters this handler before the outer Enable runs.
		/// </summary>
		private void cbPrec_SelectedIndexChanged(object sender,
		    System.EventArgs e)
		{
			// 0 = 1, 1 = 0,1, 2 = 0,01, 3 = 0,001, 4 = 0,0001 
			switch(cbPrec.SelectedIndex)
			{
				case 0:
					if(cbUnit.SelectedIndex == 1) 
					{
						// in cm prec 0.01
						cbPrec.SelectedIndex = 2;
					}
					if(cbUnit.SelectedIndex == 2) 
					{
						// in mm prec 0.001
						cbPrec.SelectedIndex = 3;
					}
					break;
				
				case 1:
					if(cbUnit.SelectedIndex == 1) 
					{
						// in cm prec 0.01
						cbPrec.SelectedIndex = 2;
					}
					if(cbUnit.SelectedIndex == 2) 
					{
						// in mm prec 0.001
						cbPrec.SelectedIndex = 3;
					}
					break;
									
				case 2:
					if(cbUnit.SelectedIndex == 2) 
					{
						// in mm prec 0.001
						cbPrec.SelectedIndex = 3;
					}
					break;
				case 3:
						
				case 4:
					break;
			}
			Enable();
			ChangeDownloadColor(false);
		}

		private void cbUnit_SelectedIndexChanged(object sender,
		    System.EventArgs e)
		{
			// Raises the precision when a coarser unit's minimum is not met, using the same
			// minimums as the precision handler. Metres impose none.
			switch(cbUnit.SelectedIndex)
			{
				case 1:
				// cm
				if(cbPrec.SelectedIndex < 2) cbPrec.SelectedIndex = 2;
				break;
				case 2:
				// mm
				if(cbPrec.SelectedIndex < 3) cbPrec.SelectedIndex = 3;
				break;
				
				case 0:
				break;
			}
			Enable();
			ChangeDownloadColor(false);
		}

		private void numUpDownTotalDigits_Validated(object sender, System.EventArgs e)
		{
			UpdateTotalDigits();
			ChangeDownloadColor(false);
		}
		
		/// <summary>
		/// False until SetMain runs. It gates every change to the download button colour.
		/// </summary>
		private bool ChangeSettings;
		
		/// <summary>
		/// Gold marks settings that have been changed but not downloaded. A reset clears the colour
		/// back to the default.
		/// </summary>
		public void ChangeDownloadColor(bool reset)
		{
			if(ChangeSettings) 
			{
				if(reset) 
				{
					btDownloadOutputProtocol.BackColor = Color.Empty;
				}
				else 
				{
					btDownloadOutputProtocol.BackColor = System.Drawing.Color.Gold;
				}
			}
		}
	}
}
