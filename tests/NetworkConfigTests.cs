/*
 * Drives the network configuration dialogs through their controls, as a user would, and checks
 * what reaches the project, the engine and the configuration data. Host puts the driver's setup
 * page on a shown form and answers message boxes from an Application.Idle handler, recording their
 * texts in one shared list. OnDialog waits on Application.Idle for a modal dialog to appear, runs
 * an action on it and rethrows whatever that action threw; calls nest, so a test can go from the
 * network dialog to a node dialog to a PDO dialog. Results are checked by decoding the
 * configuration data into concise DCF entries per node ID, and some tests save and reopen through
 * TestNetwork.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Belrilor.BrickInterop.CanOpen;
using ComSystem.IODriver.Library;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel;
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
            // xUnit builds a new instance for each test, so the environment is prepared before
            // every test.
            TestEnvironment.Init();
        }

        #region helpers

        /// <summary>
        /// Static so that OnDialog, which is static and has no Host, can name the messages in its
        /// timeout error; each Host clears it when it is built.
        /// </summary>
        private static readonly List<string> s_lstMessages = new List<string>();

        /// <summary>
        /// The host's window with the driver's setup page on it, for a new network.
        /// </summary>
        private sealed class Host : IDisposable
        {
            private readonly TestNetwork m_pNetwork;
            private readonly Form m_frmHost = new Form();
            private readonly OverviewPanel m_pnlOverview;

            /// <summary>The texts of the message boxes shown, each answered with OK or Yes.</summary>
            public readonly List<string> Messages = s_lstMessages;
            /// <summary>
            /// The handler added to Application.Idle by the constructor and taken off again in
            /// Dispose.
            /// </summary>
            private readonly EventHandler m_evtAnswer;

            /// <summary>A host whose catalog holds the devices of the given EDS files of the test data.</summary>
            public Host(params string[] aryEds) : this(1, aryEds)
            {
            }

            /// <summary>A host of the PLC model iModel (0x0900: an LT4000).</summary>
            public Host(int iModel, params string[] aryEds)
            {
                // The list is shared with earlier hosts, so their messages are dropped first.
                s_lstMessages.Clear();
                m_evtAnswer = AnswerMessageBoxes;
                // Idle fires inside modal loops as well, so message boxes shown during a test are
                // answered without blocking it.
                Application.Idle += m_evtAnswer;
                // The model is passed on; 1 is the default of the other constructor.
                m_pNetwork = new TestNetwork(iModel);
                TabControl tabMain = new TabControl();
                tabMain.Dock = DockStyle.Fill;
                tabMain.TabPages.Add(new TabPage());
                m_frmHost.Controls.Add(tabMain);
                // The setup page is placed on the tab page; its first control is then taken as the
                // overview panel below.
                Assert.True(Driver.ShowDriverSetup(tabMain.TabPages[0], Root));
                // The form is shown so that its controls are visible when the tests click, find
                // and paint them.
                m_frmHost.Show();
                m_pnlOverview = (OverviewPanel)tabMain.TabPages[0].Controls[0];
                // Each EDS file is put in the catalog, where the network dialog later finds it by
                // key.
                foreach (string strEds in aryEds)
                    TestEnvironment.Device(Project, strEds);
            }

            public IodManager Driver
            {
                get { return m_pNetwork.Driver; }
            }

            public IOTreeNode Root
            {
                get { return m_pNetwork.Root; }
            }

            public ProjectWrapper Project
            {
                get { return m_pNetwork.Project; }
            }

            /// <summary>The concise DCF entries of the configuration data, by node ID.</summary>
            public Dictionary<int, Dictionary<uint, byte[]>> ConciseDcf()
            {
                ProjectInfoCommPar stCommPar;
                return ConciseDcf(out stCommPar);
            }

            /// <summary>The same, with the communication parameters saved with them.</summary>
            public Dictionary<int, Dictionary<uint, byte[]>> ConciseDcf(out ProjectInfoCommPar stCommPar)
            {
                return NetworkConfigTests.ConciseDcf(Driver.GetConfigData(), out stCommPar);
            }

            /// <summary>Saves as the host does: the IO tree and the configuration data.</summary>
            public void Save(out byte[] aryTree, out byte[] aryConfig)
            {
                m_pNetwork.Save(out aryTree, out aryConfig);
            }

            /// <summary>The slave grid of the setup page.</summary>
            public DataGridView Overview
            {
                // Found by name anywhere under the overview panel, since the grid sits inside
                // nested controls.
                get { return Find<DataGridView>(m_pnlOverview, "nodeWrapperDataGridView"); }
            }

            /// <summary>Paints the host's window; what the painting threw is thrown here.</summary>
            public void Paint()
            {
                Exception pError = null;
                // Only the first exception is kept; later ones thrown in the same painting are
                // ignored.
                System.Threading.ThreadExceptionEventHandler evtError = (s, e) => pError = pError ?? e.Exception;
                // With a handler on ThreadException, WinForms hands exceptions thrown in message
                // handlers to it instead of letting them end the loop, so they are caught here.
                Application.ThreadException += evtError;
                try
                {
                    // Refresh paints at once, and DoEvents runs any paint messages still queued.
                    m_frmHost.Refresh();
                    Application.DoEvents();
                }
                finally
                {
                    // Removed in finally so that a later test does not have its errors swallowed
                    // by this handler.
                    Application.ThreadException -= evtError;
                }
                if (pError != null)
                    ExceptionDispatchInfo.Capture(pError).Throw();
            }

            /// <summary>Presses Settings and lets act work in the network dialog.</summary>
            public void Settings(Action<NetworkConfigForm> act)
            {
                // The dialog type NetworkConfigForm is taken from act; the Settings button opens
                // it modally.
                OnDialog(act, () => Click(m_pnlOverview, "m_btnSettings"));
            }

            private void AnswerMessageBoxes(object sender, EventArgs e)
            {
                // Message boxes are found by the name of their runtime type; the list is copied
                // because answering a box closes it and changes OpenForms.
                foreach (Form frmBox in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                {
                    // The text and buttons are read from private fields of the message box form of
                    // the WinForms implementation in use.
                    Messages.Add((string)frmBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frmBox));
                    MessageBoxButtons eButtons = (MessageBoxButtons)frmBox.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frmBox);
                    // A box with only OK gets OK; a box with any other buttons is answered Yes.
                    frmBox.DialogResult = eButtons == MessageBoxButtons.OK ? DialogResult.OK : DialogResult.Yes;
                }
            }

            public void Dispose()
            {
                // The idle handler is removed first so nothing is answered while the form and
                // driver are being disposed.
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
        private static void OnDialog<T>(Action<T> act, Action open, Func<T, bool> bIsIt = null) where T : Form
        {
            // Holds the first error from act or from the watchdog; set inside the delegates and
            // read after open returns.
            Exception pError = null;
            bool bShown = false;
            Timer tmrWatchdog = new Timer();
            // 30000 ms: after the dialog is found, act and any dialogs it leaves open get 30
            // seconds before they are cancelled.
            tmrWatchdog.Interval = 30000;
            tmrWatchdog.Tick += delegate
            {
                // Stopped at once so the handler runs only one time.
                tmrWatchdog.Stop();
                // The timeout error names the dialog type, the message texts so far and each open
                // form, with hidden ones marked.
                pError = pError ?? new TimeoutException(typeof(T).Name + " stayed open; messages: " + string.Join(" | ", s_lstMessages) + "; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "" : "(hidden)"))));
                // Every modal form is cancelled so each nested modal loop ends and open can
                // return.
                foreach (Form frmOpen in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    frmOpen.DialogResult = DialogResult.Cancel;
            };
            EventHandler idle = null;
            idle = delegate
            {
                // The first visible form of type T that bIsIt accepts; before the dialog appears
                // this returns null and the handler waits for the next idle.
                T frmDialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (bIsIt == null || bIsIt(f)));
                if (frmDialog == null)
                    return;
                // Removed before act runs, so act runs once even though idle keeps firing while it
                // works.
                Application.Idle -= idle;
                bShown = true;
                // The watchdog starts only once the dialog is there; a dialog that never appears
                // is reported by the assert below, after open returns.
                tmrWatchdog.Start();
                try
                {
                    // act runs inside the dialog's modal loop, so it can open further dialogs with
                    // OnDialog.
                    act(frmDialog);
                }
                catch (Exception ex)
                {
                    pError = ex;
                    // Cancelling the dialog ends its modal loop, so open returns and the error can
                    // be rethrown.
                    frmDialog.DialogResult = DialogResult.Cancel;
                }
            };
            // Hooked before open, because open does not return until the modal dialog closes.
            Application.Idle += idle;
            try
            {
                open();
            }
            finally
            {
                // Removed again for the case where the dialog was never found.
                Application.Idle -= idle;
                tmrWatchdog.Dispose();
            }
            if (pError != null)
                ExceptionDispatchInfo.Capture(pError).Throw();
            // Reached only when no error was recorded; without it a test would pass when the
            // expected dialog never showed.
            Assert.True(bShown, typeof(T).Name + " was not shown");
        }

        /// <summary>
        /// Depth first: a child is tested, then its descendants, before the next sibling; the first
        /// match is returned and null when there is none.
        /// </summary>
        private static T Find<T>(Control pParent, string strName = null, Func<T, bool> bIsIt = null) where T : Control
        {
            foreach (Control pChild in pParent.Controls)
            {
                // Each filter applies only when it is given, so with no name and no predicate the
                // first control of type T wins.
                if (pChild is T && (strName == null || pChild.Name == strName) && (bIsIt == null || bIsIt((T)pChild)))
                    return (T)pChild;
                T pFound = Find<T>(pChild, strName, bIsIt);
                if (pFound != null)
                    return pFound;
            }
            return null;
        }

        private static void Click(Control pParent, string strButton)
        {
            Button btn = Find<Button>(pParent, strButton);
            // The button must be there and enabled, so a disabled button fails the test instead of
            // doing nothing.
            Assert.True(btn != null && btn.Enabled, strButton + " is not there or not enabled");
            btn.PerformClick();
        }

        /// <summary>Chooses strPath in the file dialog that open shows.</summary>
        private static void ChooseFile(string strPath, Action open)
        {
            OnDialog<Form>(frmFile =>
            {
                // The editable combo box of the file dialog takes the path.
                Find<ComboBox>(frmFile, null, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = strPath;
                // The button is found by its text, which covers both the save and the open dialog.
                Find<Button>(frmFile, null, b => b.Text == "Save" || b.Text == "Open").PerformClick();
            }, open, f => f.GetType().Name == "DialogForm");
        }

        /// <summary>The dialog's OK button (Enter may belong to another button meanwhile).</summary>
        private static void Ok(Form frmDialog)
        {
            // Found by the name m_OK in each dialog, so the name must stay the same in every form.
            Click(frmDialog, "m_OK");
        }

        private static void Cancel(Form frmDialog)
        {
            ((Button)frmDialog.CancelButton).PerformClick();
        }

        /// <summary>Presses Configure in the network dialog and lets act work in the selected slave's dialog.</summary>
        private static void Configure(NetworkConfigForm frmNetwork, Action<NodeConfigForm> act)
        {
            // The node dialog opens for the slave in the current row of the node grid.
            OnDialog(act, () => Click(frmNetwork, "m_btnConfigure"));
        }

        /// <summary>Presses Master in the network dialog and lets act work in the master dialog of type T.</summary>
        private static void Master<T>(NetworkConfigForm frmNetwork, Action<T> act) where T : Form
        {
            OnDialog(act, () => Click(frmNetwork, "m_btnMaster"));
        }

        /// <summary>Exports the DCF of a slave to strPath, as the user does through the file dialog.</summary>
        private static void ExportDcf(NetworkConfigForm frmNetwork, ushort usNodeID, string strPath)
        {
            SelectSlave(frmNetwork, usNodeID);
            // The slave is selected first because the export button acts on the current row.
            ChooseFile(strPath, () => Click(frmNetwork, "m_btnExportDCF"));
        }

        /// <summary>Imports the DCF of strPath into a slave, as the user does through the file dialog.</summary>
        private static void ImportDcf(NetworkConfigForm frmNetwork, ushort usNodeID, string strPath)
        {
            SelectSlave(frmNetwork, usNodeID);
            ChooseFile(strPath, () => Click(frmNetwork, "m_btnImportDCF"));
        }

        /// <summary>Selects the catalog devices of the given keys in the network dialog.</summary>
        private static void SelectDevices(NetworkConfigForm frmNetwork, params string[] aryKeys)
        {
            // The catalog grid is looked for inside the control named ctrlCatalog; its rows are
            // bound to DataRowView, whose Key column holds the device key.
            DataGridView grdDevices = Find<DataGridView>(Find<Control>(frmNetwork, "ctrlCatalog"), "deviceDataGridView");
            // Earlier selections are cleared so only the given keys end up selected.
            grdDevices.ClearSelection();
            foreach (DataGridViewRow pRow in grdDevices.Rows)
                pRow.Selected = aryKeys.Contains((string)((DataRowView)pRow.DataBoundItem)["Key"]);
        }

        private static void AddSlaves(NetworkConfigForm frmNetwork, params string[] aryKeys)
        {
            // One key at a time: each Add adds the single selected device, so slaves get node IDs
            // in the order of the keys.
            foreach (string strKey in aryKeys)
            {
                SelectDevices(frmNetwork, strKey);
                Click(frmNetwork, "m_btnAdd");
            }
        }

        private static void SelectSlave(NetworkConfigForm frmNetwork, ushort usNodeID)
        {
            DataGridView grdNodes = Find<DataGridView>(frmNetwork, "m_gridNodes");
            // Single fails the test if no row, or more than one, has this node ID.
            DataGridViewRow pRow = grdNodes.Rows.Cast<DataGridViewRow>().Single(r => ((NodeWrapper)r.DataBoundItem)._usNodeID == usNodeID);
            // Setting the current cell moves the current row, on which the dialog's buttons act.
            grdNodes.CurrentCell = pRow.Cells[0];
        }

        /// <summary>Selects the node of the PDO mapping tree whose text starts with strText.</summary>
        private static void SelectInTree(NodeConfigForm frmNode, string strText, string strParent = null)
        {
            // The PDO mapping tree is the TreeView named m_PIView.
            TreeView tvMapping = Find<TreeView>(frmNode, "m_PIView");
            // The first node in tree order whose text starts with strText; with strParent, its
            // parent's text must start with that too.
            tvMapping.SelectedNode = AllNodes(tvMapping.Nodes).First(n => n.Text.StartsWith(strText) && (strParent == null || n.Parent.Text.StartsWith(strParent)));
        }

        /// <summary>Removes the mapped object whose text starts with strText from its PDO.</summary>
        private static void Unmap(NodeConfigForm frmNode, string strText, string strParent = null)
        {
            // With strParent the object is looked for under that PDO only, when the same object
            // shows in more than one place.
            SelectInTree(frmNode, strText, strParent);
            Click(frmNode, "m_RemoveObjectButton");
        }

        /// <summary>Maps the object found by strKeyword into the PDO strPdo, as the user does.</summary>
        private static void Map(NodeConfigForm frmNode, string strPdo, string strKeyword)
        {
            // The PDO is selected first, then the search makes the found object current, and Add
            // maps it.
            SelectInTree(frmNode, strPdo);
            Search(frmNode, strKeyword);
            Click(frmNode, "m_AddObjectButton");
        }

        /// <summary>Searches the object list of the node dialog for strKeyword, as the user does.</summary>
        private static ObjectListPanel Search(NodeConfigForm frmNode, string strKeyword)
        {
            ObjectListPanel pnlObjects = Find<ObjectListPanel>(frmNode);
            // The keyword is put into the text box and the search button pressed, as a user does.
            pnlObjects.KeywordTextBox.Text = strKeyword;
            pnlObjects.SearchButton.PerformClick();
            return pnlObjects;
        }

        /// <summary>Chooses the baud rate of iValue kbit/s in the master dialog's box.</summary>
        private static void ChooseBaudrate(Control pParent, int iValue)
        {
            // The baud rate box is found by name, so the same helper serves the standard and
            // LT4000 master dialogs.
            ComboBox cmbBaudrate = Find<ComboBox>(pParent, "m_Baudrate");
            // Single fails the test when the value is not offered, as 500 is missing on the
            // LT4000.
            cmbBaudrate.SelectedItem = cmbBaudrate.Items.Cast<norlatia.CoBrickWrappers.Misc.Baudrate>().Single(b => b.Value == iValue);
        }

        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection colNodes)
        {
            foreach (TreeNode pNode in colNodes)
            {
                // Each node comes before its children, so the first match of a search is the upper
                // one.
                yield return pNode;
                foreach (TreeNode pChild in AllNodes(pNode.Nodes))
                    yield return pChild;
            }
        }

        /// <summary>
        /// Enters a value as a user types it: the value, then the validation that leaving the box
        /// runs. Returns false when the box refused it (kept the focus).
        /// </summary>
        private static bool Type(NumericUpDown numBox, decimal decValue)
        {
            // Setting Value alone does not run validation; that runs when focus leaves the box.
            numBox.Value = decValue;
            CancelEventArgs pArgs = new CancelEventArgs();
            // OnValidating is protected, so it is called through reflection; a handler that
            // refuses the value sets Cancel.
            typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(numBox, new object[] { pArgs });
            // For example, typing 2 into the SYNC period box is refused and the box shows 3 again.
            if (pArgs.Cancel)
                return false;
            // Validated runs only after an accepted value, as it does when focus leaves the box.
            typeof(Control).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(numBox, new object[] { EventArgs.Empty });
            return true;
        }

        /// <summary>A message text of the driver, by its resource name.</summary>
        private static string Message(string strName)
        {
            // The message is read in the current UI culture, so it matches the text that the shown
            // message box recorded.
            return new System.Resources.ResourceManager("norlatia.Misc.Messages", typeof(IodManager).Assembly).GetString(strName);
        }

        private static void Invoke(object pTarget, string strHandler, object pSender)
        {
            // The handler is found by name among the instance's private methods and given the
            // sender with EventArgs.Empty, so it must take an object and an EventArgs.
            pTarget.GetType().GetMethod(strHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pTarget, new object[] { pSender, EventArgs.Empty });
        }

        /// <summary>
        /// The concise DCF entries of the configuration data, by node ID (the master's own at its
        /// ID), each as index and sub-index to the value bytes.
        /// </summary>
        private static Dictionary<int, Dictionary<uint, byte[]>> ConciseDcf(byte[] aryConfig, out ProjectInfoCommPar stCommPar)
        {
            // ExtractDCF must succeed; it fills the data object and the communication parameters
            // stored with the configuration.
            LGIOCFG_DATA pData = new LGIOCFG_DATA();
            stCommPar = new ProjectInfoCommPar();
            Assert.True(new LGIOCFG().ExtractDCF(aryConfig, pData, ref stCommPar));
            Dictionary<int, Dictionary<uint, byte[]>> dicNodes = new Dictionary<int, Dictionary<uint, byte[]>>();
            // The master's own concise DCF is filed under node ID 127.
            dicNodes[127] = ConciseEntries(pData._iCDCF_Data);
            // Entries whose index is 0x1F22 each hold a slave's concise DCF, with the sub-index as
            // node ID; key 0x1F2202 is filed under node 2.
            foreach (KeyValuePair<uint, byte[]> pEntry in dicNodes[127].Where(p => p.Key >> 8 == 0x1F22).ToList())
                dicNodes[(int)(pEntry.Key & 0xFF)] = ConciseEntries(pEntry.Value);
            return dicNodes;
        }

        private static Dictionary<uint, byte[]> ConciseEntries(byte[] aryDcf)
        {
            Dictionary<uint, byte[]> dicEntries = new Dictionary<uint, byte[]>();
            // The data is read little-endian: a 32-bit entry count, then per entry a 16-bit index,
            // an 8-bit sub-index, a 32-bit length and that many bytes.
            using (BinaryReader pReader = new BinaryReader(new MemoryStream(aryDcf)))
            {
                uint uiCount = pReader.ReadUInt32();
                for (uint i = 0; i < uiCount; i++)
                {
                    // Key is index shifted left 8 bits or'd with the sub-index: index 0x1A00,
                    // sub-index 2 gives 0x1A0002.
                    uint uiKey = (uint)pReader.ReadUInt16() << 8 | pReader.ReadByte();
                    // Later entries of the same object win, as they do in the node.
                    dicEntries[uiKey] = pReader.ReadBytes((int)pReader.ReadUInt32());
                }
            }
            return dicEntries;
        }

        /// <summary>
        /// The value of an entry of a concise DCF; an entry left at its default is not there, and
        /// is then taken as 0 where bDefaultZero is set.
        /// </summary>
        private static uint Value(Dictionary<uint, byte[]> dicEntries, ushort usIndex, byte ucSub, bool bDefaultZero = false)
        {
            byte[] aryValue;
            // A missing entry yields 0 only where bDefaultZero is set; otherwise the assert below
            // fails and names the entry.
            if (!dicEntries.TryGetValue((uint)usIndex << 8 | ucSub, out aryValue) && bDefaultZero)
                return 0;
            Assert.True(aryValue != null, string.Format("0x{0:X4}.{1} is not in the concise DCF", usIndex, ucSub));
            // Bytes are joined little-endian from the last to the first: {0x20, 0x4E, 0x00, 0x00}
            // gives 0x4E20, that is 20000.
            uint uiValue = 0;
            for (int i = aryValue.Length - 1; i >= 0; i--)
                uiValue = uiValue << 8 | aryValue[i];
            return uiValue;
        }

        #endregion

        [Fact]
        public void SettingsAddsSlavesFromTheCatalogAndOkGeneratesTheirConfiguration()
        {
            using (Host pHost = new Host("SlaveIO.eds", "SlaveAnalog.eds"))
            {
                // The configuration before the dialog, to show that OK produced a new one.
                byte[] aryBefore = pHost.Driver.GetConfigData();

                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveIO", "SlaveAnalog");
                    Ok(frmNetwork);
                });

                // No message box appeared while adding slaves or on OK.
                Assert.Empty(pHost.Messages);
                // Node IDs follow the order in which the two slaves were added.
                Assert.Equal(new ushort[] { 1, 2 }, pHost.Project._lstChildren.Cast<NodeWrapper>().Select(n => n._usNodeID));
                // The host tree has one node for each slave.
                Assert.Equal(2, pHost.Root.Children.Count);
                Assert.NotEqual(aryBefore, pHost.Driver.GetConfigData());
                Dictionary<int, Dictionary<uint, byte[]>> dicDcf = pHost.ConciseDcf();
                // One concise DCF for each slave plus the master's under 127.
                Assert.Equal(new[] { 1, 2, 127 }, dicDcf.Keys.OrderBy(i => i));
            }
        }

        [Fact]
        public void MasterSettingsReachTheEngineTheConfigurationAndTheSavedTree()
        {
            byte[] aryTree, aryConfig;
            using (Host pHost = new Host("SlaveIO.eds"))
            {
                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveIO");
                    Master<MasterConfigForm>(frmNetwork, frmMaster =>
                    {
                        NMTSettingPanel pnlNMT = Find<NMTSettingPanel>(frmMaster);
                        // Each value below is followed by its own apply button; the value alone is
                        // not the test.
                        ChooseBaudrate(pnlNMT, 500);
                        Find<NumericUpDown>(pnlNMT, "m_SYNCPeriod").Value = 20;
                        Click(pnlNMT, "m_GlobalSYNCChange");
                        Find<NumericUpDown>(pnlNMT, "m_GHeartBeat").Value = 300;
                        Click(pnlNMT, "m_SetHeartBeat");
                        Find<RadioButton>(pnlNMT, "m_StopAllNodes").Checked = true;
                        Ok(frmMaster);
                    });
                    Ok(frmNetwork);
                });

                // The project has the new baud rate as soon as the dialogs close with OK.
                Assert.Equal(500, pHost.Project._stCommPar.wBaudrate);
                ProjectInfoCommPar stSaved;
                Dictionary<int, Dictionary<uint, byte[]>> dicDcf = pHost.ConciseDcf(out stSaved);
                // The SYNC period and heartbeat interval stored with the configuration are the
                // values typed.
                Assert.Equal(20u, stSaved.dwSyncPeriod);
                Assert.Equal(300u, stSaved.dwHeartbeatInterval);
                // The 20 ms period is in the master's 0x1006 entry as 20000, the CANopen cycle
                // period in microseconds.
                Assert.Equal(20000u, Value(dicDcf[127], 0x1006, 0));
                Assert.Equal(0x40u, Value(dicDcf[127], 0x1F80, 0) & 0x40);
                // Saved so the settings can be checked once more after reopening below.
                pHost.Save(out aryTree, out aryConfig);
            }

            // Opened again as the host opens a saved configuration.
            using (TestNetwork pOpened = new TestNetwork(aryTree, aryConfig))
            {
                ProjectWrapper pProject = pOpened.Project;
                // Both the baud rate object and the stored communication parameter come back as
                // 500.
                Assert.Equal(500, pProject._pBaudrate.Value);
                Assert.Equal(500, pProject._stCommPar.wBaudrate);
                Assert.Equal(20u, pProject._stCommPar.dwSyncPeriod);
                Assert.Single(pProject._lstChildren);
            }
        }

        [Fact]
        public void CancelLeavesTheProjectAsItWas()
        {
            using (Host pHost = new Host("SlaveAnalog.eds"))
            {
                // Slave 1 is added directly, not through the dialog, so there is something for
                // Cancel to keep.
                TestEnvironment.AddSlave(pHost.Project, "SlaveIO.eds");
                byte[] aryConfig = pHost.Driver.GetConfigData();
                // Byte snapshots of configuration and tree, compared exactly after Cancel.
                byte[] aryTree = pHost.Driver.SaveIOTree();

                pHost.Settings(frmNetwork =>
                {
                    // Inside the dialog: a slave added, the original slave removed and the baud
                    // rate changed, all before Cancel.
                    AddSlaves(frmNetwork, "SlaveAnalog");
                    SelectSlave(frmNetwork, 1);
                    Click(frmNetwork, "m_btnRemove");
                    Master<MasterConfigForm>(frmNetwork, frmMaster =>
                    {
                        ChooseBaudrate(frmMaster, 125);
                        Ok(frmMaster);
                    });
                    Cancel(frmNetwork);
                });

                NodeWrapper pSlave = pHost.Project._lstChildren.Cast<NodeWrapper>().Single();
                Assert.Equal(1, pSlave._usNodeID);
                Assert.Equal("SlaveIO", pSlave._str_EDS_Key);
                // The baud rate is back at 250 in both the baud rate object and the communication
                // parameters.
                Assert.Equal(250, pHost.Project._pBaudrate.Value);
                Assert.Equal(250, pHost.Project._stCommPar.wBaudrate);
                // Node ID 2, taken by the slave added in the dialog, is free again at the head of
                // the list.
                Assert.Equal(2, pHost.Project._lstFreeNodeIDs[0]);
                Assert.Equal(aryConfig, pHost.Driver.GetConfigData());
                Assert.Equal(aryTree, pHost.Driver.SaveIOTree());
            }
        }

        [Fact]
        public void CopyRenumberAndRemoveSlavesAndTheTreeFollows()
        {
            using (Host pHost = new Host("SlaveIO.eds"))
            {
                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveIO");
                    // The alias is typed into the grid cell of the first slave, before it is
                    // copied.
                    Find<DataGridView>(frmNetwork, "m_gridNodes").Rows[0].Cells["aliasColumn"].Value = "Door";
                    Click(frmNetwork, "m_btnCopy");
                    // The copy took the next free ID and is selected; the ID box offers the free IDs.
                    ComboBox cmbNodeID = Find<ComboBox>(frmNetwork, "m_cmbNodeID");
                    // The copy got ID 2, the next free ID after 1.
                    Assert.Equal((ushort)2, cmbNodeID.SelectedItem);
                    // IDs 2 to 63: the copy's own ID and every ID still free, 1 being taken by the
                    // original.
                    Assert.Equal(Enumerable.Range(2, 62).Select(i => (ushort)i), cmbNodeID.Items.Cast<ushort>());
                    cmbNodeID.SelectedItem = (ushort)5;
                    // Setting SelectedItem in code does not raise SelectionChangeCommitted, which
                    // only a user's choice raises, so the handler is called directly.
                    Invoke(frmNetwork, "m_cmbNodeID_SelectionChangeCommitted", cmbNodeID);
                    SelectSlave(frmNetwork, 1);
                    // The original slave is removed, leaving only the copy.
                    Click(frmNetwork, "m_btnRemove");
                    Ok(frmNetwork);
                });

                NodeWrapper pSlave = pHost.Project._lstChildren.Cast<NodeWrapper>().Single();
                // The copy keeps the new ID 5 and the alias it was copied with.
                Assert.Equal(5, pSlave._usNodeID);
                Assert.Equal("Door", pSlave._strAliasName);
                Assert.Equal(5, pHost.Root.Children.Single().Data.ID);
                // The node field of the address follows the new ID: 05.
                Assert.Equal("%IB.1.05.000", pHost.Driver.GetIECAddress(3, TestEnvironment.FirstTerminal(pHost.Root)));
                // No concise DCF is left for node 1.
                Assert.Equal(new[] { 5, 127 }, pHost.ConciseDcf().Keys.OrderBy(i => i));
            }
        }

        [Fact]
        public void NodeDialogSetsAPdoTransmissionTypeAndItsMappingInTheConfiguration()
        {
            using (Host pHost = new Host("SlaveAnalog.eds"))
            {
                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveAnalog");
                    Configure(frmNetwork, frmNode =>
                    {
                        SelectInTree(frmNode, "TPDO1");
                        // The PDO dialog opens for the PDO selected in the tree, TPDO1.
                        OnDialog<TPDODialog>(frmPdo =>
                        {
                            // The button must be enabled, since the device lets this PDO's
                            // transmission type be changed.
                            RadioButton rdoSynchronous = Find<RadioButton>(frmPdo, "m_TT1_240");
                            Assert.True(rdoSynchronous.Enabled);
                            rdoSynchronous.Checked = true;
                            Find<NumericUpDown>(frmPdo, "m_SyncCycle").Value = 3;
                            Ok(frmPdo);
                        }, () => Click(frmNode, "m_Setting"));

                        // Analog input 4 moves from TPDO1 to TPDO0, shown there as two bytes.
                        Unmap(frmNode, "[6401.04]", "TPDO1");
                        // TPDO0 is selected before the search, so Add maps the found object into
                        // it.
                        SelectInTree(frmNode, "TPDO0");
                        ObjectListPanel pnlObjects = Search(frmNode, "Analog input 4");
                        // The search found analog input 4: object 0x6401, sub-index 4.
                        Assert.Equal(0x6401, pnlObjects.CurrentObject._pEDSObject._stOBJEDS.dwMainIndex);
                        Assert.Equal(4, pnlObjects.CurrentObject._pEDSObject._stOBJEDS.dwSubIndex);
                        Click(frmNode, "m_AddObjectButton");
                        ComboBox cmbPresentation = Find<ComboBox>(frmNode, "m_Presentation");
                        // Presentation index 1 is what shows the object as two byte terminals in
                        // the tree checked below.
                        cmbPresentation.SelectedIndex = 1;
                        // Choosing an item in code does not raise the panel's handler, so it is
                        // called directly.
                        Invoke(Find<MappedObjectSettingPanel>(frmNode), "ValueChanged", cmbPresentation);
                        Ok(frmNode);
                    });
                    Ok(frmNetwork);
                });

                Dictionary<uint, byte[]> dicSlave = pHost.ConciseDcf()[1];
                // The synchronous choice with a cycle of 3 gives 3 in sub-index 2 of TPDO1's
                // communication object 0x1801.
                Assert.Equal(3u, Value(dicSlave, 0x1801, 2));
                // TPDO1 had four analog inputs; one moved out, its mapping count is 3.
                Assert.Equal(3u, Value(dicSlave, 0x1A01, 0));
                // TPDO0 now maps two objects: the digital inputs and analog input 4.
                Assert.Equal(2u, Value(dicSlave, 0x1A00, 0));
                // The second mapping entry of TPDO0 packs index 0x6401, sub-index 0x04 and a
                // length of 0x10, that is 16 bits.
                Assert.Equal(0x64010410u, Value(dicSlave, 0x1A00, 2));
                IOTreeNode pTPDO0 = pHost.Root.Children[0].Children[0];
                Assert.Equal(new[] { "[6000.01] Inputs 1 to 8: Byte 0", "[6401.04] Analog input 4: Byte 0", "[6401.04] Analog input 4: Byte 1" },
                             pTPDO0.Children.Select(t => pHost.Driver.GetCaption(3, t.ChainOfData, IodManagerBase.CaptionType.eCaptionName)));
                // The slave's second PDO node has three terminals left.
                Assert.Equal(3, pHost.Root.Children[0].Children[1].Children.Count);
            }

            // A transmission type that the device fixes (read-only) is shown and kept when the PDO dialogs close with OK.
            string strStatic = Path.Combine(TestEnvironment.NewFolder(), "SlaveStaticIO.eds");
            // A copy of the EDS with AccessType set to ro in sections [1400sub2] and [1800sub2],
            // the receive and transmit transmission types.
            File.WriteAllText(strStatic, Regex.Replace(File.ReadAllText(TestEnvironment.DataFile("SlaveIO.eds")), @"(\[1[48]00sub2\][^\[]*AccessType=)rw", "${1}ro"));
            using (Host pHost = new Host(strStatic))
            {
                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveStaticIO");
                    Configure(frmNetwork, frmNode =>
                    {
                        // The focus moves to OK as a click on it moves it.
                        Action<Form> pKept = frmPdo => { Find<Button>(frmPdo, "m_OK").Select(); Assert.Equal("255", Find<Label>(frmPdo, "m_TTResult").Text); Ok(frmPdo); };
                        SelectInTree(frmNode, "TPDO0");
                        // Each PDO dialog is checked for the shown transmission type 255 and
                        // closed with OK, first for TPDO0, then for RPDO0.
                        OnDialog<TPDODialog>(pKept, () => Click(frmNode, "m_Setting"));
                        SelectInTree(frmNode, "RPDO0");
                        OnDialog<RPDODialog>(pKept, () => Click(frmNode, "m_Setting"));
                        Ok(frmNode);
                    });
                    Ok(frmNetwork);
                });
                // OK in both PDO dialogs raised no message about the fixed value.
                Assert.Empty(pHost.Messages);
            }
        }

        [Fact]
        public void NodeDialogSetsIdentityCheckRestoreAndErrorControlAndTheyAreSavedAndOpened()
        {
            byte[] aryTree, aryConfig;
            using (Host pHost = new Host("SlaveIO.eds", "SlaveAnalog.eds"))
            {
                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveAnalog", "SlaveIO");
                    SelectSlave(frmNetwork, 1);
                    Configure(frmNetwork, frmNode =>
                    {
                        // The node itself is selected in the mapping tree: its identity and restore settings.
                        Find<CheckBox>(frmNode, "m_VendorID").Checked = false;
                        // Restore index 2 is the third choice, whose text is checked next.
                        ComboBox cmbRestore = Find<ComboBox>(frmNode, "m_Restore");
                        cmbRestore.SelectedIndex = 2;
                        Assert.Equal("Restore communication parameters", cmbRestore.Text);
                        TabControl tabPages = Find<TabControl>(frmNode, "m_PropPages");
                        // The second tab holds the error control settings.
                        tabPages.SelectedIndex = 1;
                        Find<RadioButton>(frmNode, "m_HBBtn").Checked = true;
                        // The heartbeat time is typed and validated; true means the box accepted
                        // 300.
                        Assert.True(Type(Find<NumericUpDown>(frmNode, "m_ProdHeartBeatTime"), 300));
                        Ok(frmNode);
                    });
                    Ok(frmNetwork);
                });

                Dictionary<int, Dictionary<uint, byte[]>> dicDcf = pHost.ConciseDcf();
                // Sub-index 1 of the master's 0x1F84 to 0x1F8A entries belongs to node 1, as
                // sub-index 2 belongs to node 2.
                Assert.Equal(0x000F0191u, Value(dicDcf[127], 0x1F84, 1));
                // With the vendor check cleared, node 1 has no 0x1F85 value, or 0.
                Assert.Equal(0u, Value(dicDcf[127], 0x1F85, 1, true));
                // Node 1 has 2 in 0x1F86 and in 0x1F8A after the dialog.
                Assert.Equal(2u, Value(dicDcf[127], 0x1F86, 1));
                Assert.Equal(2u, Value(dicDcf[127], 0x1F8A, 1));
                // The slave whose dialog was never opened is checked against its whole identity.
                Assert.Equal(0x123u, Value(dicDcf[127], 0x1F85, 2));
                // The heartbeat time typed in the node dialog is in slave 1's own 0x1017 entry.
                Assert.Equal(300u, Value(dicDcf[1], 0x1017, 0));
                // Saved so the node settings can be checked after reopening.
                pHost.Save(out aryTree, out aryConfig);
            }

            using (TestNetwork pOpened = new TestNetwork(aryTree, aryConfig))
            {
                NodeWrapper pAnalog = (NodeWrapper)pOpened.Project._lstChildren[0];
                // Four identity flags; only the second, the vendor ID cleared in the dialog, is
                // false after reopening.
                Assert.Equal(new[] { true, false, true, true }, pAnalog._pNodeSetting._pIdentity.m_aryCheckIdentity);
                Assert.Equal(2u, pAnalog._pNodeSetting._pRestoreBehavior._uiRestoreSetting);
                Assert.True(pAnalog._bUseHeartBeat);
                Assert.Equal(300u, pAnalog._stHeartBeatInfo.dwProducerTime);
                NodeWrapper pIO = (NodeWrapper)pOpened.Project._lstChildren[1];
                // The other slave keeps all four flags set.
                Assert.Equal(new[] { true, true, true, true }, pIO._pNodeSetting._pIdentity.m_aryCheckIdentity);
            }
        }

        [Fact]
        public void RestoreSettingThatTheDeviceNoLongerListsIsKeptWhenAnIdentityCheckIsEdited()
        {
            // Saved with restore option 1; the device's EDS now lists option 3 alone.
            byte[] aryTree, aryConfig;
            // Before saving, the node's restore setting is set to 1 by the delegate; the second
            // delegate rewrites the EDS before it is imported again.
            TestEnvironment.SavedWithDeviceImportedAgain("SlaveRestore1", pNode => pNode._pNodeSetting._pRestoreBehavior._uiRestoreSetting = 1,
                strEds => Regex.Replace(Regex.Replace(strEds, @"\[1011sub[12]\][^\[]*", ""), @"(\[1011\][^\[]*SubNumber=)4", "${1}2"), out aryTree, out aryConfig);
            using (TestNetwork pOpened = new TestNetwork(aryTree, aryConfig))
            {
                NodeWrapper pNode = (NodeWrapper)pOpened.Project._lstChildren[0];
                // The node's settings page, as the node dialog shows it for the selected node.
                using (NodeSettingPanel pnlSettings = new NodeSettingPanel())
                {
                    // The panel reads the node from the Tag of the tree node it is given, so no
                    // node dialog is needed.
                    pnlSettings._trTreeNode = new TreeNode { Tag = pNode };
                    // UpdateData loads the node's settings into the panel's controls.
                    pnlSettings.UpdateData();
                    Find<CheckBox>(pnlSettings, "m_VendorID").Checked = false;
                }
                // Clearing the box writes through to the node's identity flags at once.
                Assert.False(pNode._pNodeSetting._pIdentity.m_aryCheckIdentity[1]);
                // The restore setting 1 is kept even though the device's EDS no longer lists it.
                Assert.Equal(1u, pNode._pNodeSetting._pRestoreBehavior._uiRestoreSetting);
            }
        }

        [Fact]
        public void ObjectListSetsAValueAndADownloadFlagInTheConfiguration()
        {
            using (Host pHost = new Host("SlaveAnalog.eds"))
            {
                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveAnalog");
                    Configure(frmNetwork, frmNode =>
                    {
                        // The third tab holds the object list.
                        Find<TabControl>(frmNode, "m_PropPages").SelectedIndex = 2;
                        DataGridView grdObjects = Find<DataGridView>(Find<TabControl>(frmNode, "m_PropPages").TabPages[2], "m_grdObjectList");
                        // Rows are found by their usMain value; Single fails the test when none or
                        // several rows have it.
                        Func<int, DataGridViewRow> Row = usMain => grdObjects.Rows.Cast<DataGridViewRow>().Single(r => (ushort)((DataRowView)r.DataBoundItem)["usMain"] == usMain);
                        // A configured value of 1 for object 0x6423.
                        Row(0x6423).Cells["strConfiguredValue"].Value = "1";
                        // The download choice is made in the cell's drop-down list.
                        grdObjects.CurrentCell = Row(0x100D).Cells["ucForceMode"];
                        // BeginEdit returns true only if the cell's editor opened; the drop-down's
                        // index 1 is then chosen, shown later as Yes.
                        Assert.True(grdObjects.BeginEdit(false));
                        ((ComboBox)grdObjects.EditingControl).SelectedIndex = 1;
                        // EndEdit commits the chosen item to the row.
                        grdObjects.EndEdit();
                        // The download cell of a record's header row does not open.
                        Assert.Equal("+", Row(0x1016).Cells["btnToggle"].FormattedValue);
                        // The header row of record 0x1016, which can be expanded, shows No in its
                        // download cell.
                        DataGridViewCell pHeaderCell = Row(0x1016).Cells["ucForceMode"];
                        Assert.Equal("No", pHeaderCell.FormattedValue);
                        grdObjects.CurrentCell = pHeaderCell;
                        // OnCellClick is protected and is called through reflection, as a click on
                        // the cell raises it.
                        typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grdObjects, new object[] { new DataGridViewCellEventArgs(pHeaderCell.ColumnIndex, pHeaderCell.RowIndex) });
                        // No editor opened for the header row's cell.
                        Assert.Null(grdObjects.EditingControl);
                        // 0x1000 is shown as Fixed, and 0x100D and 0x100C show Yes and No below.
                        Assert.Equal("Fixed", Row(0x1000).Cells["ucForceMode"].FormattedValue);
                        Assert.Equal(new[] { "Yes", "No" }, new[] { Row(0x100D), Row(0x100C) }.Select(r => r.Cells["ucForceMode"].FormattedValue));
                        Ok(frmNode);
                    });
                    Ok(frmNetwork);
                });

                Assert.Empty(pHost.Messages);
                Dictionary<uint, byte[]> dicSlave = pHost.ConciseDcf()[1];
                // The configured value of 0x6423 reached the slave's concise DCF.
                Assert.Equal(1u, Value(dicSlave, 0x6423, 0));
                // Object 0x100D, set to Yes, is in the DCF as key 0x100D00; 0x100C, left at No, is
                // not.
                Assert.True(dicSlave.ContainsKey(0x100D00));
                Assert.False(dicSlave.ContainsKey(0x100C00));
            }
        }

        [Fact]
        public void DcfExportedEditedAndImportedAgainCarriesItsValues()
        {
            using (Host pHost = new Host("SlaveAnalog.eds"))
            {
                string strDcf = Path.Combine(TestEnvironment.NewFolder(), "analog.dcf");
                pHost.Settings(frmNetwork =>
                {
                    // Two slaves of the same device, with IDs 1 and 2.
                    AddSlaves(frmNetwork, "SlaveAnalog", "SlaveAnalog");
                    ExportDcf(frmNetwork, 2, strDcf);
                    // The exported file names the node it came from.
                    Assert.Contains("NodeID=0x2", File.ReadAllLines(strDcf));
                    // Edited outside, as a user edits a DCF: the interrupt enable switched on.
                    string strText = File.ReadAllText(strDcf);
                    // The value looked for is the first ParameterValue after the [6423] section
                    // header.
                    int iValue = strText.IndexOf("ParameterValue=", strText.IndexOf("[6423]"));
                    // The text up to that value, the new value, then the rest from the line's end,
                    // so only that one line changes.
                    File.WriteAllText(strDcf, strText.Substring(0, iValue) + "ParameterValue=1" + strText.Substring(strText.IndexOf('\n', iValue)));
                    // Imported into the slave it was exported from.
                    ImportDcf(frmNetwork, 2, strDcf);
                    Ok(frmNetwork);
                });

                Assert.Empty(pHost.Messages);
                Dictionary<int, Dictionary<uint, byte[]>> dicDcf = pHost.ConciseDcf();
                Assert.Equal(1u, Value(dicDcf[2], 0x6423, 0));
                // Slave 1, not imported into, keeps 0 or no entry.
                Assert.Equal(0u, Value(dicDcf[1], 0x6423, 0, true));
                // The import leaves both slaves in the host tree.
                Assert.Equal(2, pHost.Root.Children.Count);
                // The imported slave's PDOs keep their terminals in the host tree.
                Assert.All(pHost.Root.Children[1].Children, p => Assert.NotEmpty(p.Children));
            }
        }

        [Fact]
        public void Lt4000MasterSettingsSwitchSyncOffAndKeepWhatWasTypedAcrossTabs()
        {
            using (Host pHost = new Host(0x0900, "SlaveIO.eds"))
            {
                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveIO");
                    Master<MasterConfigForm_LT4>(frmNetwork, frmMaster =>
                    {
                        NMTSettingPanel_LT4 pnlNMT = Find<NMTSettingPanel_LT4>(frmMaster);
                        // The LT4000 master dialog does not offer 500 or 1000 kbit/s.
                        Assert.DoesNotContain(Find<ComboBox>(pnlNMT, "m_Baudrate").Items.Cast<norlatia.CoBrickWrappers.Misc.Baudrate>(), b => b.Value == 500 || b.Value == 1000);
                        // Unchecking the box turns SYNC off, as the stored SYNC period of 0 shows
                        // below.
                        Find<CheckBox>(pnlNMT, "m_chkSyncEnabled").Checked = false;
                        // Typed and validated, so they are kept when the tab changes before OK.
                        Assert.True(Type(Find<NumericUpDown>(pnlNMT, "m_GHeartBeat"), 300));
                        Assert.True(Type(Find<NumericUpDown>(pnlNMT, "m_NMTInhibitTime"), 12));
                        // OK while the error control tab is open.
                        Find<TabControl>(frmMaster, "m_PropPages").SelectedIndex = 1;
                        // OK is pressed with the error control tab still shown.
                        Ok(frmMaster);
                    });
                    Ok(frmNetwork);
                });

                ProjectInfoCommPar stSaved;
                Dictionary<int, Dictionary<uint, byte[]>> dicDcf = pHost.ConciseDcf(out stSaved);
                Assert.Equal(0u, stSaved.dwSyncPeriod);
                Assert.Equal(300u, stSaved.dwHeartbeatInterval);
                // The inhibit time 12 is in the master's 0x102A entry.
                Assert.Equal(12u, Value(dicDcf[127], 0x102A, 0));
            }
        }

        [Fact]
        public void ASlaveIsWatchedByHeartbeatOrByNodeGuardingNeverBoth()
        {
            using (Host pHost = new Host("SlaveIO.eds", "SlaveAnalog.eds"))
            {
                pHost.Settings(frmNetwork =>
                {
                    // New slaves produce heartbeat with the project's interval.
                    AddSlaves(frmNetwork, "SlaveIO", "SlaveAnalog");
                    // Slave 1 is selected so the node dialog opens for it.
                    SelectSlave(frmNetwork, 1);
                    Configure(frmNetwork, frmNode =>
                    {
                        Find<TabControl>(frmNode, "m_PropPages").SelectedIndex = 1;
                        // A newly added slave starts with heartbeat selected.
                        Assert.True(Find<RadioButton>(frmNode, "m_HBBtn").Checked);
                        // Node guarding replaces heartbeat; the two buttons cannot both be
                        // checked.
                        Find<RadioButton>(frmNode, "m_NGBtn").Checked = true;
                        Ok(frmNode);
                    });
                    Master<MasterConfigForm>(frmNetwork, frmMaster =>
                    {
                        Find<TabControl>(frmMaster, "m_PropPages").SelectedIndex = 1;
                        // The error control grid of the master dialog's second tab.
                        DataGridView grdErrorControl = Find<DataGridView>(Find<MasterHBPanel>(frmMaster));
                        // Columns 0, 3, 4 and 5 of each row: slave 1 now guarded with 200 and 2,
                        // slave 2 by heartbeat with 300 and the last column empty.
                        Assert.Equal(new[] { "1 Node guarding 200 2", "2 Heartbeat 300 " },
                                     grdErrorControl.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", new[] { 0, 3, 4, 5 }.Select(c => r.Cells[c].Value))));
                        Ok(frmMaster);
                    });
                    Ok(frmNetwork);
                });

                Dictionary<int, Dictionary<uint, byte[]>> dicDcf = pHost.ConciseDcf();
                // Slave 1 has guard time 200 in 0x100C and factor 2 in 0x100D, and no heartbeat of
                // its own in 0x1017.
                Assert.Equal(200u, Value(dicDcf[1], 0x100C, 0));
                Assert.Equal(2u, Value(dicDcf[1], 0x100D, 0));
                Assert.Equal(0u, Value(dicDcf[1], 0x1017, 0, true));
                // Slave 2 still produces a heartbeat, 200 in its own 0x1017.
                Assert.Equal(200u, Value(dicDcf[2], 0x1017, 0));
                // The master consumes the heartbeat of slave 2 only, and guards slave 1.
                Assert.Equal(new uint[] { 2u << 16 | 300 }, Enumerable.Range(1, 127).Select(i => Value(dicDcf[127], 0x1016, (byte)i, true)).Where(v => v != 0));
                // The 0x1F81 entry for node 1 packs 200 << 16 | 2 << 8 | 1, that is 0x00C80201;
                // the consumer entry above packs node 2 and 300 the same way, 0x0002012C.
                Assert.Equal(200u << 16 | 2 << 8 | 1, Value(dicDcf[127], 0x1F81, 1));
                // Node 2 has 1 in 0x1F81.
                Assert.Equal(1u, Value(dicDcf[127], 0x1F81, 2));
            }
        }

        [Fact]
        public void SyncPeriodRefusesOneAndTwoMillisecondsAndZeroSwitchesSyncOff()
        {
            using (Host pHost = new Host())
            {
                pHost.Settings(frmNetwork =>
                {
                    Master<MasterConfigForm>(frmNetwork, frmMaster =>
                    {
                        NumericUpDown numSync = Find<NumericUpDown>(frmMaster, "m_SYNCPeriod");
                        // Typing 2 is refused, and the box is put back at 3.
                        Assert.False(Type(numSync, 2));
                        Assert.Equal(3, numSync.Value);
                        // The refusal showed one message box, whose text is the driver's SYNC
                        // message.
                        Assert.Equal(new[] { Message("ERMSG_MT_SYNC_BAD") }, pHost.Messages);
                        // 0 is accepted and means no SYNC.
                        Assert.True(Type(numSync, 0));
                        Click(frmMaster, "m_GlobalSYNCChange");
                        // The apply button writes the period into the project before the dialog
                        // closes.
                        Assert.Equal(0u, pHost.Project._stCommPar.dwSyncPeriod);
                        Ok(frmMaster);
                    });
                    Ok(frmNetwork);
                });

                ProjectInfoCommPar stSaved;
                Dictionary<int, Dictionary<uint, byte[]>> dicDcf = pHost.ConciseDcf(out stSaved);
                Assert.Equal(0u, stSaved.dwSyncPeriod);
                // The master produces no SYNC (0x1005 bit 30) and has no cycle period (0x1006).
                Assert.Equal(0u, Value(dicDcf[127], 0x1005, 0, true) & 0x40000000);
                // The master has no 0x1006 entry, or 0.
                Assert.Equal(0u, Value(dicDcf[127], 0x1006, 0, true));
            }
        }

        [Fact]
        public void PdoMappingIsRefusedBeyondEightBytesAndForAnObjectMappedTwiceAndCancelUndoesIt()
        {
            using (Host pHost = new Host("SlaveAnalog.eds"))
            {
                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveAnalog");
                    Configure(frmNetwork, frmNode =>
                    {
                        // TPDO1 holds four analog inputs, 8 bytes: the digital inputs do not fit.
                        Unmap(frmNode, "[6000.01]");
                        // The digital inputs do not fit into the 8 bytes of TPDO1, and one message
                        // box says so.
                        Map(frmNode, "TPDO1", "Inputs 1 to 8");
                        Assert.Equal(new[] { Message("ERMSG_OBJMAP_LEN_EXCEED") }, pHost.Messages);
                        // An analog input already in TPDO1 cannot go into TPDO0 as well.
                        Map(frmNode, "TPDO0", "Analog input 2");
                        // A second message, for mapping an object already mapped in TPDO1.
                        Assert.Equal(2, pHost.Messages.Count);
                        Assert.Equal(Message("ERMSG_SL_DLG_OBJECT_IS_MAPPED"), pHost.Messages[1]);
                        // Exact text matches: TPDO0 is empty after the unmap and TPDO1 still holds
                        // its four objects.
                        Assert.Equal(new[] { 0, 4 }, new[] { "TPDO0", "TPDO1" }.Select(p => AllNodes(Find<TreeView>(frmNode, "m_PIView").Nodes).First(n => n.Text == p).Nodes.Count));
                        // Cancel discards the node dialog's changes, checked when it opens again
                        // below.
                        Cancel(frmNode);
                    });
                    // Cancel undid the change: the digital inputs are back in TPDO0.
                    Configure(frmNetwork, frmNode =>
                    {
                        // The digital inputs are back: TPDO0 has one node again.
                        Assert.Single(AllNodes(Find<TreeView>(frmNode, "m_PIView").Nodes).First(n => n.Text == "TPDO0").Nodes);
                        Cancel(frmNode);
                    });
                    Cancel(frmNetwork);
                });
            }
        }

        [Fact]
        public void NodeIdsRunFromOneToSixtyThreeAndAreNeverTakenTwice()
        {
            using (Host pHost = new Host("SlaveIO.eds"))
            {
                pHost.Settings(frmNetwork =>
                {
                    // The device is selected once; each press of Add below adds it again.
                    SelectDevices(frmNetwork, "SlaveIO");
                    for (int i = 0; i < 63; i++)
                        Click(frmNetwork, "m_btnAdd");
                    // 63 slaves fill IDs 1 to 63 in order.
                    Assert.Equal(Enumerable.Range(1, 63).Select(i => (ushort)i), pHost.Project._lstChildren.Cast<NodeWrapper>().Select(n => n._usNodeID));
                    // No ID is left: nothing more can be added or copied, and a slave keeps its own ID.
                    Assert.False(Find<Button>(frmNetwork, "m_btnAdd").Enabled);
                    // With no free ID, Copy is disabled too.
                    Assert.False(Find<Button>(frmNetwork, "m_btnCopy").Enabled);
                    SelectSlave(frmNetwork, 7);
                    // The ID box of a slave then offers only its own ID.
                    Assert.Equal(new ushort[] { 7 }, Find<ComboBox>(frmNetwork, "m_cmbNodeID").Items.Cast<ushort>());
                    // The engine refuses a taken ID, and the slaves stay as they were.
                    Assert.Throws<System.Runtime.InteropServices.COMException>(() => pHost.Project.ChangeID(7, 8));
                    // The seventh slave still has ID 7 after the refused change.
                    Assert.Equal(7, ((NodeWrapper)pHost.Project._lstChildren[6])._usNodeID);
                    // Cancel removes all 63 slaves, which were added only in the dialog.
                    Cancel(frmNetwork);
                });
                Assert.Empty(pHost.Project._lstChildren);
            }
        }

        [Fact]
        public void SettingsCanBeOpenedAgainAndTheOverviewFollowsOkAndCancel()
        {
            using (Host pHost = new Host("SlaveIO.eds", "SlaveAnalog.eds"))
            {
                pHost.Settings(frmNetwork =>
                {
                    AddSlaves(frmNetwork, "SlaveIO", "SlaveAnalog");
                    // Slaves 1 and 2 are added and kept with OK.
                    Ok(frmNetwork);
                });
                // Painting after each dialog must not throw, whatever the dialog left behind.
                pHost.Paint();
                // Every slave removed in the dialog, the one in the last row first, then cancelled.
                pHost.Settings(frmNetwork =>
                {
                    SelectSlave(frmNetwork, 2);
                    Click(frmNetwork, "m_btnRemove");
                    SelectSlave(frmNetwork, 1);
                    Click(frmNetwork, "m_btnRemove");
                    Assert.Empty(Find<DataGridView>(frmNetwork, "m_gridNodes").Rows);
                    Cancel(frmNetwork);
                });
                pHost.Paint();
                // After Cancel the overview still shows both slaves.
                Assert.Equal(2, pHost.Overview.Rows.Count);
                pHost.Settings(frmNetwork =>
                {
                    SelectSlave(frmNetwork, 1);
                    Click(frmNetwork, "m_btnRemove");
                    // This time only slave 1 is removed, and OK keeps it so.
                    Ok(frmNetwork);
                });
                pHost.Paint();
                Assert.Empty(pHost.Messages);
                // The overview's second column shows the remaining node ID 2.
                Assert.Equal(new object[] { (ushort)2 }, pHost.Overview.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
                Assert.Single(pHost.Root.Children);
            }
        }

        [Fact]
        public void OkStaysOpenAndListsTheErrorsWhenTheNetworkDoesNotCompile()
        {
            using (Host pHost = new Host("SlaveIO.eds"))
            {
                // The configuration before the dialog, compared with the one after Cancel.
                byte[] aryConfig = pHost.Driver.GetConfigData();
                string strDcf = Path.Combine(TestEnvironment.NewFolder(), "io.dcf");
                pHost.Settings(frmNetwork =>
                {
                    // Slave 2 takes over the DCF of slave 1, and with it the COB-IDs of its PDOs.
                    AddSlaves(frmNetwork, "SlaveIO", "SlaveIO");
                    // Exported from slave 1 and imported into slave 2, so both have the same PDO
                    // COB-IDs.
                    ExportDcf(frmNetwork, 1, strDcf);
                    ImportDcf(frmNetwork, 2, strDcf);
                    Ok(frmNetwork);
                    // Lets the work that OK left queued run before the checks.
                    Application.DoEvents();
                    // The dialog is still open after OK.
                    Assert.True(frmNetwork.Visible);
                    // One message box, with the compile error text.
                    Assert.Equal(new[] { Message("ERMSG_NET_COMPILEERROR") }, pHost.Messages);
                    DataGridView grdErrors = Find<DataGridView>(Find<Control>(frmNetwork, "ctrlErrorList"));
                    Assert.NotEmpty(grdErrors.Rows);
                    // The engine lists the shared COB-IDs under a code the plug-in has no text
                    // for; the interop layer's text is shown.
                    Assert.Contains(grdErrors.Rows.Cast<DataGridViewRow>(), r => r.Cells["strMessageDataGridViewTextBoxColumn"].FormattedValue as string == "Two PDOs use the same COB-ID.");
                    // Each listed error belongs to node 1 or node 2.
                    Assert.All(grdErrors.Rows.Cast<DataGridViewRow>(), r => Assert.Contains(r.Cells["usNodeIDDataGridViewTextBoxColumn"].FormattedValue as string, new[] { "1", "2" }));
                    // Cancel then closes the dialog that OK left open.
                    Cancel(frmNetwork);
                });

                // Nothing from the failed dialog is kept: no slaves and the old configuration
                // bytes.
                Assert.Empty(pHost.Project._lstChildren);
                Assert.Equal(aryConfig, pHost.Driver.GetConfigData());
            }
        }
    }
}
