using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Belrilor.BrickInterop.CanOpen;
using ComSystem.IODriver.Library;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI;
using norlatia.CoBrickWrappers.ConfigGUI.Overview;
using norlatia.IOWindowItems;
using Xunit;

namespace norlatia.Tests
{
    /// <summary>
    /// The network configuration dialog behind the overview's Settings button and every job it
    /// reaches, driven through the forms as a user drives them.
    /// </summary>
    public class NetworkConfigTests
    {
        public NetworkConfigTests()
        {
            TestEnvironment.Init();
        }

        #region helpers

        /// <summary>
        /// The host's window with the driver's setup page on it, for a new network.
        /// </summary>
        private sealed class Host : IDisposable
        {
            public readonly IodManager Driver;
            public readonly IOTreeNode Root;
            private readonly Form m_frmHost = new Form();
            private readonly OverviewPanel m_pnlOverview;

            /// <summary>The texts of the message boxes shown, each answered with Reply.</summary>
            public readonly List<string> Messages = new List<string>();
            public DialogResult Reply = DialogResult.Yes;
            private readonly EventHandler m_evtAnswer;

            public Host()
            {
                m_evtAnswer = AnswerMessageBoxes;
                Application.Idle += m_evtAnswer;
                Driver = TestEnvironment.NewNetwork(out Root);
                TabControl tabMain = new TabControl();
                tabMain.Dock = DockStyle.Fill;
                tabMain.TabPages.Add(new TabPage());
                m_frmHost.Controls.Add(tabMain);
                Assert.True(Driver.ShowDriverSetup(tabMain.TabPages[0], Root));
                m_frmHost.Show();
                m_pnlOverview = (OverviewPanel)tabMain.TabPages[0].Controls[0];
            }

            public ProjectWrapper Project
            {
                get { return TestEnvironment.Project(Root); }
            }

            /// <summary>Presses Settings and lets act work in the network dialog.</summary>
            public void Settings(Action<NetworkConfigForm> act)
            {
                OnDialog(act, () => Click(m_pnlOverview, "m_btnSettings"));
            }

            private void AnswerMessageBoxes(object sender, EventArgs e)
            {
                foreach (Form frmBox in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Messages.Add((string)frmBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frmBox));
                    MessageBoxButtons eButtons = (MessageBoxButtons)frmBox.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frmBox);
                    frmBox.DialogResult = eButtons == MessageBoxButtons.OK ? DialogResult.OK : Reply;
                }
            }

