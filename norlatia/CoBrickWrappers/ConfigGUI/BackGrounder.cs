/*
 * Runs a project's compile or recover step on a BackgroundWorker while the calling UI thread waits
 * in an Application.DoEvents loop. During the run the parent control's children are disabled and a
 * progress bar shows the work's progress. ProjectCompile is the entry point: it compiles directly
 * when every slave is loaded, or first recovers and then compiles if the recover leaves no errors.
 * The worker methods and their completion handlers pass results through shared fields, which Init
 * clears, and the calling method reads them once the worker is no longer busy. The nested handler
 * classes turn each phase's progress into one value on a single bar.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;


namespace norlatia.CoBrickWrappers.ConfigGUI
{
    public partial class BackGrounder : Component
    {
        public BackGrounder()
        {
            InitializeComponent();
        }

        public BackGrounder(IContainer container)
        {
            ///<summary>
            ///Required for Windows.Forms Class Composition Designer support
            ///</summary>

            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Clears the results of any earlier run, so a stale error list, result code or exception
        /// is not reported for this run.
        /// </summary>
        private void Init()
        {
            m_lstCompileErrors = null;
            m_lstRecoverErrors = null;
            m_eRecoverResult = CoBrickNode.ProjectWrapper.ResultCode.OK;
            m_eCompileResult = CoBrickNode.ProjectWrapper.ResultCode.OK;
            m_pCompileException = null;
        }

        /// <summary>
        /// Runs on the worker thread. It calls Generate only if CalculatePI did not return Error.
        /// </summary>
        private void bckCompile_DoWork(object sender, DoWorkEventArgs e)
        {
            List<Misc.IErrorItem> lstErrors = new List<Misc.IErrorItem>();

            try
            {
                m_eCompileResult = m_pProject.CalculatePI(lstErrors);
                if( m_eCompileResult == CoBrickNode.ProjectWrapper.ResultCode.Error )
                {
                    return;
                }

                m_eCompileResult = m_pProject.Generate(lstErrors);
            }
            finally
            {
                // Runs in finally, so errors gathered before an exception still reach Compile.
                m_lstCompileErrors = lstErrors;
            }
        }

        private void bckRecover_DoWork(object sender, DoWorkEventArgs e)
        {
            // The visitor arrives as the worker argument, so ProjectRecover keeps its reference
            // and can read its pending node updates after the worker ends.
            CoBrickNode.TakeOverVisitor pVisitor = (CoBrickNode.TakeOverVisitor)e.Argument;

            try
            {
                m_pProject.Accept(pVisitor);
            }
            finally
            {
                m_lstRecoverErrors = pVisitor._pErrors;
            }
        }

        private void bckRecover_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Both completion handlers write this one exception field, and ProjectRecover rethrows
            // it when the recover result is Exception.
            m_pCompileException = e.Error;
            if (m_pCompileException != null)
            {
                m_eRecoverResult = CoBrickNode.ProjectWrapper.ResultCode.Exception;
            }
        }

        private void bckCompile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_pCompileException = e.Error;
            if (m_pCompileException != null)
            {
                m_eCompileResult = CoBrickNode.ProjectWrapper.ResultCode.Exception;
            }
        }

        /// <summary>
        /// Changes only the parent's direct children. It skips the control that owns the status
        /// label, so the status text and progress bar stay live while everything else is disabled.
        /// </summary>
        private void EnableControls(bool bEnable)
        {
            m_ctrlParent.UseWaitCursor = !bEnable;

            foreach (System.Windows.Forms.Control pControl in m_ctrlParent.Controls)
            {
                if (pControl != toolStripStatusLabel1.Owner)
                {
                    pControl.Enabled = bEnable;
                }
            }
        }

        /// <summary>
        /// Init runs before the branch, so each call starts with cleared result fields.
        /// </summary>
        public CoBrickNode.ProjectWrapper.ResultCode ProjectCompile(out List<Misc.IErrorItem> pErrors)
        {
            pErrors = null;
            Init();
            if (m_pProject._bAllSlaveLoaded)
            {
                return Compile(out pErrors);
            }
            else
            {
                return ProjectRecover(out pErrors);
            }
        }

        private CoBrickNode.ProjectWrapper.ResultCode Compile(out List<Misc.IErrorItem> pErrors)
        {
            pErrors = null;
            // The handler's constructor sets the bar maximum to 200, which covers the calculate
            // phase (base 0) and the generate phase (base 100).
            ProjectCompileHandler pHandler = new ProjectCompileHandler(barProgress.ProgressBar);
            if (m_pProject.CheckLGIOInfSize())
            {
                try
                {
                    m_pProject._pGuardedProject.CalculateProgress += pHandler.HandleProgress;
                    m_pProject._pGuardedProject.GenerateProgress += pHandler.HandleProgress;

                    toolStripStatusLabel1.Text = norlatia.Misc.StringTbl.CATA_COMPILE;
                    // The worker starts before the controls are disabled.
                    bckCompile.RunWorkerAsync();
                    EnableControls(false);
                    // Pumping messages here lets the worker's Invoke calls from HandleProgress and
                    // the completion event run on this thread, because Invoke blocks the worker
                    // until this thread handles the call.
                    while (bckCompile.IsBusy)
                    {
                        Application.DoEvents();
                    }
                    pErrors = m_lstCompileErrors;
                    if (m_eCompileResult == CoBrickNode.ProjectWrapper.ResultCode.Exception)
                    {
                        // An exception thrown on the worker is rethrown here on the calling
                        // thread. The finally block still restores the controls and unsubscribes
                        // the handler.
                        throw m_pCompileException;
                    }
                    return m_eCompileResult;
                }
                finally
                {
                    EnableControls(true);
                    barProgress.ProgressBar.Value = 0;
                    m_pProject._pGuardedProject.CalculateProgress -= pHandler.HandleProgress;
                    m_pProject._pGuardedProject.GenerateProgress -= pHandler.HandleProgress;
                }
            }
            else
            {
                // Returned without starting the worker when CheckLGIOInfSize fails.
                return CoBrickNode.ProjectWrapper.ResultCode.IOTREE_SIZE;
            }
        }

        private CoBrickNode.ProjectWrapper.ResultCode ProjectRecover(out List<Misc.IErrorItem> pErrors)
        {
            Init();
            pErrors = null;

            ProjectRecoverHandler pHandler = new ProjectRecoverHandler(barProgress.ProgressBar);
            toolStripStatusLabel1.Text = norlatia.Misc.StringTbl.CATA_RECOVER;
            try
            {
                EnableControls(false);
                // This runs after the handler's constructor, so the maximum here is 200 and not
                // the 300 that constructor sets.
                barProgress.ProgressBar.Maximum = 200;
                m_pProject._pGuardedProject.UploadProgress += pHandler.HandleProgress;
                CoBrickNode.TakeOverVisitor pVisitor = new CoBrickNode.TakeOverVisitor();
                bckRecover.RunWorkerAsync(pVisitor);
                while (bckRecover.IsBusy)
                {
                    Application.DoEvents();
                }

                // These updates run on this thread after the worker ends, and their errors are
                // appended to the list that bckRecover_DoWork took from the visitor.
                foreach (CoBrickNode.TakeOverVisitor.EmptyNodeUpdate pUpdate in pVisitor._lstEmptyNodeToBeUpdated)
                {
                    m_lstRecoverErrors.AddRange(pUpdate.Execute());
                }

                barProgress.ProgressBar.Value = 0;
                ToolStripStatusLabel1.Text = String.Empty;
                pErrors = m_lstRecoverErrors;
                if (m_eRecoverResult == CoBrickNode.ProjectWrapper.ResultCode.Exception)
                {
                    throw m_pCompileException;
                }

                // Compiles only when the recover left every slave loaded and no errors. The nested
                // Compile then reports its own errors through pErrors.
                if (m_pProject._bAllSlaveLoaded && m_lstRecoverErrors.Count == 0)
                {
                    return Compile(out pErrors);
                }
                else
                {
                    return CoBrickNode.ProjectWrapper.ResultCode.RecoverError;
                }

            }
            finally
            {
                EnableControls(true);
                m_pProject._pGuardedProject.UploadProgress -= pHandler.HandleProgress;
            }
        }

        /// <summary>
        /// Turns progress values that restart for each phase into one value on a single bar. A drop
        /// in the value marks a new phase, and GetBaseValue gives that phase's offset.
        /// </summary>
        public abstract class ProgressPhaseHandler
        {
            public delegate void ProgressCallBack(object sender, Belrilor.BrickInterop.CanOpen.ProgressEventArgs e);

            protected enum ProgressPhase { Idle, Upload, Compile, Generate, Illegal, }
            protected ProgressPhase m_eCurrentPhase = ProgressPhase.Idle;
            protected int m_iPreviousValue = 0;
            private System.Windows.Forms.ProgressBar m_barProgress;

            protected abstract int GetBaseValue();

            protected ProgressPhase _eCurrentPhase
            {
                get
                {
                    return m_eCurrentPhase;
                }
                set
                {
                    m_eCurrentPhase = value;
                }
            }

            public ProgressPhaseHandler(System.Windows.Forms.ProgressBar barProgress)
            {
                m_barProgress = barProgress;
            }

            /// <summary>
            /// Example with the compile handler: 80 in the Compile phase shows 80. A later 5 is
            /// lower, so the phase moves to Generate and the bar shows 105. A third drop gives
            /// Illegal, and GetBaseValue then throws LogicError.
            /// </summary>
            public void HandleProgress(object sender, Belrilor.BrickInterop.CanOpen.ProgressEventArgs e)
            {
                if (m_iPreviousValue > e.Progress)
                {
                    switch (m_eCurrentPhase)
                    {
                        case ProgressPhase.Upload:
                            m_eCurrentPhase = ProgressPhase.Compile;
                            break;

                        case ProgressPhase.Compile:
                            m_eCurrentPhase = ProgressPhase.Generate;
                            break;

                        case ProgressPhase.Generate:
                            m_eCurrentPhase = ProgressPhase.Illegal;
                            break;

                        default:
                            break;
                    }
                }
                // Updated before the Invoke below, so when the same arguments are re-entered on
                // the UI thread the previous value equals the progress and the phase does not
                // advance twice.
                m_iPreviousValue = e.Progress;

                if (m_barProgress.InvokeRequired)
                {
                    // Called from the worker thread, the method re-enters itself on the bar's
                    // thread and returns. Only that second pass sets Value.
                    ProgressCallBack pCallBack = new ProgressCallBack(HandleProgress);
                    m_barProgress.Invoke( pCallBack, new Object[] { sender, e } );
                    return;
                }

                // The sum must fit within the bar's Minimum and Maximum, which ProgressBar
                // enforces on assignment.
                m_barProgress.Value = e.Progress +  GetBaseValue();

            }
        }

        /// <summary>
        /// Starts in the Compile phase, so the first drop in progress moves it to Generate.
        /// </summary>
        internal class ProjectCompileHandler : ProgressPhaseHandler
        {
            public ProjectCompileHandler(System.Windows.Forms.ProgressBar barProgress)
                : base(barProgress)
            {
                barProgress.Maximum = 200;
                m_eCurrentPhase = ProgressPhase.Compile;
            }

            override protected int GetBaseValue()
            {
                switch (m_eCurrentPhase)
                {
                    case ProgressPhase.Compile:
                        return 0;

                    case ProgressPhase.Generate:
                        return 100;

                    default:
                        throw new Exceptions.LogicError();
                }
            }
        }

        internal class ProjectRecoverHandler : ProgressPhaseHandler
        {
            /// <summary>
            /// Starts in Upload, with three phases whose bases are 100 apart.
            /// </summary>
            internal ProjectRecoverHandler(System.Windows.Forms.ProgressBar barProgress)
                : base(barProgress)
            {
                barProgress.Maximum = 300;
                m_eCurrentPhase = ProgressPhase.Upload;
            }

            override protected int GetBaseValue()
            {
                switch (m_eCurrentPhase)
                {
                    case ProgressPhase.Upload:
                        return 0;

                    case ProgressPhase.Compile:
                        return 100;

                    case ProgressPhase.Generate:
                        return 200;

                    default:
                        throw new Exceptions.LogicError();
                }
            }
        }
    }
}
