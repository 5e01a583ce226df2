/*
 * Provides a panel with one button that sends a single-measurement command over RefMain's
 * connection. The command text depends on RefMain's device generation and on whether the panel
 * serves the user configuration. SetMain must run before Init and before any click, since both
 * read RefMain without a null check. Init also sets m_bUser, which the click handler and the
 * visibility handler both read, and it tags the group box title with a suffix that the visibility
 * handler later rewrites.
 */
using System;
using System.Windows.Forms;


namespace BraveNo
{
    public partial class SingleMeas : UserControl
    {
        private frmMain RefMain;
        private bool m_bUser;

        public SingleMeas()
        {
            InitializeComponent();
        }

        public void SetMain(frmMain FrmMain)
        {
            RefMain = FrmMain;
        }
        public void Init(bool bUser)
        {
            m_bUser = bUser;
            
            if(bUser)
            {
                // Init only appends, so calling it twice adds the prefix and suffix a second time.
                gBDistMeas.Text = RefMain.ResMsg.GetString("UserConfig") + " " + gBDistMeas.Text + " sNug";
            }
            else
            {
                gBDistMeas.Text = gBDistMeas.Text + " sNg";
            }
        }
        public void Enable(bool bEnable)
        {
            this.Enabled = bEnable;
        }

        private void btStartDist_Click(object sender, EventArgs e)
        {
            int iID = RefMain.connection.ModuleID;
            // EDS_C always uses ID 0 and sends nothing unless bEDS_EnableRS232 is set. Like the
            // other generation-specific branches, it leaves bUserDist unchanged.
            if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.EDS_C)
            {
                iID = 0;
                if (RefMain.bEDS_EnableRS232)
                {
                    RefMain.connection.WriteComm("s" + iID.ToString() + "g", true);
                }
            }
            else if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_3)
            {
                RefMain.connection.WriteComm("g", true);
            }
            else if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_C)
            {
                RefMain.connection.WriteComm("g", true);
            }
            else if (RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM4 || RefMain.deviceGeneration == PageEnable.DeviceGeneration.ELM4)
            {
                RefMain.connection.WriteComm("sd", true);
            }
            else if (m_bUser)
            {
                // With ModuleID 3 this sends "s3ug", and the plain branch below sends "s3g".
                RefMain.connection.WriteComm("s" + iID.ToString() + "ug", true);
                RefMain.connection.bUserDist = true;
            }
            else
            {
                RefMain.connection.WriteComm("s" + iID.ToString() + "g", true);
                RefMain.connection.bUserDist = false;
            }
        }

        private void SingleMeas_VisibleChanged(object sender, EventArgs e)
        {
            // Runs on both showing and hiding. The user branch reads RefMain without a check, so
            // SetMain must have run first.
            if (this.m_bUser)
            {
                if (this.RefMain.outputProtocol.HasUserOutputProtocol())
                {
                    this.measUnitControl_Single.HideDims();

                }
                else
                {
                    measUnitControl_Single.ShowDims();
                }
            }
            else
            {
                measUnitControl_Single.ShowDims();
            }

            if (this.RefMain != null)
            {
                // The user-mode suffix " sNug" does not contain " sNg", so only non-user titles
                // switch. Replace acts on every occurrence in the title.
                if (this.RefMain.deviceGeneration == PageEnable.DeviceGeneration.LSM_3)
                {
                    this.gBDistMeas.Text = this.gBDistMeas.Text.Replace(" sNg", " g");
                }
                else
                {
                    this.gBDistMeas.Text = this.gBDistMeas.Text.Replace(" g", " sNg");
                }
            }
        }
    }
}
