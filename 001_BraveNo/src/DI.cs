/*
 * A WinForms user control that edits one digital input's mode and sends it over the main form's
 * connection. The mode radio buttons store a numeric code in iDIMode through their MouseUp or
 * CheckedChanged handlers. They then call UpdateDI1Mode, which enables or shows controls for the
 * current device generation and passes the code to the main form through SetDI1Mode.
 * UpdateDI1Check does the reverse and pushes iDIMode into the buttons, with m_bUpdatingCheck
 * raised so the handlers do not feed back. SetMain must run before any handler that reaches
 * RefMain. Download and read send text commands and wait for each answer, aborting through an
 * exception when none comes.
 */
namespace BraveNo
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public class DI : UserControl
    {
        /// <summary>
        /// Passed as the timeout argument of every WaitForAnswer call in this control.
        /// </summary>
        private const int AnswerTimeOut = 800;
        private const int DefDIMode = 0;
        private GroupBox gbDigitalInput;
        private GroupBox groupBox11;
        private Label label1;
        private Label label10;
        private Label label11;
        private Label label2;
        private RadioButton DI1ModeRead;
        private RadioButton DI1ModeSingleSensorTimedTr;
        private RadioButton DI1ModeSingleSensorTracking;
        private RadioButton DI1ModeSingleSensorUserTimedTr;
        private RadioButton DI1ModeSingleSensorUserTracking;
        private RadioButton DI1ModeTrackingBuf;
        private RadioButton DI1ModeTriggerDistance;
        private RadioButton DI1ModeTriggerUserDistance;
        private RadioButton DI1ModeUserTrackingBuf;
        public RadioButton rbDI1Active;
        public RadioButton rbDI1Inactive;
        internal Button btDownloadDI1;
        private Button btGetDI1;
        private Container components;
        /// <summary>
        /// Mode code: 0 inactive, 1 read, 2 trigger distance, 3 single sensor tracking, 4 tracking
        /// buffer, 8 timed, and 5, 6, 7, 9 for the user variants, as mapped in UpdateDI1Check.
        /// </summary>
        private short iDIMode;
        /// <summary>
        /// Raised only inside UpdateDI1Check. While it is set, the mode handlers and UpdateDI1Mode
        /// return early, so setting Checked from code does not rewrite iDIMode or redo the layout.
        /// </summary>
        private bool m_bUpdatingCheck;
        /// <summary>
        /// Null until SetMain. Every handler that talks to the device or calls UpdateDI1Mode
        /// dereferences it.
        /// </summary>
        private frmMain RefMain;
        private TextBox tbDI1SampleTime;
        private TextBox tbDI1UserSampleTime;
        private TextBox tbDI1Value;
        /// <summary>
        /// False until SetMain. It gates ChangeDownloadColor, so the CheckedChanged and TextChanged
        /// events raised before wiring do not mark the download button.
        /// </summary>
        private bool ChangeSettings;

        public DI()
        {
            this.InitializeComponent();
            // Set after InitializeComponent has attached the handlers, so it is false before any
            // user event can arrive.
            this.m_bUpdatingCheck = false;
        }

        /// <summary>
        /// With reset false it paints the download button gold to mark settings not yet sent. With
        /// reset true it assigns an empty Color, which makes the button take its default background
        /// again. Both do nothing until SetMain has run.
        /// </summary>
        public void ChangeDownloadColor(bool reset)
        {
            if (this.ChangeSettings)
            {
                if (reset)
                {
                    this.btDownloadDI1.BackColor = new Color();
                }
                else
                {
                    this.btDownloadDI1.BackColor = Color.Gold;
                }
            }
        }

        private void DI1ModeRead_CheckedChanged(object sender, EventArgs e)
        {
            this.ChangeDownloadColor(false);
        }

        /// <summary>
        /// The non-user mode buttons set their code on mouse release. Their CheckedChanged handlers
        /// only mark the download button.
        /// </summary>
        private void DI1ModeReadOut_ButtonUp(object sender, MouseEventArgs e)
        {
            if (!this.m_bUpdatingCheck)
            {
                this.iDIMode = 1;
                this.UpdateDI1Mode();
            }
        }

        private void DI1ModeSingle_ButtonUp(object sender, MouseEventArgs e)
        {
            if (!this.m_bUpdatingCheck)
            {
                this.iDIMode = 2;
                this.UpdateDI1Mode();
            }
        }

        private void DI1ModeSingleSensorTimedTr_CheckedChanged(object sender, EventArgs e)
        {
            this.ChangeDownloadColor(false);
        }

        private void DI1ModeSingleSensorTracking_CheckedChanged(object sender, EventArgs e)
        {
            this.ChangeDownloadColor(false);
        }

        private void DI1ModeTracking_ButtonUp(object sender, MouseEventArgs e)
        {
            if (!this.m_bUpdatingCheck)
            {
                this.iDIMode = 3;
                this.UpdateDI1Mode();
            }
        }

        private void DI1ModeTrackingBuf_ButtonUp(object sender, MouseEventArgs e)
        {
            if (!this.m_bUpdatingCheck)
            {
                this.iDIMode = 4;
                this.UpdateDI1Mode();
            }
        }

        private void DI1ModeTrackingBuf_CheckedChanged(object sender, EventArgs e)
        {
            this.ChangeDownloadColor(false);
        }

        /// <summary>
        /// Wired to the MouseUp event of DI1ModeSingleSensorTimedTr, so clicking that button stores
        /// code 8.
        /// </summary>
        private void DI1ModeTrackingTmr_ButtonUp(object sender, MouseEventArgs e)
        {
            if (!this.m_bUpdatingCheck)
            {
                this.iDIMode = 8;
                this.UpdateDI1Mode();
            }
        }

        private void DI1ModeTriggerDistance_CheckedChanged(object sender, EventArgs e)
        {
            this.ChangeDownloadColor(false);
        }

        /// <summary>
        /// Wired to DI1ModeTriggerUserDistance and stores code 5. It does not test Checked, so it
        /// also runs when its button is being cleared.
        /// </summary>
        private void DI1ModeUserSingle_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.m_bUpdatingCheck)
            {
                this.iDIMode = 5;
                this.UpdateDI1Mode();
                this.ChangeDownloadColor(false);
            }
        }

        /// <summary>
        /// Wired to DI1ModeSingleSensorUserTracking and stores code 6. Like the other user-mode
        /// handlers, it runs on both checking and clearing.
        /// </summary>
        private void DI1ModeUserTracking_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.m_bUpdatingCheck)
            {
                this.iDIMode = 6;
                this.UpdateDI1Mode();
                this.ChangeDownloadColor(false);
            }
        }

        /// <summary>
        /// Wired to DI1ModeUserTrackingBuf and stores code 7.
        /// </summary>
        private void DI1ModeUserTrackingBuf_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.m_bUpdatingCheck)
            {
                this.iDIMode = 7;
                this.UpdateDI1Mode();
                this.ChangeDownloadColor(false);
            }
        }

        /// <summary>
        /// Wired to DI1ModeSingleSensorUserTimedTr and stores code 9.
        /// </summary>
        private void DI1ModeUserTrackingTmr_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.m_bUpdatingCheck)
            {
                this.iDIMode = 9;
                this.UpdateDI1Mode();
                this.ChangeDownloadColor(false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Parses the text with the current culture. Empty or non-numeric text throws
        /// FormatException.
        /// </summary>
        public float GetSampleTime()
        {
            return Convert.ToSingle(this.tbDI1SampleTime.Text);
        }

        /// <summary>
        /// Same parsing as GetSampleTime, but reads the user sample-time box.
        /// </summary>
        public float GetUserSampleTime()
        {
            return Convert.ToSingle(this.tbDI1UserSampleTime.Text);
        }

        /// <summary>
        /// Builds the control tree and takes layout and texts from resources. Handler names do not
        /// match their buttons: DI1ModeTriggerDistance's MouseUp goes to DI1ModeSingle_ButtonUp
        /// (code 2), DI1ModeSingleSensorTracking's goes to DI1ModeTracking_ButtonUp (code 3), and
        /// DI1ModeTriggerUserDistance's CheckedChanged goes to DI1ModeUserSingle_CheckedChanged
        /// (code 5).
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DI));
            this.gbDigitalInput = new GroupBox();
            this.groupBox11 = new GroupBox();
            this.tbDI1UserSampleTime = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.DI1ModeSingleSensorUserTimedTr = new RadioButton();
            this.DI1ModeUserTrackingBuf = new RadioButton();
            this.DI1ModeSingleSensorUserTracking = new RadioButton();
            this.DI1ModeTriggerUserDistance = new RadioButton();
            this.DI1ModeSingleSensorTimedTr = new RadioButton();
            this.label11 = new Label();
            this.tbDI1SampleTime = new TextBox();
            this.label10 = new Label();
            this.tbDI1Value = new TextBox();
            this.btGetDI1 = new Button();
            this.DI1ModeTrackingBuf = new RadioButton();
            this.DI1ModeSingleSensorTracking = new RadioButton();
            this.DI1ModeTriggerDistance = new RadioButton();
            this.DI1ModeRead = new RadioButton();
            this.rbDI1Active = new RadioButton();
            this.rbDI1Inactive = new RadioButton();
            this.btDownloadDI1 = new Button();
            this.gbDigitalInput.SuspendLayout();
            this.groupBox11.SuspendLayout();
            base.SuspendLayout();
            this.gbDigitalInput.Controls.Add(this.groupBox11);
            this.gbDigitalInput.Controls.Add(this.rbDI1Active);
            this.gbDigitalInput.Controls.Add(this.rbDI1Inactive);
            resources.ApplyResources(this.gbDigitalInput, "gbDigitalInput");
            this.gbDigitalInput.Name = "gbDigitalInput";
            this.gbDigitalInput.TabStop = false;
            this.groupBox11.Controls.Add(this.tbDI1UserSampleTime);
            this.groupBox11.Controls.Add(this.label1);
            this.groupBox11.Controls.Add(this.label2);
            this.groupBox11.Controls.Add(this.DI1ModeSingleSensorUserTimedTr);
            this.groupBox11.Controls.Add(this.DI1ModeUserTrackingBuf);
            this.groupBox11.Controls.Add(this.DI1ModeSingleSensorUserTracking);
            this.groupBox11.Controls.Add(this.DI1ModeTriggerUserDistance);
            this.groupBox11.Controls.Add(this.DI1ModeSingleSensorTimedTr);
            this.groupBox11.Controls.Add(this.label11);
            this.groupBox11.Controls.Add(this.tbDI1SampleTime);
            this.groupBox11.Controls.Add(this.label10);
            this.groupBox11.Controls.Add(this.tbDI1Value);
            this.groupBox11.Controls.Add(this.btGetDI1);
            this.groupBox11.Controls.Add(this.DI1ModeTrackingBuf);
            this.groupBox11.Controls.Add(this.DI1ModeSingleSensorTracking);
            this.groupBox11.Controls.Add(this.DI1ModeTriggerDistance);
            this.groupBox11.Controls.Add(this.DI1ModeRead);
            resources.ApplyResources(this.groupBox11, "groupBox11");
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.TabStop = false;
            resources.ApplyResources(this.tbDI1UserSampleTime, "tbDI1UserSampleTime");
            this.tbDI1UserSampleTime.Name = "tbDI1UserSampleTime";
            this.tbDI1UserSampleTime.TextChanged += new EventHandler(this.tbDI1UserSampleTime_TextChanged);
            this.label1.BackColor = Color.Lavender;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label2.BackColor = Color.Lavender;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.DI1ModeSingleSensorUserTimedTr.BackColor = Color.Lavender;
            resources.ApplyResources(this.DI1ModeSingleSensorUserTimedTr, "DI1ModeSingleSensorUserTimedTr");
            this.DI1ModeSingleSensorUserTimedTr.Name = "DI1ModeSingleSensorUserTimedTr";
            this.DI1ModeSingleSensorUserTimedTr.UseVisualStyleBackColor = false;
            this.DI1ModeSingleSensorUserTimedTr.CheckedChanged += new EventHandler(this.DI1ModeUserTrackingTmr_CheckedChanged);
            this.DI1ModeUserTrackingBuf.BackColor = Color.Lavender;
            resources.ApplyResources(this.DI1ModeUserTrackingBuf, "DI1ModeUserTrackingBuf");
            this.DI1ModeUserTrackingBuf.Name = "DI1ModeUserTrackingBuf";
            this.DI1ModeUserTrackingBuf.UseVisualStyleBackColor = false;
            this.DI1ModeUserTrackingBuf.CheckedChanged += new EventHandler(this.DI1ModeUserTrackingBuf_CheckedChanged);
            this.DI1ModeSingleSensorUserTracking.BackColor = Color.Lavender;
            resources.ApplyResources(this.DI1ModeSingleSensorUserTracking, "DI1ModeSingleSensorUserTracking");
            this.DI1ModeSingleSensorUserTracking.Name = "DI1ModeSingleSensorUserTracking";
            this.DI1ModeSingleSensorUserTracking.UseVisualStyleBackColor = false;
            this.DI1ModeSingleSensorUserTracking.CheckedChanged += new EventHandler(this.DI1ModeUserTracking_CheckedChanged);
            this.DI1ModeTriggerUserDistance.BackColor = Color.Lavender;
            resources.ApplyResources(this.DI1ModeTriggerUserDistance, "DI1ModeTriggerUserDistance");
            this.DI1ModeTriggerUserDistance.Name = "DI1ModeTriggerUserDistance";
            this.DI1ModeTriggerUserDistance.UseVisualStyleBackColor = false;
            this.DI1ModeTriggerUserDistance.CheckedChanged += new EventHandler(this.DI1ModeUserSingle_CheckedChanged);
            resources.ApplyResources(this.DI1ModeSingleSensorTimedTr, "DI1ModeSingleSensorTimedTr");
            this.DI1ModeSingleSensorTimedTr.Name = "DI1ModeSingleSensorTimedTr";
            this.DI1ModeSingleSensorTimedTr.CheckedChanged += new EventHandler(this.DI1ModeSingleSensorTimedTr_CheckedChanged);
            this.DI1ModeSingleSensorTimedTr.MouseUp += new MouseEventHandler(this.DI1ModeTrackingTmr_ButtonUp);
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            resources.ApplyResources(this.tbDI1SampleTime, "tbDI1SampleTime");
            this.tbDI1SampleTime.Name = "tbDI1SampleTime";
            this.tbDI1SampleTime.TextChanged += new EventHandler(this.tbDI1SampleTime_TextChanged);
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            resources.ApplyResources(this.tbDI1Value, "tbDI1Value");
            this.tbDI1Value.Name = "tbDI1Value";
            this.tbDI1Value.ReadOnly = true;
            resources.ApplyResources(this.btGetDI1, "btGetDI1");
            this.btGetDI1.Name = "btGetDI1";
            this.btGetDI1.Click += new EventHandler(this.btGetDI1_Click);
            resources.ApplyResources(this.DI1ModeTrackingBuf, "DI1ModeTrackingBuf");
            this.DI1ModeTrackingBuf.Name = "DI1ModeTrackingBuf";
            this.DI1ModeTrackingBuf.CheckedChanged += new EventHandler(this.DI1ModeTrackingBuf_CheckedChanged);
            this.DI1ModeTrackingBuf.MouseUp += new MouseEventHandler(this.DI1ModeTrackingBuf_ButtonUp);
            resources.ApplyResources(this.DI1ModeSingleSensorTracking, "DI1ModeSingleSensorTracking");
            this.DI1ModeSingleSensorTracking.Name = "DI1ModeSingleSensorTracking";
            this.DI1ModeSingleSensorTracking.CheckedChanged += new EventHandler(this.DI1ModeSingleSensorTracking_CheckedChanged);
            this.DI1ModeSingleSensorTracking.MouseUp += new MouseEventHandler(this.DI1ModeTracking_ButtonUp);
            resources.ApplyResources(this.DI1ModeTriggerDistance, "DI1ModeTriggerDistance");
            this.DI1ModeTriggerDistance.Name = "DI1ModeTriggerDistance";
            this.DI1ModeTriggerDistance.CheckedChanged += new EventHandler(this.DI1ModeTriggerDistance_CheckedChanged);
            this.DI1ModeTriggerDistance.MouseUp += new MouseEventHandler(this.DI1ModeSingle_ButtonUp);
            resources.ApplyResources(this.DI1ModeRead, "DI1ModeRead");
            this.DI1ModeRead.Name = "DI1ModeRead";
            this.DI1ModeRead.CheckedChanged += new EventHandler(this.DI1ModeRead_CheckedChanged);
            this.DI1ModeRead.MouseUp += new MouseEventHandler(this.DI1ModeReadOut_ButtonUp);
            resources.ApplyResources(this.rbDI1Active, "rbDI1Active");
            this.rbDI1Active.Name = "rbDI1Active";
            this.rbDI1Active.CheckedChanged += new EventHandler(this.rbDI1Active_CheckedChanged);
            this.rbDI1Active.MouseUp += new MouseEventHandler(this.rbDI1Active_MouseUp);
            resources.ApplyResources(this.rbDI1Inactive, "rbDI1Inactive");
            this.rbDI1Inactive.Name = "rbDI1Inactive";
            this.rbDI1Inactive.CheckedChanged += new EventHandler(this.rbDI1Inactive_CheckedChanged);
            this.rbDI1Inactive.MouseUp += new MouseEventHandler(this.rbDI1Inactive_MouseUp);
            resources.ApplyResources(this.btDownloadDI1, "btDownloadDI1");
            this.btDownloadDI1.Name = "btDownloadDI1";
            this.btDownloadDI1.Click += new EventHandler(this.btDownloadDI1_Click);
            base.Controls.Add(this.gbDigitalInput);
            base.Controls.Add(this.btDownloadDI1);
            resources.ApplyResources(this, "$this");
            base.Name = "DI";
            this.gbDigitalInput.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Appends a fixed suffix to the group box title. Each call appends it again.
        /// </summary>
        public void Init()
        {
            this.gbDigitalInput.Text = this.gbDigitalInput.Text + " " + "sNDI1";
        }

        private void btDownloadDI1_Click(object sender, EventArgs e)
        {
            // Stays 0 when the input is inactive or no mode button is checked. This is the code
            // sent in the DI1 command.
            int digIOMode = 0;
            try
            {
                // Disabled for the whole exchange and set back after the try block.
                this.RefMain.tabMain.Enabled = false;
                int nModuleID = this.RefMain.connection.ModuleID;
                // Both user flags are cleared first and are set again only in the user-mode
                // branches below. A non-user download therefore always leaves them false, even if
                // the first command gets no answer.
                this.RefMain.connection.bUserDist = false;
                this.RefMain.connection.bUserTracking = false;
                // A return value of 0 means no answer. The throw skips straight to the catch
                // before the main form's tracking flags below are cleared.
                if (this.RefMain.connection.WaitForAnswer(
                        "s" + nModuleID + "c",
                        "g" + nModuleID, AnswerTimeOut, false) == 0)
                {
                    throw new ApplicationException("no answer");
                }
                // Clears every started flag and stops the readout of both tracking-buffer views
                // and both auto-start controls, so none keeps reading under the old mode.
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
                // The first checked button in this chain decides the code. If the input is active
                // but no mode button is checked, none of the branches matches and code 0 is sent.
                if (!this.rbDI1Active.Checked)
                {
                    digIOMode = 0;
                }
                else if (this.DI1ModeRead.Checked)
                {
                    digIOMode = 1;
                }
                else if (this.DI1ModeTriggerDistance.Checked)
                {
                    digIOMode = 2;
                }
                else if (this.DI1ModeSingleSensorTracking.Checked)
                {
                    digIOMode = 3;
                }
                else if (this.DI1ModeTrackingBuf.Checked)
                {
                    // Buffered tracking first sends the sample time with the f+ command, then
                    // repeats the c command, and only then falls through to the DI1 command.
                    digIOMode = 4;
                    int tSample = 0;
                    if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        // A sample time of 0.5 is sent as 500 here, so D_SERIES devices get the
                        // value scaled by 1000 and the others, below, by 100. Text that is empty
                        // or does not parse makes Convert throw FormatException, which is shown
                        // as an input error.
                        tSample = Convert.ToInt32(Convert.ToSingle(this.tbDI1SampleTime.Text) * 1000f);
                    }
                    else
                    {
                        // Other generations scale by 100, so 0.5 becomes 50. Convert.ToInt32
                        // rounds the float to the nearest integer, and a product outside the int
                        // range throws OverflowException.
                        tSample = Convert.ToInt32(Convert.ToSingle(this.tbDI1SampleTime.Text) * 100f);
                    }
                    if (this.RefMain.connection.WaitForAnswer(
                            "s" + nModuleID + "f+" + tSample.ToString(),
                            "g" + nModuleID, AnswerTimeOut, false) == 0)
                    {
                        throw new ApplicationException("no answer");
                    }
                    if (this.RefMain.connection.WaitForAnswer(
                            "s" + nModuleID + "c",
                            "g" + nModuleID, AnswerTimeOut, false) == 0)
                    {
                        throw new ApplicationException("no answer");
                    }
                }
                else if (this.DI1ModeSingleSensorTimedTr.Checked)
                {
                    // Same two-command sequence as code 4, using the same sample-time box and the
                    // same scaling per generation.
                    digIOMode = 8;
                    int tSample = 0;
                    if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                    {
                        tSample = Convert.ToInt32(Convert.ToSingle(this.tbDI1SampleTime.Text) * 1000f);
                    }
                    else
                    {
                        tSample = Convert.ToInt32(Convert.ToSingle(this.tbDI1SampleTime.Text) * 100f);
                    }
                    if (this.RefMain.connection.WaitForAnswer(
                            "s" + nModuleID + "f+" + tSample.ToString(),
                            "g" + nModuleID, AnswerTimeOut, false) == 0)
                    {
                        throw new ApplicationException("no answer");
                    }
                    if (this.RefMain.connection.WaitForAnswer(
                            "s" + nModuleID + "c",
                            "g" + nModuleID, AnswerTimeOut, false) == 0)
                    {
                        throw new ApplicationException("no answer");
                    }
                }
                else if (this.DI1ModeTriggerUserDistance.Checked)
                {
                    // The user distance mode only raises the connection's user-distance flag and
                    // sends no extra command.
                    digIOMode = 5;
                    this.RefMain.connection.bUserDist = true;
                }
                else if (this.DI1ModeSingleSensorUserTracking.Checked)
                {
                    digIOMode = 6;
                    // The user tracking mode only raises the user-tracking flag.
                    this.RefMain.connection.bUserTracking = true;
                }
                else if (this.DI1ModeUserTrackingBuf.Checked)
                {
                    digIOMode = 7;
                    this.RefMain.connection.bUserTracking = true;
                    // The user sample time is always scaled by 100, whatever the generation, so
                    // 0.2 becomes 20. It is sent with the uf+ command.
                    int tSample = Convert.ToInt32(Convert.ToSingle(this.tbDI1UserSampleTime.Text) * 100f);
                    if (this.RefMain.connection.WaitForAnswer(
                            "s" + nModuleID + "uf+" + tSample.ToString(), "g" + nModuleID, AnswerTimeOut, false) == 0)
                    {
                        throw new ApplicationException("no answer");
                    }
                    if (this.RefMain.connection.WaitForAnswer(
                            "s" + nModuleID + "c",
                            "g" + nModuleID, AnswerTimeOut, false) == 0)
                    {
                        throw new ApplicationException("no answer");
                    }
                }
                else if (this.DI1ModeSingleSensorUserTimedTr.Checked)
                {
                    digIOMode = 9;
                    this.RefMain.connection.bUserTracking = true;
                    // Same as code 7, apart from the code.
                    int tSample = Convert.ToInt32(Convert.ToSingle(this.tbDI1UserSampleTime.Text) * 100f);
                    if (this.RefMain.connection.WaitForAnswer(
                            "s" + nModuleID + "uf+" + tSample.ToString(), "g" + nModuleID, AnswerTimeOut, false) == 0)
                    {
                        throw new ApplicationException("no answer");
                    }
                    if (this.RefMain.connection.WaitForAnswer(
                            "s" + nModuleID + "c",
                            "g" + nModuleID, AnswerTimeOut, false) == 0)
                    {
                        throw new ApplicationException("no answer");
                    }
                }
                // Sends the chosen code, formatted by the main form's ConvertInt with argument 8.
                // The expected answer must start with g, the module ID and DI1.
                if (this.RefMain.connection.WaitForAnswer(
                        "s" + nModuleID + "DI1+" + this.RefMain.ConvertInt(digIOMode, 8),
                        "g" + nModuleID + "DI1", AnswerTimeOut, false) == 0)
                {
                    throw new ApplicationException("no answer");
                }
                // The last command. It is sent only after every earlier command was answered.
                if (this.RefMain.connection.WaitForAnswer(
                        "s" + nModuleID + "s",
                        "g" + nModuleID + "s", AnswerTimeOut, false) == 0)
                {
                    throw new ApplicationException("no answer");
                }
                // On EDS_C, an active input sets the DIO flag and clears the AO flag. An inactive
                // input clears only the DIO flag and leaves AO as it was.
                if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
                {
                    if (this.rbDI1Active.Checked)
                    {
                        this.RefMain.bEDS_AO = false;
                        this.RefMain.bEDS_DIO = true;
                    }
                    else
                    {
                        this.RefMain.bEDS_DIO = false;
                    }
                }
                // The gold mark is removed only after the whole sequence succeeded.
                this.ChangeDownloadColor(true);
                this.RefMain.lbStatusLine.Text = this.RefMain.ResMsg.GetString("Status_DownloadOk");
            }
            catch (ApplicationException)
            {
                // Every no-answer throw above ends here. Commands that were already answered stay
                // applied on the device, and the flags cleared above stay cleared.
                MessageBox.Show(this.RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
                                this.RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" +
                                this.RefMain.ResMsg.GetString("DownloadError_Line3"),
                                this.RefMain.ResMsg.GetString("DownloadError_Title"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (FormatException)
            {
                // Raised by parsing a sample-time box. By then the first command has been sent and
                // the tracking flags and readouts have been stopped.
                MessageBox.Show(this.RefMain.ResMsg.GetString("FormatCheck_Line1"),
                                this.RefMain.ResMsg.GetString("FormatCheck_Title"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (OverflowException)
            {
                // Raised when a scaled sample time does not fit an int.
                MessageBox.Show(this.RefMain.ResMsg.GetString("SampleTimeCheck_Line1"),
                                this.RefMain.ResMsg.GetString("SampleTimeCheck_Title"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Reached after both success and a shown error, so the tab control is re-enabled on
            // every handled path. An exception of another type leaves it disabled.
            this.RefMain.tabMain.Enabled = true;
        }

        /// <summary>
        /// Asks the device for the input state and shows it in the read-only value box.
        /// </summary>
        private void btGetDI1_Click(object sender, EventArgs e)
        {
            try
            {
                this.RefMain.tabMain.Enabled = false;
                int nModuleID = this.RefMain.connection.ModuleID;
                // A return of 0 means no answer. A return of 2 leaves quietly after re-enabling
                // the tab control. Any other value goes on to parse the reply tail, which is taken
                // from the main form's sMoreAnswer.
                int iAnswer =
                    this.RefMain.connection.WaitForAnswer(
                        "s" + nModuleID + "RI",
                        "g" + nModuleID + "RI+", AnswerTimeOut, false);
                if(iAnswer == 0)
                {
                    throw new ApplicationException("no answer");
                }
                else if( iAnswer == 2 )
                {
                    this.RefMain.tabMain.Enabled = true;
                    return;
                }
                // Only 0 or 1 are accepted. A reply of "1" shows 1, while a reply of "5" shows the
                // download error box and leaves the value box unchanged.
                int iTarget = Convert.ToUInt16(this.RefMain.sMoreAnswer);
                if ((iTarget != 0) && (iTarget != 1))
                {
                    MessageBox.Show(this.RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
                                    this.RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" +
                                    this.RefMain.ResMsg.GetString("DownloadError_Line3"),
                                    this.RefMain.ResMsg.GetString("DownloadError_Title"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    this.tbDI1Value.Text = iTarget.ToString();
                }
            }
            catch (ApplicationException)
            {
                MessageBox.Show(this.RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
                                this.RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" +
                                this.RefMain.ResMsg.GetString("DownloadError_Line3"),
                                this.RefMain.ResMsg.GetString("DownloadError_Title"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Re-enabled after a result, an invalid value or a caught missing answer.
            this.RefMain.tabMain.Enabled = true;
        }

        private void rbDI1Active_CheckedChanged(object sender, EventArgs e)
        {
            this.ChangeDownloadColor(false);
        }

        private void rbDI1Active_MouseUp(object sender, MouseEventArgs e)
        {
            // Only when no mode was ever chosen and no mode button is checked does switching the
            // input on pick a default: trigger distance on D_SERIES, where the read button is
            // hidden, and read state elsewhere.
            if (((((((this.iDIMode == 0) && !this.DI1ModeRead.Checked) && (!this.DI1ModeTriggerDistance.Checked && !this.DI1ModeSingleSensorTracking.Checked)) && ((!this.DI1ModeTrackingBuf.Checked && !this.DI1ModeSingleSensorTimedTr.Checked) && !this.DI1ModeTriggerUserDistance.Checked)) && (!this.DI1ModeSingleSensorUserTracking.Checked && !this.DI1ModeUserTrackingBuf.Checked)) && !this.DI1ModeSingleSensorUserTimedTr.Checked))
            {
                if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    this.DI1ModeTriggerDistance.Checked = true;
                }
                else
                {
                    this.DI1ModeRead.Checked = true;
                }
                // The code follows the default just checked: 2 on D_SERIES and 1 elsewhere.
                this.iDIMode = (short)(this.DI1ModeTriggerDistance.Checked ? 2 : 1);
            }
            // Runs in every case, so the enabling of the mode buttons follows the new active state
            // even when a mode was already set.
            this.UpdateDI1Mode();
        }

        private void rbDI1Inactive_CheckedChanged(object sender, EventArgs e)
        {
            this.ChangeDownloadColor(false);
        }

        /// <summary>
        /// Only the code is reset. The mode buttons keep their Checked state, so a later download
        /// after switching back to active sends the mode of the button still checked.
        /// </summary>
        private void rbDI1Inactive_MouseUp(object sender, MouseEventArgs e)
        {
            this.iDIMode = 0;
            this.UpdateDI1Mode();
        }

        /// <summary>
        /// Must run before the user can interact with the control. It also turns on marking of
        /// unsent changes.
        /// </summary>
        public void SetMain(frmMain FrmMain)
        {
            this.RefMain = FrmMain;
            this.ChangeSettings = true;
        }

        /// <summary>
        /// Only stores the code. UpdateDI1Check and then UpdateDI1Mode must follow for the buttons
        /// and layout to show it.
        /// </summary>
        public void SetMode(short iMode)
        {
            this.iDIMode = iMode;
        }

        /// <summary>
        /// Formats with the current culture, matching the culture Convert.ToSingle uses to read it
        /// back. The resulting TextChanged event marks the download button once SetMain has run.
        /// </summary>
        public void SetSampleTime(float tSample)
        {
            this.tbDI1SampleTime.Text = tSample.ToString();
        }

        public void SetUserSampleTime(float tUserSample)
        {
            this.tbDI1UserSampleTime.Text = tUserSample.ToString();
        }

        private void tbDI1SampleTime_TextChanged(object sender, EventArgs e)
        {
            this.ChangeDownloadColor(false);
        }

        private void tbDI1UserSampleTime_TextChanged(object sender, EventArgs e)
        {
            this.ChangeDownloadColor(false);
        }

        /// <summary>
        /// Raising the flag makes the mode handlers skip their work while Checked is set here. For
        /// example, code 8 checks active and DI1ModeSingleSensorTimedTr, and a code above 9 checks
        /// active with no mode button. The handlers that only color the download button do not test
        /// the flag, so they still run.
        /// </summary>
        public void UpdateDI1Check()
        {
            this.m_bUpdatingCheck = true;
            this.rbDI1Inactive.Checked = this.iDIMode == 0;
            this.rbDI1Active.Checked = this.iDIMode > 0;
            this.DI1ModeRead.Checked = this.iDIMode == 1;
            this.DI1ModeTriggerDistance.Checked = this.iDIMode == 2;
            this.DI1ModeSingleSensorTracking.Checked = this.iDIMode == 3;
            this.DI1ModeTrackingBuf.Checked = this.iDIMode == 4;
            this.DI1ModeSingleSensorTimedTr.Checked = this.iDIMode == 8;
            this.DI1ModeTriggerUserDistance.Checked = this.iDIMode == 5;
            this.DI1ModeSingleSensorUserTracking.Checked = this.iDIMode == 6;
            this.DI1ModeUserTrackingBuf.Checked = this.iDIMode == 7;
            this.DI1ModeSingleSensorUserTimedTr.Checked = this.iDIMode == 9;
            this.m_bUpdatingCheck = false;
        }

        /// <summary>
        /// Does nothing while UpdateDI1Check is running. Otherwise it rebuilds enabled and visible
        /// states from the active button and the device generation, and ends by passing the code to
        /// the main form.
        /// </summary>
        public void UpdateDI1Mode()
        {
            if (!this.m_bUpdatingCheck)
            {
                bool bActivated = this.rbDI1Active.Checked;
                this.DI1ModeRead.Enabled = bActivated;
                this.DI1ModeTriggerDistance.Enabled = bActivated;
                this.DI1ModeSingleSensorTracking.Enabled = bActivated;
                this.DI1ModeTrackingBuf.Enabled = bActivated;
                this.DI1ModeSingleSensorTimedTr.Enabled = bActivated;
                // The user modes and their sample-time controls are hidden again on every call, so
                // only the generation check below can show them.
                this.DI1ModeTriggerUserDistance.Visible = false;
                this.DI1ModeSingleSensorUserTracking.Visible = false;
                this.DI1ModeUserTrackingBuf.Visible = false;
                this.DI1ModeSingleSensorUserTimedTr.Visible = false;
                this.label2.Visible = false;
                this.tbDI1UserSampleTime.Visible = false;
                this.label1.Visible = false;
                // D_SERIES hides the read button. CALROREX_C and FLS_C show it together with the user
                // modes and their sample-time controls, which every other generation keeps hidden.
                if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    this.DI1ModeRead.Visible = false;
                }
                if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.CALROREX_C || 
                    this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.FLS_C)
                {
                    this.DI1ModeRead.Visible = true;
                    this.DI1ModeTriggerUserDistance.Visible = true;
                    this.DI1ModeSingleSensorUserTracking.Visible = true;
                    this.DI1ModeUserTrackingBuf.Visible = true;
                    this.DI1ModeSingleSensorUserTimedTr.Visible = true;
                    this.label2.Visible = true;
                    this.tbDI1UserSampleTime.Visible = true;
                    this.label1.Visible = true;
                    this.DI1ModeTriggerUserDistance.Enabled = bActivated;
                    this.DI1ModeSingleSensorUserTracking.Enabled = bActivated;
                    this.DI1ModeUserTrackingBuf.Enabled = bActivated;
                    this.DI1ModeSingleSensorUserTimedTr.Enabled = bActivated;
                    // These two labels follow the control's own Enabled state rather than the
                    // active button. Their Enabled value is set further down.
                    this.label2.Visible = this.Enabled;
                    this.tbDI1UserSampleTime.Enabled = bActivated;
                    this.label1.Visible = this.Enabled;
                }
                // On D_SERIES, reading the input needs only the active state. Other generations
                // also require the read mode to be checked.
                if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
                {
                    this.btGetDI1.Enabled = bActivated;
                    this.tbDI1Value.Enabled = bActivated;
                }
                else
                {
                    this.btGetDI1.Enabled = bActivated && this.DI1ModeRead.Checked;
                    this.tbDI1Value.Enabled = bActivated && this.DI1ModeRead.Checked;
                }
                // The sample-time box and its labels are enabled only for codes 4 and 8. The user
                // box is enabled only for codes 7 and 9, which overrides the value set in the
                // generation block above.
                this.tbDI1SampleTime.Enabled = bActivated &&
                                               (this.DI1ModeTrackingBuf.Checked || this.DI1ModeSingleSensorTimedTr.Checked);
                this.label10.Enabled = bActivated && (this.DI1ModeTrackingBuf.Checked || this.DI1ModeSingleSensorTimedTr.Checked);
                this.label11.Enabled = bActivated && (this.DI1ModeTrackingBuf.Checked || this.DI1ModeSingleSensorTimedTr.Checked);
                this.tbDI1UserSampleTime.Enabled = bActivated && (this.DI1ModeUserTrackingBuf.Checked || this.DI1ModeSingleSensorUserTimedTr.Checked);
                this.label1.Enabled = bActivated && (this.DI1ModeUserTrackingBuf.Checked || this.DI1ModeSingleSensorUserTimedTr.Checked);
                this.label2.Enabled = bActivated && (this.DI1ModeUserTrackingBuf.Checked || this.DI1ModeSingleSensorUserTimedTr.Checked);
                this.groupBox11.Enabled = bActivated;
                // Passes iDIMode, not the checked buttons. A button checked without going through
                // a handler does not reach the main form here.
                this.RefMain.SetDI1Mode(this.iDIMode);
            }
        }
    }
}