            public void Dispose()
            {
                Application.Idle -= m_evtAnswer;
                m_frmHost.Dispose();
                Driver.DisposeDriver();
            }
        }

        /// <summary>
        /// Runs open, which shows a modal dialog of type T, and act on that dialog once it is
        /// shown. act ends by closing it; a dialog that stays open is cancelled after a while, and
        /// what act threw is thrown here.
        /// </summary>
        private static void OnDialog<T>(Action<T> act, Action open) where T : Form
        {
            Exception pError = null;
            bool bShown = false;
            Timer tmrWatchdog = new Timer();
            tmrWatchdog.Interval = 60000;
            tmrWatchdog.Tick += delegate
            {
                tmrWatchdog.Stop();
                pError = pError ?? new TimeoutException(typeof(T).Name + " stayed open");
                foreach (Form frmOpen in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    frmOpen.DialogResult = DialogResult.Cancel;
            };
            EventHandler idle = null;
            idle = delegate
            {
                T frmDialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (frmDialog == null)
                    return;
                Application.Idle -= idle;
                bShown = true;
                tmrWatchdog.Start();
                try
                {
                    act(frmDialog);
                }
                catch (Exception ex)
                {
                    pError = ex;
                    frmDialog.DialogResult = DialogResult.Cancel;
                }
            };
            Application.Idle += idle;
            try
            {
                open();
            }
            finally
            {
                Application.Idle -= idle;
                tmrWatchdog.Dispose();
            }
            if (pError != null)
                ExceptionDispatchInfo.Capture(pError).Throw();
            Assert.True(bShown, typeof(T).Name + " was not shown");
        }

        private static T Find<T>(Control pParent, string strName = null) where T : Control
        {
            foreach (Control pChild in pParent.Controls)
            {
                if (pChild is T && (strName == null || pChild.Name == strName))
                    return (T)pChild;
                T pFound = Find<T>(pChild, strName);
                if (pFound != null)
                    return pFound;
            }
            return null;
        }

        private static void Click(Control pParent, string strButton)
        {
            Button btn = Find<Button>(pParent, strButton);
            Assert.True(btn != null && btn.Enabled, strButton + " is not there or not enabled");
            btn.PerformClick();
        }

        private static void Ok(Form frmDialog)
        {
            ((Button)frmDialog.AcceptButton).PerformClick();
        }

        private static void Cancel(Form frmDialog)
        {
            ((Button)frmDialog.CancelButton).PerformClick();
        }

        /// <summary>Selects the catalog devices of the given keys in the network dialog.</summary>
        private static void SelectDevices(NetworkConfigForm frmNetwork, params string[] aryKeys)
        {
            DataGridView grdDevices = Find<DataGridView>(Find<Control>(frmNetwork, "ctrlCatalog"), "deviceDataGridView");
            grdDevices.ClearSelection();
            foreach (DataGridViewRow pRow in grdDevices.Rows)
                pRow.Selected = aryKeys.Contains((string)((DataRowView)pRow.DataBoundItem)["Key"]);
        }

        private static void AddSlaves(NetworkConfigForm frmNetwork, params string[] aryKeys)
        {
            foreach (string strKey in aryKeys)
            {
                SelectDevices(frmNetwork, strKey);
                Click(frmNetwork, "m_btnAdd");
            }
        }

        private static void SelectSlave(NetworkConfigForm frmNetwork, ushort usNodeID)
        {
            DataGridView grdNodes = Find<DataGridView>(frmNetwork, "m_gridNodes");
            DataGridViewRow pRow = grdNodes.Rows.Cast<DataGridViewRow>().Single(r => ((NodeWrapper)r.DataBoundItem)._usNodeID == usNodeID);
            grdNodes.CurrentCell = pRow.Cells[0];
        }

        /// <summary>
        /// The concise DCF entries of the configuration data, by node ID (the master's own at its
        /// ID), each as index and sub-index to the value bytes.
        /// </summary>
        private static Dictionary<int, Dictionary<uint, byte[]>> ConciseDcf(byte[] aryConfig, out ProjectInfoCommPar stCommPar)
        {
            LGIOCFG_DATA pData = new LGIOCFG_DATA();
            stCommPar = new ProjectInfoCommPar();
            Assert.True(new LGIOCFG().ExtractDCF(aryConfig, pData, ref stCommPar));
            Dictionary<int, Dictionary<uint, byte[]>> dicNodes = new Dictionary<int, Dictionary<uint, byte[]>>();
            dicNodes[127] = ConciseEntries(pData._iCDCF_Data);
            foreach (KeyValuePair<uint, byte[]> pEntry in dicNodes[127].Where(p => p.Key >> 8 == 0x1F22).ToList())
                dicNodes[(int)(pEntry.Key & 0xFF)] = ConciseEntries(pEntry.Value);
            return dicNodes;
        }

        private static Dictionary<int, Dictionary<uint, byte[]>> ConciseDcf(byte[] aryConfig)
        {
            ProjectInfoCommPar stCommPar;
            return ConciseDcf(aryConfig, out stCommPar);
        }

        private static Dictionary<uint, byte[]> ConciseEntries(byte[] aryDcf)
        {
            Dictionary<uint, byte[]> dicEntries = new Dictionary<uint, byte[]>();
            using (BinaryReader pReader = new BinaryReader(new MemoryStream(aryDcf)))
            {
                uint uiCount = pReader.ReadUInt32();
                for (uint i = 0; i < uiCount; i++)
                {
                    uint uiKey = (uint)pReader.ReadUInt16() << 8 | pReader.ReadByte();
                    // Later entries of the same object win, as they do in the node.
                    dicEntries[uiKey] = pReader.ReadBytes((int)pReader.ReadUInt32());
                }
            }
            return dicEntries;
        }

        private static uint Value(Dictionary<uint, byte[]> dicEntries, ushort usIndex, byte ucSub)
        {
            byte[] aryValue;
            Assert.True(dicEntries.TryGetValue((uint)usIndex << 8 | ucSub, out aryValue), string.Format("0x{0:X4}.{1} is not in the concise DCF", usIndex, ucSub));
            uint uiValue = 0;
            for (int i = aryValue.Length - 1; i >= 0; i--)
                uiValue = uiValue << 8 | aryValue[i];
            return uiValue;
        }

        #endregion

        [Fact]
        public void SettingsAddsSlavesFromTheCatalogAndOkGeneratesTheirConfiguration()
        {
            using (Host pHost = new Host())
            {
                TestEnvironment.Device(pHost.Project, "SlaveIO.eds");
                TestEnvironment.Device(pHost.Project, "SlaveAnalog.eds");
                byte[] aryBefore = pHost.Driver.GetConfigData();

                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveIO", "SlaveAnalog");
                    Ok(frmNetwork);
                });

                Assert.Empty(pHost.Messages);
                Assert.Equal(new ushort[] { 1, 2 }, pHost.Project._lstChildren.Cast<NodeWrapper>().Select(n => n._usNodeID));
                Assert.Equal(2, pHost.Root.Children.Count);
                Assert.NotEqual(aryBefore, pHost.Driver.GetConfigData());
                Dictionary<int, Dictionary<uint, byte[]>> dicDcf = ConciseDcf(pHost.Driver.GetConfigData());
                Assert.Equal(new[] { 1, 2, 127 }, dicDcf.Keys.OrderBy(i => i));
            }
        }

        [Fact]
        public void MasterSettingsReachTheEngineTheConfigurationAndTheSavedTree()
        {
            byte[] aryTree, aryConfig;
            using (Host pHost = new Host())
            {
                TestEnvironment.Device(pHost.Project, "SlaveIO.eds");
                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveIO");
                    OnDialog<MasterConfigForm>(frmMaster =>
                    {
                        NMTSettingPanel pnlNMT = Find<NMTSettingPanel>(frmMaster);
                        ComboBox cmbBaudrate = Find<ComboBox>(pnlNMT, "m_Baudrate");
                        cmbBaudrate.SelectedItem = cmbBaudrate.Items.Cast<norlatia.CoBrickWrappers.Misc.Baudrate>().Single(b => b.Value == 500);
                        Find<NumericUpDown>(pnlNMT, "m_SYNCPeriod").Value = 20;
                        Click(pnlNMT, "m_GlobalSYNCChange");
                        Find<NumericUpDown>(pnlNMT, "m_GHeartBeat").Value = 300;
                        Click(pnlNMT, "m_SetHeartBeat");
                        Find<RadioButton>(pnlNMT, "m_StopAllNodes").Checked = true;
                        Ok(frmMaster);
                    }, () => Click(frmNetwork, "m_btnMaster"));
                    Ok(frmNetwork);
                });

                Assert.Equal(500, pHost.Project._stCommPar.wBaudrate);
                ProjectInfoCommPar stSaved;
                Dictionary<int, Dictionary<uint, byte[]>> dicDcf = ConciseDcf(pHost.Driver.GetConfigData(), out stSaved);
                Assert.Equal(20u, stSaved.dwSyncPeriod);
                Assert.Equal(300u, stSaved.dwHeartbeatInterval);
                Assert.Equal(20000u, Value(dicDcf[127], 0x1006, 0));
                Assert.Equal(0x40u, Value(dicDcf[127], 0x1F80, 0) & 0x40);
                aryTree = pHost.Driver.SaveIOTree();
                aryConfig = pHost.Driver.GetConfigData();
            }

            // Opened again as the host opens a saved configuration.
            IodManager pDriver = new IodManager();
            try
            {
                pDriver.SetModel(1);
                IOTreeNode pRoot = pDriver.BuildIOTree(1, aryTree);
                Assert.True(pDriver.SetConfigData(aryConfig));
                ProjectWrapper pProject = TestEnvironment.Project(pRoot);
                Assert.Equal(500, pProject._pBaudrate.Value);
                Assert.Equal(500, pProject._stCommPar.wBaudrate);
                Assert.Equal(20u, pProject._stCommPar.dwSyncPeriod);
                Assert.Single(pProject._lstChildren);
            }
            finally
            {
                pDriver.DisposeDriver();
            }
        }
    }
}
