using System.Collections;
using System.Windows.Forms;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CoBrickWrappers.CoBrickNode;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI
{
    /// <summary>
    /// The master's error-control tab: for every slave it shows how the master watches it, either
    /// by consuming its heartbeat (the consumer time the master holds for that node ID) or by
    /// node guarding (the slave's guard time and life time factor). The master's consumer times
    /// are worked out by the project from the slaves' settings, so the tab only shows them; the
    /// slaves' own error control is set in their node dialogs and the global heartbeat on the
    /// NMT tab.
    /// </summary>
    public partial class MasterHBPanel : UserControl, INodeConfigPanel
    {
        private const string METHOD_HEARTBEAT = "Heartbeat";
        private const string METHOD_NODEGUARDING = "Node guarding";
        private const string METHOD_NONE = "None";

        private NodeWrapper m_Master;
        private ProjectWrapper m_Project;

        public MasterHBPanel()
        {
            InitializeComponent();
        }

        public void Initialize(NodeWrapper pOwner)
        {
            m_Master = pOwner;
            m_Project = pOwner._pParent as ProjectWrapper;
        }

        public bool UpdatePanel()
        {
            // Recalculated first, so the consumer times follow the producer times changed on the
            // other tabs.
            m_Project.CalculateErrCtrl();

            DeviceInfoHeartbeat254 stMasterHB = m_Master._stHeartBeatInfo;

            m_ErrCtrlTbl.Rows.Clear();

            ArrayList lstSlaves = new ArrayList(m_Project._lstChildren);
            lstSlaves.Sort();

            foreach (NodeWrapper pSlave in lstSlaves)
            {
                string strMethod = METHOD_NONE;
                string strTime = string.Empty;
                string strLifeTime = string.Empty;

                if (pSlave._bUseHeartBeat)
                {
                    strMethod = METHOD_HEARTBEAT;
                    strTime = stMasterHB.adwConsumerTime[pSlave._usNodeID - 1].ToString();
                }
                else if (pSlave._bHasNodeGuarding)
                {
                    DeviceInfoNodeGuarding stGuard = pSlave._stNodeGuardInfo;
                    // A guard time of 0 switches node guarding off.
                    if (stGuard.dwGuardTime != 0)
                    {
                        strMethod = METHOD_NODEGUARDING;
                        strTime = stGuard.dwGuardTime.ToString();
                        strLifeTime = stGuard.dwLifeTimeFactor.ToString();
                    }
                }

                m_ErrCtrlTbl.Rows.Add(pSlave._usNodeID, pSlave._strNodeName, pSlave._strAliasName,
                    strMethod, strTime, strLifeTime);
            }

            return true;
        }

        /// <summary>
        /// Nothing on this tab is edited, so there is nothing to confirm.
        /// </summary>
        public bool ConfirmChange()
        {
            return true;
        }
    }
}
