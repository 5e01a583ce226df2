using System.Windows.Forms;

using Flash_Download;

namespace BraveNo
{
    /// <summary>
    /// Adapter that passes every download callback of the base class on to the given FWDownload
    /// window, so the download code never touches the form itself.
    /// </summary>
    public class MyFlash_Download_Class : Flash_Download.Flash_Download_Class
    {
        private FWDownload MyForm;

        public MyFlash_Download_Class(FWDownload pGivenForm)
        {
            // The form is stored without a null check; a null here shows up as a
            // NullReferenceException on the first callback.
            MyForm = pGivenForm;
        }

        public override void ProgressBarStep()
        {
            MyForm.ProgressBarStep();
        }
        /// <summary>
        /// <see cref="Flash_Download_Class.DoUpdate"/>
        /// </summary>
        public override void DoUpdate()
        {
            // Refresh invalidates and repaints at once, so status and progress become visible
            // without waiting for the message loop.
            MyForm.Refresh();
        }
        /// <summary>
        /// <see cref="Flash_Download_Class.UpdateProgressBar"/>
        /// </summary>
        public override void UpdateProgressBar()
        {
            MyForm.UpdateProgressBar();
        }

        /// <summary>
        /// <see cref="Flash_Download_Class.SetProgressBar"/>
        /// </summary>
        public override void SetProgressBar(int iPos)
        {
            MyForm.SetProgressBar(iPos);
        }

        /// <summary>
        /// <see cref="Flash_Download_Class.SetProgressToMax"/>
        /// </summary>
        public override void SetProgressToMax()
        {
            MyForm.SetProgressToMax();
        }

        /// <summary>
        /// <see cref="Flash_Download_Class.SetProgressMax"/>
        /// </summary>
        public override void SetProgressMax(int iMax)
        {
            MyForm.SetProgressMax(iMax);
        }

        /// <summary>
        /// <see cref="Flash_Download_Class.SetOverallProgress"/>
        /// </summary>
        public override void SetOverallProgress(int iStepNumb)
        {
            MyForm.SetOverallProgress(iStepNumb);
        }

        /// <summary>
        /// Forwards the request for update on the given status
        /// string.
        /// </summary>
        /// <seealso cref="Flash_Download_Class.SetStatusText"/>
        public override void SetStatusText(string sTextRef)
        {
            MyForm.SetStatusText(sTextRef);
        }

        /// <summary>
        /// Forwards the request for update on the given version
        /// string.
        /// </summary>
        /// <seealso cref="Flash_Download_Class.SetVersionText"/>
        public override void SetVersionText(string sText)
        {
            MyForm.SetVersionText(sText);
        }
        /// <seealso cref="Flash_Download_Class.AskUserForceDownload"/>
        public override bool AskUserForceDownload(int iVersOld, int iVersNew)
        {
			// The form's answer is returned unchanged, so true and false keep the meaning the base
			// class gives them.
			return MyForm.AskUserForceDownload(iVersOld, iVersNew);		
		}

        /// <summary>
        /// <see cref="Flash_Download_Class.DoEvents()"/>
        /// </summary>
        public override void DoEvents()
        {
            // Message pumping is left to the form's MyDoEvents instead of calling
            // Application.DoEvents here.
            MyForm.MyDoEvents();
        }

    }

}
