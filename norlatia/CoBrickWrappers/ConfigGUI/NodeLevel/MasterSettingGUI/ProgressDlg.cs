using System;
using System.Windows.Forms;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.Exceptions;
using norlatia.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI
{
    /// <summary>
    /// Modal dialog that runs one function as soon as it is shown and closes when the function
    /// returns. The function's progress events, hooked to the two handlers by the caller, move the
    /// bar and name the current step.
    /// </summary>
    public partial class ProgressDlg : Form
    {
        public delegate void ProcessFunc();

        private ProcessFunc m_pProcess;

        public ProgressDlg(ProcessFunc pProcess)
        {
            InitializeComponent();
            m_pProcess = pProcess;
        }

        /// <summary>
        /// Progress of loading the device information (object data, PDO scan, mapped objects).
        /// </summary>
        public void DeviceInfoEventHandler(object sender, DeviceInformation.DeviceInfoEventArg e)
        {
            switch (e.m_eState)
            {
                case DeviceInformation.DeviceInfoEventArg.State.LoadObjectData:
                    m_lblStep.Text = Resource.PROG_LOAD_OBJDATA;
                    break;
                case DeviceInformation.DeviceInfoEventArg.State.ScanPDO:
                    m_lblStep.Text = Resource.PROG_SCAN_PDO;
                    break;
                case DeviceInformation.DeviceInfoEventArg.State.CollectMappedObjects:
                    m_lblStep.Text = Resource.PROG_COL_MAPPEDOBJ;
                    break;
            }
            ShowProgress(e.m_iCurrent, e.m_iMax);
        }

        /// <summary>
        /// Progress of building or updating the object list.
        /// </summary>
        public void ObjectListProcEventHandler(object sender, ObjectListPanel.ObjectListEventArg e)
        {
            if (e.m_eState == ObjectListPanel.ObjectListEventArg.State.Create)
                m_lblStep.Text = Resource.PROG_CRE_OBJLST;
            else
                m_lblStep.Text = Resource.PROG_UPD_OBJLST;

            ShowProgress(e.m_iCurrent, e.m_iMax);
        }

        private void ShowProgress(int iCurrent, int iMax)
        {
            // A step without a known total (maximum 0) shows a running bar instead of a count.
            if (iMax <= 0)
            {
                m_barProgress.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                m_barProgress.Style = ProgressBarStyle.Blocks;
                m_barProgress.Maximum = iMax;
                m_barProgress.Value = Math.Min(iCurrent, iMax);
            }
            m_lblStep.Refresh();
        }

        private void ProgressDlg_Shown(object sender, EventArgs e)
        {
            // The function runs on this thread; its progress events pump the message loop, so the
            // dialog repaints while it works. The dialog has no close box and closes itself here.
            Refresh();
            try
            {
                m_pProcess();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteException(ex);
                Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                DialogResult = DialogResult.Abort;
            }
        }
    }
}
