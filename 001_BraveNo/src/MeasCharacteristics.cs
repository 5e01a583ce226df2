/*
 * Builds a measuring characteristic from three radio buttons and two boxes, packs it into one byte
 * (repetitions in the high nibble, duration in the low nibble) and downloads it through
 * Connection.WaitForAnswer. Any change of the settings turns the download button gold, and a
 * successful download clears that mark. SetMain must run before the page is used, since it
 * supplies frmMain and enables the colour marking.
 */
using System;
using System.Windows.Forms;

namespace BraveNo
{
    /// <summary>
    /// Measuring characteristic page of CALROREX-B/C and FLS-C ("uc" command). The value is
    /// first * 16 + second, sent as "s&lt;id&gt;uc+&lt;first&gt;+&lt;second&gt;": the number of repeated measurements
    /// and the measurement duration. Moving target is uc+2+0 (32), offered only where
    /// frmMain.CheckForMovingTarget found it.
    /// </summary>
    public class MeasCharacteristics : UserControl
    {
        private frmMain RefMain;
        private const int AnswerTimeOut = 200;
        /// <summary>
        /// 2 in the high nibble and 0 in the low nibble gives 32.
        /// </summary>
        private const int MovingTarget = 2 * 16 + 0;
        private GroupBox gbMeasChar;
        private RadioButton rbStandard;
        private RadioButton rbOptimized;
        private RadioButton rbMovingTarget;
        private Label lbRepetitions;
        private NumericUpDown nudRepetitions;
        private Label lbDuration;
        private NumericUpDown nudDuration;
        private Button btDownloadMeasChar;
        /// <summary>
        /// Stays false until SetMain, so ChangeDownloadColor does nothing before then.
        /// </summary>
        private bool ChangeSettings;
        private bool bCALROREX_C_Mode;
        private bool bMovingTargetShown;

        public MeasCharacteristics()
        {
            InitializeComponent();
        }

        public void SetMain(frmMain FrmMain)
        {
            this.RefMain = FrmMain;
            ChangeSettings = true;
        }

        /// <summary>
        /// CALROREX-C has no moving target characteristic.
        /// </summary>
        public void SetCALROREX_C_Mode(bool bCALROREX_C)
        {
            bCALROREX_C_Mode = bCALROREX_C;
        }

        public void ShowMovingTarget(bool bShow)
        {
            // Reads bCALROREX_C_Mode at call time, so SetCALROREX_C_Mode must come first; a later
            // call does not hide the button.
            bMovingTargetShown = bShow && !bCALROREX_C_Mode;
            rbMovingTarget.Visible = bMovingTargetShown;
        }

        /// <summary>
        /// Gives first * 16 + second: 0 for standard, 32 for moving target.
        /// </summary>
        public Int32 GetCharacteristic()
        {
            if (rbMovingTarget.Checked)
            {
                return MovingTarget;
            }
            if (rbOptimized.Checked)
            {
                // Both boxes have a Maximum of 15, so each fits its nibble. For example, 3
                // repetitions and duration 5 give 3 * 16 + 5 = 53.
                return (int)nudRepetitions.Value * 16 + (int)nudDuration.Value;
            }
            // Standard gives 0 whatever the boxes hold.
            return 0;
        }

        /// <summary>
        /// Inverse of GetCharacteristic.
        /// </summary>
        public void SetCharacteristic(int iMeasCharacteristic)
        {
            // The masks keep only bits 4..7 and 0..3, so both results stay within the boxes' 0..15
            // range. For example, 53 gives 3 and 5. These changes and the radio checks below run
            // Settings_Changed, so loading a value can turn the button gold.
            nudRepetitions.Value = (iMeasCharacteristic & 0xF0) >> 4;
            nudDuration.Value = iMeasCharacteristic & 0x0F;
            if (iMeasCharacteristic == 0)
            {
                rbStandard.Checked = true;
            }
            else if (iMeasCharacteristic == MovingTarget && bMovingTargetShown)
            {
                rbMovingTarget.Checked = true;
            }
            else
            {
                // This also catches 32 while moving target is hidden; it then shows as Optimized
                // with 2 and 0.
                rbOptimized.Checked = true;
            }
        }

