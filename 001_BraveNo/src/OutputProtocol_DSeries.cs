/*
 * Edits how a connected module formats its output: a display protocol with a total digit count and
 * digits after the point, a signed gain numerator and denominator with a signed offset, and two
 * extended outputs. SetMain must run before any handler that uses RefMain, and Init sets the
 * starting digit counts. The change handlers clean up each input, keep dependent fields
 * consistent, call Enable to recompute which controls are active, and turn the download button
 * gold. The download click turns the settings into a GetuoValue code plus gain and offset strings
 * and sends them over RefMain.connection, waiting for each reply.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraveNo
{
	/// <summary>
	/// Summary description for OutputProtocol.
	/// </summary>
	public class OutputProtocol_DSeries : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Passed as the timeout to each WaitForAnswer call in the download.
		/// </summary>
		private const int AnswerTimeOut = 800;

		/// <summary>
		/// Owner form set by SetMain; unit texts, messages and module commands all go through it,
		/// so it must be set before those handlers run.
		/// </summary>
		private frmMain RefMain;
		/// <summary>
		/// Stays false until SetMain, so ChangeDownloadColor ignores the change events fired while
		/// the constructor and designer code fill in the controls.
		/// </summary>
		private bool ChangeSettings;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox gbUserOutputProtocol;
		private System.Windows.Forms.Label lbUnitDisplay;
		private System.Windows.Forms.GroupBox gbOutputProtocolMode;
		private System.Windows.Forms.RadioButton rbManual;
		private System.Windows.Forms.RadioButton rbUnitPrec;
		private System.Windows.Forms.Label lbDigitsAfterDecPt;
		private System.Windows.Forms.NumericUpDown numUpDownDigitsAfterDecPt;
		private System.Windows.Forms.ComboBox cbPrec;
		private System.Windows.Forms.ComboBox cbUnit;
		private System.Windows.Forms.Label lbmm;
		private System.Windows.Forms.Label lbUnit;
		private System.Windows.Forms.Label lbPrec;
		private System.Windows.Forms.Button btGetMeas;
		private System.Windows.Forms.TextBox tbDigit9;
		private System.Windows.Forms.TextBox tbDigit8;
		private System.Windows.Forms.TextBox tbDigit7;
		private System.Windows.Forms.TextBox tbDigit6;
		private System.Windows.Forms.TextBox tbDigit5;
		private System.Windows.Forms.TextBox tbDigit4;
		private System.Windows.Forms.TextBox tbDigit3;
		private System.Windows.Forms.TextBox tbDigit2;
		private System.Windows.Forms.TextBox tbDigit1;
		private System.Windows.Forms.Label lbOutputDisplay;
		internal System.Windows.Forms.Button btDownloadOutputProtocol;
		private System.Windows.Forms.Label lbDigitsTotal;
		private System.Windows.Forms.NumericUpDown numUpDownTotalDigits;
		private System.Windows.Forms.GroupBox gbGainOffset;
		private System.Windows.Forms.Label lbGain;
		private System.Windows.Forms.Label lbGainDen;
		private System.Windows.Forms.TextBox tbGain;
		private System.Windows.Forms.ComboBox cbGainNumPlusMinus;
		private System.Windows.Forms.TextBox tbGainNum;
		private System.Windows.Forms.TextBox tbGainDen;
		private System.Windows.Forms.Label lbGainNum;
		private System.Windows.Forms.ComboBox cbGainDenPlusMinus;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbOffset;
		private System.Windows.Forms.ComboBox cbOffsetPlusMinus;
		private System.Windows.Forms.Label lbOffset;
		public System.Windows.Forms.CheckBox cbDisplay;
		public System.Windows.Forms.CheckBox cbGainOffset;
		private System.Windows.Forms.PictureBox pbFormula;
		private System.Windows.Forms.GroupBox gbExtendedOutput;
		private System.Windows.Forms.Label lbExtendedSpeed;
		private System.Windows.Forms.Label lbExtendedTemperature;
		public System.Windows.Forms.CheckBox cbExtendedSpeed;
		public System.Windows.Forms.CheckBox cbExtendedTemperature;

		public OutputProtocol_DSeries()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Index 0 is plus; the getters and setters below treat index 1 as minus.
			cbOffsetPlusMinus.SelectedIndex = 0;
			cbGainNumPlusMinus.SelectedIndex = 0;
			cbGainDenPlusMinus.SelectedIndex = 0;
		}

		public void SetMain (frmMain FrmMain)
		{
			RefMain = FrmMain;
			ChangeSettings = true;
		}

		public void Init()
		{
			try
			{
				// Works on a copy of the designer image so white can become transparent; a failure
				// only warns, and the digit defaults below are still applied.
				Bitmap Bmp = new Bitmap(pbFormula.Image);
				Bmp.MakeTransparent(Color.White);
				pbFormula.Image = Bmp;
			}
			catch (Exception)
			{
                MessageBox.Show(RefMain.ResMsg.GetString("No_Bitmap"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			// Setting the total runs UpdateTotalDigits, which raises the decimals maximum to 9;
			// with 4 decimals UpdatePoint puts the point at position 9 − 4 = 5, showing 8888.8888.
			numUpDownTotalDigits.Value = 9;
			numUpDownDigitsAfterDecPt.Value = 4;
		}

		/// <summary>
		/// Splits each signed part into a magnitude for its text box and a sign for its combo box,
		/// so (−3, 2) shows 3 over 2 with the numerator sign at index 1.
		/// </summary>
		public void SetGain(int iGainNum, int iGainDen)
		{
			if (iGainNum < 0)
			{
				iGainNum = - iGainNum;
				cbGainNumPlusMinus.SelectedIndex = 1;
			}
			else
			{
				cbGainNumPlusMinus.SelectedIndex = 0;
			}
			if (iGainDen < 0)
			{
				iGainDen = - iGainDen;
				cbGainDenPlusMinus.SelectedIndex = 1;
			}
			else
			{
				cbGainDenPlusMinus.SelectedIndex = 0;
			}
			// Any gain other than 1/1 ticks the gain/offset box; a gain of 1/1 leaves the box as
			// it was.
			if ((iGainDen != 1) | (iGainNum != 1))
			{
				SetGainOffsetCheck(true);
			}

			// Setting the texts fires their TextChanged handlers, which refresh the shown
			// quotient.
			tbGainNum.Text = iGainNum.ToString();
			tbGainDen.Text = iGainDen.ToString();
		}

		public void SetGainOffsetCheck(bool cbOn)
		{
			cbGainOffset.Checked = cbOn;
		}

		public void SetOffset(float Offset)
		{
			// Rounded to one decimal before the sign is split off, so −2.46 ends as text 2.5 with
			// the minus sign selected.
			Offset = (float)Math.Round(Offset, 1);
			cbOffsetPlusMinus.SelectedIndex = 0;
			if (Offset < 0)
			{
				Offset = - Offset;
				cbOffsetPlusMinus.SelectedIndex = 1;
			}
			if (Offset != 0)
			{
				SetGainOffsetCheck(true);
			}

			tbOffset.Text = Offset.ToString();
		}

		public float GetOffset()
		{
			// Reverses SetOffset; Convert.ToSingle throws FormatException on text that does not
			// parse.
			float Offset = (float)Math.Round(Convert.ToSingle(tbOffset.Text), 1);
			if (cbOffsetPlusMinus.SelectedIndex == 1)
			{
				Offset = - Offset;
			}

			return Offset;
		}

		public int GetGainNum()
		{
			// Magnitude from the text, negated when the sign box is at index 1; GetGainDen below
			// works the same way.
			int GainNum = Convert.ToInt32(tbGainNum.Text);
			if (cbGainNumPlusMinus.SelectedIndex == 1)
			{
				GainNum = - GainNum;
			}
			return GainNum;
		}

		public int GetGainDen()
		{
			int GainDen = Convert.ToInt32(tbGainDen.Text);
			if (cbGainDenPlusMinus.SelectedIndex == 1)
			{
				GainDen = - GainDen;
			}
			return GainDen;
		}

		/// <summary>
		/// Cleans up typed text: extra decimals are rounded away, a minus moves into the sign box,
		/// and text that does not parse, including an empty box, becomes 0.0 with plus. Each write
		/// to tbOffset.Text runs this handler again with the new text, so typing −2.46 ends, after
		/// the nested calls, as 2.5 with minus.
		/// </summary>
		private void tbOffset_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				float OffsetAbsolute = Convert.ToSingle(tbOffset.Text) ;
				float Offset = (float)Math.Round(OffsetAbsolute, 1);
				if (Offset != OffsetAbsolute)
				{
					tbOffset.Text = Offset.ToString();
				}
				if (OffsetAbsolute < 0)
				{
					// Writes the unrounded magnitude; the nested call this triggers does the
					// rounding.
					tbOffset.Text = (-OffsetAbsolute).ToString();
					cbOffsetPlusMinus.SelectedIndex = 1;
				}
			}
			catch
			{
				tbOffset.Text = "0.0";
				cbOffsetPlusMinus.SelectedIndex = 0;
			}
            ChangeDownloadColor(false);
		}

		private void UpdateGain()
		{
			// Float division of the signed parts, so −3 over 2 shows −1.5.
			tbGain.Text = ((float)GetGainNum() / (float)GetGainDen()).ToString();
		}

		private void cbGainNumPlusMinus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateGain();
            ChangeDownloadColor(false);
		}

		private void cbGainDenPlusMinus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateGain();
            ChangeDownloadColor(false);
		}

		private void tbGainNum_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Both fields are parsed, so a bad denominator also reaches the catch, which
				// resets the numerator to 1.
				int GainNum = Convert.ToInt32(tbGainNum.Text);
				int GainDen = Convert.ToInt32(tbGainDen.Text);
				if (GainNum < 0)
				{
					// A typed minus moves into the sign box; SetGain rewrites the text as the
					// magnitude, which runs this handler again, and it keeps the denominator's
					// current sign through GetGainDen.
					SetGain(GainNum, GetGainDen());
				}
			}
			catch
			{
				tbGainNum.Text = "1";
				cbGainNumPlusMinus.SelectedIndex = 0;
			}

			UpdateGain();
            ChangeDownloadColor(false);
		}

		private void tbGainDen_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				int GainNum = Convert.ToInt32(tbGainNum.Text);
				int GainDen = Convert.ToInt32(tbGainDen.Text);
				if (GainDen < 0)
				{
					SetGain(GetGainNum(), GainDen);
				}
				// A zero denominator becomes 1, which runs this handler again with the new text
				// before the gain is refreshed.
				if (GainDen == 0)
				{
					tbGainDen.Text = "1";
				}
			}
			catch
			{
				tbGainDen.Text = "1";
				cbGainDenPlusMinus.SelectedIndex = 0;
			}

			UpdateGain();
            ChangeDownloadColor(false);
		}
		
		/// <summary>
		/// Recomputes the enabled state of each dependent control from the display and gain/offset
		/// checkboxes and the mode radios. In unit/precision mode it then works out the digits
		/// after the point from the unit and precision. Most change handlers call it, and the value
		/// changes it makes can fire handlers that call it again.
		/// </summary>
		public void Enable()
		{
			gbOutputProtocolMode.Enabled = true;
			gbGainOffset.Enabled = true;
			btDownloadOutputProtocol.Enabled = true;
			cbGainOffset.Enabled = true;

			// Read checkbox Display

			cbDisplay.Enabled = true;

			// Read once; every enabled flag below comes from these two values and rbUnitPrec.
			bool bDisplayProtocol = cbDisplay.Checked;
			bool bGainOffset = cbGainOffset.Checked;

			// Mirrors the extended-output handlers, which untick the display when they are ticked.
			if (bDisplayProtocol)
			{
				cbExtendedSpeed.Checked      = false;
				cbExtendedTemperature.Checked = false;
			}
			rbUnitPrec.Enabled = bDisplayProtocol;
			rbManual.Enabled = bDisplayProtocol;
			numUpDownTotalDigits.Enabled = bDisplayProtocol;
			lbDigitsTotal.Enabled = bDisplayProtocol;
			lbUnitDisplay.Enabled = bDisplayProtocol;
			numUpDownDigitsAfterDecPt.Enabled = bDisplayProtocol;
			lbDigitsAfterDecPt.Enabled = bDisplayProtocol;
			lbOutputDisplay.Enabled = bDisplayProtocol;
			btGetMeas.Enabled = bDisplayProtocol;
			pbFormula.Enabled = bGainOffset;
			cbGainNumPlusMinus.Enabled = bGainOffset;
			tbGainNum.Enabled = bGainOffset;
			cbGainDenPlusMinus.Enabled = bGainOffset;
			tbGainDen.Enabled = bGainOffset;
			lbGainNum.Enabled = bGainOffset;
			lbGainDen.Enabled = bGainOffset;
			lbOffset.Enabled = bGainOffset;
			lbGain.Enabled = bGainOffset;
			cbOffsetPlusMinus.Enabled = bGainOffset;
			tbOffset.Enabled = bGainOffset;
			label1.Enabled = bGainOffset;
			tbGain.Enabled = bGainOffset;

			bool rbUP = rbUnitPrec.Checked;

			// Unit and precision can be edited only in unit/precision mode, and the decimals count
			// only in manual mode; this replaces the decimals setting made above.
			cbUnit.Enabled = (bDisplayProtocol && rbUP);
			cbPrec.Enabled = (bDisplayProtocol && rbUP);
			lbUnit.Enabled = (bDisplayProtocol && rbUP);
			lbPrec.Enabled = (bDisplayProtocol && rbUP);
			lbmm.Enabled = (bDisplayProtocol && rbUP);

			numUpDownDigitsAfterDecPt.Enabled = (bDisplayProtocol && !rbUP);
			lbDigitsAfterDecPt.Enabled = (bDisplayProtocol && !rbUP);

			lbUnitDisplay.Visible = rbUP;

			tbDigit1.Enabled = bDisplayProtocol;
			tbDigit2.Enabled = bDisplayProtocol;
			tbDigit3.Enabled = bDisplayProtocol;
			tbDigit4.Enabled = bDisplayProtocol;
			tbDigit5.Enabled = bDisplayProtocol;
			tbDigit6.Enabled = bDisplayProtocol;
			tbDigit7.Enabled = bDisplayProtocol;
			tbDigit8.Enabled = bDisplayProtocol;
			tbDigit9.Enabled = bDisplayProtocol;

			// Start value for the decimals count, chosen by unit index and then lowered by
			// precision index; unit index 0 with precision index 1 gives 4 − 3 = 1 digit after the
			// point.
			int iBase = 1;

			switch (cbUnit.SelectedIndex)
			{
				case 0:
					iBase = 4;	//m
					// The unit label text comes from the main form's resources, so RefMain must be
					// set.
					lbUnitDisplay.Text = RefMain.ResMsg.GetString("Unit_m");
					break;
				case 1:
					iBase = 2; //cm
					lbUnitDisplay.Text = RefMain.ResMsg.GetString("Unit_cm");
					break;
				case 2:
					iBase = 1;	 //mm
					lbUnitDisplay.Text = RefMain.ResMsg.GetString("Unit_mm");
					break;
			}


			switch (cbPrec.SelectedIndex)
			{
				case 0:
					iBase -= 4;
					break;
				case 1:
					iBase -= 3;
					break;
				case 2:
					iBase -= 2;
					break;
				case 3:
					iBase --;
					break;
				case 4:	 //none
					break;
			}

			// The computed count is only applied when it fits the current maximum, which
			// UpdateTotalDigits keeps equal to the total digits, and is not negative, as it is
			// while no unit is chosen.
			if (rbUnitPrec.Checked && (iBase <= numUpDownDigitsAfterDecPt.Maximum) && (iBase >= 0))
			{
				numUpDownDigitsAfterDecPt.Value = iBase;
			}

			// The measurement button stays off after any layout change until a download with the
			// display on turns it back on.
			btGetMeas.Enabled = false;
			UpdateUnits();
		}

		/// <summary>
		/// Setting each radio explicitly fires its CheckedChanged handler, which runs Enable.
		/// </summary>
		public void SetMode(bool bMode) //true  UnitPrec; false: Manual
		{
			rbUnitPrec.Checked = bMode;
			rbManual.Checked = ! bMode;
		}

		public void SetUnit(int iUnit)
		{
			// Fires cbUnit_SelectedIndexChanged, which may raise the precision and runs Enable;
			// the index must be valid for the unit list.
			cbUnit.SelectedIndex = iUnit;
			Enable();
		}

		public void SetPrec(int iPrec)
		{
			// Fires cbPrec_SelectedIndexChanged, which may correct the index for the current unit
			// before Enable runs.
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

		public int  GetPrec()
		{
			return cbPrec.SelectedIndex;
		}
	
		/// <summary>
		/// Shared by the display and gain/offset checkboxes. The control is repainted and queued
		/// window messages are processed before Enable changes the enabled states.
		/// </summary>
		private void cbOutputProtocol_CheckedChanged(object sender, System.EventArgs e)
		{
			this.Update();
			Application.DoEvents();
			Enable();
            ChangeDownloadColor(false);
		}

		public void SetOutputProtocolOn(bool bON)
		{
			cbDisplay.Checked = bON;
		}

		private void btGetMeas_Click(object sender, System.EventArgs e)
		{
			// Builds the request from the module id, so module 3 sends "s3g"; the reply is not
			// read here, and only the connection's bUserDist flag records the request.
			int ModuleId = RefMain.connection.ModuleID;
			RefMain.connection.WriteComm("s" + ModuleId + "g", true);
			RefMain.connection.bUserDist = true;
		}

		/// <summary>
		/// Right-aligns the string in the shown digits. It writes from the last character backwards
		/// into positions total down to 1, drops characters that do not fit and blanks unused
		/// leading positions. With 6 digits, "12.5" fills positions 3 to 6 and blanks 1 and 2.
		/// </summary>
		public void SetDist(string sDist)
		{
			int iPos = (int)numUpDownTotalDigits.Value;
			
			for (int iIndex = sDist.Length-1; iIndex >= 0; iIndex --)
			{
				if (iPos <= 0) break;
				SetDigit(iPos, sDist[iIndex]);
				iPos --;
			}

			while (iPos > 0)
			{
				SetDigit(iPos, ' ');
				iPos --;
			}

	
		}

		/// <summary>
		/// Packs the mode into one number: display on gives 100 + 10 × decimals + total, so 4 of 9
		/// gives 149. Gain/offset alone gives 200 and nothing ticked gives 0. An extended output
		/// replaces all of these, and speed is checked last, so it wins if both are ticked. Both
		/// counts are at most 9, so each fits one decimal digit.
		/// </summary>
		public int GetuoValue()
		{
			int uoValue = 0;
			if (cbDisplay.Checked)
			{
				uoValue = 100;
				uoValue += (int)(numUpDownDigitsAfterDecPt.Value * 10);
				uoValue += (int)numUpDownTotalDigits.Value;
			}

			if (cbGainOffset.Checked && !cbDisplay.Checked)
				uoValue = 200;

			if (cbExtendedTemperature.Checked) 
				uoValue = 300;

			if (cbExtendedSpeed.Checked) 
				uoValue = 301;

			return uoValue;
		}

        public bool HasUserOutputProtocol()
        {
            return cbDisplay.Checked;
        }
		
		/// <summary>
		/// Inverse of GetuoValue. Any value below 100 turns off display and gain/offset. Values
		/// 200, 300 and 301 set their own checkbox, with the display and the other extended
		/// output off, and return. Every other value is read as 1xy, so 149 sets 4 digits after
		/// the point and 9 total.
		/// </summary>
		public void SetuoValue(int iuoValue)
		{
			// The extended outputs of an earlier value do not stay checked.
			cbExtendedTemperature.Checked = false;
			cbExtendedSpeed.Checked = false;
			// Integer division, so any value from −99 to 99 counts as off.
			if (iuoValue/100 == 0)
			{
				cbDisplay.Checked = false;
				cbGainOffset.Checked = false;
				return;
			}
			if (iuoValue == 200)
			{
				cbDisplay.Checked = false;
				cbGainOffset.Checked = true;
				return;
			}

			if (iuoValue == 300)
			{
				// Its handler unticks the display and the speed output; the gain/offset box keeps
				// its state.
				cbExtendedTemperature.Checked = true;
				return;
			}

			if (iuoValue == 301)
			{
				// Its handler unticks the display and the temperature output.
				cbExtendedSpeed.Checked = true;
				return;
			}

			cbDisplay.Checked = true;
			// Drops the hundreds so the tens digit is the decimal places and the ones digit is the
			// total. A ones digit of 0 is below the total-digits minimum of 1. The total is set
			// first, since its handler sets the maximum for the decimal places.
			iuoValue = iuoValue % 100;
			numUpDownTotalDigits.Value = iuoValue % 10;
			numUpDownDigitsAfterDecPt.Value = iuoValue/10;
		}

		/// <summary>
		/// Positions 1 to 9 choose the box with that number; values above 9 and the zero or
		/// negative positions checked below are ignored.
		/// </summary>
		public void SetDigit(int iPos, char c)
		{
			string sChar = c.ToString();

			if (iPos <= 0) return;

			switch (iPos)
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

		/// <summary>
		/// Fills all nine boxes with 8, then puts the point at position total − decimals, so the
		/// point takes up one of the counted digits. With decimals equal to the total the position
		/// is 0, and SetDigit shows no point, the same as 0 decimals.
		/// </summary>
		public void UpdatePoint()
		{
			int iTotal = (int)numUpDownTotalDigits.Value;
			int iAfterDecPt = (int)numUpDownDigitsAfterDecPt.Value;

			tbDigit1.Text = "8";
			tbDigit2.Text = "8";
			tbDigit3.Text = "8";
			tbDigit4.Text = "8";
			tbDigit5.Text = "8";
			tbDigit6.Text = "8";
			tbDigit7.Text = "8";
			tbDigit8.Text = "8";
			tbDigit9.Text = "8";

			if (iAfterDecPt == 0)
			{
				return;
			}

			int iPos = iTotal-iAfterDecPt;
			SetDigit(iPos, '.');
		}

		/// <summary>
		/// Shows the first total boxes and hides the rest, then moves the unit label past the last
		/// shown box at 40 pixels per box: a total of 6 puts it at the first box's X plus 240.
		/// </summary>
		public void UpdateUnits()
		{
			int iTotal =   (int)numUpDownTotalDigits.Value;

			tbDigit2.Visible = false;
			tbDigit3.Visible = false;
			tbDigit4.Visible = false;
			tbDigit5.Visible = false;
			tbDigit6.Visible = false;
			tbDigit7.Visible = false;
			tbDigit8.Visible = false;
			tbDigit9.Visible = false;
			tbDigit1.Visible = true;

			if (iTotal > 1)
				tbDigit2.Visible = true;

			if (iTotal > 2)
				tbDigit3.Visible = true;
	
			if (iTotal > 3)
				tbDigit4.Visible = true;
	
			if (iTotal > 4)
				tbDigit5.Visible = true;
	
			if (iTotal > 5)
				tbDigit6.Visible = true;
	
			if (iTotal > 6)
				tbDigit7.Visible = true;
	
			if (iTotal > 7)
				tbDigit8.Visible = true;
	
			if (iTotal > 8)
				tbDigit9.Visible = true;
	
			// Only the label's Y, width and height are kept; X is recomputed below.
			int iUnitX = lbUnitDisplay.Bounds.X;
			int iUnitY = lbUnitDisplay.Bounds.Y;
			int iUnitSizeX = lbUnitDisplay.Bounds.Width;
			int iUnitSizeY = lbUnitDisplay.Bounds.Height;

			iUnitX = tbDigit1.Location.X + iTotal * 40;

			lbUnitDisplay.SetBounds(iUnitX, iUnitY, iUnitSizeX, iUnitSizeY);	
		}

		private void numUpDownTotalDigits_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateTotalDigits();
            ChangeDownloadColor(false);
		}

		/// <summary>
		/// Shared by ValueChanged and Validated. Lowering the decimals maximum below its value
		/// makes NumericUpDown clamp the value, which fires the decimals handler and redraws the
		/// point.
		/// </summary>
		private void UpdateTotalDigits()
		{
			UpdateUnits();
			UpdatePoint();
			numUpDownDigitsAfterDecPt.Maximum = (int)numUpDownTotalDigits.Value;
			btGetMeas.Enabled = false;
		}

		private void numUpDownDigitsAfterDecPt_ValueChanged(object sender, System.EventArgs e)
		{
			// A decimals change only moves the point; the boxes shown stay the same.
			UpdatePoint();
			btGetMeas.Enabled = false;
            ChangeDownloadColor(false);
		}

		private void rbUnitPrec_CheckedChanged(object sender, System.EventArgs e)
		{
			Enable();
            ChangeDownloadColor(false);
		}

		private void rbManual_CheckedChanged(object sender, System.EventArgs e)
		{
			Enable();
            ChangeDownloadColor(false);
		}

		private void cbPrec_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Moves a precision that is too fine for the unit up to the lowest one allowed: index
			// 2 for unit index 1, and index 3 for unit index 2. Setting SelectedIndex here runs
			// this handler again with the corrected index.
			switch (cbPrec.SelectedIndex)
			{
				case 0:
					if (cbUnit.SelectedIndex == 1)//m
						cbPrec.SelectedIndex = 2;//mmm

					if (cbUnit.SelectedIndex == 2)//cm
						cbPrec.SelectedIndex = 3;//mm
					break;
				case 1:
					if (cbUnit.SelectedIndex == 1)//m
						cbPrec.SelectedIndex = 2;//mmm

					if (cbUnit.SelectedIndex == 2)//cm
						cbPrec.SelectedIndex = 3;//mm
					break;
				case 2:
					if (cbUnit.SelectedIndex == 2)//cm
						cbPrec.SelectedIndex = 3;//mm
					break;
				case 3:
					break;
				case 4:
					break;
			}
			Enable();
            ChangeDownloadColor(false);
		}

		private void cbUnit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Raises the precision to the lowest index the new unit allows, which runs the
			// precision handler and its Enable before the Enable here.
			switch (cbUnit.SelectedIndex)
			{
				case 1:
					if (cbPrec.SelectedIndex < 2)
						cbPrec.SelectedIndex = 2;//mmm
					break;
				case 2:
					if (cbPrec.SelectedIndex < 3)
						cbPrec.SelectedIndex = 3;//mm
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

		private void btDownloadDisplayProtocol_Click(object sender, System.EventArgs e)
		{
			// Sends the settings in steps, each through WaitForAnswer, and treats an answer of 0
			// as no reply. The first exchange must be answered before anything on the main form
			// changes. The uo code is then sent, and only an answer of 1 leads to the gain and
			// offset downloads, each followed by its own save exchange. These two have separate
			// catches, so the offset is still attempted after the gain fails.
			try
			{
				RefMain.tabMain.Enabled = false;
				int ModuleId = RefMain.connection.ModuleID;
				int iGainNumSave = 1;
				int iGainDenSave = 1;
				int iOffsetSave = 0;
				int iuoValue = GetuoValue();
				string sGainNumSign = "+";
				string sGainDenSign = "+";
				string sOffsetSign = "+";
				int iGainNum = Convert.ToInt32(tbGainNum.Text);
				int iGainDen = Convert.ToInt32(tbGainDen.Text);
				// The offset is sent in tenths, so text 2.5 becomes 25; its sign is held apart in
				// the combo box.
				int iOffset = (int) Math.Round(Convert.ToSingle(tbOffset.Text) * 10, 0);
				int iAnswer;
				RefMain.tabMain.Enabled = false;
				iAnswer =  RefMain.connection.WaitForAnswer("s" + ModuleId + "c","g" + ModuleId, AnswerTimeOut, false);

				if (iAnswer == 0) throw new System.ApplicationException("no answer");

				// Tracking, buffering and auto-start activity on the main form are stopped before
				// the output settings are sent.
				RefMain.bTrackingStarted = false;
				RefMain.bTrackingBufferingStarted = false;
				RefMain.bAutoStartConfigStarted = false;
				RefMain.AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
				RefMain.autoStart.unCheck();
				RefMain.trackingBuffering.trackingbufferingControl.StopReadOut();
				RefMain.AutoStartConfigBufferingControl.StopReadOut();

				// cbDisplay && cbGainOffset
				if (cbDisplay.Checked && cbGainOffset.Checked)
				{
					btGetMeas.Enabled = true;

					// The precision index picks a power-of-ten denominator, from 10000 at index 0
					// down to 1 at index 4, and the user gain multiplies into it: index 2 with
					// gain 3/2 is sent as 3 over 200. With no precision chosen the scale stays
					// 1/1.
					switch (cbPrec.SelectedIndex)
					{
						case 0:
							iGainNumSave = 1;
							iGainDenSave = 10000;
							break;
						case 1:
							iGainNumSave = 1;
							iGainDenSave = 1000;
							break;
						case 2:
							iGainNumSave = 1;
							iGainDenSave = 100;
							break;
						case 3:
							iGainNumSave = 1;
							iGainDenSave = 10;
							break;
						case 4:
							iGainNumSave = 1;
							iGainDenSave = 1;
							break;
					}
					
					iGainNumSave *= iGainNum;
					iGainDenSave *= iGainDen;

					// The signs sent are the combo boxes' item texts.
					sGainNumSign = cbGainNumPlusMinus.Text;
					sGainDenSign = cbGainDenPlusMinus.Text;
					sOffsetSign = cbOffsetPlusMinus.Text;
					iOffsetSave = iOffset;
				}

				// cbDisplay and not cbGainOffset
				if (cbDisplay.Checked && !cbGainOffset.Checked)
				{
					btGetMeas.Enabled = true;

					switch (cbPrec.SelectedIndex)
					{
						case 0:
							iGainNumSave = 1;
							iGainDenSave = 10000;
							break;
						case 1:
							iGainNumSave = 1;
							iGainDenSave = 1000;
							break;
						case 2:
							iGainNumSave = 1;
							iGainDenSave = 100;
							break;
						case 3:
							iGainNumSave = 1;
							iGainDenSave = 10;
							break;
						case 4:
							iGainNumSave = 1;
							iGainDenSave = 1;
							break;
					}

					sGainNumSign = "+";
					sGainDenSign = "+";
					sOffsetSign = "+";
					iOffsetSave = 0;

				}

				// cbGainOffset and not cbDisplay 
				if (cbGainOffset.Checked && !cbDisplay.Checked)
				{
					iGainNumSave = iGainNum;
					iGainDenSave = iGainDen;
					iOffsetSave = iOffset;
					sGainNumSign = cbGainNumPlusMinus.Text;
					sGainDenSign = cbGainDenPlusMinus.Text;
					sOffsetSign = cbOffsetPlusMinus.Text;
				}

				// Module 3 with code 149 sends "s3uo+149".
				iAnswer =  RefMain.connection.WaitForAnswer("s" + ModuleId + "uo+" + iuoValue.ToString(),
					"g" + ModuleId + "uo", AnswerTimeOut, false);

				if (iAnswer == 0) throw new System.ApplicationException("no answer");
					
				//first download settings for first protocol emulation
				//give all unnecessary data in the download
				if (iAnswer == 1)
				{
					// (1) download gain
					try
					{
						// With the display on, gain/offset off and precision index 2, module 3
						// sends "s3uga+1+100".
						iAnswer = RefMain.connection.WaitForAnswer("s" + ModuleId + "uga" + sGainNumSign + iGainNumSave.ToString() + sGainDenSign + iGainDenSave.ToString(), 
							"g" + ModuleId + "uga?", AnswerTimeOut, false);

						if (iAnswer == 0) throw new System.ApplicationException("no answer");

						// (!!) save data to EEPROM
						iAnswer = RefMain.connection.WaitForAnswer("s" + ModuleId + "s",  "g" + ModuleId + "s", AnswerTimeOut, false);
						if (iAnswer == 0) throw new System.ApplicationException("no answer");

						RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");
					}
					catch (System.InvalidCastException)
					{
						MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"),
							RefMain.ResMsg.GetString("FormatCheck_Title"),
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					catch(System.ApplicationException)
					{
						MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
							RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" +
							RefMain.ResMsg.GetString("DownloadError_Line3"),

							RefMain.ResMsg.GetString("DownloadError_Title"),
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}

					//(2) downloadOffset (assume that iAnswer = 1)
					try
					{
						// An offset of 2.5 with plus on module 3 sends "s3uof+25".
						iAnswer = RefMain.connection.WaitForAnswer("s" + ModuleId + "uof" + sOffsetSign + iOffsetSave.ToString(), 
							"g" + ModuleId + "uof?", AnswerTimeOut, false);

						if (iAnswer == 0) throw new System.ApplicationException("no answer");

						// (!!) save data to EEPROM
						iAnswer = RefMain.connection.WaitForAnswer("s" + ModuleId + "s",  "g" + ModuleId + "s", AnswerTimeOut, false);
						if (iAnswer == 0) throw new System.ApplicationException("no answer");

						RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");
					}
					catch (System.InvalidCastException)
					{
						MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"),
							RefMain.ResMsg.GetString("FormatCheck_Title"),
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					catch(System.ApplicationException)
					{
						MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
							RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" +
							RefMain.ResMsg.GetString("DownloadError_Line3"),

							RefMain.ResMsg.GetString("DownloadError_Title"),
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
			catch(System.ApplicationException)
			{
				MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
					RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" +
					RefMain.ResMsg.GetString("DownloadError_Line3"),

					RefMain.ResMsg.GetString("DownloadError_Title"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			// Reached after success or after a caught ApplicationException, so the button returns
			// to its normal color even when a step failed.
			RefMain.tabMain.Enabled = true;
            ChangeDownloadColor(true);
		}

		private void cbExtendedTemperature_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unticking a ticked display runs its handler and Enable.
			if (cbExtendedTemperature.Checked == true) 
			{
				cbDisplay.Checked              = false;
				lbExtendedTemperature.Enabled = true;
				cbExtendedSpeed.Checked          = false;
			} 
			else
			{
				lbExtendedTemperature.Enabled = false;
			}
			ChangeDownloadColor(false);
		}

		private void cbExtendedSpeed_CheckedChanged(object sender, System.EventArgs e)
		{
			// Same as the temperature handler, with the two extended outputs swapped.
			if (cbExtendedSpeed.Checked == true) 
			{
				cbDisplay.Checked              = false;
				lbExtendedSpeed.Enabled       = true;
				cbExtendedTemperature.Checked = false;
			} 
			else
			{
				lbExtendedSpeed.Enabled = false;
			}
			ChangeDownloadColor(false);
		}

        /// <summary>
        /// Set state of download button
        /// </summary>
        /// <param name="reset">reset=true will reset the Button to its normal color, false sets it to Gold color</param>
        public void ChangeDownloadColor(bool reset)
        {
            if (ChangeSettings == true)
            {
                if (reset)
                {
                    // default(Color) is Color.Empty, which returns the button to its default
                    // background.
                    btDownloadOutputProtocol.BackColor = default(System.Drawing.Color);
                }
                else
                {
                    btDownloadOutputProtocol.BackColor = Color.Gold;
                }
            }
        }

        private void cbOffsetPlusMinus_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeDownloadColor(false);
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose, not from a finalizer.
			if( disposing && components != null )
			{
				components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputProtocol_DSeries));
			this.gbUserOutputProtocol = new System.Windows.Forms.GroupBox();
			this.gbExtendedOutput = new System.Windows.Forms.GroupBox();
			this.lbExtendedSpeed = new System.Windows.Forms.Label();
			this.lbExtendedTemperature = new System.Windows.Forms.Label();
			this.cbExtendedSpeed = new System.Windows.Forms.CheckBox();
			this.cbExtendedTemperature = new System.Windows.Forms.CheckBox();
			this.gbGainOffset = new System.Windows.Forms.GroupBox();
			this.lbGainNum = new System.Windows.Forms.Label();
			this.pbFormula = new System.Windows.Forms.PictureBox();
			this.cbGainOffset = new System.Windows.Forms.CheckBox();
			this.lbOffset = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tbOffset = new System.Windows.Forms.TextBox();
			this.lbGain = new System.Windows.Forms.Label();
			this.cbOffsetPlusMinus = new System.Windows.Forms.ComboBox();
			this.lbGainDen = new System.Windows.Forms.Label();
			this.tbGain = new System.Windows.Forms.TextBox();
			this.cbGainNumPlusMinus = new System.Windows.Forms.ComboBox();
			this.tbGainNum = new System.Windows.Forms.TextBox();
			this.tbGainDen = new System.Windows.Forms.TextBox();
			this.cbGainDenPlusMinus = new System.Windows.Forms.ComboBox();
			this.gbOutputProtocolMode = new System.Windows.Forms.GroupBox();
			this.rbManual = new System.Windows.Forms.RadioButton();
			this.rbUnitPrec = new System.Windows.Forms.RadioButton();
			this.lbUnitDisplay = new System.Windows.Forms.Label();
			this.lbOutputDisplay = new System.Windows.Forms.Label();
			this.lbDigitsAfterDecPt = new System.Windows.Forms.Label();
			this.lbDigitsTotal = new System.Windows.Forms.Label();
			this.numUpDownTotalDigits = new System.Windows.Forms.NumericUpDown();
			this.numUpDownDigitsAfterDecPt = new System.Windows.Forms.NumericUpDown();
			this.btGetMeas = new System.Windows.Forms.Button();
			this.cbPrec = new System.Windows.Forms.ComboBox();
			this.tbDigit9 = new System.Windows.Forms.TextBox();
			this.cbUnit = new System.Windows.Forms.ComboBox();
			this.tbDigit8 = new System.Windows.Forms.TextBox();
			this.lbmm = new System.Windows.Forms.Label();
			this.tbDigit7 = new System.Windows.Forms.TextBox();
			this.lbUnit = new System.Windows.Forms.Label();
			this.tbDigit6 = new System.Windows.Forms.TextBox();
			this.lbPrec = new System.Windows.Forms.Label();
			this.tbDigit5 = new System.Windows.Forms.TextBox();
			this.cbDisplay = new System.Windows.Forms.CheckBox();
			this.tbDigit4 = new System.Windows.Forms.TextBox();
			this.tbDigit3 = new System.Windows.Forms.TextBox();
			this.tbDigit1 = new System.Windows.Forms.TextBox();
			this.tbDigit2 = new System.Windows.Forms.TextBox();
			this.btDownloadOutputProtocol = new System.Windows.Forms.Button();
			this.gbUserOutputProtocol.SuspendLayout();
			this.gbExtendedOutput.SuspendLayout();
			this.gbGainOffset.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbFormula)).BeginInit();
			this.gbOutputProtocolMode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUpDownTotalDigits)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpDownDigitsAfterDecPt)).BeginInit();
			this.SuspendLayout();
			// 
			// gbUserOutputProtocol
			// 
			this.gbUserOutputProtocol.BackColor = System.Drawing.Color.Transparent;
			this.gbUserOutputProtocol.Controls.Add(this.gbExtendedOutput);
			this.gbUserOutputProtocol.Controls.Add(this.gbGainOffset);
			this.gbUserOutputProtocol.Controls.Add(this.gbOutputProtocolMode);
			resources.ApplyResources(this.gbUserOutputProtocol, "gbUserOutputProtocol");
			this.gbUserOutputProtocol.Name = "gbUserOutputProtocol";
			this.gbUserOutputProtocol.TabStop = false;
			// 
			// gbExtendedOutput
			// 
			this.gbExtendedOutput.Controls.Add(this.lbExtendedSpeed);
			this.gbExtendedOutput.Controls.Add(this.lbExtendedTemperature);
			this.gbExtendedOutput.Controls.Add(this.cbExtendedSpeed);
			this.gbExtendedOutput.Controls.Add(this.cbExtendedTemperature);
			resources.ApplyResources(this.gbExtendedOutput, "gbExtendedOutput");
			this.gbExtendedOutput.Name = "gbExtendedOutput";
			this.gbExtendedOutput.TabStop = false;
			// 
			// lbExtendedSpeed
			// 
			resources.ApplyResources(this.lbExtendedSpeed, "lbExtendedSpeed");
			this.lbExtendedSpeed.Name = "lbExtendedSpeed";
			// 
			// lbExtendedTemperature
			// 
			resources.ApplyResources(this.lbExtendedTemperature, "lbExtendedTemperature");
			this.lbExtendedTemperature.Name = "lbExtendedTemperature";
			// 
			// cbExtendedSpeed
			// 
			resources.ApplyResources(this.cbExtendedSpeed, "cbExtendedSpeed");
			this.cbExtendedSpeed.Name = "cbExtendedSpeed";
			this.cbExtendedSpeed.UseVisualStyleBackColor = true;
			this.cbExtendedSpeed.CheckedChanged += new System.EventHandler(this.cbExtendedSpeed_CheckedChanged);
			// 
			// cbExtendedTemperature
			// 
			resources.ApplyResources(this.cbExtendedTemperature, "cbExtendedTemperature");
			this.cbExtendedTemperature.Name = "cbExtendedTemperature";
			this.cbExtendedTemperature.UseVisualStyleBackColor = true;
			this.cbExtendedTemperature.CheckedChanged += new System.EventHandler(this.cbExtendedTemperature_CheckedChanged);
			// 
			// gbGainOffset
			// 
			this.gbGainOffset.Controls.Add(this.lbGainNum);
			this.gbGainOffset.Controls.Add(this.pbFormula);
			this.gbGainOffset.Controls.Add(this.cbGainOffset);
			this.gbGainOffset.Controls.Add(this.lbOffset);
			this.gbGainOffset.Controls.Add(this.label1);
			this.gbGainOffset.Controls.Add(this.tbOffset);
			this.gbGainOffset.Controls.Add(this.lbGain);
			this.gbGainOffset.Controls.Add(this.cbOffsetPlusMinus);
			this.gbGainOffset.Controls.Add(this.lbGainDen);
			this.gbGainOffset.Controls.Add(this.tbGain);
			this.gbGainOffset.Controls.Add(this.cbGainNumPlusMinus);
			this.gbGainOffset.Controls.Add(this.tbGainNum);
			this.gbGainOffset.Controls.Add(this.tbGainDen);
			this.gbGainOffset.Controls.Add(this.cbGainDenPlusMinus);
			resources.ApplyResources(this.gbGainOffset, "gbGainOffset");
			this.gbGainOffset.Name = "gbGainOffset";
			this.gbGainOffset.TabStop = false;
			// 
			// lbGainNum
			// 
			resources.ApplyResources(this.lbGainNum, "lbGainNum");
			this.lbGainNum.Name = "lbGainNum";
			// 
			// pbFormula
			// 
			resources.ApplyResources(this.pbFormula, "pbFormula");
			this.pbFormula.Name = "pbFormula";
			this.pbFormula.TabStop = false;
			// 
			// cbGainOffset
			// 
			resources.ApplyResources(this.cbGainOffset, "cbGainOffset");
			this.cbGainOffset.Name = "cbGainOffset";
			this.cbGainOffset.UseVisualStyleBackColor = true;
			this.cbGainOffset.CheckedChanged += new System.EventHandler(this.cbOutputProtocol_CheckedChanged);
			// 
			// lbOffset
			// 
			resources.ApplyResources(this.lbOffset, "lbOffset");
			this.lbOffset.Name = "lbOffset";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbOffset
			// 
			resources.ApplyResources(this.tbOffset, "tbOffset");
			this.tbOffset.Name = "tbOffset";
			this.tbOffset.TextChanged += new System.EventHandler(this.tbOffset_TextChanged);
			// 
			// lbGain
			// 
			resources.ApplyResources(this.lbGain, "lbGain");
			this.lbGain.Name = "lbGain";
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
			// lbGainDen
			// 
			resources.ApplyResources(this.lbGainDen, "lbGainDen");
			this.lbGainDen.Name = "lbGainDen";
			// 
			// tbGain
			// 
			resources.ApplyResources(this.tbGain, "tbGain");
			this.tbGain.Name = "tbGain";
			this.tbGain.ReadOnly = true;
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
			// tbGainNum
			// 
			resources.ApplyResources(this.tbGainNum, "tbGainNum");
			this.tbGainNum.Name = "tbGainNum";
			this.tbGainNum.TextChanged += new System.EventHandler(this.tbGainNum_TextChanged);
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
			// gbOutputProtocolMode
			// 
			this.gbOutputProtocolMode.Controls.Add(this.rbManual);
			this.gbOutputProtocolMode.Controls.Add(this.rbUnitPrec);
			this.gbOutputProtocolMode.Controls.Add(this.lbUnitDisplay);
			this.gbOutputProtocolMode.Controls.Add(this.lbOutputDisplay);
			this.gbOutputProtocolMode.Controls.Add(this.lbDigitsAfterDecPt);
			this.gbOutputProtocolMode.Controls.Add(this.lbDigitsTotal);
			this.gbOutputProtocolMode.Controls.Add(this.numUpDownTotalDigits);
			this.gbOutputProtocolMode.Controls.Add(this.numUpDownDigitsAfterDecPt);
			this.gbOutputProtocolMode.Controls.Add(this.btGetMeas);
			this.gbOutputProtocolMode.Controls.Add(this.cbPrec);
			this.gbOutputProtocolMode.Controls.Add(this.tbDigit9);
			this.gbOutputProtocolMode.Controls.Add(this.cbUnit);
			this.gbOutputProtocolMode.Controls.Add(this.tbDigit8);
			this.gbOutputProtocolMode.Controls.Add(this.lbmm);
			this.gbOutputProtocolMode.Controls.Add(this.tbDigit7);
			this.gbOutputProtocolMode.Controls.Add(this.lbUnit);
			this.gbOutputProtocolMode.Controls.Add(this.tbDigit6);
			this.gbOutputProtocolMode.Controls.Add(this.lbPrec);
			this.gbOutputProtocolMode.Controls.Add(this.tbDigit5);
			this.gbOutputProtocolMode.Controls.Add(this.cbDisplay);
			this.gbOutputProtocolMode.Controls.Add(this.tbDigit4);
			this.gbOutputProtocolMode.Controls.Add(this.tbDigit3);
			this.gbOutputProtocolMode.Controls.Add(this.tbDigit1);
			this.gbOutputProtocolMode.Controls.Add(this.tbDigit2);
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
			// lbUnitDisplay
			// 
			this.lbUnitDisplay.BackColor = System.Drawing.SystemColors.Control;
			this.lbUnitDisplay.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lbUnitDisplay, "lbUnitDisplay");
			this.lbUnitDisplay.Name = "lbUnitDisplay";
			// 
			// lbOutputDisplay
			// 
			resources.ApplyResources(this.lbOutputDisplay, "lbOutputDisplay");
			this.lbOutputDisplay.Name = "lbOutputDisplay";
			// 
			// lbDigitsAfterDecPt
			// 
			resources.ApplyResources(this.lbDigitsAfterDecPt, "lbDigitsAfterDecPt");
			this.lbDigitsAfterDecPt.Name = "lbDigitsAfterDecPt";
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
			// btGetMeas
			// 
			this.btGetMeas.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btGetMeas, "btGetMeas");
			this.btGetMeas.Name = "btGetMeas";
			this.btGetMeas.UseVisualStyleBackColor = false;
			this.btGetMeas.Click += new System.EventHandler(this.btGetMeas_Click);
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
			// tbDigit9
			// 
			resources.ApplyResources(this.tbDigit9, "tbDigit9");
			this.tbDigit9.Name = "tbDigit9";
			this.tbDigit9.ReadOnly = true;
			this.tbDigit9.TabStop = false;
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
			// tbDigit8
			// 
			resources.ApplyResources(this.tbDigit8, "tbDigit8");
			this.tbDigit8.Name = "tbDigit8";
			this.tbDigit8.ReadOnly = true;
			this.tbDigit8.TabStop = false;
			// 
			// lbmm
			// 
			resources.ApplyResources(this.lbmm, "lbmm");
			this.lbmm.Name = "lbmm";
			// 
			// tbDigit7
			// 
			resources.ApplyResources(this.tbDigit7, "tbDigit7");
			this.tbDigit7.Name = "tbDigit7";
			this.tbDigit7.ReadOnly = true;
			this.tbDigit7.TabStop = false;
			// 
			// lbUnit
			// 
			resources.ApplyResources(this.lbUnit, "lbUnit");
			this.lbUnit.Name = "lbUnit";
			// 
			// tbDigit6
			// 
			resources.ApplyResources(this.tbDigit6, "tbDigit6");
			this.tbDigit6.Name = "tbDigit6";
			this.tbDigit6.ReadOnly = true;
			this.tbDigit6.TabStop = false;
			// 
			// lbPrec
			// 
			resources.ApplyResources(this.lbPrec, "lbPrec");
			this.lbPrec.Name = "lbPrec";
			// 
			// tbDigit5
			// 
			resources.ApplyResources(this.tbDigit5, "tbDigit5");
			this.tbDigit5.Name = "tbDigit5";
			this.tbDigit5.ReadOnly = true;
			this.tbDigit5.TabStop = false;
			// 
			// cbDisplay
			// 
			this.cbDisplay.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.cbDisplay, "cbDisplay");
			this.cbDisplay.Name = "cbDisplay";
			this.cbDisplay.UseVisualStyleBackColor = false;
			this.cbDisplay.CheckedChanged += new System.EventHandler(this.cbOutputProtocol_CheckedChanged);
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
			// tbDigit1
			// 
			resources.ApplyResources(this.tbDigit1, "tbDigit1");
			this.tbDigit1.Name = "tbDigit1";
			this.tbDigit1.ReadOnly = true;
			this.tbDigit1.TabStop = false;
			// 
			// tbDigit2
			// 
			resources.ApplyResources(this.tbDigit2, "tbDigit2");
			this.tbDigit2.Name = "tbDigit2";
			this.tbDigit2.ReadOnly = true;
			this.tbDigit2.TabStop = false;
			// 
			// btDownloadOutputProtocol
			// 
			this.btDownloadOutputProtocol.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btDownloadOutputProtocol, "btDownloadOutputProtocol");
			this.btDownloadOutputProtocol.Name = "btDownloadOutputProtocol";
			this.btDownloadOutputProtocol.UseVisualStyleBackColor = false;
			this.btDownloadOutputProtocol.Click += new System.EventHandler(this.btDownloadDisplayProtocol_Click);
			// 
			// OutputProtocol_DSeries
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.gbUserOutputProtocol);
			this.Controls.Add(this.btDownloadOutputProtocol);
			resources.ApplyResources(this, "$this");
			this.Name = "OutputProtocol_DSeries";
			this.gbUserOutputProtocol.ResumeLayout(false);
			this.gbExtendedOutput.ResumeLayout(false);
			this.gbGainOffset.ResumeLayout(false);
			this.gbGainOffset.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbFormula)).EndInit();
			this.gbOutputProtocolMode.ResumeLayout(false);
			this.gbOutputProtocolMode.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUpDownTotalDigits)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpDownDigitsAfterDecPt)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
    }
}
