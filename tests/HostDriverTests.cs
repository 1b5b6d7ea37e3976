/*
 * Checks the driver through the calls the host makes on it: building and labelling the IO tree,
 * saving and reopening, checking variables, changing the model and the driver ID, closing the
 * session and publishing instructions. Each test opens a TestNetwork in a using block, adds slaves
 * through TestEnvironment, then compares captions, IEC addresses or configuration bytes with fixed
 * expected values. Labels walks a tree depth first and pairs each node's caption with its address,
 * so a whole tree can be compared before saving and after opening. Bytes saved from one network
 * are handed to a new TestNetwork, as the host does when it reopens a project.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Belrilor.BrickInterop.CanOpen;
using ComSystem.IODriver.Library;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI;
using norlatia.CoBrickWrappers.Misc;
using norlatia.CoBrickWrappers.ThreadGuarding;
using norlatia.IOWindowItems;
using norlatia.Misc;
using Xunit;

namespace norlatia.Tests
{
    /// <summary>The jobs the host calls on the driver: the IO tree, its labels, saving and opening.</summary>
    public class HostDriverTests
    {
        public HostDriverTests()
        {
            // xUnit builds a new instance of the class for each test, so this setup runs before
            // every test.
            TestEnvironment.Init();
        }

        [Fact]
        public void NewNetworkGetsItsTreeAndASlaveAddedInTheNetworkBringsItsPdosAndTerminals()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                IodManager pDriver = pNetwork.Driver;
                // A new network starts with no nodes under its root.
                Assert.Empty(pNetwork.Root.Children);
                TestEnvironment.AddSlave(pNetwork.Project, "SlaveIO.eds");

                // The tree is asked for driver ID 1; its single child is the node that the added
                // slave brought.
                IOTreeNode pSlave = pDriver.NeedToGetIOTree(1).Children.Single();
                // Level names are read for each index from 0 up to LevelCount, so this also fixes
                // LevelCount at four.
                Assert.Equal(new[] { "Network", "Node", "PDO", "Terminal" }, Enumerable.Range(0, pDriver.LevelCount).Select(pDriver.GetLevelName));
                // Level 1 is the node level; CT_NODEID gives the caption with the node ID
                // appended, trailing space included.
                Assert.Equal("SlaveIO 8DI/8DO @ID:1 ", pDriver.GetCaption(1, pSlave.ChainOfData, IodManagerBase.CaptionType.CT_NODEID));
                // The slave's PDOs appear in this order: the transmit PDO first, then the receive
                // PDO.
                Assert.Equal(new[] { "TPDO0", "RPDO0" }, pSlave.Children.Select(p => pDriver.GetCaption(2, p.ChainOfData, IodManagerBase.CaptionType.eCaptionName)));
                IOTreeNode pInput = pSlave.Children[0].Children.Single();
                IOTreeNode pOutput = pSlave.Children[1].Children.Single();
                // Level 3 is the terminal level; its caption starts with the object's index and
                // sub-index in brackets.
                Assert.Equal("[6000.01] Inputs 1 to 8: Byte 0", pDriver.GetCaption(3, pInput.ChainOfData, IodManagerBase.CaptionType.eCaptionName));
                // The field after the area follows the driver ID and the next one the node ID, as
                // the tests with driver ID 7 and node ID 5 show.
                Assert.Equal("%IB.1.01.000", pDriver.GetIECAddress(3, pInput.ChainOfData));
                Assert.Equal("%QB.1.01.001", pDriver.GetIECAddress(3, pOutput.ChainOfData));
            }
        }

        // The captions and IEC addresses of the whole tree, as the host shows them.
        private static List<string> Labels(IodManager pDriver, IOTreeNode pNode, int iLevel)
        {
            List<string> lstLabels = new List<string>();
            IONodeData[] aryChain = pNode.ChainOfData;
            // Level 1 uses the caption with the node ID and every other level the plain name, so
            // the same node always yields the same label.
            lstLabels.Add(pDriver.GetCaption(iLevel, aryChain, iLevel == 1 ? IodManagerBase.CaptionType.CT_NODEID : IodManagerBase.CaptionType.eCaptionName) + " " + pDriver.GetIECAddress(iLevel, aryChain));
            foreach (IOTreeNode pChild in pNode.Children)
            {
                // Children are taken in tree order and one level deeper, so the list is the
                // depth-first order of the whole tree.
                lstLabels.AddRange(Labels(pDriver, pChild, iLevel + 1));
            }
            return lstLabels;
        }

        [Fact]
        public void SavedTreeAndConfigurationOpenAgainWithTheSameCaptionsAndAddresses()
        {
            List<string> lstSaved;
            byte[] aryTree, aryConfig;
            using (TestNetwork pNetwork = new TestNetwork())
            {
                TestEnvironment.AddSlave(pNetwork.Project, "SlaveIO.eds");
                // Labels are collected from the root at level 0 before the network is saved and
                // disposed.
                lstSaved = Labels(pNetwork.Driver, pNetwork.Root, 0);
                // The IO tree and the configuration data are saved as two separate byte arrays, as
                // the host keeps them.
                pNetwork.Save(out aryTree, out aryConfig);
            }

            // The second network is built from the saved bytes alone, with nothing carried over
            // from the first one.
            using (TestNetwork pOpened = new TestNetwork(aryTree, aryConfig))
            {
                // Six labels: root, node, the two PDOs and one terminal under each PDO.
                Assert.Equal(6, lstSaved.Count);
                Assert.Equal(lstSaved, Labels(pOpened.Driver, pOpened.Root, 0));
                // The configuration read back must match the saved bytes exactly.
                Assert.Equal(aryConfig, pOpened.Driver.GetConfigData());
            }
        }

        [Fact]
        public void SlaveWhoseEdsNowMapsADummyInAFixedPdoOpensAsAnEdsErrorWithItsMappingCountsPutBackAndTheMasterDialogOpens()
        {
            // Saved with a slave whose EDS then makes TPDO 2's mapping read-only with a dummy entry.
            byte[] aryTree, aryConfig;
            TestEnvironment.SavedWithDeviceImportedAgain("SlaveDummyMapped", null,
                strEds => Regex.Replace(strEds, @"(\[1A01sub[01]\][^\[]*AccessType=)rw", "${1}ro").Replace("DefaultValue=0x64010110", "DefaultValue=0x00050010"), out aryTree, out aryConfig);
            using (TestNetwork pOpened = new TestNetwork(aryTree, aryConfig))
            {
                // The slave is reopened as an EmptyNode, which keeps the error state instead of a
                // working node.
                EmptyNode pSlave = Assert.IsType<EmptyNode>(Assert.Single(pOpened.Project._lstChildren.Cast<NodeWrapper>()));
                Assert.Equal(EmptyNode.ErrorState.EDSParam, pSlave._eState);
                // The master dialog opens with the slave in the network, as its button opens it.
                using (MasterConfigForm frmMaster = pOpened.Project._pIodManager.Platform.New_MasterConfigDialog())
                    frmMaster.Initialize(pOpened.Project._pMaster);
                // The scan that stopped at the dummy had raised the count of the writable TPDO 1
                // mapping; the device has its own count again.
                GuardedNode pEngineNode;
                // The engine's node 1 is fetched to read the mapping count it now holds; the using
                // block disposes it.
                pOpened.Project._pGuardedProject.GetNode(1, out pEngineNode);
                using (pEngineNode)
                {
                    ObjectIndex stIndex;
                    stIndex.dwMainIndex = 0x1A00;
                    stIndex.dwSubIndex = 0;
                    string strCount;
                    pEngineNode.GetObjectValue(stIndex, out strCount);
                    // The engine returns the value as a hexadecimal string.
                    Assert.Equal("0x1", strCount);
                }
            }
        }

        [Fact]
        public void TruncatedConfigurationIsRefusedAndTooShortChainThrows()
        {
            // The driver disposes itself when it refuses a configuration; the host disposes it
            // again when it closes.
            using (TestNetwork pNetwork = new TestNetwork())
            {
                // The configuration of an empty network is taken only to be cut in half below.
                byte[] aryConfig = pNetwork.Driver.GetConfigData();
                // A level-3 call given the root's chain, which has no entry for that level, throws
                // instead of returning an address.
                Assert.Throws<ApplicationException>(() => pNetwork.Driver.GetIECAddress(3, pNetwork.Root.ChainOfData));
                // Half of a valid configuration is refused with false rather than with an
                // exception.
                Assert.False(pNetwork.Driver.SetConfigData(aryConfig.Take(aryConfig.Length / 2).ToArray()));
            }
        }

        [Fact]
        public void VariableCheckGivesTheCodeOfTheMismatchAndItsText()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                IodManager pDriver = pNetwork.Driver;
                TestEnvironment.AddSlave(pNetwork.Project, "SlaveIO.eds");
                // The chain of the slave's first terminal, the byte input of the transmit PDO.
                IONodeData[] aryInput = TestEnvironment.FirstTerminal(pNetwork.Root);

                // Byte variable, input direction and last argument 0 match the terminal, giving 0;
                // each assert below changes one argument and gets its own code.
                Assert.Equal(0, pDriver.CheckError(3, aryInput, eIoVarType.eIoVarTypeByte, eIoInOutType.eInput, 0));
                Assert.Equal(2, pDriver.CheckError(3, aryInput, eIoVarType.eIoVarTypeBit, eIoInOutType.eInput, 0));
                Assert.Equal(3, pDriver.CheckError(3, aryInput, eIoVarType.eIoVarTypeByte, eIoInOutType.eOutput, 0));
                Assert.Equal(5, pDriver.CheckError(3, aryInput, eIoVarType.eIoVarTypeByte, eIoInOutType.eInput, 2));
                // Code 2, returned for a bit variable above, has the byte-or-word text; code 1
                // asks for a bit variable.
                Assert.Equal("This terminal needs a bit variable.", pDriver.GetErrorString(1, CultureInfo.InvariantCulture));
                Assert.Equal("This terminal needs a byte or word variable.", pDriver.GetErrorString(2, CultureInfo.InvariantCulture));
            }
        }

        [Fact]
        public void ModelChangeToTheLT4000AsksFirstAndThenResetsTheBaudRateAlsoInTheHostTree()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                IodManager pDriver = pNetwork.Driver;
                ProjectWrapper pProject = pNetwork.Project;
                pProject.Backup();
                pProject.Push();
                pProject._pBaudrate = Baudrates.GetBaudrateOfValue(500);
                TestEnvironment.Confirm(pProject);
                // The same question is asked twice, once refused and once accepted, so it is kept
                // as a delegate.
                Func<bool> pAsk = () => pDriver.CanChangeModel(0x0900, pNetwork.Root.Data, null, CultureInfo.InvariantCulture);

                // Answered No, the change to the LT4000 is refused.
                Assert.False(TestEnvironment.WithDialogs(pAsk, f => f.DialogResult = DialogResult.No));
                // The refused LT4000 is not what a later change to another model brings.
                IONodeData pNewRoot;
                // Model 2 is asked and changed directly, and the project keeps its 500 kbit/s.
                Assert.True(pDriver.CanChangeModel(2, pNetwork.Root.Data, null, CultureInfo.InvariantCulture));
                Assert.True(pDriver.ChangeModel(2, pNetwork.Root.Data, out pNewRoot));
                Assert.IsType<IODPlatform>(pDriver.Platform);
                Assert.Equal(500, pProject._pBaudrate.Value);

                // Answered Yes, the change to the LT4000 is allowed and then carried out.
                Assert.True(TestEnvironment.WithDialogs(pAsk, f => f.DialogResult = DialogResult.Yes));
                Assert.True(pDriver.ChangeModel(0x0900, pNetwork.Root.Data, out pNewRoot));

                Assert.IsType<IODPlatformLT4000>(pDriver.Platform);
                // The LT4000 brings the baud rate down to 250 kbit/s, and the root of the host
                // tree is given the same code.
                Assert.Equal(250, pProject._pBaudrate.Value);
                Assert.Equal(pProject._pBaudrate.Code, ((IODRoot)pNetwork.Root.Data)._pDriverInfo.m_cBaudrate);
            }
        }

        [Fact]
        public void DriverIdChangeReachesTheTreeAndTheAddresses()
        {
            using (Form pTab = new Form())
            using (TestNetwork pNetwork = new TestNetwork())
            {
                TestEnvironment.AddSlave(pNetwork.Project, "SlaveIO.eds");
                // A plain form stands in for the host's tab page for the setup page.
                Assert.True(pNetwork.Driver.ShowDriverSetup(pTab, pNetwork.Root));
                pNetwork.Driver.UpdateDriverID(7);

                // After the ID change the driver answers ID 7 with the same root object it already
                // had.
                Assert.Same(pNetwork.Root, pNetwork.Driver.NeedToGetIOTree(7));
                Assert.Equal("%IB.7.01.000", pNetwork.Driver.GetIECAddress(3, TestEnvironment.FirstTerminal(pNetwork.Root)));
            }
        }

        [Fact]
        public void ClosingTheSessionRemovesItsTemporaryProject()
        {
            // Directories under the project root before the session exists, so only the new one is
            // compared.
            string[] aryBefore = Directory.GetDirectories(NORLATIAConfig.p_ProjectRoot);
            TestNetwork pNetwork = new TestNetwork();
            Assert.NotEmpty(Directory.GetDirectories(NORLATIAConfig.p_ProjectRoot).Except(aryBefore));

            // The network is not in a using block, so this call alone is what removes the
            // directory.
            pNetwork.Driver.DisposeDriver();

            Assert.Empty(Directory.GetDirectories(NORLATIAConfig.p_ProjectRoot).Except(aryBefore));
        }

        [Fact]
        public void InstructionsArePublishedInTheAskedCultureWhichIsThenPutBack()
        {
            CultureInfo pBefore = StringTbl.Culture;
            // French is asked for, whatever the current culture is.
            IODriverInstructionInfo[] aryInfo = IodManager.GetInstructionInfo(new CultureInfo("fr-FR"));

            // Mnemonics come in this fixed order.
            Assert.Equal(new[] { "SDOR", "SDOW", "DGMT", "DGSL", "EMCN", "EMCM" }, aryInfo.Select(i => i.Mnemonic));
            Assert.Equal(StringTbl.Inst_SDOR, aryInfo[0].Text);
            // The string table's culture is the same instance as before the call.
            Assert.Same(pBefore, StringTbl.Culture);
        }
    }
}
