namespace BraveNo
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Form to implement dialog to guide the user through non-power cycle
    /// baud rate reset procedure
    /// </summary>
    public partial class frmResetGuide_DSeries : Form
    {
        /// <summary>
        /// Handle for main form
        /// </summary>
        private frmMain RefMain;

        /// <summary>
        /// Default constructor of form
        /// </summary>
        public frmResetGuide_DSeries()
        {
            // Call designer method to initialize controls
            InitializeComponent();

            // Get picture and make background color transparent for display at different background
            Bitmap objImg = new Bitmap(this.pbReset.Image);
            // White pixels become transparent, so the picture blends with the form background; the
            // copy replaces the original image.
            objImg.MakeTransparent(Color.White);
            this.pbReset.Image = objImg;
        }

        /// <summary>
        /// Set reference to main form
        /// </summary>
        /// <param name="FrmMain">Handle of main form</param>
        public void SetMain(frmMain FrmMain)
        {
            // Store reference
            this.RefMain = FrmMain;
        }

        /// <summary>
        /// Async intialization
        /// </summary>
        public void Init()
        {
            // Set detail info to present
            lbResetTitle.Text = RefMain.ResMsg.GetString("Reset_Title_DSeries");
            // The DSeries resource keys hold this series' own reset steps; SetMain must run before
            // Init, since it dereferences RefMain.
            lbResetFlow1.Text = RefMain.ResMsg.GetString("Reset_Line1_DSeries");
            lbResetFlow2.Text = RefMain.ResMsg.GetString("Reset_Line2_DSeries");
            lbResetFlow3.Text = RefMain.ResMsg.GetString("Reset_Line3_DSeries");
            lbResetFlow4.Text = RefMain.ResMsg.GetString("Reset_Line4_DSeries");
            lbResetFlow5.Text = RefMain.ResMsg.GetString("Reset_Line5_DSeries");
            lbResetFlow6.Text = RefMain.ResMsg.GetString("Reset_Line6_DSeries");
            lbResetFlow7.Text = RefMain.ResMsg.GetString("Reset_Line7_DSeries");
            lbResetFlow8.Text = RefMain.ResMsg.GetString("Reset_Line8_DSeries");
        }

        /// <summary>
        /// Proceed closing window after OK
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">Unused</param>
        private void btOK_Click(object sender, EventArgs e)
        {
            // Close connection to previous baud rate and port
            RefMain.connection.Disconnect();
            // Same as in frmResetGuide: the connection is closed before setting 7 is made active,
            // so the old port and rate are released first.
            RefMain.connection.SetActivePortSettings(7, true);

            // Close window
            this.Hide();
        }

        /// <summary>
        /// Cancel closing window with success
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">Unused</param>
        private void btCancel_Click(object sender, EventArgs e)
        {
            // Close window
            this.Hide();
        }

        /// <summary>
        /// Adjust form to screen
        /// </summary>
        public void Center()
        {
            // Center window
            this.CenterToScreen();
        }
    }
}