        private void btDownloadMeasChar_Click(object sender, EventArgs e)
        {
            try
            {
                Int32 iAnswer = 0;
                // Every path below enables the tab again: the early returns on 2 do it themselves,
                // and a caught ApplicationException reaches the last line.
                RefMain.tabMain.Enabled = false;
                Int32 Client_ID = RefMain.connection.ModuleID;
                // Only the prefix "g<id>" is matched. A result of 2 ends the download without a
                // message.
                iAnswer = RefMain.connection.WaitForAnswer("s" + Client_ID.ToString() + "c", "g" + Client_ID.ToString(), AnswerTimeOut, false);
                if (iAnswer == 0)
                {
                    throw new ApplicationException("no answer");
                }
                else if (iAnswer == 2)
                {
                    RefMain.tabMain.Enabled = true;
                    return;
                }
                // reset tracking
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

                // The device echoes both values, e.g. "s3uc+2+0" gives "g3uc+00000002+00000000".
                int iValue = GetCharacteristic();
                // iValue 53 sends "s3uc+3+5".
                iAnswer = RefMain.connection.WaitForAnswer("s" + Client_ID.ToString() + "uc+" + (iValue >> 4).ToString() + "+" + (iValue & 0x0F).ToString(),
                    "g" + Client_ID.ToString() + "uc+", AnswerTimeOut, false);
                if (iAnswer == 0)
                {
                    throw new ApplicationException("no answer");
                }
                else if (iAnswer == 2)
                {
                    RefMain.tabMain.Enabled = true;
                    return;
                }
                // Only 0 counts as a failure here; an error answer (2) goes on to the success
                // path.
                if (RefMain.connection.WaitForAnswer("s" + Client_ID.ToString() + "s", "g" + Client_ID.ToString() + "s", AnswerTimeOut, false) == 0)
                {
                    throw new ApplicationException("no answer");
                }
                ChangeDownloadColor(true);
                RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");
            }
            catch (ApplicationException)
            {
                // Reached only through the "no answer" exceptions thrown above.
                MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1")
                    + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line2")
                    + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line3"),
                    RefMain.ResMsg.GetString("DownloadError_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            RefMain.tabMain.Enabled = true;
        }

        /// <summary>
        /// rbStandard is checked before its handler is attached, so that check does not call
        /// Settings_Changed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasCharacteristics));
            this.gbMeasChar = new GroupBox();
            this.rbStandard = new RadioButton();
            this.rbOptimized = new RadioButton();
            this.rbMovingTarget = new RadioButton();
            this.lbRepetitions = new Label();
            this.nudRepetitions = new NumericUpDown();
            this.lbDuration = new Label();
            this.nudDuration = new NumericUpDown();
            this.btDownloadMeasChar = new Button();
            this.gbMeasChar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRepetitions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // gbMeasChar
            // 
            this.gbMeasChar.Controls.Add(this.rbStandard);
            this.gbMeasChar.Controls.Add(this.rbOptimized);
            this.gbMeasChar.Controls.Add(this.lbRepetitions);
            this.gbMeasChar.Controls.Add(this.nudRepetitions);
            this.gbMeasChar.Controls.Add(this.lbDuration);
            this.gbMeasChar.Controls.Add(this.nudDuration);
            this.gbMeasChar.Controls.Add(this.rbMovingTarget);
            resources.ApplyResources(this.gbMeasChar, "gbMeasChar");
            this.gbMeasChar.Name = "gbMeasChar";
            this.gbMeasChar.TabStop = false;
            // 
            // rbStandard
            // 
            this.rbStandard.Checked = true;
            resources.ApplyResources(this.rbStandard, "rbStandard");
            this.rbStandard.Name = "rbStandard";
            this.rbStandard.TabStop = true;
            this.rbStandard.CheckedChanged += new EventHandler(this.Settings_Changed);
            // 
            // rbOptimized
            // 
            resources.ApplyResources(this.rbOptimized, "rbOptimized");
            this.rbOptimized.Name = "rbOptimized";
            this.rbOptimized.CheckedChanged += new EventHandler(this.Settings_Changed);
            // 
            // rbMovingTarget
            // 
            resources.ApplyResources(this.rbMovingTarget, "rbMovingTarget");
            this.rbMovingTarget.Name = "rbMovingTarget";
            this.rbMovingTarget.CheckedChanged += new EventHandler(this.Settings_Changed);
            // 
            // lbRepetitions
            // 
            resources.ApplyResources(this.lbRepetitions, "lbRepetitions");
            this.lbRepetitions.Name = "lbRepetitions";
            // 
            // nudRepetitions
            // 
            resources.ApplyResources(this.nudRepetitions, "nudRepetitions");
            this.nudRepetitions.Maximum = 15;
            this.nudRepetitions.Name = "nudRepetitions";
            this.nudRepetitions.ValueChanged += new EventHandler(this.Settings_Changed);
            // 
            // lbDuration
            // 
            resources.ApplyResources(this.lbDuration, "lbDuration");
            this.lbDuration.Name = "lbDuration";
            // 
            // nudDuration
            // 
            resources.ApplyResources(this.nudDuration, "nudDuration");
            this.nudDuration.Maximum = 15;
            this.nudDuration.Name = "nudDuration";
            this.nudDuration.ValueChanged += new EventHandler(this.Settings_Changed);
            // 
            // btDownloadMeasChar
            // 
            resources.ApplyResources(this.btDownloadMeasChar, "btDownloadMeasChar");
            this.btDownloadMeasChar.Name = "btDownloadMeasChar";
            this.btDownloadMeasChar.Click += new EventHandler(this.btDownloadMeasChar_Click);
            // 
            // MeasCharacteristics
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btDownloadMeasChar);
            this.Controls.Add(this.gbMeasChar);
            this.Name = "MeasCharacteristics";
            this.gbMeasChar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRepetitions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDuration)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// true restores the default colour; false marks the button gold to show that a download is
        /// pending.
        /// </summary>
        public void ChangeDownloadColor(bool reset)
        {
            if (ChangeSettings)
            {
                if (reset)
                {
                    // Reset Color
                    btDownloadMeasChar.BackColor = System.Drawing.Color.Empty;
                }
                else
                {
                    // Set color to show that something needs to be downloaded.
                    btDownloadMeasChar.BackColor = System.Drawing.Color.Gold;
                }
            }
        }

        private void Settings_Changed(object sender, EventArgs e)
        {
            // The boxes only take effect with Optimized, as GetCharacteristic shows.
            nudRepetitions.Enabled = rbOptimized.Checked;
            nudDuration.Enabled = rbOptimized.Checked;
            ChangeDownloadColor(false);
        }
    }
}
