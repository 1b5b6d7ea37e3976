/*
 * Drives a tabbed dialog that configures one node wrapper through three panels: parameters, error
 * controls and the object list. On load, each panel is given the node, and the first two are
 * filled; if either fails, the dialog closes as cancelled. While the user switches tabs, the tab
 * being left confirms its edits and the object list refreshes when entered, with m_iPreviousIndex
 * tracking the last completed selection. Closing with OK refreshes the node's children, checks
 * sizes on the parent project and confirms the visible tab, any of which can keep the dialog open.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
    public partial class NodeConfigForm : Form
    {
        public NodeConfigForm(NodeWrapper pOwner)
        {
            InitializeComponent();
            // The array order must match the tab order (parameters 0, errors 1, objects 2),
            // because the Selecting handler indexes it with the target tab index.
            m_Panels = new INodeConfigPanel[] { m_IOConfPanel, m_ErrorPanel, m_ObListPanel };
            m_Owner = pOwner;
        }

        private void Initialize()
        {
            if (!DesignMode)
            {
                btnHelp.SetForm(this);
                for (int iIndex = 0; iIndex < m_Panels.Length; iIndex++)
                    m_Panels[iIndex].Initialize(m_Owner);

                Icon = m_Owner._pIcon;
                m_HeaderPanel.p_Node = m_Owner;

                m_iPreviousIndex = m_PropPages.SelectedIndex;
                // The check short-circuits: if the parameters panel fails, the error panel is not
                // updated. Either failure closes the dialog with Cancel, so the OK checks on
                // closing do not run.
                if (!m_IOConfPanel.UpdatePanel() || !m_ErrorPanel.UpdatePanel())
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
        }

        private void m_PropPages_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Reselecting the tab that is already shown skips both confirmation and refresh.
            if (!DesignMode && m_iPreviousIndex != e.TabPageIndex)
            {
                INodeConfigPanel newPanel = m_Panels[e.TabPageIndex];
                switch (m_iPreviousIndex)
                {
                    // The result of the parameters panel's confirmation is ignored, so leaving
                    // that tab is never blocked.
                    case 0:
                        {
                            m_IOConfPanel.ConfirmChange();
                            break;
                        }
                    case 1:
                        {
                            try
                            {
                                // The error panel can block leaving its tab, and any exception it
                                // throws is also turned into a blocked switch with a generic
                                // message.
                                if (!m_ErrorPanel.ConfirmChange())
                                {
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            catch
                            {
                                Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                                e.Cancel = true;
                                return;
                            }
                            break;
                        }
                    case 2:
                        {
                            break;
                        }
                    // An index outside 0 to 2, such as a fourth tab, throws.
                    default:
                        {
                            throw new ArgumentException();
                        }
                }
                switch (e.TabPageIndex)
                {
                    // Only the object list refreshes on entry; for example, moving from tab 0 to
                    // tab 2 confirms the parameters, then cancels the switch if the list update
                    // returns false.
                    case 2:
                        {
                            if (!newPanel.UpdatePanel())
                                e.Cancel = true;
                            break;
                        }
                }
            }
        }

        private void m_PropPages_Selected(object sender, TabControlEventArgs e)
        {
            if (!DesignMode)
            {
                // Recorded only once a selection completes, so a cancelled Selecting leaves the
                // previous index unchanged.
                m_iPreviousIndex = e.TabPageIndex;
            }
        }

        private void NodeConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the OK path validates; closing by any other result skips all confirmation.
            if (DialogResult == DialogResult.OK)
            {
                Cursor prevCursor = Cursor.Current;
                try 
                {
                    Cursor.Current = Cursors.WaitCursor;
                    ProjectWrapper prjWrapper = m_Owner._pParent as ProjectWrapper;

                    // The objects in the wrappers should be updated first before the sizes
                    // of the address region are computed.
                    m_Owner.RefreshChildren(true);
                    // Setting e.Cancel on a failed size check keeps the dialog open so the user
                    // can reduce the items.
                    if (!prjWrapper.CheckLGIOInfSize())
                    {
                        Utility.ShowErrorMessage(this, Messages.ERMSG_GEN_TOO_MANY_ITEMS);
                        e.Cancel = true;
                        return;
                    }
                    // Only the visible tab is confirmed here, since other tabs confirmed their
                    // edits when the user left them; the object tab needs nothing.
                    switch (m_PropPages.SelectedIndex)
                    {
                        case 1:
                            {
                                try
                                {
                                    e.Cancel =  !m_ErrorPanel.ConfirmChange();
                                }
                                catch
                                {
                                    Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                                    e.Cancel = true;
                                    return;
                                }
                                break;
                            }
                        case 0:
                            {
                                m_IOConfPanel.ConfirmChange();
                                break;
                            }
                    }
                }
                finally
                {
                    // Runs on early returns too, so the wait cursor never outlives the close
                    // attempt.
                    Cursor.Current = prevCursor;
                }
            }
        }

        private void NodeConfigForm_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                Initialize();
            }
        }
    }
}
