using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ComSystem.IODriver.Library;
using ModuleDialog;
using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.Misc;
using norlatia.CoBrickWrappers.ThreadGuarding;
using norlatia.GenericIO;
using Belrilor.BrickInterop.CanOpen;
using Xunit;

namespace norlatia.Tests
{
    /// <summary>
    /// The modular device jobs: the module structure of a LORMENEX coupler or a generic modular
    /// device (as ModuleStructure drives ModuleStructureHandler), and a module's configuration
    /// dialog (LORMENEX_IOGUI, GenericIOGUI) opened through the handler as a double click does.
    /// </summary>
    public class ModularTests
    {
        private const string LORMENEX = "PFHTB_001E.xds";
        private const string GENERIC = "ModularGenericIO.eds";

        // Module numbers of the core catalog's coupler and of the test data's generic head.
        private const ushort AMI2HT = 2, AMI4LT = 3, ARI8LT = 7, DDI8DT = 10, DDO8TT = 13, DMM24DRF = 18;
        private const ushort GEN_DI8 = 1, GEN_DO8 = 2, GEN_AI2 = 3;

        public ModularTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void ModulesAddedMovedAndRemovedReachTheNodeItsPdosAndASavedConfiguration()
        {
            IOTreeNode pRoot;
            IodManager pDriver = NewNetwork(out pRoot);
            try
            {
                NodeWrapper pNode = TestEnvironment.AddSlave(TestEnvironment.Project(pRoot), LORMENEX);
                ModularDevice pDevice = (ModularDevice)pNode._pNodeDevice;
                int iDigitalIn = pDevice._pPDOhandler.DIN_PDOs._iLength;
                ModuleStructureHandler pHandler = OpenStructure(pRoot, pNode);
                ModularDevice.ErrorInformation pErrors;

                // As the dialog does: Add puts the module after the selected one (0 = the coupler),
                // Move left from position 2 hands the handler the target 0, Remove the position.
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.InsertModule(DDI8DT, 0, out pErrors));
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.InsertModule(AMI2HT, 1, out pErrors));
                Assert.Equal(new ushort[] { DDI8DT, AMI2HT }, ConnectedModules(pNode));
                Assert.Equal(iDigitalIn + 1, pDevice._pPDOhandler.DIN_PDOs._iLength);
                Assert.Equal(4, pDevice._pPDOhandler.AIN_PDOs._iLength);

                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.MoveModules(2, 0, false, out pErrors));
                Assert.Equal(new ushort[] { AMI2HT, DDI8DT }, ConnectedModules(pNode));
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.InsertModule(DDO8TT, 2, out pErrors));
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.DeleteModule(2, false, out pErrors));
                Assert.Equal(new ushort[] { AMI2HT, DDO8TT }, ConnectedModules(pNode));
                Assert.Equal(iDigitalIn, pDevice._pPDOhandler.DIN_PDOs._iLength);

                CloseStructure(pRoot, pNode);
                IOTreeNode pSlave = pDriver.NeedToGetIOTree(1).Children.Single();
                Assert.Contains(pSlave.Children.SelectMany(p => p.Children),
                    p => pDriver.GetCaption(3, p.ChainOfData, IodManagerBase.CaptionType.eCaptionName).StartsWith("[6401.01] #1 AMI2HT"));

                NodeWrapper pReopened = SaveAndReopen(ref pDriver, ref pRoot);
                Assert.Equal(new ushort[] { AMI2HT, DDO8TT }, ConnectedModules(pReopened));
                Assert.Equal(new ushort[] { AMI2HT, DDO8TT }, ((ModularDevice)pReopened._pNodeDevice)._lstConnectedModules);
            }
            finally
            {
                pDriver.DisposeDriver();
            }
        }

        [Fact]
        public void LormenexAnalogInputRangeSetInTheModuleDialogReachesTheNodeAndSurvivesSaveAndReopen()
        {
            IOTreeNode pRoot;
            IodManager pDriver = NewNetwork(out pRoot);
            try
            {
                NodeWrapper pNode = TestEnvironment.AddSlave(TestEnvironment.Project(pRoot), LORMENEX);
                ModuleStructureHandler pHandler = OpenStructure(pRoot, pNode);
                ModularDevice.ErrorInformation pErrors;
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.InsertModule(DDI8DT, 0, out pErrors));
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.InsertModule(AMI2HT, 1, out pErrors));

                // The second channel of the analog module: 0x2100 sub 2 (its sub-indices start at 1).
                Assert.Equal(LORMENEX_Configuration.ConfigureModuleCode.OK, ConfigureModule(pHandler, 2, frm =>
                {
                    ((TabControl)Find(frm, "tabSettings")).SelectedTab = (TabPage)Find(frm, "tbpAnalogIN");
                    ((ComboBox)Find(frm, "cmbChannel")).SelectedIndex = 1;
                    ((ComboBox)Find(frm, "cmbRange")).SelectedValue = 3; // 0 - 10 V
                }));
                Assert.Equal(3m, Value(pNode, 0x2100, 2));
                Assert.Equal(0m, Value(pNode, 0x2100, 1));
                CloseStructure(pRoot, pNode);

                NodeWrapper pReopened = SaveAndReopen(ref pDriver, ref pRoot);
                Assert.Equal(3m, Value(pReopened, 0x2100, 2));
            }
            finally
            {
                pDriver.DisposeDriver();
            }
        }

        [Fact]
        public void GenericDigitalInputFilterSetInTheModuleDialogReachesTheNodeAndSurvivesSaveAndReopen()
        {
            IOTreeNode pRoot;
            IodManager pDriver = NewNetwork(out pRoot);
            try
            {
                NodeWrapper pNode = TestEnvironment.AddSlave(TestEnvironment.Project(pRoot), GENERIC);
                ModuleStructureHandler pHandler = OpenStructure(pRoot, pNode);
                ModularDevice.ErrorInformation pErrors;
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.InsertModule(GEN_DI8, 0, out pErrors));
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.InsertModule(GEN_DI8, 1, out pErrors));

                // The filter of the third input of the second module: bit 2 of 0x6003 sub 2.
                Assert.Equal(LORMENEX_Configuration.ConfigureModuleCode.OK, ConfigureModule(pHandler, 2, frm =>
                {
                    DataGridView grdInput = (DataGridView)Find(frm, "grdInput");
                    grdInput.Rows[2].Cells[2].Value = true;
                }));
                Assert.Equal(4m, Value(pNode, 0x6003, 2));
                Assert.Equal(0m, Value(pNode, 0x6003, 1));
                CloseStructure(pRoot, pNode);

                NodeWrapper pReopened = SaveAndReopen(ref pDriver, ref pRoot);
                Assert.Equal(4m, Value(pReopened, 0x6003, 2));
            }
            finally
            {
                pDriver.DisposeDriver();
            }
        }

        [Fact]
        public void LormenexCouplerTakesAtMostSevenModulesWithinItsInputAndCurrentLimits()
        {
            IOTreeNode pRoot;
            IodManager pDriver = NewNetwork(out pRoot);
            try
            {
                NodeWrapper pNode = TestEnvironment.AddSlave(TestEnvironment.Project(pRoot), LORMENEX);
                ModuleStructureHandler pHandler = OpenStructure(pRoot, pNode);
                ModularDevice.ErrorInformation pErrors;

                // 8 + 8 + 4 analog inputs; 8 more would pass 24.
                Assert.True(Applied(pHandler.InsertModule(ARI8LT, 0, out pErrors)));
                Assert.True(Applied(pHandler.InsertModule(ARI8LT, 1, out pErrors)));
                Assert.True(Applied(pHandler.InsertModule(AMI4LT, 2, out pErrors)));
                Assert.Equal(ModuleStructureHandler.Code.TooManyInput, pHandler.InsertModule(ARI8LT, 3, out pErrors));
                Assert.True(Applied(pHandler.DeleteModule(3, false, out pErrors)));

                // 90 + 90 + 4 * 65 = 440 mA; a fifth 65 or an input module's 25 passes 450, an
                // output module's 10 reaches it.
                for (ushort i = 2; i < 6; i++)
                    Assert.True(Applied(pHandler.InsertModule(DMM24DRF, i, out pErrors)));
                Assert.Equal(ModuleStructureHandler.Code.TooMuchConsumption, pHandler.InsertModule(DMM24DRF, 6, out pErrors));
                Assert.Equal(ModuleStructureHandler.Code.TooMuchConsumption, pHandler.InsertModule(DDI8DT, 6, out pErrors));
                Assert.True(Applied(pHandler.InsertModule(DDO8TT, 6, out pErrors)));

                // Seven modules: an eighth is refused whatever it is, and nothing more reached the node.
                Assert.Equal(ModuleStructureHandler.Code.TooManyModules, pHandler.InsertModule(DDO8TT, 0, out pErrors));
                Assert.Equal(new ushort[] { ARI8LT, ARI8LT, DMM24DRF, DMM24DRF, DMM24DRF, DMM24DRF, DDO8TT }, ConnectedModules(pNode));
            }
            finally
            {
                pDriver.DisposeDriver();
            }
        }

        [Fact]
        public void HandlerRefusesModuleZeroAndPositionZeroWhileAGenericHeadTakesMoreThanSevenModules()
        {
            IOTreeNode pRoot;
            IodManager pDriver = NewNetwork(out pRoot);
            try
            {
                NodeWrapper pNode = TestEnvironment.AddSlave(TestEnvironment.Project(pRoot), GENERIC);
                ModuleStructureHandler pHandler = OpenStructure(pRoot, pNode);
                ModularDevice.ErrorInformation pErrors;

                Assert.Equal(ModuleStructureHandler.Code.IllegalID, pHandler.InsertModule(0, 0, out pErrors));
                for (int i = 0; i < 8; i++)
                    Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.InsertModule((ushort)(GEN_DI8 + i % 3), (ushort)i, out pErrors));
                Assert.Equal(8, ConnectedModules(pNode).Length);

                // Position 0 is the head itself: it is neither moved nor removed.
                Assert.Equal(ModuleStructureHandler.Code.IllegalPos, pHandler.MoveModules(0, 2, false, out pErrors));
                Assert.Equal(ModuleStructureHandler.Code.IllegalPos, pHandler.DeleteModule(0, false, out pErrors));
                Assert.Equal(new ushort[] { GEN_DI8, GEN_DO8, GEN_AI2, GEN_DI8, GEN_DO8, GEN_AI2, GEN_DI8, GEN_DO8 }, ConnectedModules(pNode));
            }
            finally
            {
                pDriver.DisposeDriver();
            }
        }

        /// <summary>
        /// A change that only warns (here: no room left in the PDOs for all the I/O) has still
        /// been made.
        /// </summary>
        private static bool Applied(ModuleStructureHandler.Code eResult)
        {
            return eResult == ModuleStructureHandler.Code.OK || eResult == ModuleStructureHandler.Code.Warnings;
        }

        /// <summary>A new network whose setup page the host has shown, as the overview needs it.</summary>
        private static IodManager NewNetwork(out IOTreeNode pRoot)
        {
            IodManager pDriver = TestEnvironment.NewNetwork(out pRoot);
            pDriver.ShowDriverSetup(new TabPage(), pRoot);
            return pDriver;
        }

        /// <summary>
        /// As the setup page opens the network dialog (backup) and the network dialog a modular
        /// slave's module dialog.
        /// </summary>
        private static ModuleStructureHandler OpenStructure(IOTreeNode pRoot, NodeWrapper pNode)
        {
            ProjectWrapper pProject = TestEnvironment.Project(pRoot);
            pProject.Backup();
            pProject.Push();
            return new ModuleStructureHandler((ModularDevice)pNode._pNodeDevice);
        }

        /// <summary>
        /// As the module dialog, the network dialog and the setup page close with OK: the slave's
        /// PDOs and terminals read again, the network compiled, the host tree rebuilt.
        /// </summary>
        private static void CloseStructure(IOTreeNode pRoot, NodeWrapper pNode)
        {
            ProjectWrapper pProject = TestEnvironment.Project(pRoot);
            pNode.RefreshChildren(true);
            List<IErrorItem> lstErrors = new List<IErrorItem>();
            Assert.NotEqual(ProjectWrapper.ResultCode.Error, pProject.CalculatePI(lstErrors));
            Assert.NotEqual(ProjectWrapper.ResultCode.Error, pProject.Generate(lstErrors));
            pProject.Confirm();
            pProject.UpdateAllIoTree();
        }

        /// <summary>Saves as the host does, opens the saved data in a new driver and returns its slave.</summary>
        private static NodeWrapper SaveAndReopen(ref IodManager pDriver, ref IOTreeNode pRoot)
        {
            byte[] aryTree = pDriver.SaveIOTree();
            byte[] aryConfig = pDriver.GetConfigData();
            pDriver.DisposeDriver();
            pDriver = new IodManager();
            pDriver.SetModel(1);
            pRoot = pDriver.BuildIOTree(1, aryTree);
            Assert.True(pDriver.SetConfigData(aryConfig));
            return TestEnvironment.Project(pRoot)._lstAssignedNodes.Single();
        }

        /// <summary>The modules that the engine's node holds, in order.</summary>
        private static ushort[] ConnectedModules(NodeWrapper pNode)
        {
            using (IEditDevice pDevice = pNode.GetCoBrickInterface())
            {
                object objModules;
                pDevice.GetModuleList(ModuleListKind.mlConnected, out objModules);
                return (ushort[])objModules;
            }
        }

        private static decimal Value(NodeWrapper pNode, ushort usMain, byte ucSub)
        {
            CANObjectWrapper pObject = pNode.GetCANObject(usMain, ucSub);
            pObject.GetObjectValue();
            return pObject._ulObjValui;
        }

        /// <summary>
        /// Opens a module's dialog as a double click in the module dialog does; once it shows, the
        /// user's part runs and OK is clicked.
        /// </summary>
        private static LORMENEX_Configuration.ConfigureModuleCode ConfigureModule(ModuleStructureHandler pHandler, ushort usPosition, Action<Form> pUser)
        {
            Timer tmrUser = new Timer();
            tmrUser.Interval = 50;
            Exception exUser = null;
            tmrUser.Tick += (s, e) =>
            {
                Form frm = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (frm == null) return;
                tmrUser.Stop();
                try
                {
                    pUser(frm);
                    ((Button)Find(frm, "btnOK")).PerformClick();
                }
                catch (Exception ex)
                {
                    exUser = ex;
                    frm.DialogResult = DialogResult.Cancel;
                }
            };
            tmrUser.Start();
            LORMENEX_Configuration.ConfigureModuleCode eResult = pHandler.OpenModuleConfig(usPosition, null, true);
            tmrUser.Dispose();
            if (exUser != null) throw exUser;
            return eResult;
        }

        private static Control Find(Control pParent, string strName)
        {
            Control pFound = pParent.Controls.Find(strName, true).FirstOrDefault();
            if (pFound == null)
                pFound = pParent.Controls.Find("tabSettings", true).Cast<TabControl>().SelectMany(t => t.TabPages.Cast<TabPage>()).FirstOrDefault(p => p.Name == strName);
            Assert.NotNull(pFound);
            return pFound;
        }
    }
}
