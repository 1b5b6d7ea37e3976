/*
 * Drives the driver's setup page as the host shows it. ShowDriverSetup fills a plain form that
 * stands in for the host's tab. The form is shown and pending messages are pumped, then private
 * controls are read through TestEnvironment.Field. xUnit makes a new instance per test and calls
 * Dispose afterwards, so each test gets its own network and form. The tests cover the master
 * header bindings, alias editing and its refusal message, the monitor button, the help topic
 * tables and map, and the About box.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ComSystem.IODriver.Library;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.ConfigGUI;
using norlatia.CoBrickWrappers.ConfigGUI.Overview;
using norlatia.Misc;
using Xunit;

namespace norlatia.Tests
{
    /// <summary>The driver's setup page in the host's tab: overview, alias, monitor, help, About.</summary>
    public class SetupPageTests : IDisposable
    {
        /// <summary>
        /// Both fields belong to one test only; Dispose releases the network first, then the form.
        /// </summary>
        private readonly TestNetwork m_pNetwork;
        private readonly Form m_frmTab = new Form();

        public SetupPageTests()
        {
            TestEnvironment.Init();
            m_pNetwork = new TestNetwork();
        }

        public void Dispose()
        {
            m_pNetwork.Dispose();
            m_frmTab.Dispose();
        }

        /// <summary>
        /// ShowDriverSetup must report success before the form is shown. Single fails the test if
        /// the page added no OverviewPanel or more than one.
        /// </summary>
        private OverviewPanel ShowSetup()
        {
            Assert.True(m_pNetwork.Driver.ShowDriverSetup(m_frmTab, m_pNetwork.Root));
            m_frmTab.Show();
            // Pumping messages lets load handlers and data binding run before any control is read.
            Application.DoEvents();
            return m_frmTab.Controls.OfType<OverviewPanel>().Single();
        }

        /// <summary>
        /// Returns the text of the one child control bound to the named property. Single fails if
        /// no control binds it or several do; for example the header control bound to _usNodeID is
        /// expected to show "127".
        /// </summary>
        private static string BoundText(Control pParent, string strProperty)
        {
            return pParent.Controls.Cast<Control>().Single(c => c.DataBindings.Cast<Binding>().Any(b => b.BindingMemberInfo.BindingMember == strProperty)).Text;
        }

        [Fact]
        public void SetupPageShowsTheMasterTheSlavesAndNoErrorList()
        {
            TestEnvironment.AddSlave(m_pNetwork.Project, "SlaveIO.eds");
            OverviewPanel pPanel = ShowSetup();

            ConfigMasterHeader pHeader = TestEnvironment.Field<ConfigMasterHeader>(pPanel, "ctrlMasterHeader");
            Assert.Equal("127", BoundText(pHeader, "_usNodeID"));
            // The baud rate text is the number followed by the unit suffix from the string table,
            // not a bare number.
            Assert.Equal("250" + StringTbl.Baudrate_Surfix, BoundText(pHeader, "_strBaudrate"));
            DataGridView pGrid = TestEnvironment.Field<DataGridView>(pPanel, "nodeWrapperDataGridView");
            Assert.Equal("SlaveIO", pGrid.Rows.Cast<DataGridViewRow>().Single().Cells["dataGridViewTextBoxColumn1"].Value);
            Assert.False(TestEnvironment.Field<Panel>(pPanel, "pnlError").Visible);
        }

        [Fact]
        public void AliasTypedInTheOverviewGridReachesTheHostTreeAndATooLongOneIsRefusedWithAMessage()
        {
            TestEnvironment.AddSlave(m_pNetwork.Project, "SlaveIO.eds");
            DataGridView pGrid = TestEnvironment.Field<DataGridView>(ShowSetup(), "nodeWrapperDataGridView");
            // Selects the alias cell of the first row, types the text and commits it. EndEdit
            // returns false when validation refuses the value.
            Func<string, bool> pType = strAlias =>
            {
                pGrid.CurrentCell = pGrid.Rows[0].Cells["dataGridViewTextBoxColumn15"];
                pGrid.BeginEdit(true);
                pGrid.EditingControl.Text = strAlias;
                return pGrid.EndEdit();
            };

            pType("Pump");
            string strMessage = null;
            // WithDialogs runs the action and hands each dialog that opens to the handler. The
            // handler reads the box's private text and closes it so the edit call can return.
            TestEnvironment.WithDialogs(() => pType("AliasOf19BytesLong!"), f => { strMessage = TestEnvironment.Field<string>(f, "msgbox_text"); f.Close(); });

            // The accepted alias is appended after the node ID in the CT_NODEID caption of the
            // first tree child.
            Assert.Equal("SlaveIO 8DI/8DO @ID:1 Pump", m_pNetwork.Driver.GetCaption(1, m_pNetwork.Root.Children[0].ChainOfData, IodManagerBase.CaptionType.CT_NODEID));
            Assert.Equal(string.Format(Messages.ERMSG_NET_CFG_TOOLONG_ALIAS, Defines.MAX_ALIAS_CHARS), strMessage);
            // After the refused alias, the grid has left edit mode.
            Assert.False(pGrid.IsCurrentCellInEditMode);
        }

        [Fact]
        public void MonitorButtonShowsOnlyWhenAMonitorIsInstalled()
        {
            Assert.False(TestEnvironment.Field<Button>(ShowSetup(), "btnMonitor").Visible);
            // The driver is cleared between the two ShowSetup calls, so the second page is built
            // after the monitor path is set.
            m_pNetwork.Driver.Clear();

            // Any existing executable will do. The static setting is reset in finally so later
            // tests see no monitor.
            NORLATIAConfig._strMonitorExecutable = "/bin/true";
            try
            {
                Assert.True(TestEnvironment.Field<Button>(ShowSetup(), "btnMonitor").Visible);
            }
            finally
            {
                NORLATIAConfig._strMonitorExecutable = null;
            }
        }

        [Fact]
        public void HelpOnTheSetupPageFindsItsTopicInTheManual()
        {
            OverviewPanel pPanel = ShowSetup();
            HelpButton pHelp = TestEnvironment.Field<HelpButton>(pPanel, "btnHelp");

            // HelpButton keeps its topic and manual path in tables keyed by the control, here the
            // panel itself.
            Assert.Equal("OverviewPanel.htm", TestEnvironment.Field<Hashtable>(pHelp, "m_pHashTopic")[pPanel]);
            Assert.EndsWith("Manual\\norlatia.chm", (string)TestEnvironment.Field<Hashtable>(pHelp, "m_pHashPath")[pPanel]);
        }

        [Fact]
        public void HelpTopicMapOfTheSetupPageIsWrittenOnlyIntoAnExistingMap()
        {
            OverviewPanel pPanel = ShowSetup();
            HelpButton pHelp = TestEnvironment.Field<HelpButton>(pPanel, "btnHelp");
            // ExtractControls is private, so it is found and invoked by reflection.
            MethodInfo pExtract = typeof(HelpButton).GetMethod("ExtractControls", BindingFlags.Instance | BindingFlags.NonPublic);
            string strMap = Path.Combine(NORLATIAConfig._strBaseFolder, "manual.dat");

            // With no map file present, extraction writes nothing.
            pExtract.Invoke(pHelp, null);
            Assert.False(File.Exists(strMap));

            // A copy of the manual's XML is the existing map that extraction then adds the page's
            // components to.
            File.Copy(Path.Combine(NORLATIAConfig._strBaseFolder, "manual.xml"), strMap);
            try
            {
                pExtract.Invoke(pHelp, null);
                XmlDocument pMap = new XmlDocument();
                pMap.Load(strMap);
                Assert.NotNull(pMap.SelectSingleNode("/manual/language[@code='en']/form[@name='OverviewPanel']//component[@name='btnHelp']"));
                // Besides the page's own form, the map must also hold an entry for
                // NetworkConfigForm.
                Assert.NotNull(pMap.SelectSingleNode("/manual/language[@code='en']/form[@name='NetworkConfigForm']"));

                // A map that is no whole XML document is written anew, with the topics of the page.
                File.WriteAllText(strMap, "<manual><language code='en'>");
                // The truncated file cannot be loaded as XML, and after extraction it must load
                // and hold the page's topics.
                pExtract.Invoke(pHelp, null);
                pMap.Load(strMap);
                Assert.NotNull(pMap.SelectSingleNode("/manual/language[@code='en']/form[@name='OverviewPanel']//component[@name='btnHelp']"));
            }
            finally
            {
                // Deleting the map keeps the no-map case true for other tests.
                File.Delete(strMap);
            }
        }

        [Fact]
        public void AboutShowsTheProductInformation()
        {
            string strCaption = null, strText = null;
            // A null owner is passed; the handler records the caption and text and closes the box.
            DialogResult eResult = TestEnvironment.WithDialogs(() => m_pNetwork.Driver.AboutDialog(null), f => { strCaption = f.Text; strText = TestEnvironment.Field<string>(f, "msgbox_text"); f.Close(); });

            Assert.Equal(StringTbl.About_Caption, strCaption);
            Assert.Contains("Product: norlatia", strText);
            Assert.Contains("File version: 1.0.0.0", strText);
            // A result other than None shows the box really returned after being closed.
            Assert.NotEqual(DialogResult.None, eResult);
        }
    }
}
