/*
 * Lets the user pick either an RS422 output or an SSI output with its options (Gray or binary
 * coding, attached error bit, attached error code, 23 or 24 bits) and what to output on error (a
 * replacement value, the latest valid value or an error code), then downloads that choice to the
 * connected device. GetSSIConfig and SetSSIConfig translate between the controls and a bit mask;
 * GetSSIErrorValue and SetSSIErrorValue translate between the error controls and one integer,
 * where 0 or more is a replacement value, -1 the latest valid value and -2 the error code. SetMain
 * must run before any handler that reads RefMain, and it also arms the yellow "unsent changes"
 * marking of the download button. The download handler sends commands through
 * RefMain.connection.WaitForAnswer, treating a result of 0 as no answer and 2 as command not
 * found, and locks the extended options when the firmware reports a version below 500.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace BraveNo
{
    using System.Resources;

    public partial class SSI : UserControl
    {
        /// <summary>
        /// Main form whose connection, flags, resource strings and buffering controls this control
        /// reads and changes; null until SetMain runs.
        /// </summary>
        private frmMain RefMain;
        /// <summary>
        /// Timeout handed to every WaitForAnswer call below; its unit is whatever WaitForAnswer
        /// uses.
        /// </summary>
        const int AnswerTimeOut = 200;
        /// <summary>
        /// Stays false until SetMain, so ChangeDownloadColor leaves the button color alone while
        /// the controls are filled in before the main form is attached.
        /// </summary>
        private bool ChangeSettings = false;

        public SSI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called once before the control is used; from then on every settings change
        /// colors the download button.
        /// </summary>
        public void SetMain(frmMain FrmMain)
        {
            this.RefMain = FrmMain;
            ChangeSettings = true;
        }

        /// <summary>
        /// Sending the new settings to the device.
        /// The device can be reset to activate the new settings or
        /// everything was sent without reset.
        /// </summary>
        private void btDownloadSSI_Click(object sender, EventArgs e)
        {
            // A missing answer throws ApplicationException, which the catch turns into a download
            // error message; the early returns below re-enable tabMain themselves and skip the
            // button color reset at the end.
            try
            {
                int lRetVal;
                // Blocks the rest of the UI during the command exchange; every exit path below
                // sets it back to true.
                this.RefMain.tabMain.Enabled = false;
                int configSSI = GetSSIConfig();
                var id = RefMain.connection.ModuleID;

                // The first command's result is tested only after the tracking and buffering state
                // below has been stopped, so that state is stopped even when the device does not
                // answer.
                lRetVal = RefMain.connection. WaitForAnswer("s" + id + "c", "g" + id, AnswerTimeOut, false);

                this.RefMain.bTrackingStarted = false;
                this.RefMain.bUserTrackingStarted = false;
                this.RefMain.bTrackingBufferingStarted = false;
                this.RefMain.bUserTrackingBufferingStarted = false;
                this.RefMain.bAutoStartConfigStarted = false;
                this.RefMain.bUserAutoStartConfigStarted = false;

                this.RefMain.AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
                this.RefMain.autoStart.unCheck();

                this.RefMain.UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
                this.RefMain.UserAutoStart.unCheck();

                this.RefMain.trackingBuffering.trackingbufferingControl.StopReadOut();
                this.RefMain.UserTrackingBuffering.trackingbufferingControl.StopReadOut();
                this.RefMain.AutoStartConfigBufferingControl.StopReadOut();
                this.RefMain.UserAutoStartConfigBufferingControl.StopReadOut();

                // A result of 2 for this first command ends the download silently with nothing
                // else sent.
                if (lRetVal == 0) //No Answer
                {
                    throw new ApplicationException("no answer");
                }
                else if (lRetVal == 2)
                {
                    this.RefMain.tabMain.Enabled = true;
                    return;
                }

                // Greater than zero exactly when rBSSI is checked, because GetSSIConfig adds 0x01
                // in that case and adds nothing otherwise.
                if (configSSI > 0)	//SSI is used!
                {
                    // The sign is sent explicitly, e.g. GetSSIErrorValue() == -1 gives "SSIe-1"
                    // and 1000 gives "SSIe+1000".
                    string StrOp = "+";
                    int iErrorVal = GetSSIErrorValue();

                    if (iErrorVal < 0)
                        StrOp = "-";

                    // Without an SSI interface no command is sent, and lRetVal keeps the first
                    // answer, which is neither 0 nor 2 at this point, so the checks below pass.
                    if (this.RefMain.connection.ssiInterface)
                        lRetVal = RefMain.connection.WaitForAnswer("s" + id + "SSIe" + StrOp + Math.Abs(iErrorVal), "g" + id + "SSIe?", AnswerTimeOut, false);

                    if (lRetVal == 0) //No Answer
                    {
                        throw new ApplicationException("no answer");
                    }
                    else if (lRetVal == 2) //Command not found
                    {
                        //AppFirmware Version old
                        lRetVal = RefMain.connection.WaitForAnswer("s" + id + "sv", "g" + id + "sv+", AnswerTimeOut, false);
                        // Without a version answer sMoreAnswer still holds an earlier reply.
                        if (lRetVal != 1)
                        {
                            throw new ApplicationException("no answer");
                        }

                        // The answer after the first four characters is parsed as the firmware
                        // version. Below 500 the extended SSI options are not supported, so they
                        // are reset and locked.
                        if (Convert.ToInt32(RefMain.sMoreAnswer.Substring(4)) < 500)
                        {
                            NewSSIButtons(false);
                            this.RefMain.bNewSSIAvailabe = false;
                            MessageBox.Show(RefMain.ResMsg.GetString("Reduced_ssi"), RefMain.ResMsg.GetString("Error"), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        }
                        // Returning here skips sending the configuration mask.
                        this.RefMain.tabMain.Enabled = true;

                        return;
                    }

                    // Example: SSI with Gray coding and 23 bits gives 0x01 + 0x02 + 0x10 = 19,
                    // sent as "SSI+19".
                    if (this.RefMain.connection.ssiInterface)
                        lRetVal = RefMain.connection.WaitForAnswer("s" + id + "SSI+" + configSSI, "g" + id + "SSI?", AnswerTimeOut, false);

                    // Command not found for the mask: firmware below 500 only loses the extended
                    // options, while newer firmware gets SSI switched off entirely and the
                    // download button disabled.
                    if (lRetVal == 2) //Command not found
                    {
                        //AppFirmware Version old
                        lRetVal = RefMain.connection.WaitForAnswer("s" + id + "sv", "g" + id + "sv+", AnswerTimeOut, false);
                        if (lRetVal != 1)
                        {
                            throw new ApplicationException("no answer");
                        }

                        if (Convert.ToInt32(RefMain.sMoreAnswer.Substring(4)) < 500)
                        {
                            NewSSIButtons(false);
                            this.RefMain.bNewSSIAvailabe = false;
                            MessageBox.Show(RefMain.ResMsg.GetString("Reduced_ssi"), RefMain.ResMsg.GetString("Error"), MessageBoxButtons.OK,
                             MessageBoxIcon.Warning);
                        }
                        else
                        {
                            MessageBox.Show(RefMain.ResMsg.GetString("SSI_Deactivated"), RefMain.ResMsg.GetString("Error"), MessageBoxButtons.OK,
                             MessageBoxIcon.Warning);

                            // Mask 0 selects RS422 and resets all SSI options to their defaults.
                            SetSSIConfig(0);
                            this.RefMain.bSSIAvailabe = false;
                            this.btDownloadSSI.Enabled = false;
                            RefMain.bSSIActive = false;
                        }

                        this.RefMain.tabMain.Enabled = true;

                        return;
                    }

                    // The result of this command is checked here and not stored, so the lRetVal
                    // tests below still refer to the mask command.
                    if (RefMain.connection.WaitForAnswer("s" + id + "s", "g" + id + "s", AnswerTimeOut, false) == 0)	//No Answer
                    {
                        throw new ApplicationException("no answer");
                    }

                    if (lRetVal == 0)	//No Answer
                    {
                        throw new ApplicationException("no answer");
                    }
                    else if (lRetVal == 2) //Command not found
                    {
                        this.RefMain.tabMain.Enabled = true;

                        return;
                    }

                    //Ask the User to disconnect SSI, otherwise the device can lock up
                    MessageBox.Show(RefMain.ResMsg.GetString("SSI_Usage_Line1") + "\r\n" + RefMain.ResMsg.GetString("SSI_Usage_Line2") + "\r\n" +
                        RefMain.ResMsg.GetString("SSI_Usage_Line3"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else// SSI off, could be RS422/RS485 or either one off
                {
                    // When RS422/RS485 is reported off, nothing is sent and lRetVal keeps the
                    // first answer.
                    if (!this.RefMain.connection.rs422Rs485Off)
                        lRetVal = RefMain.connection.WaitForAnswer("s" + id + "SSI+0", "g" + id + "SSI?", AnswerTimeOut, false);

                    if (lRetVal == 0) {//No Answer
                        throw new ApplicationException("no answer");
                    }
                    else if (lRetVal == 2) //Command not found
                    {
                        // On D_SERIES devices a missing command is passed over quietly and SSI
                        // stays available; on other generations SSI is marked unavailable. Both
                        // paths reset the controls to RS422.
                        if (this.RefMain.deviceGeneration != PageEnable.DeviceGeneration.D_SERIES)
                        {
                            MessageBox.Show(RefMain.ResMsg.GetString("SSI_Deactivated"), RefMain.ResMsg.GetString("Error"), MessageBoxButtons.OK,
                             MessageBoxIcon.Warning);
                            this.RefMain.bSSIAvailabe = false;
                            this.btDownloadSSI.Enabled = false;
                            RefMain.bSSIActive = false;
                        }

                        SetSSIConfig(0);
                        this.RefMain.tabMain.Enabled = true;
                        return;
                    }

                    if (this.RefMain.connection.ssiInterface)
                    {
                        // Switching to RS422 runs SetSSIConfig(0), which sets the replacement
                        // value to 0, so this usually sends "SSIe+0".
                        lRetVal = RefMain.connection.WaitForAnswer("s" + id + "SSIe+" + (GetSSIErrorValue()), "g" + id + "SSIe?", AnswerTimeOut, false);

                        //Ask the User to disconnect SSI, otherwise the device can lock up
                        MessageBox.Show(RefMain.ResMsg.GetString("Disconnect_SSI"), RefMain.ResMsg.GetString("Advice"), MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);

                        // Only the answer to this final command is checked in this branch.
                        lRetVal = RefMain.connection.WaitForAnswer("s" + id+ "s", "g" + id+ "s", AnswerTimeOut, false);

                        if (lRetVal == 0)	//No Answer
                        {
                            throw new ApplicationException("no answer");
                        }
                    }
                }

                // Reached only when every checked answer arrived.
                RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");
            }
            catch (ApplicationException)
            {
                    // Only ApplicationException, thrown above for missing answers, is caught; the
                    // color reset and re-enable below still run after it.
                    MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
                        RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line3"),
                        RefMain.ResMsg.GetString("DownloadError_Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Marks the settings as sent by restoring the default button color.
            ChangeDownloadColor(true);
            this.RefMain.tabMain.Enabled = true;
        }

        /// <summary>
        /// With bShow false the extended options are forced back to their defaults (no error bit,
        /// 24 bits, no error code, replacement value) and disabled; with true they are enabled only
        /// while SSI is selected. Changing Checked here raises the usual handlers, which color the
        /// download button.
        /// </summary>
        public void NewSSIButtons(bool bShow)
        {
            if (!bShow)
                this.cbAttachErrBit.Checked = false;
            this.cbAttachErrBit.Enabled = bShow & rBSSI.Checked;

            if (!bShow)
                this.rb24bit.Checked = true;
            this.rb23bit.Enabled = bShow & rBSSI.Checked;

            if (!bShow)
                this.cbAttachErrCode.Checked = false;
            this.cbAttachErrCode.Enabled = bShow & rBSSI.Checked;

            if (!bShow)
                this.rbReplacementVal.Checked = true;
            // Depends only on the selected modes, not on bShow, since a replacement value is
            // allowed even with reduced SSI support.
            this.tbSSIErrorDec.Enabled = rBSSI.Checked && rbReplacementVal.Checked;

            if (!bShow)
                this.rbLatestValid.Checked = false;
            this.rbLatestValid.Enabled = bShow & rBSSI.Checked;

            if (!bShow)
                this.rbErrorCode.Checked = false;
            this.rbErrorCode.Enabled = bShow & rBSSI.Checked;
        }

        /// <summary>
        /// Keeps the replacement value within the selected width: 2^24 - 1 = 16777215 for 24 bits
        /// and 2^23 - 1 = 8388607 for 23 bits. With 23 bits, typing 9000000 shows a warning and
        /// sets the text to 8388607, which raises this handler again and then passes.
        /// </summary>
        private void tbSSIErrorDec_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Empty or non-numeric text throws here and the catch resets the text to "0".
                var vResult = Convert.ToInt32(this.tbSSIErrorDec.Text);
                int maxDecValue = 0;

                if (rb24bit.Checked)
                    maxDecValue = 16777215;
                else
                    maxDecValue = 8388607;

                if (vResult < 0 || vResult > maxDecValue)
                {
                    MessageBox.Show(RefMain.ResMsg.GetString("Invalid_SSIe"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (vResult < 0)
                        this.tbSSIErrorDec.Text = "0";
                    if (vResult > maxDecValue)
                        this.tbSSIErrorDec.Text = maxDecValue.ToString();
                }
            }
            catch (Exception ex)
            {
                RefMain.SetStatusText("tbSSIErrorDec_TextChanged: " + ex.Message, "Error", SEVERITY.Error);
                this.tbSSIErrorDec.Text = "0";
            }
        }

        /// <summary>
        /// Called once the device state is known; the download button follows RefMain.bSSIActive
        /// and the extended options follow RefMain.bNewSSIAvailabe.
        /// </summary>
        public void EnableSSI()
        {
            this.gBSerialPort.Enabled = true;
            this.gbErrorSSI.Enabled = rBSSI.Checked;
            this.btDownloadSSI.Enabled = RefMain.bSSIActive;
            NewSSIButtons(RefMain.bNewSSIAvailabe);
        }

        /// <summary>
        /// Also fires when rBSSI is unchecked. If SSI is not available the selection is pushed back
        /// to RS422, which raises rBRS422_CheckedChanged.
        /// </summary>
        private void rBSSI_CheckedChanged(object sender, EventArgs e)
        {
            if (RefMain.bSSIAvailabe)
            {
                // Reading and reapplying the current settings updates which option controls are
                // enabled for the newly selected mode.
                SetSSIConfig(GetSSIConfig());
                SetSSIErrorValue(GetSSIErrorValue());
                NewSSIButtons(RefMain.bNewSSIAvailabe);
            }
            else
            {
                this.rBRS422.Checked = true;
            }

            ChangeDownloadColor(false);
        }

        /// <summary>
        /// rBSSI and rBRS422 share a container, so each switch between them raises both handlers.
        /// </summary>
        private void rBRS422_CheckedChanged(object sender, EventArgs e)
        {
            SetSSIConfig(GetSSIConfig());
            SetSSIErrorValue(GetSSIErrorValue());
            ChangeDownloadColor(false);
        }

        private void rbErrorVal_CheckedChanged(object sender, EventArgs e)
        {
            SetSSIErrorValue(GetSSIErrorValue());
            ChangeDownloadColor(false);
        }

        private void rbLatestValid_CheckedChanged(object sender, EventArgs e)
        {
            SetSSIErrorValue(GetSSIErrorValue());
            ChangeDownloadColor(false);
        }

        private void rbErrorCode_CheckedChanged(object sender, EventArgs e)
        {
            SetSSIErrorValue(GetSSIErrorValue());
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Applies a mask in the format GetSSIConfig produces. Example: 0x1D = 29 selects SSI with
        /// binary coding, error bit, error code and 23 bits. Any mask with bit 0x01 clear selects
        /// RS422 and ignores the other bits.
        /// </summary>
        public void SetSSIConfig(int iSSIConfig)
        {
            if ((iSSIConfig & 0x01) == 0x01)
            {
                this.gbDataCoding.Enabled = true;
                this.rbGray.Enabled = true;
                this.rbBinary.Enabled = true;
                this.cbAttachErrBit.Enabled = true;
                this.cbAttachErrCode.Enabled = true;
                this.rb23bit.Enabled = true;
                this.rb24bit.Enabled = true;
                this.gb24bit.Enabled = true;
                this.gbErrorSSI.Enabled = true;

                // If rBSSI was not yet checked, this raises rBSSI_CheckedChanged, which reapplies
                // the current controls before the lines below apply the requested bits.
                this.rBSSI.Checked = true;

                if ((iSSIConfig & 0x02) == 0x02) this.rbGray.Checked = true; else this.rbBinary.Checked = true;
                if ((iSSIConfig & 0x04) == 0x04) this.cbAttachErrBit.Checked = true; else this.cbAttachErrBit.Checked = false;
                if ((iSSIConfig & 0x08) == 0x08) this.cbAttachErrCode.Checked = true; else this.cbAttachErrCode.Checked = false;
                if ((iSSIConfig & 0x10) == 0x10) this.rb23bit.Checked = true; else this.rb24bit.Checked = true;
            }
            else // RS422
            {
                this.rBRS422.Checked = true;

                this.rb24bit.Checked = true;
                this.rbBinary.Checked = true;
                this.cbAttachErrBit.Checked = false;
                this.cbAttachErrCode.Checked = false;
                this.rb23bit.Enabled = false;
                this.rb24bit.Enabled = false;
                this.gb24bit.Enabled = false;

                this.gbDataCoding.Enabled = false;
                this.rbGray.Enabled = false;
                this.rbBinary.Enabled = false;
                this.cbAttachErrBit.Enabled = false;
                this.cbAttachErrCode.Enabled = false;

                this.gbErrorSSI.Enabled = false;
                // 0 here means replacement value 0, so the error controls show that mode while
                // disabled.
                this.SetSSIErrorValue(0);
                this.gbErrorSSI.Enabled = false;
            }
        }

        /// <summary>
        /// Takes the integer format of GetSSIErrorValue. A value below -2 disables the text box but
        /// checks no error radio button.
        /// </summary>
        public void SetSSIErrorValue(int iSSIErrorValue)
        {
            if (iSSIErrorValue >= 0)
            {
                this.rbReplacementVal.Checked = true;
                this.tbSSIErrorDec.Enabled = true;
                this.lbRange23.Enabled = true;
                this.lbRange24.Enabled = true;

                if (rb24bit.Checked) { this.lbRange23.Hide(); this.lbRange24.Show(); }
                else { this.lbRange23.Show(); this.lbRange24.Hide(); }
                // Setting Text runs the range check in tbSSIErrorDec_TextChanged, so a value too
                // large for the selected width is clamped there.
                this.tbSSIErrorDec.Text = "" + iSSIErrorValue;
            }
            else
            {
                this.tbSSIErrorDec.Enabled = false;
                this.lbRange23.Enabled = false;
                this.lbRange24.Enabled = false;

                if (iSSIErrorValue == -1)
                    this.rbLatestValid.Checked = true;
                else if (iSSIErrorValue == -2)
                    this.rbErrorCode.Checked = true;
            }
        }

        /// <summary>
        /// Builds the mask by adding one flag per selected option; with RS422 selected it returns 0
        /// whatever the SSI options show.
        /// </summary>
        public int GetSSIConfig()
        {
            int iRetVal = 0;

            if (this.rBSSI.Checked)
            {
                iRetVal += 0x01;
                if (this.rbGray.Checked) iRetVal += 0x02;
                if (this.cbAttachErrBit.Checked) iRetVal += 0x04;
                if (this.cbAttachErrCode.Checked) iRetVal += 0x08;
                if (this.rb23bit.Checked) iRetVal += 0x10;
            }

            return iRetVal;
        }

        /// <summary>
        /// Returns 0 when no error radio button is checked. Non-numeric text makes Convert.ToInt32
        /// throw here, and a replacement value of 0 or less is written back as "0".
        /// </summary>
        public int GetSSIErrorValue()
        {
            int iRetVal = 0;
            if (this.rbReplacementVal.Checked)
            {
                iRetVal = Convert.ToInt32(this.tbSSIErrorDec.Text);
                if (iRetVal <= 0)
                {
                    iRetVal = 0;
                    this.tbSSIErrorDec.Text = "0";
                }
            }
            else if (this.rbLatestValid.Checked)
                iRetVal = -1;
            else if (this.rbErrorCode.Checked)
                iRetVal = -2;

            return iRetVal;
        }

        /// <summary>
        /// CheckedChanged also fires on uncheck, so each switch of width runs both this handler and
        /// rb23bit_CheckedChanged.
        /// </summary>
        private void rb24bit_CheckedChanged(object sender, EventArgs e)
        {
            this.lbRange23.Hide();
            this.lbRange24.Show();
            ChangeDownloadColor(false);
        }

        private void rb23bit_CheckedChanged(object sender, EventArgs e)
        {
            this.lbRange23.Show();
            this.lbRange24.Hide();
            // Narrows a value that was valid for 24 bits down to the 23-bit maximum; non-numeric
            // text throws here.
            if (Convert.ToInt32(this.tbSSIErrorDec.Text) > 8388607)
                this.tbSSIErrorDec.Text = "8388607";
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Disabling SSI while it is selected falls back to RS422.
        /// </summary>
        public void SetActivSSIInterface(bool enableSSI)
        {
            this.rBSSI.Enabled = enableSSI;

            if (rBSSI.Checked && !enableSSI)
                this.rBRS422.Checked = true;
        }

        /// <summary>
        /// true disables RS422. The fallback to SSI happens only if the connection reports an SSI
        /// interface; &amp; binds tighter than &amp;&amp;, so the first two conditions are combined
        /// first.
        /// </summary>
        public void SetActiv422Interface(bool disable422)
        {
            this.rBRS422.Enabled = !disable422;
            if (this.rBRS422.Checked & disable422 && RefMain.connection.ssiInterface)
                this.rBSSI.Checked = true;
        }

        /// <summary>
        /// Gold marks settings that have not been downloaded yet; default(Color) is Color.Empty,
        /// which returns the button to its inherited color. Without SetMain nothing changes.
        /// </summary>
        public void ChangeDownloadColor(bool reset)
        {
            if (ChangeSettings)
            {
                if (reset)
                    btDownloadSSI.BackColor = default(Color);
                else
                    btDownloadSSI.BackColor = Color.Gold;
            }
        }

        private void cbAttachErrBit_CheckedChanged(object sender, EventArgs e)
        {
            ChangeDownloadColor(false);
        }

        private void rbBinary_CheckedChanged(object sender, EventArgs e)
        {
            ChangeDownloadColor(false);
        }

        private void rbGray_CheckedChanged(object sender, EventArgs e)
        {
            ChangeDownloadColor(false);
        }

        private void cbAttachErrCode_CheckedChanged(object sender, EventArgs e)
        {
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Second TextChanged handler on the same box, so edits, including clamping by the range
        /// check, also color the download button.
        /// </summary>
        private void tbSSIErrorDec_TextChanged_1(object sender, EventArgs e)
        {
            ChangeDownloadColor(false);
        }
    }
}
