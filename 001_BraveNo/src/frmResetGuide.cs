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
    public partial class frmResetGuide : Form
    {
        /// <summary>
        /// Handle for main form
        /// </summary>
        private frmMain RefMain;

        /// <summary>
        /// Default constructor of form
        /// </summary>
        public frmResetGuide()
        {
            // Call designer method to initialize controls
            InitializeComponent();

            // Get picture and make background color transparent for display at different background
            Bitmap objImg = new Bitmap(this.pbReset.Image);
            // White pixels become transparent, so the picture blends with whatever background the
            // form uses; other colours are kept.
            objImg.MakeTransparent(Color.White);
            // A new bitmap replaces the resource image because the transparent copy is made from
            // the original, not in place.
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
            lbResetTitle.Text = RefMain.ResMsg.GetString("Reset_Title");
            // Every label text comes from the localized resources; Init needs SetMain to be called
            // first, since it reads RefMain.
            lbResetFlow1.Text = RefMain.ResMsg.GetString("Reset_Line1");
            lbResetFlow2.Text = RefMain.ResMsg.GetString("Reset_Line2");
            lbResetFlow3.Text = RefMain.ResMsg.GetString("Reset_Line3");
            lbResetFlow4.Text = RefMain.ResMsg.GetString("Reset_Line4");
            lbResetFlow5.Text = RefMain.ResMsg.GetString("Reset_Line5");
            lbResetFlow6.Text = RefMain.ResMsg.GetString("Reset_Line6");
            lbResetFlow7.Text = RefMain.ResMsg.GetString("Reset_Line7");
            lbResetFlow8.Text = RefMain.ResMsg.GetString("Reset_Line8");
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
            // After disconnecting, the connection is switched to port setting 7 with true, so the
            // next connect uses the reset rate instead of the previous one.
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
