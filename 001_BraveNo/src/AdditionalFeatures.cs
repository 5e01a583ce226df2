/*
 * Edits a single distance-jump setting and sends it to a connected device. SetMain stores the main
 * form, fills the captions from its resource strings and arms ChangeSettings. After that, every
 * edit of the radio buttons or the distance text turns the download button gold through
 * ChangeDownloadColor. SetDistanceJump and GetDistanceJump convert between the device value and
 * the millimetre text, which holds one tenth of that value. The download handler runs for D_SERIES
 * devices only: it writes GetDistanceJump, or 0 when the jump is off, over RefMain.connection, and
 * it resets the button colour once both commands pass their answer checks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;



namespace BraveNo
{
    public class AdditionalFeatures : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// ChangeDownloadColor only colours the button once ChangeSettings is set at the end of
        /// this method, so this should run before the user edits anything.
        /// </summary>
        public void SetMain(frmMain FrmMain)
        {
            // Ref. of Main formular
            this.RefMain = FrmMain;

            try
            {
                this.lbBox.Text           = RefMain.ResMsg.GetString("DistanceJumpBox");
                this.lbDirection.Text     = RefMain.ResMsg.GetString("DistanceJumpDirection");
                this.lbForklift.Text      = RefMain.ResMsg.GetString("DistanceJumpLaser");
                // The caption embeds the current text: with text "150" it is the DistanceJump
                // string, then "150 [", then the Unit_mm string, then "]".
                // tbMaxDistance_TextChanged rebuilds it the same way on every edit.
                this.lbMaxDistanceChange.Text = RefMain.ResMsg.GetString("DistanceJump") + " " + this.tbMaxDistance.Text + " [" + RefMain.ResMsg.GetString("Unit_mm") + "]";
            }
            catch (Exception)
            {
                // On any exception the same captions are written again, with the distance shown as
                // 0.
                this.lbBox.Text       = RefMain.ResMsg.GetString("DistanceJumpBox");
                this.lbDirection.Text = RefMain.ResMsg.GetString("DistanceJumpDirection");
                this.lbForklift.Text  = RefMain.ResMsg.GetString("DistanceJumpLaser");
                this.lbMaxDistanceChange.Text = RefMain.ResMsg.GetString("DistanceJump") + " 0 [" + RefMain.ResMsg.GetString("Unit_mm") + "]";
            }

            ChangeSettings = true;
        }

        /// <summary>
        /// Passed as the wait limit to every WaitForAnswer call made by the download handler.
        /// </summary>
        private const int AnswerTimeOut = 800;

        private frmMain RefMain;
        /// <summary>
        /// False until SetMain finishes; while it is false, ChangeDownloadColor leaves the button
        /// colour untouched.
        /// </summary>
        private bool ChangeSettings;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbDistanceJump;
        private System.Windows.Forms.RadioButton rbOnDistanceJump;
        private System.Windows.Forms.RadioButton rbOffDistanceJump;
        private System.Windows.Forms.GroupBox gpOnDistanceJump;
        private System.Windows.Forms.Button btDownloadAdditionalFeatures;
        private System.Windows.Forms.Label lbUnitmm;
        private System.Windows.Forms.TextBox tbMaxDistance;
        private System.Windows.Forms.Label lbMaxDistance;
        private System.Windows.Forms.Label lbMaxDistanceChange;
        private System.Windows.Forms.Label lbForklift;
        private System.Windows.Forms.Label lbDirection;
        private System.Windows.Forms.Label lbBox;
        private System.Windows.Forms.PictureBox pictBoxDistanceJump;
        private System.Windows.Forms.Label lbDistanceInfo;

        public AdditionalFeatures()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        private void rbOffDistanceJump_CheckedChanged(object sender, EventArgs e)
        {
            EnableDistanceJump(false);

            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Switches the picture, the distance box and its labels together; the two radio buttons
        /// stay usable in both states.
        /// </summary>
        private void EnableDistanceJump(bool v)
        {
            this.pictBoxDistanceJump.Enabled = v;
            this.lbMaxDistance.Enabled = v;
            this.tbMaxDistance.Enabled = v;
            this.lbUnitmm.Enabled = v;
            this.lbDistanceInfo.Enabled = v;
        }

        private void rbOnDistanceJump_CheckedChanged(object sender, EventArgs e)
        {
            EnableDistanceJump(true);

            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Keeps the text a non-negative integer: a negative number, or anything Int32.TryParse
        /// rejects such as empty text or "1.5", becomes "0". Assigning Text raises TextChanged
        /// again, so the handler re-enters once with "0", which parses, and the recursion stops.
        /// </summary>
        private void tbMaxDistance_TextChanged(object sender, EventArgs e)
        {
            int distance;
            if (Int32.TryParse(this.tbMaxDistance.Text, out distance))
            {
                if (distance < 0)
                {
                    this.tbMaxDistance.Text = "0";
                }
            }
            else
            {
                this.tbMaxDistance.Text = "0";
            }

            try
            {
                this.lbMaxDistanceChange.Text = RefMain.ResMsg.GetString("DistanceJump") + " " + this.tbMaxDistance.Text + " [" + RefMain.ResMsg.GetString("Unit_mm") + "]";
            }
            catch
            {
                // If building the caption throws, the caption shows 0 instead of the typed value.
                this.lbMaxDistanceChange.Text = RefMain.ResMsg.GetString("DistanceJump") + " 0 [" + RefMain.ResMsg.GetString("Unit_mm") + "]";
            }

            ChangeDownloadColor(false);
        }

        /// <summary>
        /// Set the distance jumb (deserializing) in mm(laserz -> * 10)
        /// </summary>
        /// <param name="distance"></param>
        public void SetDistanceJump(int distance)
        {
            // 0 from the device means off. Any other value switches the jump on and shows value/10
            // by integer division: 1505 shows "150", and GetDistanceJump then returns 1500. A
            // negative value such as -20 shows "-2", which the text handler at once replaces with
            // "0". Writing the text also marks the button as changed once SetMain has run.
            try
            {
                if (distance == 0)
                {
                    this.rbOnDistanceJump.Checked = false;
                    this.rbOffDistanceJump.Checked = true;
                    this.tbMaxDistance.Text = "0";
                }
                else
                {
                    this.rbOnDistanceJump.Checked = true;
                    this.rbOffDistanceJump.Checked = false;
                    distance /= 10;
                    this.tbMaxDistance.Text = distance.ToString();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Return the distance jump in laserz (* 10), for serializing and for laser; 0 while the
        /// distance jump is off, as SetDistanceJump reads it back.
        /// </summary>
        /// <returns></returns>
        public int GetDistanceJump()
        {
            // The text handler leaves only a non-negative integer in the box, so Parse sees text
            // such as "150" and this returns 1500.
            return this.rbOnDistanceJump.Checked ? Int32.Parse(this.tbMaxDistance.Text) * 10 : 0;
        }

        private void btDownloadAdditionalFeatures_Click(object sender, EventArgs e)
        {
            // Only D_SERIES devices get this command; for any other generation the click does
            // nothing.
            if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.D_SERIES)
            {
                try
                {
                    int ModuleID = RefMain.connection.ModuleID;
                    if (this.rbOnDistanceJump.Checked)
                    {
                        // The command carries GetDistanceJump formatted by ConvertInt with width
                        // 8, and the second string is the matching query. A WaitForAnswer result
                        // of 2 is reported as a download error and ends the click before the
                        // second command is sent.
                        if (RefMain.connection.WaitForAnswer("s" + ModuleID.ToString() + "afi+1+" + RefMain.ConvertInt(this.GetDistanceJump(), 8), "g" + ModuleID.ToString() + "afi+1?", AnswerTimeOut, false) == 2)
                        {
                            MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line3"), RefMain.ResMsg.GetString("DownloadError_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    else
                    {
                        // With the jump off, 0 is sent, the same value SetDistanceJump reads back
                        // as off.
                        if (RefMain.connection.WaitForAnswer("s" + ModuleID.ToString() + "afi+1+" + RefMain.ConvertInt(0, 8), "g" + ModuleID.ToString() + "afi+1?", AnswerTimeOut, false) == 2)
                        {
                            MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" + RefMain.ResMsg.GetString("DownloadError_Line3"), RefMain.ResMsg.GetString("DownloadError_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }   
                    }
                    // Sent only after the jump command passed. A result of 0 throws, and the empty
                    // catch below swallows the exception, so the status line is not updated and
                    // the button stays gold.
                    if (RefMain.connection.WaitForAnswer("s" + ModuleID.ToString() + "s", "g" + ModuleID.ToString() + "s?", AnswerTimeOut, false) == 0)
                    {
                        throw new System.ApplicationException("no answer");
                    }

                    RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");

                    // Reached only when the filter command was not refused, so the button
                    // stays gold after a download error.
                    this.ChangeDownloadColor(true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Changing the color of the download button
        /// </summary>
        public void ChangeDownloadColor(bool reset)
        {
            // new Color() is Color.Empty, which makes the button fall back to its default back
            // colour, while Gold marks edits not yet sent.
            if (ChangeSettings)
            {
                if (reset)
                {
                    // default color
                    this.btDownloadAdditionalFeatures.BackColor = new Color();
                }
                else
                {
                    // change color
                    this.btDownloadAdditionalFeatures.BackColor = Color.Gold;
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BraveNo.AdditionalFeatures));
            this.gbDistanceJump = new System.Windows.Forms.GroupBox();
            this.gpOnDistanceJump = new System.Windows.Forms.GroupBox();
            this.lbDistanceInfo = new System.Windows.Forms.Label();
            this.lbUnitmm = new System.Windows.Forms.Label();
            this.tbMaxDistance = new System.Windows.Forms.TextBox();
            this.lbMaxDistance = new System.Windows.Forms.Label();
            this.lbMaxDistanceChange = new System.Windows.Forms.Label();
            this.lbForklift = new System.Windows.Forms.Label();
            this.lbDirection = new System.Windows.Forms.Label();
            this.lbBox = new System.Windows.Forms.Label();
            this.rbOffDistanceJump = new System.Windows.Forms.RadioButton();
            this.rbOnDistanceJump = new System.Windows.Forms.RadioButton();
            this.pictBoxDistanceJump = new System.Windows.Forms.PictureBox();
            this.btDownloadAdditionalFeatures = new System.Windows.Forms.Button();
            this.gbDistanceJump.SuspendLayout();
            this.gpOnDistanceJump.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictBoxDistanceJump)).BeginInit();
            this.SuspendLayout();
            // 
            // gbDistanceJump
            // 
            this.gbDistanceJump.Controls.Add(this.gpOnDistanceJump);
            resources.ApplyResources(this.gbDistanceJump, "gbDistanceJump");
            this.gbDistanceJump.Name = "gbDistanceJump";
            this.gbDistanceJump.TabStop = false;
            // 
            // gpOnDistanceJump
            // 
            this.gpOnDistanceJump.Controls.Add(this.lbDistanceInfo);
            this.gpOnDistanceJump.Controls.Add(this.lbUnitmm);
            this.gpOnDistanceJump.Controls.Add(this.tbMaxDistance);
            this.gpOnDistanceJump.Controls.Add(this.lbMaxDistance);
            this.gpOnDistanceJump.Controls.Add(this.lbMaxDistanceChange);
            this.gpOnDistanceJump.Controls.Add(this.lbForklift);
            this.gpOnDistanceJump.Controls.Add(this.lbDirection);
            this.gpOnDistanceJump.Controls.Add(this.lbBox);
            this.gpOnDistanceJump.Controls.Add(this.rbOffDistanceJump);
            this.gpOnDistanceJump.Controls.Add(this.rbOnDistanceJump);
            this.gpOnDistanceJump.Controls.Add(this.pictBoxDistanceJump);
            resources.ApplyResources(this.gpOnDistanceJump, "gpOnDistanceJump");
            this.gpOnDistanceJump.Name = "gpOnDistanceJump";
            this.gpOnDistanceJump.TabStop = false;
            // 
            // lbDistanceInfo
            // 
            resources.ApplyResources(this.lbDistanceInfo, "lbDistanceInfo");
            this.lbDistanceInfo.Name = "lbDistanceInfo";
            // 
            // lbUnitmm
            // 
            resources.ApplyResources(this.lbUnitmm, "lbUnitmm");
            this.lbUnitmm.Name = "lbUnitmm";
            // 
            // tbMaxDistance
            // 
            resources.ApplyResources(this.tbMaxDistance, "tbMaxDistance");
            this.tbMaxDistance.Name = "tbMaxDistance";
            this.tbMaxDistance.TextChanged += new System.EventHandler(this.tbMaxDistance_TextChanged);
            // 
            // lbMaxDistance
            // 
            resources.ApplyResources(this.lbMaxDistance, "lbMaxDistance");
            this.lbMaxDistance.Name = "lbMaxDistance";
            // 
            // lbMaxDistanceChange
            // 
            this.lbMaxDistanceChange.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbMaxDistanceChange, "lbMaxDistanceChange");
            this.lbMaxDistanceChange.Name = "lbMaxDistanceChange";
            // 
            // lbForklift
            // 
            this.lbForklift.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbForklift, "lbForklift");
            this.lbForklift.Name = "lbForklift";
            // 
            // lbDirection
            // 
            this.lbDirection.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbDirection, "lbDirection");
            this.lbDirection.Name = "lbDirection";
            // 
            // lbBox
            // 
            this.lbBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbBox, "lbBox");
            this.lbBox.Name = "lbBox";
            // 
            // rbOffDistanceJump
            // 
            this.rbOffDistanceJump.Checked = true;
            resources.ApplyResources(this.rbOffDistanceJump, "rbOffDistanceJump");
            this.rbOffDistanceJump.Name = "rbOffDistanceJump";
            this.rbOffDistanceJump.TabStop = true;
            this.rbOffDistanceJump.UseVisualStyleBackColor = true;
            this.rbOffDistanceJump.CheckedChanged += new System.EventHandler(this.rbOffDistanceJump_CheckedChanged);
            // 
            // rbOnDistanceJump
            // 
            resources.ApplyResources(this.rbOnDistanceJump, "rbOnDistanceJump");
            this.rbOnDistanceJump.Name = "rbOnDistanceJump";
            this.rbOnDistanceJump.UseVisualStyleBackColor = true;
            this.rbOnDistanceJump.CheckedChanged += new System.EventHandler(this.rbOnDistanceJump_CheckedChanged);
            // 
            // pictBoxDistanceJump
            // 
            resources.ApplyResources(this.pictBoxDistanceJump, "pictBoxDistanceJump");
            this.pictBoxDistanceJump.Name = "pictBoxDistanceJump";
            this.pictBoxDistanceJump.TabStop = false;
            // 
            // btDownloadAdditionalFeatures
            // 
            resources.ApplyResources(this.btDownloadAdditionalFeatures, "btDownloadAdditionalFeatures");
            this.btDownloadAdditionalFeatures.Name = "btDownloadAdditionalFeatures";
            this.btDownloadAdditionalFeatures.Click += new System.EventHandler(this.btDownloadAdditionalFeatures_Click);
            // 
            // AdditionalFeatures
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btDownloadAdditionalFeatures);
            this.Controls.Add(this.gbDistanceJump);
            this.Name = "AdditionalFeatures";
            resources.ApplyResources(this, "$this");
            this.gbDistanceJump.ResumeLayout(false);
            this.gpOnDistanceJump.ResumeLayout(false);
            this.gpOnDistanceJump.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictBoxDistanceJump)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
