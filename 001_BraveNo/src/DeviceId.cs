/*
 * A user control that lets the user pick a new module ID from 0 to 99 and write it into the
 * connected laser module through the main form's connection. SetMain must be called before the
 * button is used, because the click handler reaches the connection, the tabs and the other panels
 * only through that reference. The click handler first checks that the module answers under its
 * current ID. It then stops tracking, buffering and auto-start activity on the main form, sends
 * the new ID, switches the connection to it, and sends a last command under the new ID. Changing
 * the selection paints the button gold until a download attempt ends.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraveNo {
    /// <summary>
    /// Window for DeviceId memory. The user can set in a comboBox. Then he presses the button at the same tab to start downloads.
    /// </summary>
    public class DeviceId : System.Windows.Forms.UserControl {
        /// <summary>
        /// Timeout for answers from the laser module after sent commands
        /// </summary>
        private const int AnswerTimeOut = 800;

        private frmMain RefMain;
        /// <summary>
        /// Stays false until SetMain runs, so ChangeDownloadColor does nothing for the selection
        /// made in the constructor.
        /// </summary>
        private bool ChangeSettings;

        private System.ComponentModel.IContainer components;
        #region Controls
        internal Button btDownloadDeviceId;
        private GroupBox gbDeviceId;
        private ComboBox cbNewModuleID;
        private Label lbDeviceID;
        #endregion
        /// <summary>
        /// Primary function, initialize components and setup the comboBox-list
        /// </summary>
        public DeviceId() {
            InitializeComponent();
            // The designer fills the list with ten resource strings; they are replaced by "0" to
            // "99" so that the selected index equals the ID number.
            cbNewModuleID.Items.Clear();
            for (int i = 0; i < 100; i++) {
                cbNewModuleID.Items.Add(i.ToString());
            }
            cbNewModuleID.SelectedIndex = 0;
        }
        /// <summary>
        /// Set the reference to the main Form
        /// </summary>
        /// <param name="FrmMain"></param>
        public void SetMain(frmMain FrmMain) {
            RefMain = FrmMain;
            ChangeSettings = true;
        }

        #region Set/get parameters in the combo boxes
        /// <summary>
        /// IDnumber is used directly as the list index, so it has to fall within the 0–99 entries.
        /// </summary>
        public void SetDeviceIdCheckBox(int IDnumber) {
            cbNewModuleID.SelectedIndex = IDnumber;
        }
        public int GetDeviceIdCheckBox() {
            return cbNewModuleID.SelectedIndex;
        }
        #endregion

        #region Controls
        #region Button: Download ...
        /// Buttonfunction to start the download of the current DeviceID
        private void btDownloadDeviceId_Click(object sender, System.EventArgs e) {
            // i holds the ID the connection uses now, j the ID chosen for the module.
            int i;  
            int j;

            //Save the current ModuleID
            i = RefMain.connection.ModuleID;
            j = cbNewModuleID.SelectedIndex;
            try {
                // The tabs stay locked during the exchange and are unlocked after the try block,
                // after success or either caught failure.
                RefMain.tabMain.Enabled = false;
                //Check connection with selected module ID
                if (RefMain.connection.WaitForAnswer("s" + i.ToString("") + "c", "g" + i.ToString("") + "",
                    AnswerTimeOut, false) == 0) {
                    // A return of 0 counts as no answer; with current ID 3 the strings passed are
                    // "s3c" and "g3".
                    throw new ApplicationException("no answer");
                };
                //Reset "running" flags.
                RefMain.bTrackingStarted = false;
                RefMain.bUserTrackingStarted = false;
                RefMain.bTrackingBufferingStarted = false;
                RefMain.bUserTrackingBufferingStarted = false;
                RefMain.bAutoStartConfigStarted = false;
                RefMain.bUserAutoStartConfigStarted = false;

                #region TabTracking
                // These stops on both the normal and the user panels all happen before the new ID
                // is sent.
                RefMain.AutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
                RefMain.autoStart.unCheck();
                #endregion
                #region TabTrackingBuffering
                RefMain.UserAutoStartConfigBufferingControl.Enable((int)BufferingControl.Status.Disabled);
                RefMain.UserAutoStart.unCheck();
                #endregion
                #region RefMain.TrackingBuffering
                RefMain.trackingBuffering.trackingbufferingControl.StopReadOut();
                RefMain.UserTrackingBuffering.trackingbufferingControl.StopReadOut();
                #endregion
                #region RefMain.AutoStartConfig
                RefMain.AutoStartConfigBufferingControl.StopReadOut();
                RefMain.UserAutoStartConfigBufferingControl.StopReadOut();
                #endregion

                // Still addressed with the old ID; with old ID 3 and new ID 7 the command starts
                // with "s3id+" followed by ConvertInt(7, 1).
                if (RefMain.connection.WaitForAnswer("s" + i.ToString("") + "id+" +
                    RefMain.ConvertInt(j, 1), "g" + i.ToString("") + "id?", AnswerTimeOut, false) == 0) {
                    throw new ApplicationException("no answer");
                }
                // Only once the module has answered is the connection switched to j; i is read
                // back so the next command and the combo box use the new ID.
                RefMain.connection.ModuleID = j;
                i = RefMain.connection.ModuleID;
                cbNewModuleID.SelectedIndex = i;
                // Addressed with the new ID; a missing answer here also ends in the download error
                // message.
                if (RefMain.connection.WaitForAnswer("s" + i.ToString("") + "s", "g" + i.ToString("") + "s?",
                    AnswerTimeOut, false) == 0) {
                    throw new ApplicationException("no answer");
                }
                RefMain.lbStatusLine.Text = RefMain.ResMsg.GetString("Status_DownloadOk");
            }
            catch (InvalidCastException) {
                // A cast failure gets a format message; every missing answer goes to the
                // ApplicationException branch below.
                MessageBox.Show(RefMain.ResMsg.GetString("FormatCheck_Line1"), RefMain.ResMsg.GetString("FormatCheck_Title"),
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (ApplicationException) {
                MessageBox.Show(RefMain.ResMsg.GetString("DownloadError_Line1") + "\r\n" +
                RefMain.ResMsg.GetString("DownloadError_Line2") + "\r\n" +
                RefMain.ResMsg.GetString("DownloadError_Line3"),
                RefMain.ResMsg.GetString("DownloadError_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Clears the gold marking whether the download succeeded or failed with a caught
            // exception.
            ChangeDownloadColor(true);
            RefMain.tabMain.Enabled = true;
        }
        #region change colors of download-buttons
        /// <summary>
        /// This function changes the color of the #ref #Download ... button.
        /// </summary>
        /// <param name="reset">If true reset, else set gold</param>
        public void ChangeDownloadColor(bool reset) {
            if (ChangeSettings) {
                if (reset) {
                    // new Color() equals Color.Empty, which lets the button fall back to its
                    // default background.
                    btDownloadDeviceId.BackColor = new Color();
                }
                else {
                    btDownloadDeviceId.BackColor = Color.Gold;
                }
            }
        }
        /// <summary>
        /// Object event change -> set button color to gold
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbNewModuleID_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Every index change, including one made through SetDeviceIdCheckBox, marks a pending
            // download once SetMain has run.
            ChangeDownloadColor(false);
        }
        #endregion
        #endregion
        #endregion
        #region Standard Dispose/InitializeComponent
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Designer interface
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceId));
            this.btDownloadDeviceId = new System.Windows.Forms.Button();
            this.gbDeviceId = new System.Windows.Forms.GroupBox();
            this.cbNewModuleID = new System.Windows.Forms.ComboBox();
            this.lbDeviceID = new System.Windows.Forms.Label();
            this.gbDeviceId.SuspendLayout();
            this.SuspendLayout();
            // 
            // btDownloadDeviceId
            // 
            resources.ApplyResources(this.btDownloadDeviceId, "btDownloadDeviceId");
            this.btDownloadDeviceId.Name = "btDownloadDeviceId";
            this.btDownloadDeviceId.Click += new System.EventHandler(this.btDownloadDeviceId_Click);
            // 
            // gbDeviceId
            // 
            this.gbDeviceId.Controls.Add(this.cbNewModuleID);
            this.gbDeviceId.Controls.Add(this.lbDeviceID);
            resources.ApplyResources(this.gbDeviceId, "gbDeviceId");
            this.gbDeviceId.Name = "gbDeviceId";
            this.gbDeviceId.TabStop = false;
            // 
            // cbNewModuleID
            // 
            this.cbNewModuleID.CausesValidation = false;
            this.cbNewModuleID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNewModuleID.DropDownWidth = 88;
            resources.ApplyResources(this.cbNewModuleID, "cbNewModuleID");
            this.cbNewModuleID.Items.AddRange(new object[] {
            resources.GetString("cbNewModuleID.Items"),
            resources.GetString("cbNewModuleID.Items1"),
            resources.GetString("cbNewModuleID.Items2"),
            resources.GetString("cbNewModuleID.Items3"),
            resources.GetString("cbNewModuleID.Items4"),
            resources.GetString("cbNewModuleID.Items5"),
            resources.GetString("cbNewModuleID.Items6"),
            resources.GetString("cbNewModuleID.Items7"),
            resources.GetString("cbNewModuleID.Items8"),
            resources.GetString("cbNewModuleID.Items9")});
            this.cbNewModuleID.Name = "cbNewModuleID";
            this.cbNewModuleID.SelectedIndexChanged += new System.EventHandler(this.cbNewModuleID_SelectedIndexChanged);
            // 
            // lbDeviceID
            // 
            resources.ApplyResources(this.lbDeviceID, "lbDeviceID");
            this.lbDeviceID.Name = "lbDeviceID";
            // 
            // DeviceId
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.gbDeviceId);
            this.Controls.Add(this.btDownloadDeviceId);
            resources.ApplyResources(this, "$this");
            this.Name = "DeviceId";
            this.gbDeviceId.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
