/*
 * Provides a settings panel where the user switches a module's filter on or off, enters a filter
 * length and two suppression values, and sends them to the device. SetMain must run first. It
 * links the main form, whose connection, flags, resources and tab control the enable and download
 * logic use, and it turns on the gold marking of unsent changes. SetFilter loads values into the
 * fields, and the change handlers clamp them and mark the download button. The download handler
 * validates the values, stops tracking and autostart, writes the filter, saves it and then clears
 * the marking.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;


namespace BraveNo
{
	public class Filter : UserControl
	{
        #region "datafields"
		/// <summary>
		/// Main form reference set by SetMain. EnableFilter and the download handler reach the
		/// filter flag, connection, resource strings and tab control through it.
		/// </summary>
		private frmMain RefMain;
		/// <summary>
		/// Timeout passed to every WaitForAnswer call in the download sequence.
		/// </summary>
		private const int AnswerTimeOut = 200;
		/// <summary>
		/// Stays false until SetMain runs, so field changes made before then leave the download
		/// button's colour alone.
		/// </summary>
		private bool ChangeSettings;
		#endregion
		#region "Windows design Generated Code"
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbFilterFunction;
		private System.Windows.Forms.GroupBox gbOn;
		private System.Windows.Forms.Label lbErrorSupp;
		private System.Windows.Forms.Label lbSpikeSuppPairs;
		private System.Windows.Forms.Label lbFilterlen;
		private System.Windows.Forms.TextBox tbErrorSuppr;
		private System.Windows.Forms.TextBox tbSpikeSuppr;
		private System.Windows.Forms.RadioButton rbOn;
		private System.Windows.Forms.RadioButton rbOff;
		private System.Windows.Forms.Button btDownloadFilter;
		private System.Windows.Forms.NumericUpDown nUDFilterLength;
		private System.Windows.Forms.Label lbFilterLengthNumb;
		private System.Windows.Forms.Label lbFilterSets;
		private System.Windows.Forms.PictureBox pbFormulaFilter;
		#endregion

		#region "Constructor"
		public Filter()
		{
			InitializeComponent();
		}
		#endregion
		#region "Set/Get Methods for parameters"
		public void SetMain(frmMain FrmMain)
		{
			RefMain = FrmMain;
            ChangeSettings = true;
		}

		/// <summary>
		/// On a parse failure the field is reset to "0" and 0 is returned, so callers get a number
		/// in every case. The two getters below follow the same rule for their text boxes.
		/// </summary>
		public int GetFilterLen()
		{
			try
			{
				return Convert.ToInt32(nUDFilterLength.Text);
			}
			catch(Exception)
			{
				nUDFilterLength.Text = "0";
				return 0;
			}
		}

		public int GetFilterSpikeSuppr()
		{
			try
			{
				return Convert.ToInt32(tbSpikeSuppr.Text);
			}
			catch(Exception)
			{
				tbSpikeSuppr.Text = "0";
				return 0;
			}
		}

		public int GetFilterErrorSuppr()
		{
			try
			{
				return Convert.ToInt32(tbErrorSuppr.Text);
			}
			catch(Exception)
			{
				tbErrorSuppr.Text = "0";
				return 0;
			}
		}

		public void SetFilter(int iFilterLen, int iSpikeSuppr, int iErrorSuppr)
		{
			if (iFilterLen == 0)
			{
				EnableFilter(false);
			}
			else 
			{
				EnableFilter(true);
			}

			// The radio button is set before the texts because the CheckedChanged handlers
			// overwrite the fields: Off zeroes them and On puts 32 in the length. Writing the
			// texts afterwards keeps the values that were passed in.
			if (iFilterLen > 0)
			{
				rbOn.Checked = true;
			}
			else
			{
				rbOff.Checked = true;
			}
			
			nUDFilterLength.Text = iFilterLen.ToString();
			tbSpikeSuppr.Text = iSpikeSuppr.ToString();
			tbErrorSuppr.Text = iErrorSuppr.ToString();

            Update();
        }
        #endregion
        #region "Methods"
        /// <summary>
        /// Runs validate, probe, stop tracking, write filter, save. tabMain stays disabled during
        /// the exchange, and each early return re-enables it. Early returns skip the colour reset
        /// at the end, so the button stays gold.
        /// </summary>
        private void btDownloadFilter_Click(object sender, System.EventArgs e)
        {
            //Download Button ist gedrückt worden
            try
            {
                int Answer = 0;
                RefMain.tabMain.Enabled = false;

                // Wert holen
                int FilterLen = GetFilterLen();
                int GlitchSpike = GetFilterSpikeSuppr();
                int GlitchError = GetFilterErrorSuppr();
                // With length 0 the suppression values are sent as 0, whatever the boxes hold.
                if (FilterLen == 0)
                {
                    GlitchSpike = 0;
                    GlitchError = 0;
                }

                // The check reads the fields again and is not given the zeroed values, so it is
                // only made while the filter is on.
                if (FilterLen != 0 && !CheckFilterParams())
                {
                    // For these two brand labels the warning leaves out the first download-error
                    // line. The text is otherwise the same.
                    if ((RefMain.BrandLabel == "Nordenia") || (RefMain.BrandLabel == "Jalrotra"))
                    {
                        MessageBox.Show(RefMain.ResMsg.GetString("Filter_Param_Invalid") + "\r\n" +
                                        RefMain.ResMsg.GetString("Filter_Param_Condition") + "\r\n",
                                        RefMain.ResMsg.GetString("DownloadError_Title"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    }
                    else
                    {
                        MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
                                        RefMain.ResMsg.GetString("Filter_Param_Invalid") + "\r\n" +
                                        RefMain.ResMsg.GetString("Filter_Param_Condition") + "\r\n",
                                        RefMain.ResMsg.GetString("DownloadError_Title"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    RefMain.tabMain.Enabled = true;
                    return;
                }

                // "s{id}c" must be answered with "g{id}" before anything on the device is changed.
                // A result of 0 goes to the common error message, and 2 ends the click without a
                // message.
                int ModID = RefMain.connection.ModuleID;
                Answer = RefMain.connection.WaitForAnswer("s" + ModID.ToString() + "c",
                    "g" + ModID.ToString(), AnswerTimeOut, false);
                if (Answer == 0)
                {
                    // s-Meldung wurde nicht beantwortet!
                    throw new ApplicationException("no answer");
                }
                else if (Answer == 2)
                {
                    RefMain.tabMain.Enabled = true;
                    return;
                }

                // stop tracking and autostart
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

                // Filter in Hardware setzen
                Answer = RefMain.connection.WaitForAnswer("s" + ModID.ToString() + "fi+" + FilterLen.ToString()
                    + "+" + GlitchSpike.ToString() + "+" + GlitchError.ToString(),
                    "g" + ModID.ToString() + "fi?", AnswerTimeOut, false);
                // Command format is "s{id}fi+len+spike+error". For example, module 3 with length
                // 32, spike 4 and error 2 gives "s3fi+32+4+2". A result of 2 leads to the firmware
                // version query.
                if (Answer == 0)
                {
                    // s-Meldung wurde nicht beantwortet!
                    throw new ApplicationException("no answer");
                }
                else if (Answer == 2)
                {
                    //Prüfen, ob es überhaupt eine Firmware mit Filter gibt
                    Answer = RefMain.connection.WaitForAnswer("s" + ModID.ToString() + "sv",
                        "g" + ModID.ToString() + "sv+",
                        AnswerTimeOut, false);
                    // Without a version answer sMoreAnswer still holds an earlier reply.
                    if (Answer != 1)
                    {
                        throw new ApplicationException("no answer");
                    }
                    // The reply text from index 4 on is parsed as the version. Below 500, the
                    // filter is flagged inactive on the main form, and EnableFilter then forces
                    // Off and disables On.
                    if (Convert.ToInt32(RefMain.sMoreAnswer.Substring(4)) < 500)
                    {
                        RefMain.bFilterActive = false;
                        EnableFilter(false);
                        MessageBox.Show(RefMain.ResMsg.GetString("No_filter"), RefMain.ResMsg.GetString("Error"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // After the version check the click ends without saving, whether or not the
                    // filter was disabled.
                    RefMain.tabMain.Enabled = true;
                    return;
                }

                // Den Filter auch in die Eeprom schreiben
                Answer = RefMain.connection.WaitForAnswer("s" + ModID.ToString() + "s",
                    "g" + ModID.ToString() + "s", AnswerTimeOut, false);
                // Answer now holds the reply to the EEPROM save; a refusal (2) ends the download
                // without the success status.
                if (Answer == 0)
                {
                    // s-Meldung wurde nicht beantwortet!
                    throw new ApplicationException("no answer");
                }
                else if (Answer == 2)
                {
                    RefMain.tabMain.Enabled = true;
                    return;
                }

                // Alles gut gelaufen, kurze Zeit "Setting wurde geladen" anzeigen
                RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");

            }
            catch (ApplicationException)
            {
                // Every missing answer lands here with one shared message. The lines after the
                // catch still run.
                MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
                                RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" +
                                RefMain.ResMsg.GetString("DownloadError_Line3"),
                        RefMain.ResMsg.GetString("DownloadError_Title"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            
			// Reached after success and after a caught failure; both clear the gold marking.
			RefMain.tabMain.Enabled = true;
            ChangeDownloadColor(true);
        }
        
        /// <summary>
        /// The effective enable is the request ANDed with RefMain.bFilterActive. The inputs and
        /// their labels are enabled only when that holds and On is checked. Needs SetMain to have
        /// run.
        /// </summary>
        public void EnableFilter(bool bEnable)
		{
			bEnable = (bEnable && RefMain.bFilterActive);
			
			//Filter ist deaktiviert
			if (!RefMain.bFilterActive)
			{
				//falls es eingestellt war, wird es auch im Widget disabled
				rbOff.Checked = true;
				rbOn.Enabled = false;
			}
			else
				rbOn.Enabled = true;

			nUDFilterLength.Enabled = bEnable && rbOn.Checked;
			tbSpikeSuppr.Enabled = bEnable && rbOn.Checked;
			tbErrorSuppr.Enabled = bEnable && rbOn.Checked;
			lbFilterlen.Enabled = bEnable && rbOn.Checked;
			lbSpikeSuppPairs.Enabled = bEnable && rbOn.Checked;
			lbErrorSupp.Enabled = bEnable && rbOn.Checked;
        }

		/// <summary>
		/// Neither radio handler tests Checked, so each also runs when its own button is cleared.
		/// Off zeroes all three values, and their change events mark the button gold.
		/// </summary>
		private void rbOff_CheckedChanged(object sender, System.EventArgs e)
		{
			nUDFilterLength.Text = "0";
			tbSpikeSuppr.Text = "0";
			tbErrorSuppr.Text = "0";
            EnableFilter(false);
            ChangeDownloadColor(false);
		}

		/// <summary>
		/// Turning On preloads the maximum length 32 and enables the inputs only if the filter is
		/// available.
		/// </summary>
		private void rbOn_CheckedChanged(object sender, System.EventArgs e)
		{
			nUDFilterLength.Text = "32";
			EnableFilter(RefMain.bFilterActive);	
            ChangeDownloadColor(false);
        }
		
		/// <summary>
		///  Check if parameter are valide
		/// </summary>
		private bool CheckFilterParams()
		{
			int FilterLen = GetFilterLen();
			int GlitchSpike = GetFilterSpikeSuppr();
			int GlitchError = GetFilterErrorSuppr();
			
			// Valid when 40% of the length is at least twice the spike value plus the error value.
			// Length 32 gives 12.8, so spike 4 with error 4 (12) passes, while spike 5 with error
			// 3 (13) fails.
			if (0.4*FilterLen >= 2*GlitchSpike + GlitchError)
			{
				return true;
			}
			return false;
		}

        #endregion
        #region "EventHandling"
        private void nUDFilterLen_TextChanged(object sender, System.EventArgs e)
		{
			// Keeps the length at 0 or within 2..32, so 1 becomes 2. A negative value matches the
			// first test, and the second test then sets it to 0.
			int FilterLen = GetFilterLen();

			//Werte müssen in bestimmten Bereich liegen
			if (FilterLen < 2 && FilterLen != 0)
				nUDFilterLength.Text = "2";
			if (FilterLen < 0)
				nUDFilterLength.Text = "0";
			if (FilterLen > 32)
				nUDFilterLength.Text = "32";

            ChangeDownloadColor(false);
		}

		private void tbSpikeSuppr_TextChanged(object sender, System.EventArgs e)
		{
			// Values below 0 become 0. Values above 16 are replaced with 8, not capped at 16.
			int GlitchSpike = GetFilterSpikeSuppr();

			//Werte müssen in bestimmten Bereich liegen
			if (GlitchSpike < 0)
				tbSpikeSuppr.Text = "0";
			if (GlitchSpike > 16)
				tbSpikeSuppr.Text = "8";

            ChangeDownloadColor(false);
        }

		private void tbErrorSuppr_TextChanged(object sender, System.EventArgs e)
		{
			// Values below 0 become 0. Values above 32 are replaced with 16.
			int GlitchError = GetFilterErrorSuppr();

			//Werte müssen in bestimmten Bereich liegen
			if (GlitchError < 0)
				tbErrorSuppr.Text = "0";
			if (GlitchError > 32)
				tbErrorSuppr.Text = "16";

            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Gold marks values changed since the last download, and reset restores the default
        /// colour. Neither happens until SetMain has set ChangeSettings.
        /// </summary>
        public void ChangeDownloadColor(bool reset)
        {
            if (ChangeSettings)
            {
                if (reset)
                {
                    btDownloadFilter.BackColor = Color.Empty;
                }
                else
                {
                    btDownloadFilter.BackColor = Color.Gold;
                }
            }
        }
        #endregion
        #region "Generated code"
        protected override void Dispose(bool disposing)
		{
			if (disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The event wiring here connects the spinner's ValueChanged and the text boxes'
		/// TextChanged to the clamping handlers, and the radios to the on/off handlers. Off starts
		/// checked, and the spinner maximum is 32.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(Filter));

			gbFilterFunction = new System.Windows.Forms.GroupBox();
			gbOn = new System.Windows.Forms.GroupBox();
			lbFilterSets = new System.Windows.Forms.Label();
			pbFormulaFilter = new System.Windows.Forms.PictureBox();
			lbFilterLengthNumb = new System.Windows.Forms.Label();
			nUDFilterLength = new System.Windows.Forms.NumericUpDown();
			rbOff = new System.Windows.Forms.RadioButton();
			lbErrorSupp = new System.Windows.Forms.Label();
			lbSpikeSuppPairs = new System.Windows.Forms.Label();
			lbFilterlen = new System.Windows.Forms.Label();
			tbErrorSuppr = new System.Windows.Forms.TextBox();
			tbSpikeSuppr = new System.Windows.Forms.TextBox();
			rbOn = new System.Windows.Forms.RadioButton();
			btDownloadFilter = new System.Windows.Forms.Button();
			gbFilterFunction.SuspendLayout();
			gbOn.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pbFormulaFilter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(nUDFilterLength)).BeginInit();
			this.SuspendLayout();
			// 
			// gbFilterFunction
			// 
			this.gbFilterFunction.Controls.Add(this.gbOn);
			resources.ApplyResources(this.gbFilterFunction, "gbFilterFunction");
			this.gbFilterFunction.Name = "gbFilterFunction";
			this.gbFilterFunction.TabStop = false;
			// 
			// gbOn
			// 
			this.gbOn.Controls.Add(this.lbFilterSets);
			this.gbOn.Controls.Add(this.pbFormulaFilter);
			this.gbOn.Controls.Add(this.lbFilterLengthNumb);
			this.gbOn.Controls.Add(this.nUDFilterLength);
			this.gbOn.Controls.Add(this.rbOff);
			this.gbOn.Controls.Add(this.lbErrorSupp);
			this.gbOn.Controls.Add(this.lbSpikeSuppPairs);
			this.gbOn.Controls.Add(this.lbFilterlen);
			this.gbOn.Controls.Add(this.tbErrorSuppr);
			this.gbOn.Controls.Add(this.tbSpikeSuppr);
			this.gbOn.Controls.Add(this.rbOn);
			resources.ApplyResources(this.gbOn, "gbOn");
			this.gbOn.Name = "gbOn";
			this.gbOn.TabStop = false;
			// 
			// lbFilterSets
			// 
			resources.ApplyResources(this.lbFilterSets, "lbFilterSets");
			this.lbFilterSets.Name = "lbFilterSets";
			// 
			// pbFormulaFilter
			// 
			resources.ApplyResources(this.pbFormulaFilter, "pbFormulaFilter");
			this.pbFormulaFilter.BackColor = System.Drawing.Color.Transparent;
			this.pbFormulaFilter.Name = "pbFormulaFilter";
			this.pbFormulaFilter.TabStop = false;
			// 
			// lbFilterLengthNumb
			// 
			resources.ApplyResources(this.lbFilterLengthNumb, "lbFilterLengthNumb");
			this.lbFilterLengthNumb.Name = "lbFilterLengthNumb";
			// 
			// nUDFilterLength
			// 
			resources.ApplyResources(this.nUDFilterLength, "nUDFilterLength");
			this.nUDFilterLength.Maximum = new System.Decimal(new int[] {
            32,
            0,
            0,
            0});
			this.nUDFilterLength.Name = "nUDFilterLength";
			this.nUDFilterLength.ValueChanged += new System.EventHandler(this.nUDFilterLen_TextChanged);
			// 
			// rbOff
			// 
			this.rbOff.Checked = true;
			resources.ApplyResources(this.rbOff, "rbOff");
			this.rbOff.Name = "rbOff";
			this.rbOff.TabStop = true;
			this.rbOff.UseVisualStyleBackColor = true;
			this.rbOff.CheckedChanged += new System.EventHandler(this.rbOff_CheckedChanged);
			// 
			// lbErrorSupp
			// 
			resources.ApplyResources(this.lbErrorSupp, "lbErrorSupp");
			this.lbErrorSupp.Name = "lbErrorSupp";
			// 
			// lbSpikeSuppPairs
			// 
			resources.ApplyResources(this.lbSpikeSuppPairs, "lbSpikeSuppPairs");
			this.lbSpikeSuppPairs.Name = "lbSpikeSuppPairs";
			// 
			// lbFilterlen
			// 
			resources.ApplyResources(this.lbFilterlen, "lbFilterlen");
			this.lbFilterlen.Name = "lbFilterlen";
			// 
			// tbErrorSuppr
			// 
			resources.ApplyResources(this.tbErrorSuppr, "tbErrorSuppr");
			this.tbErrorSuppr.Name = "tbErrorSuppr";
			this.tbErrorSuppr.TextChanged += new System.EventHandler(this.tbErrorSuppr_TextChanged);
			// 
			// tbSpikeSuppr
			// 
			resources.ApplyResources(this.tbSpikeSuppr, "tbSpikeSuppr");
			this.tbSpikeSuppr.Name = "tbSpikeSuppr";
			this.tbSpikeSuppr.TextChanged += new System.EventHandler(this.tbSpikeSuppr_TextChanged);
			// 
			// rbOn
			// 
			resources.ApplyResources(this.rbOn, "rbOn");
			this.rbOn.Name = "rbOn";
			this.rbOn.TabStop = true;
			this.rbOn.UseVisualStyleBackColor = true;
			this.rbOn.CheckedChanged += new System.EventHandler(this.rbOn_CheckedChanged);
			// 
			// btDownloadFilter
			// 
			resources.ApplyResources(this.btDownloadFilter, "btDownloadFilter");
			this.btDownloadFilter.Name = "btDownloadFilter";
			this.btDownloadFilter.Click += new System.EventHandler(this.btDownloadFilter_Click);
			// 
			// Filter
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.btDownloadFilter);
			this.Controls.Add(this.gbFilterFunction);
			this.Name = "Filter";
			gbFilterFunction.ResumeLayout(false);
			gbOn.ResumeLayout(false);
			gbOn.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(pbFormulaFilter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(nUDFilterLength)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
