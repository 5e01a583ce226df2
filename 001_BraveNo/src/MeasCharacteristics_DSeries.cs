/*
 * A WinForms control that lets the user pick one of five measurement modes with radio buttons,
 * maps the choice to an integer code 0–4, and sends it to the connected module through
 * RefMain.connection. SetMain must be called before the download button is used, because the click
 * handler reads RefMain, and it also turns on the button highlighting. Changing the selection
 * colours the button gold. A successful download clears the colour. The download sends three
 * commands in order and clears the main form's tracking and auto-start state between the first and
 * second.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace BraveNo
{
    public class MeasCharacteristics_DSeries : UserControl
    {
        private frmMain RefMain;
        /// <summary>
        /// Timeout passed to every WaitForAnswer call here, in whatever unit WaitForAnswer expects.
        /// </summary>
        private const int AnswerTimeOut = 200;
        private GroupBox gbMeasChar;
        private GroupBox gbStdMeasChar;
        private RadioButton rbNormal;
        private RadioButton rbFast;
        private RadioButton rbTimed;
        private RadioButton rbPrecise;
        private RadioButton rbMovingTarget;
        private Button btDownloadMeasChar_DSeries;
        /// <summary>
        /// Stays false until SetMain runs, so ChangeDownloadColor does nothing before then, for
        /// example when SetCharacteristic is called first.
        /// </summary>
        private bool ChangeSettings;

        public MeasCharacteristics_DSeries()
        {
            InitializeComponent();
        }

        public void SetMain(frmMain FrmMain)
        {
            this.RefMain = FrmMain;
            ChangeSettings = true;
        }

        /// <summary>
        /// Precise maps to 2 and Timed to 3. If no button is checked, the result is 0, the same
        /// code as Normal.
        /// </summary>
        public Int32 GetCharacteristic()
        {
            int iMeasCharacteristic = 0;
            if (rbNormal.Checked)
            {
                iMeasCharacteristic = 0;
            }
            else if (rbFast.Checked)
            {
                iMeasCharacteristic = 1;
            }
            else if (rbPrecise.Checked)
            {
                iMeasCharacteristic = 2;
            }
            else if (rbTimed.Checked)
            {
                iMeasCharacteristic = 3;
            }
            else if (rbMovingTarget.Checked)
            {
                iMeasCharacteristic = 4;
            }
            return iMeasCharacteristic;
        }

        /// <summary>
        /// Inverse of GetCharacteristic. A value outside 0–4 leaves the selection unchanged.
        /// Checking a button unchecks its siblings in the group, which raises CheckedChanged and
        /// marks the button gold once SetMain has run.
        /// </summary>
        public void SetCharacteristic(int iMeasCharacteristic)
        {
            if (iMeasCharacteristic == 0)
            {
                rbNormal.Checked = true;
            }
            else if (iMeasCharacteristic == 1)
            {
                rbFast.Checked = true;
            }
            else if (iMeasCharacteristic == 2)
            {
                rbPrecise.Checked = true;
            }
            else if (iMeasCharacteristic == 3)
            {
                rbTimed.Checked = true;
            }
            else if (iMeasCharacteristic == 4)
            {
                rbMovingTarget.Checked = true;
            }
        }

        private void btDownloadMeasChar_DSeries_Click(object sender, EventArgs e)
        {
            try
            {
                Int32 iAnswer = 0;
                // The main tabs stay disabled while commands are pending. The early returns and
                // the final line re-enable them.
                RefMain.tabMain.Enabled = false;
                Int32 Client_ID = RefMain.connection.ModuleID;
                // With ModuleID 5 this sends "s5c" and expects "g5". A result of 0 counts as no
                // answer, and 2 abandons the download silently; any other value continues.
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
                // Flags are cleared, both auto-start configurations are disabled and unchecked,
                // and all four buffering readouts are stopped before the mode changes.
                RefMain.AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
                RefMain.autoStart.unCheck();
                RefMain.UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
                RefMain.UserAutoStart.unCheck();
                RefMain.trackingBuffering.trackingbufferingControl.StopReadOut();
                RefMain.UserTrackingBuffering.trackingbufferingControl.StopReadOut();
                RefMain.AutoStartConfigBufferingControl.StopReadOut();
                RefMain.UserAutoStartConfigBufferingControl.StopReadOut();

                // With ModuleID 5 and Fast selected, this sends "s5mc+1" and expects "g5mc?".
                iAnswer = RefMain.connection.WaitForAnswer("s" + Client_ID.ToString() + "mc+" + GetCharacteristic().ToString(),
                    "g" + Client_ID.ToString() + "mc?", AnswerTimeOut, false);
                if (iAnswer == 0)
                {
                    throw new ApplicationException("no answer");
                }
                else if (iAnswer == 2)
                {
                    RefMain.tabMain.Enabled = true;
                    return;
                }
                // The third command only checks for 0; a result of 2 is not handled separately
                // here.
                if (RefMain.connection.WaitForAnswer("s" + Client_ID.ToString() + "s", "g" + Client_ID.ToString() + "s", AnswerTimeOut, false) == 0)
                {
                    throw new ApplicationException("no answer");
                }
                // The highlight is cleared only after all three commands got an answer.
                ChangeDownloadColor(true);
                RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");
            }
            catch (ApplicationException)
            {
                // Every "no answer" throw ends here, with a warning built from three resource
                // lines.
                MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1")
                    + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line2")
                    + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line3"),
                    RefMain.ResMsg.GetString("DownloadError_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Runs after both success and a handled failure, so the tabs become usable again.
            RefMain.tabMain.Enabled = true;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasCharacteristics_DSeries));
            this.gbMeasChar = new GroupBox();
            this.gbStdMeasChar = new GroupBox();
            this.rbMovingTarget = new RadioButton();
            this.rbTimed = new RadioButton();
            this.rbPrecise = new RadioButton();
            this.rbFast = new RadioButton();
            this.rbNormal = new RadioButton();
            this.btDownloadMeasChar_DSeries = new Button();
            this.gbMeasChar.SuspendLayout();
            this.gbStdMeasChar.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMeasChar
            // 
            this.gbMeasChar.Controls.Add(this.gbStdMeasChar);
            resources.ApplyResources(this.gbMeasChar, "gbMeasChar");
            this.gbMeasChar.Name = "gbMeasChar";
            this.gbMeasChar.TabStop = false;
            // 
            // gbStdMeasChar
            // 
            this.gbStdMeasChar.Controls.Add(this.rbMovingTarget);
            this.gbStdMeasChar.Controls.Add(this.rbTimed);
            this.gbStdMeasChar.Controls.Add(this.rbPrecise);
            this.gbStdMeasChar.Controls.Add(this.rbFast);
            this.gbStdMeasChar.Controls.Add(this.rbNormal);
            resources.ApplyResources(this.gbStdMeasChar, "gbStdMeasChar");
            this.gbStdMeasChar.Name = "gbStdMeasChar";
            this.gbStdMeasChar.TabStop = false;
            // 
            // rbMovingTarget
            // 
            resources.ApplyResources(this.rbMovingTarget, "rbMovingTarget");
            this.rbMovingTarget.Name = "rbMovingTarget";
            this.rbMovingTarget.UseVisualStyleBackColor = true;
            this.rbMovingTarget.CheckedChanged += new EventHandler(this.rbMovingTarget_CheckedChanged);
            // 
            // rbTimed
            // 
            resources.ApplyResources(this.rbTimed, "rbTimed");
            this.rbTimed.Name = "rbTimed";
            this.rbTimed.UseVisualStyleBackColor = true;
            this.rbTimed.CheckedChanged += new EventHandler(this.rbTimed_CheckedChanged);
            // 
            // rbPrecise
            // 
            resources.ApplyResources(this.rbPrecise, "rbPrecise");
            this.rbPrecise.Name = "rbPrecise";
            this.rbPrecise.UseVisualStyleBackColor = true;
            this.rbPrecise.CheckedChanged += new EventHandler(this.rbPrecise_CheckedChanged);
            // 
            // rbFast
            // 
            resources.ApplyResources(this.rbFast, "rbFast");
            this.rbFast.Name = "rbFast";
            this.rbFast.UseVisualStyleBackColor = true;
            this.rbFast.CheckedChanged += new EventHandler(this.rbFast_CheckedChanged);
            // 
            // rbNormal
            // 
            this.rbNormal.Checked = true;
            resources.ApplyResources(this.rbNormal, "rbNormal");
            this.rbNormal.Name = "rbNormal";
            this.rbNormal.TabStop = true;
            this.rbNormal.UseVisualStyleBackColor = true;
            this.rbNormal.CheckedChanged += new EventHandler(this.rbNormal_CheckedChanged);
            // 
            // btDownloadMeasChar_DSeries
            // 
            resources.ApplyResources(this.btDownloadMeasChar_DSeries, "btDownloadMeasChar_DSeries");
            this.btDownloadMeasChar_DSeries.Name = "btDownloadMeasChar_DSeries";
            this.btDownloadMeasChar_DSeries.Click += new EventHandler(this.btDownloadMeasChar_DSeries_Click);
            // 
            // MeasCharacteristics_DSeries
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btDownloadMeasChar_DSeries);
            this.Controls.Add(this.gbMeasChar);
            this.Name = "MeasCharacteristics_DSeries";
            this.gbMeasChar.ResumeLayout(false);
            this.gbStdMeasChar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// true restores the default colour, and false sets gold to show unsent changes. This does
        /// nothing while ChangeSettings is false.
        /// </summary>
        public void ChangeDownloadColor(bool reset)
        {
            if (ChangeSettings)
            {
                if (reset)
                {
                    // Reset Color
                    btDownloadMeasChar_DSeries.BackColor = System.Drawing.Color.Empty;
                }
                else
                {
                    // Set color to show that something needs to be downloaded.
                    btDownloadMeasChar_DSeries.BackColor = System.Drawing.Color.Gold;
                }
            }
        }

        /// <summary>
        /// Switching buttons fires this for both the unchecked and the newly checked button, so the
        /// colour is set twice; the result is the same.
        /// </summary>
        private void rbNormal_CheckedChanged(object sender, EventArgs e)
        {
            ChangeDownloadColor(false);
        }

        private void rbFast_CheckedChanged(object sender, EventArgs e)
        {
            ChangeDownloadColor(false);
        }

        private void rbPrecise_CheckedChanged(object sender, EventArgs e)
        {
            ChangeDownloadColor(false);
        }

        private void rbTimed_CheckedChanged(object sender, EventArgs e)
        {
            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Same as the other four handlers: any change in selection marks the button gold.
        /// </summary>
        private void rbMovingTarget_CheckedChanged(object sender, EventArgs e)
        {
            ChangeDownloadColor(false);
        }

    }
}
