using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace norlatia.CoBrickWrappers.ConfigGUI
{
    partial class BackGrounder
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private System.ComponentModel.BackgroundWorker bckRecover;
        private BackgroundWorker bckCompile;
        private norlatia.CoBrickWrappers.CoBrickNode.ProjectWrapper m_pProject;
        private System.Windows.Forms.Control m_ctrlParent;
        private CoBrickNode.ProjectWrapper.ResultCode m_eCompileResult;
        private CoBrickNode.ProjectWrapper.ResultCode m_eRecoverResult;
        private Exception m_pCompileException;
        private List<Misc.IErrorItem> m_lstCompileErrors = null;
        private List<Misc.IErrorItem> m_lstRecoverErrors = null;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripProgressBar barProgress;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;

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
            this.bckRecover = new System.ComponentModel.BackgroundWorker();
            this.bckCompile = new System.ComponentModel.BackgroundWorker();
            // 
            // bckRecover
            // 
            this.bckRecover.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bckRecover_DoWork);
            this.bckRecover.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bckRecover_RunWorkerCompleted);
            // 
            // bckCompile
            // 
            this.bckCompile.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bckCompile_DoWork);
            this.bckCompile.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bckCompile_RunWorkerCompleted);

        }
        #endregion

        public CoBrickNode.ProjectWrapper Project
        {
            get
            {
                 return m_pProject;
            }
            set
            {
                 m_pProject = value;
            }
        }
        public System.Windows.Forms.Control _ctrlParent
        {
            get
            {
                return m_ctrlParent;
            }
            set
            {
                m_ctrlParent = value;
            }
        }
        public System.Windows.Forms.StatusStrip StatusStrip
        {
            get
            {
                return statusStrip;
            }
            set
            {
                statusStrip = value;
            }
        }
        public System.Windows.Forms.ToolStripProgressBar BarProgress
        {
            get
            {
                return barProgress;
            }
            set
            {
                barProgress = value;
            }
        }
        public System.Windows.Forms.ToolStripStatusLabel ToolStripStatusLabel1
        {
            get
            {
                return toolStripStatusLabel1;
            }
            set
            {
                toolStripStatusLabel1 = value;
            }
        }

    }
}
