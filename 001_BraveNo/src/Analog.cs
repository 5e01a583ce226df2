/*
 * Edits the analog output settings of a device and sends them over the main form's connection.
 * SetMain stores the main form and arms ChangeSettings, and after that every edit turns the
 * download button gold through ChangeDownloadColor. The public Check, Get and Set methods move
 * values between the controls and the caller: the minimum-level choice, the keep-last-value
 * choice, the error level and the minimum and maximum distance. btDownloadAnalog_Click locks the
 * main tabs and sends a fixed sequence of commands, each waiting for its answer before the next.
 * It reports format or no-answer errors in a message box and then resets the button colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace BraveNo
{
	public class Analog : System.Windows.Forms.UserControl
	{
        internal System.Windows.Forms.GroupBox GroupBox6;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.RadioButton radioLastValue;
        private System.Windows.Forms.RadioButton radioReplaceValue;
        internal System.Windows.Forms.TextBox tbAnalogErrorLevel;
        internal System.Windows.Forms.RadioButton rbMinLevel0;
        internal System.Windows.Forms.Label lbAnalogErrorLevel;
        internal System.Windows.Forms.RadioButton rbMinLevel4;
        internal System.Windows.Forms.Label Label24;
        internal System.Windows.Forms.Label Label28;
        internal System.Windows.Forms.TextBox tbMaxDist;
        internal System.Windows.Forms.Label Label25;
        internal System.Windows.Forms.Label Label23;
        internal System.Windows.Forms.Label Label22;
        internal System.Windows.Forms.TextBox tbMinDist;
        internal System.Windows.Forms.Button btDownloadAnalog;
        /// <summary>
        /// Passed as the wait limit to every WaitForAnswer call in the download handler.
        /// </summary>
        private const int AnswerTimeOut = 800;
        /// <summary>
        /// False until SetMain runs; while it is false, ChangeDownloadColor leaves the button
        /// colour untouched.
        /// </summary>
        private bool ChangeSettings;

		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Read by EnableAnalogErrorReplace and by the download handler, so SetMain has to run
        /// before either of them.
        /// </summary>
        private frmMain RefMain;

		public Analog()
		{
			InitializeComponent();
		}

		public void SetMain(frmMain FrmMain)
		{
			this.RefMain = FrmMain ;

            ChangeSettings = true;
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Analog));
			this.GroupBox6 = new System.Windows.Forms.GroupBox();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.radioLastValue = new System.Windows.Forms.RadioButton();
			this.radioReplaceValue = new System.Windows.Forms.RadioButton();
			this.tbAnalogErrorLevel = new System.Windows.Forms.TextBox();
			this.rbMinLevel0 = new System.Windows.Forms.RadioButton();
			this.lbAnalogErrorLevel = new System.Windows.Forms.Label();
			this.rbMinLevel4 = new System.Windows.Forms.RadioButton();
			this.Label24 = new System.Windows.Forms.Label();
			this.Label28 = new System.Windows.Forms.Label();
			this.tbMaxDist = new System.Windows.Forms.TextBox();
			this.Label25 = new System.Windows.Forms.Label();
			this.Label23 = new System.Windows.Forms.Label();
			this.Label22 = new System.Windows.Forms.Label();
			this.tbMinDist = new System.Windows.Forms.TextBox();
			this.btDownloadAnalog = new System.Windows.Forms.Button();
			this.GroupBox6.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.SuspendLayout();
			// 
			// GroupBox6
			// 
			this.GroupBox6.Controls.Add(this.groupBox7);
			this.GroupBox6.Controls.Add(this.tbAnalogErrorLevel);
			this.GroupBox6.Controls.Add(this.rbMinLevel0);
			this.GroupBox6.Controls.Add(this.lbAnalogErrorLevel);
			this.GroupBox6.Controls.Add(this.rbMinLevel4);
			this.GroupBox6.Controls.Add(this.Label24);
			this.GroupBox6.Controls.Add(this.Label28);
			this.GroupBox6.Controls.Add(this.tbMaxDist);
			this.GroupBox6.Controls.Add(this.Label25);
			this.GroupBox6.Controls.Add(this.Label23);
			this.GroupBox6.Controls.Add(this.Label22);
			this.GroupBox6.Controls.Add(this.tbMinDist);
			resources.ApplyResources(this.GroupBox6, "GroupBox6");
			this.GroupBox6.Name = "GroupBox6";
			this.GroupBox6.TabStop = false;
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.radioLastValue);
			this.groupBox7.Controls.Add(this.radioReplaceValue);
			resources.ApplyResources(this.groupBox7, "groupBox7");
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.TabStop = false;
			// 
			// radioLastValue
			// 
			resources.ApplyResources(this.radioLastValue, "radioLastValue");
			this.radioLastValue.Name = "radioLastValue";
			this.radioLastValue.CheckedChanged += new System.EventHandler(this.radioLastValue_CheckedChanged);
			// 
			// radioReplaceValue
			// 
			this.radioReplaceValue.Checked = true;
			resources.ApplyResources(this.radioReplaceValue, "radioReplaceValue");
			this.radioReplaceValue.Name = "radioReplaceValue";
			this.radioReplaceValue.TabStop = true;
			this.radioReplaceValue.CheckedChanged += new System.EventHandler(this.radioReplaceValue_CheckedChanged);
			// 
			// tbAnalogErrorLevel
			// 
			resources.ApplyResources(this.tbAnalogErrorLevel, "tbAnalogErrorLevel");
			this.tbAnalogErrorLevel.Name = "tbAnalogErrorLevel";
			this.tbAnalogErrorLevel.TextChanged += new System.EventHandler(this.tbAnalogErrorLevel_TextChanged);
			// 
			// rbMinLevel0
			// 
			resources.ApplyResources(this.rbMinLevel0, "rbMinLevel0");
			this.rbMinLevel0.Name = "rbMinLevel0";
			this.rbMinLevel0.CheckedChanged += new System.EventHandler(this.rbMinLevel0_CheckedChanged);
			// 
			// lbAnalogErrorLevel
			// 
			resources.ApplyResources(this.lbAnalogErrorLevel, "lbAnalogErrorLevel");
			this.lbAnalogErrorLevel.Name = "lbAnalogErrorLevel";
			// 
			// rbMinLevel4
			// 
			this.rbMinLevel4.Checked = true;
			resources.ApplyResources(this.rbMinLevel4, "rbMinLevel4");
			this.rbMinLevel4.Name = "rbMinLevel4";
			this.rbMinLevel4.TabStop = true;
			this.rbMinLevel4.CheckedChanged += new System.EventHandler(this.rbMinLevel4_CheckedChanged);
			// 
			// Label24
			// 
			resources.ApplyResources(this.Label24, "Label24");
			this.Label24.Name = "Label24";
			// 
			// Label28
			// 
			resources.ApplyResources(this.Label28, "Label28");
			this.Label28.Name = "Label28";
			// 
			// tbMaxDist
			// 
			resources.ApplyResources(this.tbMaxDist, "tbMaxDist");
			this.tbMaxDist.Name = "tbMaxDist";
			this.tbMaxDist.TextChanged += new System.EventHandler(this.tbMaxDist_TextChanged);
			// 
			// Label25
			// 
			resources.ApplyResources(this.Label25, "Label25");
			this.Label25.Name = "Label25";
			// 
			// Label23
			// 
			resources.ApplyResources(this.Label23, "Label23");
			this.Label23.Name = "Label23";
			// 
			// Label22
			// 
			resources.ApplyResources(this.Label22, "Label22");
			this.Label22.Name = "Label22";
			// 
			// tbMinDist
			// 
			resources.ApplyResources(this.tbMinDist, "tbMinDist");
			this.tbMinDist.Name = "tbMinDist";
			this.tbMinDist.TextChanged += new System.EventHandler(this.tbMinDist_TextChanged);
			// 
			// btDownloadAnalog
			// 
			resources.ApplyResources(this.btDownloadAnalog, "btDownloadAnalog");
			this.btDownloadAnalog.Name = "btDownloadAnalog";
			this.btDownloadAnalog.Click += new System.EventHandler(this.btDownloadAnalog_Click);
			// 
			// Analog
			// 
			this.Controls.Add(this.btDownloadAnalog);
			this.Controls.Add(this.GroupBox6);
			resources.ApplyResources(this, "$this");
			this.Name = "Analog";
			this.GroupBox6.ResumeLayout(false);
			this.GroupBox6.PerformLayout();
			this.groupBox7.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Normalises the error level: it rounds to one decimal, mirrors negative values and caps
        /// the value at 20. For example, "3.14" becomes "3.1", "-2.5" becomes "2.5" and "25"
        /// becomes "20.0". Each Text assignment raises TextChanged again, so the handler re-enters
        /// with the new text.
        /// </summary>
        private void tbAnalogErrorLevel_TextChanged(object sender, EventArgs e)
        {
            try
            {
                float altvalue	= Convert.ToSingle(this.tbAnalogErrorLevel.Text);
                float newvalue	= (float)Math.Round(altvalue,1);

                if (newvalue != altvalue)
                {
                    // Written only when rounding changed the value, so text that already has one
                    // decimal causes no re-entry at this step.
                    this.tbAnalogErrorLevel.Text = newvalue.ToString();
                }

                // negativ not allowed
                if (newvalue< 0)
                {
                    this.tbAnalogErrorLevel.Text = (-newvalue).ToString();
                }

                // max 20m
                if (newvalue > 20)
                {
                    this.tbAnalogErrorLevel.Text = "20.0";
                }

                this.ChangeDownloadColor(false);
            }
            catch
            {
                // Text that Convert.ToSingle cannot read, including an empty box, is replaced by
                // "0.0"; this path itself does not call ChangeDownloadColor.
                this.tbAnalogErrorLevel.Text = "0.0";
            }
        }

        //Enable/disable input for analog error replace
        public void EnableAnalogErrorReplace()
        {
            // The error level box is editable only while Replace is chosen.
            this.tbAnalogErrorLevel.Enabled = this.radioReplaceValue.Checked;
            this.lbAnalogErrorLevel.Enabled = this.radioReplaceValue.Checked;

            //CALROREX_A/B cs only("Output Replace Value")
            if(RefMain.deviceGeneration == PageEnable.DeviceGeneration.CALROREX_A || RefMain.deviceGeneration == PageEnable.DeviceGeneration.CALROREX_B)
            {
                // If Replace was not checked, this assignment raises
                // radioReplaceValue_CheckedChanged, which calls this method again with Replace now
                // checked. That nested call re-enables the error level box and changes nothing
                // further.
                this.radioReplaceValue.Checked = true;
                this.radioLastValue.Enabled = false;
            }
            else
            {
                this.radioLastValue.Enabled = true;
            }
        }

        private void radioReplaceValue_CheckedChanged(object sender, EventArgs e)
        {
            EnableAnalogErrorReplace();

            this.ChangeDownloadColor(false);
        }

        // Check RW values and save in objects
        // Check minimum range
        public void CheckMinLevel(bool b4mA)
        {
            // Both buttons are set explicitly; true checks rbMinLevel4, the button
            // GetCheckMinLevel reads back.
            this.rbMinLevel0.Checked = !b4mA;
            this.rbMinLevel4.Checked = b4mA;
        }

        // Obtain minimum range status
        public bool GetCheckMinLevel()
        {
            return (this.rbMinLevel4.Checked);
        }

        public void CheckKeepLastValue(bool bKeep)
        {
            // true checks radioLastValue, and the download then sends 999 instead of the error
            // level.
            this.radioReplaceValue.Checked = !bKeep;
            this.radioLastValue.Checked = bKeep;
        }

        public bool GetCheckKeepLastValue()
        {
            return (this.radioLastValue.Checked);
        }

        public void SetErrorLevel(float ErroLevel)
        {
            // Writing the text runs tbAnalogErrorLevel_TextChanged, so 3.14 is stored as "3.1" and
            // anything above 20 as "20.0".
            this.tbAnalogErrorLevel.Text = ErroLevel.ToString();
        }

        public float GetErroLevel()
        {
            // Convert.ToSingle throws FormatException on text it cannot read. The same holds for
            // GetMinDist and GetMaxDist, whose boxes get no normalisation on edit.
            return (Convert.ToSingle(this.tbAnalogErrorLevel.Text));
        }

        // Obtain the distance range
        public float GetMinDist()
        {
            return (Convert.ToSingle(this.tbMinDist.Text));
        }

        public void SetMinMaxDist(float Min, float Max)
        {
            this.tbMinDist.Text = Min.ToString();
            this.tbMaxDist.Text = Max.ToString();
        }

        public float GetMaxDist()
        {
            return (Convert.ToSingle(this.tbMaxDist.Text));
        }

        private void btDownloadAnalog_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The main tabs stay disabled while the commands run and are enabled again at the
                // end of this method.
                RefMain.tabMain.Enabled= false;
                int int_mindis, int_maxdis;
                string vz1;

                int ModuleID = RefMain.connection.ModuleID;
                // First command of the sequence. A result of 0 counts as no answer here and in
                // every later step. It jumps to the ApplicationException handler, so none of the
                // following commands are sent.
                if (RefMain.connection.WaitForAnswer("s" + ModuleID.ToString() + "c", "g" + ModuleID.ToString(), AnswerTimeOut, false) == 0)
                {
                    throw new System.ApplicationException("no answer");
                }

                // Once the first command has answered, all six tracking and auto-start flags on
                // the main form are cleared, and the buffering, auto-start and tracking read-outs
                // are stopped.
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

                // Send level state command with parameter
                if (this.rbMinLevel0.Checked == true)
                {
                    // rbMinLevel0 selects "vm+0", otherwise "vm+1" is sent, and the result is
                    // queried back with "vm?".
                    vz1 = "s" + ModuleID.ToString() + "vm+0";
                }
                else
                {
                    vz1 = "s" + ModuleID.ToString() + "vm+1";
                }

                if (RefMain.connection.WaitForAnswer(vz1, "g" + ModuleID.ToString() + "vm?", AnswerTimeOut, false) == 0)
                {
                    throw new System.ApplicationException("no answer");
                }

                // Send error level in increments of 0.1cm
                int int_errorlevel;
                if (this.radioLastValue.Checked == true)
                {
                    // 999 is sent in place of an error level when Keep-last is chosen.
                    int_errorlevel = 999;
                }
                else
                {
                    // The text times 10 is rounded by Convert.ToInt32, so "12.5" sends 125. A
                    // FormatException here comes after the vm command has already been sent, and
                    // the later commands are not sent.
                    int_errorlevel = Convert.ToInt32(Convert.ToSingle(this.tbAnalogErrorLevel.Text) * 10);
                }
                if (RefMain.connection.WaitForAnswer("s" + ModuleID.ToString() + "ve+" + RefMain.ConvertInt(int_errorlevel, 3), "g" + ModuleID.ToString() + "ve?", AnswerTimeOut, false) == 0)
                {
                    throw new System.ApplicationException("no answer");
                }

                // Send Measurement range in increments of 0,1 cm
                vz1				= "+";
                string vz2      = "+";
                // Convert.ToInt32 rounds to nearest with halves to even, so 12.34 gives 123 and
                // 0.25 gives 2.
                int_mindis	    = Convert.ToInt32(Convert.ToSingle(tbMinDist.Text) * 10);
                int_maxdis		= Convert.ToInt32(Convert.ToSingle(tbMaxDist.Text) * 10);
                // The sign travels as its own character before the magnitude. For example, min
                // -1.5 and max 30 send "-", then ConvertInt(15,8), then "+", then
                // ConvertInt(300,8).
                if (int_mindis < 0) {int_mindis = Math.Abs(int_mindis); vz1 = "-";}
                if (int_maxdis < 0) {int_maxdis = Math.Abs(int_maxdis); vz2 = "-";}

                if (RefMain.connection.WaitForAnswer("s" + ModuleID.ToString() + "v" + vz1 + RefMain.ConvertInt(int_mindis,8) + vz2 + RefMain.ConvertInt(int_maxdis,8), "g" + ModuleID.ToString() + "v?", AnswerTimeOut, false) == 0)
                {
                    throw new System.ApplicationException("no answer");
                }

                // Last command, sent only once every parameter command has answered; only then is
                // the status line set to Status_DownloadOk.
                if (RefMain.connection.WaitForAnswer("s" + ModuleID.ToString() + "s", "g" + ModuleID.ToString() + "s?", AnswerTimeOut, false) == 0)
                {
                    throw new System.ApplicationException("no answer");
                }

                RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");
            }
            catch (InvalidCastException)
            {
                // InvalidCastException, FormatException and OverflowException raised while reading
                // the text boxes all show the same format-check message.
                MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"), RefMain.ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (FormatException)
            {
                MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"), RefMain.ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (OverflowException)
            {
                MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"), RefMain.ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (ApplicationException)
            {
                MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line3"), RefMain.ResMsg.GetString("DownloadError_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Runs after success and after any handled error alike, so the button colour is reset
            // in both cases.
            this.ChangeDownloadColor(true);

            // Re-enables the tabs that were locked at the start of the download; this is only
            // reached when the exception was one of the four types handled above.
            RefMain.tabMain.Enabled = true;
        }

        /// <summary>
        /// ChangeDownloadColor
        /// </summary>
        public void ChangeDownloadColor(bool reset)	
        {			
            // Until SetMain sets ChangeSettings, neither the default colour (Color.Empty) nor Gold
            // is applied.
            if (ChangeSettings)	
            {				
                if (reset)
                {
                    // default color	
                    this.btDownloadAnalog.BackColor =  new Color();					
                } 
                else			
                {				
                    // change color				
                    this.btDownloadAnalog.BackColor = Color.Gold;
                }			
            }		
        }

        /// <summary>
        /// This and the handlers below only flag unsent edits: any change of these radio buttons or
        /// distance texts turns the button gold.
        /// </summary>
        private void rbMinLevel0_CheckedChanged(object sender, System.EventArgs e)
        {
            this.ChangeDownloadColor(false);		
        }

        private void rbMinLevel4_CheckedChanged(object sender, System.EventArgs e)
        {
            this.ChangeDownloadColor(false);		
        }

        private void radioLastValue_CheckedChanged(object sender, System.EventArgs e)
        {
            this.ChangeDownloadColor(false);		
        }

        private void tbMinDist_TextChanged(object sender, System.EventArgs e)
        {
            this.ChangeDownloadColor(false);		
        }

        private void tbMaxDist_TextChanged(object sender, System.EventArgs e)
        {
            this.ChangeDownloadColor(false);		
        }
	}
}
