/*
 * Starts the profiler window and serves as its progress sink. Each IProgressCallback method
 * forwards to a private handler that updates the window's status strip, date pickers and menu
 * state. Every callback except SetRange checks InvokeRequired and runs its handler on the window's
 * thread with Invoke, so the callbacks may be called from a worker thread. _Profiler must already
 * exist, which means Launch has run, before any callback arrives. SetRange must come before
 * stepping, because it supplies the start time and range that StepProgress turns into a
 * percentage.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace PelroDor
{
    internal class UILauncher : LaunchBase, IProgressCallback, IDisposable
    {
        public Profiler _Profiler;
        

        #region IProgressCallback Members
        private long _lRange;
        /// <summary>
        /// Static, so it is shared by all instances. It is only tested for zero, to detect the
        /// first step after SetRange.
        /// </summary>
        static private long _CurrentPos;
        private DateTime _StartTime = DateTime.Now;

        /// <summary>
        /// Visual styles and the text-rendering default are set here, before Launch creates the
        /// first window. SetCompatibleTextRenderingDefault throws if it is called after a window
        /// exists.
        /// </summary>
        public UILauncher()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            _ProgressInitDelegate = new ProgressInitDelegate(this.InitProgress);
            _ProgressStepDelegate = new ProgressStepDelegate(this.StepProgress);
            _ProgressCompleteDelegate = new ProgressCompleteDelegate(this.CompleteProgress);
            _ProgressFailedDelegate = new ProgressFailedDelegate(this.FailedProgress);
            _ProgressDisplayMessageDelegate = new ProgressDisplayMessageDelegate(this.DisplayMessage);
            _ProgressSetTitleDelegate = new ProgressSetTitleDelegate(this.SetTitle);
            _ProgressHideProgressDelegate = new ProgressHideProgressDelegate(this.HideProgress);
        }

        public override void Launch(string filename)
        {
            try
            {
                if (!IsUserAdministrator())
                {
                    MessageBox.Show(Resource.IDS_NEEDADMINPRIVILEGES, "ZenleRen Profiler");
                    return;
                }
                _Profiler = new Profiler(this, filename);
                // Blocks until the Profiler form closes. Exceptions from the form's message loop
                // end up here and are logged.
                Application.Run(_Profiler);
            }
            catch (Exception e)
            {
                Logger.WriteLog(LoggingFlag.ErrorLog, "The Profiler window failed: {0}", e.ToString());
            }
        }

        bool IProgressCallback.SetTitle(string szTitle)
        {
            if (_Profiler.InvokeRequired)
            {
                _Profiler.Invoke(_ProgressSetTitleDelegate, new object[] { szTitle });
            }
            else
            {
                _ProgressSetTitleDelegate(szTitle);
            }
            return true;
        }

        bool IProgressCallback.StepIt()
        {
            if (_Profiler.InvokeRequired)
            {
                _Profiler.Invoke(_ProgressStepDelegate);
            }
            else
            {
                _ProgressStepDelegate();
            }
            return true;
        }

        bool IProgressCallback.Init()
        {
            if (_Profiler.InvokeRequired)
            {
                _Profiler.Invoke(_ProgressInitDelegate, new object[] { Resource.IDS_CAPTURINGSTATUS });
            }
            else
            {
                _ProgressInitDelegate(Resource.IDS_CAPTURINGSTATUS);
            }
            return true;
        }

        /// <summary>
        /// Not marshalled, because it only stores fields. dwRange acts as the expected duration in
        /// milliseconds, since StepProgress divides elapsed milliseconds by it. Resetting
        /// _CurrentPos makes the next step count as the first.
        /// </summary>
        bool IProgressCallback.SetRange(long dwRange,DateTime StartTime)
        {
            _lRange = dwRange;
            _CurrentPos = 0;
            _StartTime = StartTime ;
            return true;
        }

        void IProgressCallback.Completed()
        {
            if (_Profiler.InvokeRequired)
            {
                _Profiler.Invoke(_ProgressCompleteDelegate, new object[] { Resource.IDS_DATACOLLECTIONCOMPLETED });
            }
            else
            {
                _ProgressCompleteDelegate(Resource.IDS_DATACOLLECTIONCOMPLETED);
            }
        }

        void IProgressCallback.Failed()
        {
            if (_Profiler.InvokeRequired)
            {
                _Profiler.Invoke(_ProgressFailedDelegate);
            }
            else
            {
                _ProgressFailedDelegate();
            }
        }

        void IProgressCallback.DisplayMessage(string szMessage, string szTitle)
        {
            if (_Profiler.InvokeRequired)
            {
                _Profiler.Invoke(_ProgressDisplayMessageDelegate, new object[] { szMessage, szTitle });
            }
            else
            {
                _ProgressDisplayMessageDelegate(szMessage, szTitle);
            }
        }

        void IProgressCallback.HideProgress()
        {
            if (_Profiler.InvokeRequired)
            {
                _Profiler.Invoke(_ProgressHideProgressDelegate);
            }
            else
            {
                _ProgressHideProgressDelegate();
            }
        }
        #endregion

        #region Internal Implementation
        private delegate bool ProgressInitDelegate(string action);
        private ProgressInitDelegate _ProgressInitDelegate;
        private bool InitProgress(string action)
        {
            // InitStage and the disabled Exit item last until the first StepProgress or
            // FailedProgress enables Exit again.
            _Profiler.InitStage = true;
            _Profiler.exitToolStripMenuItem.Enabled = false;
            _Profiler.tsstatus.Visible = true;
            _Profiler.tsStatusLabel.Text = Resource.IDS_INITSTATUS;
            _Profiler.tsProgressBar.Value = 0;
            _Profiler.tsstatus.Refresh();
            return true;
        }

        private delegate bool ProgressStepDelegate();
        private ProgressStepDelegate _ProgressStepDelegate;
        private bool StepProgress()
        {
            if (_Profiler.InitStage)
            {
                _Profiler.exitToolStripMenuItem.Enabled = true;
                _Profiler.InitStage = false;
            }
            // On the first step after SetRange, shows the capture start time and enables the Stop
            // button.
            if (_CurrentPos == 0)
            {
                _Profiler.dtpStart.CustomFormat = "MM/dd/yy HH:mm:ss";
                _Profiler.dtpStart.Value = _StartTime;
                _Profiler.btnStop.Enabled = true;
            }
            TimeSpan TimeDiff = DateTime.Now - _StartTime;
            // The percentage is based on time, not on the number of steps: for example, a range of
            // 60000 ms with 15000 ms elapsed gives 0.25, so 25%.
            float fraction = (float)TimeDiff.TotalMilliseconds / _lRange;
            int nPercent = (int)(fraction * 100);
            // The cap keeps the value within the progress bar's range once the time runs over.
            if (nPercent > 100)
            {
                nPercent = 100;

            }
            // Only moves _CurrentPos off zero. Its value is not used in any other way.
            _CurrentPos = _CurrentPos + 1000;
            _Profiler.tsProgressBar.Value = nPercent;
            string Completed = Resource.IDS_DATACOLLECTIONCOMPLETED.ToLower();
            string status = Resource.IDS_CAPTURINGSTATUS + nPercent.ToString() + "% " + Completed;
            _Profiler.tsStatusLabel.Text = status;
            _Profiler.tsstatus.Refresh();

            _Profiler.dtpEnd.CustomFormat = "MM/dd/yy HH:mm:ss";
            // The end picker tracks the time of the latest step.
            _Profiler.dtpEnd.Value = DateTime.Now;
            return true;
        }

        private delegate bool ProgressCompleteDelegate(string action);
        private ProgressCompleteDelegate _ProgressCompleteDelegate;
        private bool CompleteProgress(string action)
        {
            _Profiler.tsStatusLabel.Text = action;
            _Profiler.tsProgressBar.Value = 100;
            _Profiler.tsstatus.Refresh();
            // Sleeps on the thread running the handler, which is the UI thread when the call is
            // marshalled, so the 100% status stays visible for a second before the strip is
            // hidden.
            Thread.Sleep(1000);
            _Profiler.tsstatus.Visible = false;
            return true;
        }

        private delegate void ProgressHideProgressDelegate();
        private ProgressHideProgressDelegate _ProgressHideProgressDelegate;
        private void HideProgress()
        {
            _Profiler.tsProgressBar.Value = 100;
            _Profiler.tsProgressBar.Visible = false;
            _Profiler.tsstatus.Refresh();
        }

        private delegate bool ProgressFailedDelegate();
        private ProgressFailedDelegate _ProgressFailedDelegate;
        private bool FailedProgress()
        {
            // Marks the failure on the window and enables Exit again, undoing the state
            // InitProgress set.
            _Profiler.InitFailed = true;
            _Profiler.exitToolStripMenuItem.Enabled = true;
            _Profiler.InitStage = false;
            _Profiler.tsstatus.Visible = false;
            return true;
        }

        private delegate void ProgressDisplayMessageDelegate(string Message, string Title);
        private ProgressDisplayMessageDelegate _ProgressDisplayMessageDelegate;
        private void DisplayMessage(string Message, string Title)
        {
            MessageBox.Show(Message, Title);
        }

        private delegate void ProgressSetTitleDelegate(string Title);
        private ProgressSetTitleDelegate _ProgressSetTitleDelegate;
        private void SetTitle(string Title)
        {
            _Profiler.tsStatusLabel.Text = Title;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes the window this instance owns and clears the reference, so a second Dispose
        /// does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _Profiler != null)
            {
                _Profiler.Dispose();
                _Profiler = null;
            }
        }

        #endregion
    }
}
