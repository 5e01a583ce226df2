/*
 * A WinForms user control for editing a distance offset, rounded to one decimal, and a gain given
 * as a numerator and a denominator, and for sending these values to a module over the main form's
 * connection. Text boxes hold magnitudes and each value has its own sign combo box (index 0 for
 * plus, index 1 for minus); SetGain and SetOffset split signed values this way, and the Get
 * methods join them back together. Change handlers clean up the input, keep the read-only gain
 * quotient current and turn the matching download button gold until a download succeeds. Each
 * download stops the module, clears the main form's tracking and autostart state, sends the value,
 * then restarts the module, waiting for a reply at each step. SetMain must run before Init, the
 * download handlers or any failure message, because they all go through RefMain.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BraveNo
{
	/// <summary>
	/// Summary description for Gain and Offset User Control
	/// </summary>
	public class OffsetGain : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Group box that holds only the formula picture.
		/// </summary>
		private System.Windows.Forms.GroupBox gbUserOutpCalc;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.GroupBox gbUserDistanceOffset;
		private System.Windows.Forms.ComboBox cbOffsetPlusMinus;
		private System.Windows.Forms.TextBox tbOffset;
		private System.Windows.Forms.Label lbUnit;
		private System.Windows.Forms.GroupBox gbUserDistanceGain;
		internal System.Windows.Forms.Button btDownloadConfGain;
		private System.Windows.Forms.TextBox tbGainNum;
		private System.Windows.Forms.ComboBox cbGainNumPlusMinus;
		private System.Windows.Forms.Label lbGainNum;
		internal System.Windows.Forms.Button btDownloadConfOffset;
		private System.Windows.Forms.Label lbGainDen;
		private System.Windows.Forms.TextBox tbGainDen;
		private System.Windows.Forms.ComboBox cbGainDenPlusMinus;
		private System.Windows.Forms.TextBox tbGain;
		private System.Windows.Forms.Label lbGain;
		/// <summary>
		/// Main form that supplies the connection, the status line, message resources and the
		/// tracking and autostart state cleared before a download; it stays null until SetMain
		/// runs.
		/// </summary>
		private BraveNo.frmMain RefMain;
		private System.Windows.Forms.PictureBox pbFormula;

		const int	AnswerTimeOut = 800;	// Answer timeout for checking
		/// <summary>
		/// Stays false until SetMain, so edits made while the control is being built do not colour
		/// the buttons.
		/// </summary>
		bool		ChangeSettings;			// Enables/disables the color changing of the controls -> ChangeDownloadColor
		
		// Constructor
		public OffsetGain()
		{
			InitializeComponent();

			// Setting an index raises the SelectedIndexChanged handlers, which recompute the gain;
			// button colours are left alone because ChangeSettings is still false.
			cbOffsetPlusMinus.SelectedIndex = 0;
			cbGainNumPlusMinus.SelectedIndex = 0;
			cbGainDenPlusMinus.SelectedIndex = 0;
		}

		// Sets the reference to the main form
		public void SetMain(frmMain FrmMain)
		{
			// Setting ChangeSettings here turns on the gold marking for every later edit.
			RefMain = FrmMain;
			ChangeSettings = true;
		}

		// Initalizes the bitmaps
		public void Init()
		{
			try
			{
				// Works on a copy of the designer image so that white can be made transparent, and
				// then puts the copy in place of the original.
				Bitmap b1 = new Bitmap(pbFormula.Image);
				b1.MakeTransparent(Color.White);
				pbFormula.Image = b1;
			}
			catch (System.Exception)
			{
				// Needs RefMain for the message text, so Init must come after SetMain.
				MessageBox.Show(RefMain.ResMsg.GetString("No_Bitmap"),"",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}		
		}
		#region Public Methods
		// -----------------------------------------------------------------------------
		// External manipulation methods
		// -----------------------------------------------------------------------------
		// Sets the gain
		public void SetGain(int iGainNum, int iGainDen)
		{
			// Negative values are stored as a magnitude with sign index 1, e.g. SetGain(-3, 4)
			// gives "3" with minus and "4" with plus; writing the texts raises the TextChanged
			// handlers, which update the quotient.
			if(iGainNum<0)
			{
				iGainNum = -iGainNum;
				cbGainNumPlusMinus.SelectedIndex = 1;
			}
			else
				cbGainNumPlusMinus.SelectedIndex = 0;
			
			if(iGainDen<0)
			{
				iGainDen = -iGainDen;
				cbGainDenPlusMinus.SelectedIndex = 1;
			}
			else
				cbGainDenPlusMinus.SelectedIndex = 0;

			tbGainNum.Text = iGainNum.ToString();
			tbGainDen.Text = iGainDen.ToString();
		}
	
		// Sets the offset
		public void SetOffset(float Offset)
		{
			// round to 0.1
			Offset = (float)Math.Round(Offset, 1);

			// The sign is reset first, so a positive value always clears an earlier minus.
			cbOffsetPlusMinus.SelectedIndex = 0;
			// if offset is negative -> invert value
			if(Offset<0)
			{
				// Example: -2.46 rounds to -2.5 and is shown as "2.5" with sign index 1.
				Offset = -Offset;
				cbOffsetPlusMinus.SelectedIndex = 1;
			}
			tbOffset.Text = Offset.ToString();
		}

		// Reads the offset
		public float GetOffset()
		{
			// Parses with the current culture and throws if the text is not a number; text "2.5"
			// with sign index 1 returns -2.5.
			float Offset = (float)Math.Round(System.Convert.ToSingle(tbOffset.Text),1);
			if(cbOffsetPlusMinus.SelectedIndex==1)
				Offset = -Offset;
			return Offset;
		}

		// Reads the gain numerator
		public int GetGainNum()
		{
			// Throws on text that is not an integer, so callers in the change handlers wrap it in
			// try.
			int iGainNum = System.Convert.ToInt32(tbGainNum.Text);
			if(cbGainNumPlusMinus.SelectedIndex==1)
				iGainNum = -iGainNum;
			return iGainNum;
		}

		// Reads the gain denominator
		public int GetGainDen()
		{
			int iGainDen = System.Convert.ToInt32(tbGainDen.Text);
			if(cbGainDenPlusMinus.SelectedIndex==1)
				iGainDen = -iGainDen;
			return iGainDen;
		}
		#endregion

		#region Private Methods
		// ---------------------------------------------------------------------
		// Clean up any resources being used.
		// ---------------------------------------------------------------------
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

		/// <summary>
		/// Layout, captions and combo items come from the control's resources; this is also where
		/// the change and click handlers are wired up.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OffsetGain));
			this.gbUserOutpCalc = new System.Windows.Forms.GroupBox();
			this.pbFormula = new System.Windows.Forms.PictureBox();
			this.gbUserDistanceOffset = new System.Windows.Forms.GroupBox();
			this.btDownloadConfOffset = new System.Windows.Forms.Button();
			this.lbUnit = new System.Windows.Forms.Label();
			this.tbOffset = new System.Windows.Forms.TextBox();
			this.cbOffsetPlusMinus = new System.Windows.Forms.ComboBox();
			this.gbUserDistanceGain = new System.Windows.Forms.GroupBox();
			this.lbGain = new System.Windows.Forms.Label();
			this.tbGain = new System.Windows.Forms.TextBox();
			this.lbGainDen = new System.Windows.Forms.Label();
			this.tbGainDen = new System.Windows.Forms.TextBox();
			this.cbGainDenPlusMinus = new System.Windows.Forms.ComboBox();
			this.lbGainNum = new System.Windows.Forms.Label();
			this.btDownloadConfGain = new System.Windows.Forms.Button();
			this.tbGainNum = new System.Windows.Forms.TextBox();
			this.cbGainNumPlusMinus = new System.Windows.Forms.ComboBox();
			this.gbUserOutpCalc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbFormula)).BeginInit();
			this.gbUserDistanceOffset.SuspendLayout();
			this.gbUserDistanceGain.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbUserOutpCalc
			// 
			this.gbUserOutpCalc.Controls.Add(this.pbFormula);
			resources.ApplyResources(this.gbUserOutpCalc, "gbUserOutpCalc");
			this.gbUserOutpCalc.Name = "gbUserOutpCalc";
			this.gbUserOutpCalc.TabStop = false;
			// 
			// pbFormula
			// 
			resources.ApplyResources(this.pbFormula, "pbFormula");
			this.pbFormula.Name = "pbFormula";
			this.pbFormula.TabStop = false;
			// 
			// gbUserDistanceOffset
			// 
			this.gbUserDistanceOffset.Controls.Add(this.btDownloadConfOffset);
			this.gbUserDistanceOffset.Controls.Add(this.lbUnit);
			this.gbUserDistanceOffset.Controls.Add(this.tbOffset);
			this.gbUserDistanceOffset.Controls.Add(this.cbOffsetPlusMinus);
			resources.ApplyResources(this.gbUserDistanceOffset, "gbUserDistanceOffset");
			this.gbUserDistanceOffset.Name = "gbUserDistanceOffset";
			this.gbUserDistanceOffset.TabStop = false;
			// 
			// btDownloadConfOffset
			// 
			this.btDownloadConfOffset.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btDownloadConfOffset, "btDownloadConfOffset");
			this.btDownloadConfOffset.Name = "btDownloadConfOffset";
			this.btDownloadConfOffset.UseVisualStyleBackColor = false;
			this.btDownloadConfOffset.Click += new System.EventHandler(this.btDownloadConfOffset_Click);
			// 
			// lbUnit
			// 
			resources.ApplyResources(this.lbUnit, "lbUnit");
			this.lbUnit.Name = "lbUnit";
			// 
			// tbOffset
			// 
			resources.ApplyResources(this.tbOffset, "tbOffset");
			this.tbOffset.Name = "tbOffset";
			this.tbOffset.TextChanged += new System.EventHandler(this.tbOffset_TextChanged);
			// 
			// cbOffsetPlusMinus
			// 
			this.cbOffsetPlusMinus.DropDownWidth = 32;
			resources.ApplyResources(this.cbOffsetPlusMinus, "cbOffsetPlusMinus");
			this.cbOffsetPlusMinus.Items.AddRange(new object[] {
            resources.GetString("cbOffsetPlusMinus.Items"),
            resources.GetString("cbOffsetPlusMinus.Items1")});
			this.cbOffsetPlusMinus.Name = "cbOffsetPlusMinus";
			this.cbOffsetPlusMinus.SelectedIndexChanged += new System.EventHandler(this.cbOffsetPlusMinus_SelectedIndexChanged);
			// 
			// gbUserDistanceGain
			// 
			this.gbUserDistanceGain.Controls.Add(this.lbGain);
			this.gbUserDistanceGain.Controls.Add(this.tbGain);
			this.gbUserDistanceGain.Controls.Add(this.lbGainDen);
			this.gbUserDistanceGain.Controls.Add(this.tbGainDen);
			this.gbUserDistanceGain.Controls.Add(this.cbGainDenPlusMinus);
			this.gbUserDistanceGain.Controls.Add(this.lbGainNum);
			this.gbUserDistanceGain.Controls.Add(this.btDownloadConfGain);
			this.gbUserDistanceGain.Controls.Add(this.tbGainNum);
			this.gbUserDistanceGain.Controls.Add(this.cbGainNumPlusMinus);
			resources.ApplyResources(this.gbUserDistanceGain, "gbUserDistanceGain");
			this.gbUserDistanceGain.Name = "gbUserDistanceGain";
			this.gbUserDistanceGain.TabStop = false;
			// 
			// lbGain
			// 
			resources.ApplyResources(this.lbGain, "lbGain");
			this.lbGain.Name = "lbGain";
			// 
			// tbGain
			// 
			resources.ApplyResources(this.tbGain, "tbGain");
			this.tbGain.Name = "tbGain";
			this.tbGain.ReadOnly = true;
			// 
			// lbGainDen
			// 
			resources.ApplyResources(this.lbGainDen, "lbGainDen");
			this.lbGainDen.Name = "lbGainDen";
			// 
			// tbGainDen
			// 
			resources.ApplyResources(this.tbGainDen, "tbGainDen");
			this.tbGainDen.Name = "tbGainDen";
			this.tbGainDen.TextChanged += new System.EventHandler(this.tbGainDen_TextChanged);
			// 
			// cbGainDenPlusMinus
			// 
			this.cbGainDenPlusMinus.DropDownWidth = 32;
			resources.ApplyResources(this.cbGainDenPlusMinus, "cbGainDenPlusMinus");
			this.cbGainDenPlusMinus.Items.AddRange(new object[] {
            resources.GetString("cbGainDenPlusMinus.Items"),
            resources.GetString("cbGainDenPlusMinus.Items1")});
			this.cbGainDenPlusMinus.Name = "cbGainDenPlusMinus";
			this.cbGainDenPlusMinus.SelectedIndexChanged += new System.EventHandler(this.cbGainDenPlusMinus_SelectedIndexChanged);
			// 
			// lbGainNum
			// 
			resources.ApplyResources(this.lbGainNum, "lbGainNum");
			this.lbGainNum.Name = "lbGainNum";
			// 
			// btDownloadConfGain
			// 
			this.btDownloadConfGain.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btDownloadConfGain, "btDownloadConfGain");
			this.btDownloadConfGain.Name = "btDownloadConfGain";
			this.btDownloadConfGain.UseVisualStyleBackColor = false;
			this.btDownloadConfGain.Click += new System.EventHandler(this.btDownloadConfGain_Click);
			// 
			// tbGainNum
			// 
			resources.ApplyResources(this.tbGainNum, "tbGainNum");
			this.tbGainNum.Name = "tbGainNum";
			this.tbGainNum.TextChanged += new System.EventHandler(this.tbGainNum_TextChanged);
			// 
			// cbGainNumPlusMinus
			// 
			this.cbGainNumPlusMinus.DropDownWidth = 32;
			resources.ApplyResources(this.cbGainNumPlusMinus, "cbGainNumPlusMinus");
			this.cbGainNumPlusMinus.Items.AddRange(new object[] {
            resources.GetString("cbGainNumPlusMinus.Items"),
            resources.GetString("cbGainNumPlusMinus.Items1")});
			this.cbGainNumPlusMinus.Name = "cbGainNumPlusMinus";
			this.cbGainNumPlusMinus.SelectedIndexChanged += new System.EventHandler(this.cbGainNumPlusMinus_SelectedIndexChanged);
			// 
			// OffsetGain
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.gbUserDistanceGain);
			this.Controls.Add(this.gbUserDistanceOffset);
			this.Controls.Add(this.gbUserOutpCalc);
			resources.ApplyResources(this, "$this");
			this.Name = "OffsetGain";
			this.gbUserOutpCalc.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbFormula)).EndInit();
			this.gbUserDistanceOffset.ResumeLayout(false);
			this.gbUserDistanceOffset.PerformLayout();
			this.gbUserDistanceGain.ResumeLayout(false);
			this.gbUserDistanceGain.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handler

		// Checks a change in the Offset textbox
		private void tbOffset_TextChanged(object sender, EventArgs e)
		{
			// Writing tbOffset.Text inside this handler raises it again; the new call sees an
			// already-rounded value, so the chain stops. For example, "1.26" becomes "1.3", and
			// the nested call finds 1.3 equal to its rounding.
			try
			{
				// round to 0.1
				float Offset = System.Convert.ToSingle(tbOffset.Text);
				float RoundOffset = (float)Math.Round(Offset, 1);
				if(RoundOffset!=Offset)
					// set to rounded value
					tbOffset.Text=RoundOffset.ToString();

				// if offset is negativ -> invert value
				if(Offset<0)
				{
					// A typed minus is moved into the sign box so that the text box holds only the
					// magnitude.
					tbOffset.Text=(-Offset).ToString();
					cbOffsetPlusMinus.SelectedIndex=1;
				}

				// change the colors of the download button
				ChangeDownloadColorOffset(false);
			}
			catch
			{
				// Any parse failure, empty text included, resets the box to zero with a plus sign.
				tbOffset.Text="0.0";
				cbOffsetPlusMinus.SelectedIndex=0;
			}
		}

		#region TextBox section - Gain
		// Updates the Gain textbox
		private void UpdateGain()
		{
			// Goes through GetGainNum and GetGainDen so the sign boxes are applied; for example, 3
			// over 4 with a minus on the denominator shows -0.75.
			tbGain.Text = ((float)GetGainNum()/(float)GetGainDen()).ToString();
		}

		// Checks a change in the gain numerator textbox
		private void tbGainNum_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Both boxes are parsed, so a bad value in either one lands in the catch, which
				// resets the numerator.
				int iGainNum = System.Convert.ToInt32(tbGainNum.Text);
				int iGainDen = System.Convert.ToInt32(tbGainDen.Text);
				
				if(iGainNum<0)
				{
					// sets the corrected values: SetGain moves the minus into the sign box and
					// keeps the denominator's sign
					SetGain(iGainNum, GetGainDen());
				}
				// change the colors of the download button
				ChangeDownloadColorGain(false);
			}
			catch
			{
				// The reset text raises this handler again with a valid value.
				tbGainNum.Text = "1";
				cbGainNumPlusMinus.SelectedIndex = 0;
			}
			// Runs after both success and reset, so the quotient always follows the current texts.
			UpdateGain();
		}

		// Checks a change in the gain denominator textbox
		private void tbGainDen_TextChanged(object sender, EventArgs e)
		{
			try
			{
				int iGainNum = System.Convert.ToInt32(tbGainNum.Text);
				int iGainDen = System.Convert.ToInt32(tbGainDen.Text);
				
				if(iGainDen<0)
				{
					// sets the corrected values: SetGain moves the minus into the sign box and
					// keeps the numerator's sign
					SetGain(GetGainNum(), iGainDen);
				}
				// A zero denominator is replaced with 1 so that UpdateGain never divides by zero.
				if(iGainDen==0)
				{
					tbGainDen.Text = "1";
				}
				// change the colors of the download button
				ChangeDownloadColorGain(false);
			}
			catch
			{
				// Any parse failure resets the denominator to plus one.
				tbGainDen.Text = "1";
				cbGainDenPlusMinus.SelectedIndex = 0;
			}
			UpdateGain();
		}
		#endregion

		// Button to set the offset
		private void btDownloadConfOffset_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Locks the main tabs while the handler waits for answers; they are unlocked again
				// after either catch.
				RefMain.tabMain.Enabled = false;	// No action while waiting for answer

				int ModuleID = RefMain.connection.ModuleID;

				// STOP Module
				if(RefMain.connection.WaitForAnswer("s"+ModuleID.ToString()+"c", "g"+ModuleID.ToString(), AnswerTimeOut, false)==0)
					throw new System.ApplicationException("no answer");

				// With the module stopped, the main form's tracking, buffering and autostart state
				// is cleared and its read-outs are stopped.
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

				// set offset
				int OffsetInt = (int)Math.Round(((System.Convert.ToSingle(tbOffset.Text)*10)),0);
				// The offset is sent in tenths after the sign combo's text, so "2.5" becomes 25,
				// and the reply must match "g2uof?" for module 2.
				if(RefMain.connection.WaitForAnswer("s"+ModuleID.ToString()+"uof"+cbOffsetPlusMinus.Text+OffsetInt.ToString(), "g"+ModuleID.ToString()+"uof?", AnswerTimeOut,false)==0)
					throw new System.ApplicationException("no answer");

				// START Module
				if(RefMain.connection.WaitForAnswer("s"+ModuleID.ToString()+"s", "g"+ModuleID.ToString()+"s", AnswerTimeOut, false)==0)
					throw new System.ApplicationException("no answer");
				// The button goes back to its default colour only after stop, set and start have
				// all been answered.
				ChangeDownloadColorOffset(true);
				RefMain.lbStatusLine.Text=RefMain.ResMsg.GetString("Status_DownloadOk");
			}
			catch(System.InvalidCastException)
			{
				MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"),RefMain.ResMsg.GetString("FormatCheck_Title"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}
			catch(System.ApplicationException)
			{
				// A failed step skips every step after it, so the later commands are not sent.
				MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") +"\r\n"+ RefMain.ResMsg.GetString("DownloadError_Line2") +"\r\n"+ RefMain.ResMsg.GetString("DownloadError_Line3"),RefMain.ResMsg.GetString("DownloadError_Title"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}
			RefMain.tabMain.Enabled = true;
		}

		// Downloads the Gain-Numerator and Gain-Denominator
		public void DownloadGain()
		{
			try
			{
				// Same stop, set and start sequence as the offset download, but it does not lock
				// the tabs itself; btDownloadConfGain_Click does that.
				int ModuleID = RefMain.connection.ModuleID;

				// STOP Module
				if(RefMain.connection.WaitForAnswer("s"+ModuleID.ToString()+"c", "g"+ModuleID.ToString(), AnswerTimeOut, false)==0)
					throw new System.ApplicationException("no answer");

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

				// set Gain Numerator and Denominator
				int GainNum = System.Convert.ToInt32(tbGainNum.Text);
				int GainDen = System.Convert.ToInt32(tbGainDen.Text);
				// Each magnitude follows the text of its own sign combo, e.g. numerator 3 and
				// denominator 4 on module 2 send "s2uga", the numerator sign, "3", the denominator
				// sign and "4".
				if(RefMain.connection.WaitForAnswer("s"+ModuleID.ToString()+"uga"+cbGainNumPlusMinus.Text+GainNum.ToString()+cbGainDenPlusMinus.Text+GainDen.ToString(), "g"+ModuleID.ToString()+"uga?", AnswerTimeOut, false)==0)
					throw new System.ApplicationException("no answer");

				// START Module
				if(RefMain.connection.WaitForAnswer("s"+ModuleID.ToString()+"s", "g"+ModuleID.ToString()+"s", AnswerTimeOut, false)==0)
					throw new System.ApplicationException("no answer");
				RefMain.lbStatusLine.Text=RefMain.ResMsg.GetString("Status_DownloadOk");
				ChangeDownloadColorGain(true);
			}
			catch(System.InvalidCastException)
			{
				MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"),RefMain.ResMsg.GetString("FormatCheck_Title"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}
			catch(System.ApplicationException)
			{
				MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") +"\r\n"+ RefMain.ResMsg.GetString("DownloadError_Line2") +"\r\n"+ RefMain.ResMsg.GetString("DownloadError_Line3"),RefMain.ResMsg.GetString("DownloadError_Title"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}
		}

		// Button to set the gain
		private void btDownloadConfGain_Click(object sender, System.EventArgs e)
		{
			// Locks the tabs around DownloadGain for the whole wait.
			RefMain.tabMain.Enabled = false;		// No action while waiting for answer
			DownloadGain();
			RefMain.tabMain.Enabled = true;
		}

		#region ComboBox section - Gain
		// Updates the Gain textbox
		private void cbGainNumPlusMinus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A sign change alters the quotient without changing any text, so the quotient is
			// recomputed here.
			UpdateGain();
			// change the colors of the download button
			ChangeDownloadColorGain(false);
		}

		// Updates the Gain textbox
		private void cbGainDenPlusMinus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateGain();
			// change the colors of the download button
			ChangeDownloadColorGain(false);
		}

		#endregion
		#endregion

		#region Changes the colors of the download button
		// Changes the back ground color of the download button Gain
		// reset -->    default color
		// no reset --> gold color	
		public void ChangeDownloadColorGain(bool reset)
		{
			// An empty Color makes the button fall back to its default background, while gold
			// marks a gain edit that has not been downloaded yet.
			if(ChangeSettings)
			{
				if(reset) btDownloadConfGain.BackColor = new System.Drawing.Color();	// set to default color
				else btDownloadConfGain.BackColor = System.Drawing.Color.Gold;			// set to gold color
			}
		}

		// Changes the back ground color of the download button Offset
		// reset -->    default color
		// no reset --> gold color	
		public void ChangeDownloadColorOffset(bool reset)
		{
			if(ChangeSettings)
			{
				// Same rule for the offset button: reset after a successful download, gold after
				// any edit.
				if(reset) btDownloadConfOffset.BackColor = new System.Drawing.Color();	// set to default color
				else btDownloadConfOffset.BackColor = System.Drawing.Color.Gold;		// set to gold color
			}
		}

		/// <summary>
		/// A change of sign alone also marks the offset as not yet downloaded.
		/// </summary>
		private void cbOffsetPlusMinus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// change the colors of the download button
			ChangeDownloadColorOffset(false);
		}
		#endregion
	}
}
