namespace BraveNo
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Description of frmErrorStack.
    /// </summary>
    public class frmErrorStack : Form
    {
        private frmMain RefMain;
        private IContainer components;
        private ErrorStack errorStack;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmErrorStack"/> class.
        /// </summary>
        public frmErrorStack()
        {
            // The InitializeComponent() call is required for Windows Forms designer support.
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets main.
        /// </summary>
        /// <param name="FrmMain">
        /// A frm main.
        /// </param>
        public void SetMain(frmMain FrmMain)
        {
            this.RefMain = FrmMain;
            this.errorStack.SetMain(FrmMain);
            this.errorStack.Init();
        }

        #region Designer Events

        private void frmErrorStack_Layout(object sender, LayoutEventArgs e)
        {
            this.CenterToParent();
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmErrorStack));
            this.errorStack = new ErrorStack();
            this.SuspendLayout();

            resources.ApplyResources(this.errorStack, "errorStack");
            this.errorStack.Name = "errorStack";
            
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.errorStack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmErrorStack";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.frmErrorStack_Layout);
            this.ResumeLayout(false);
        }
    }
}
