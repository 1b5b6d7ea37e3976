using System;
using System.Linq;
using System.Windows.Forms;
using ComSystem.IODriver.Library;
using ModuleDialog;
using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.Misc;
using norlatia.CoBrickWrappers.ThreadGuarding;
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
            using (ModularSlave pSlave = new ModularSlave(LORMENEX))
            {
                ModularDevice pDevice = (ModularDevice)pSlave.Node._pNodeDevice;
                int iDigitalIn = pDevice._pPDOhandler.DIN_PDOs._iLength;
                ModuleStructureHandler pHandler = pSlave.Handler;
                ModularDevice.ErrorInformation pErrors;

                // As the dialog does: Add puts the module after the selected one (0 = the coupler),
                // Move left from position 2 hands the handler the target 0, Remove the position.
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.InsertModule(DDI8DT, 0, out pErrors));
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.InsertModule(AMI2HT, 1, out pErrors));
                Assert.Equal(new ushort[] { DDI8DT, AMI2HT }, ConnectedModules(pSlave.Node));
                Assert.Equal(iDigitalIn + 1, pDevice._pPDOhandler.DIN_PDOs._iLength);
                Assert.Equal(4, pDevice._pPDOhandler.AIN_PDOs._iLength);

                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.MoveModules(2, 0, false, out pErrors));
                Assert.Equal(new ushort[] { AMI2HT, DDI8DT }, ConnectedModules(pSlave.Node));
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.InsertModule(DDO8TT, 2, out pErrors));
                Assert.Equal(ModuleStructureHandler.Code.OK, pHandler.DeleteModule(2, false, out pErrors));
                Assert.Equal(new ushort[] { AMI2HT, DDO8TT }, ConnectedModules(pSlave.Node));
                Assert.Equal(iDigitalIn, pDevice._pPDOhandler.DIN_PDOs._iLength);

                pSlave.Close();
                IodManager pDriver = pSlave.Network.Driver;
                IOTreeNode pTreeSlave = pDriver.NeedToGetIOTree(1).Children.Single();
                Assert.Contains(pTreeSlave.Children.SelectMany(p => p.Children),
                    p => pDriver.GetCaption(3, p.ChainOfData, IodManagerBase.CaptionType.eCaptionName).StartsWith("[6401.01] #1 AMI2HT"));

                NodeWrapper pReopened = pSlave.SaveAndReopen();
                Assert.Equal(new ushort[] { AMI2HT, DDO8TT }, ConnectedModules(pReopened));
                Assert.Equal(new ushort[] { AMI2HT, DDO8TT }, ((ModularDevice)pReopened._pNodeDevice)._lstConnectedModules);
            }
        }

        [Fact]
        public void LormenexAnalogInputRangeSetInTheModuleDialogReachesTheNodeAndSurvivesSaveAndReopen()
        {
            // The second channel of the analog module: 0x2100 sub 2 (its sub-indices start at 1).
            SecondModuleConfiguredInItsDialog(LORMENEX, DDI8DT, AMI2HT, frm =>
            {
                ((TabControl)Find(frm, "tabSettings")).SelectedTab = (TabPage)Find(frm, "tbpAnalogIN");
                ((ComboBox)Find(frm, "cmbChannel")).SelectedIndex = 1;
                ((ComboBox)Find(frm, "cmbRange")).SelectedValue = 3; // 0 - 10 V
            }, 0x2100, 3m);
        }

        [Fact]
        public void LormenexCouplerFallbackAndFilterChosenInTheirDropDownsReachTheNode()
        {
            using (ModularSlave pSlave = new ModularSlave(LORMENEX))
            {
                // Input 0's filter holds 5 (0x2000 sub 1), which has no option: it shows and stays as it is.
                pSlave.Node.GetCANObject(0x2000, 1).SetObjectValue("5");
                // Output 1 falls back to "1" (bit 1 of 0x6307), input 3 filters at 15/12,5 Hz (0x2000 sub 4).
                Assert.Equal(LORMENEX_Configuration.ConfigureModuleCode.OK, ConfigureModule(pSlave.Handler, 0, frm =>
                {
                    ((TabControl)Find(frm, "tabLORMENEXControl")).SelectedTab = (TabPage)Find(frm, "tabIO");
                    DataGridView grdInputs = (DataGridView)Find(frm, "grdInputSetting");
                    grdInputs.CurrentCell = grdInputs.Rows[0].Cells[3];
                    Assert.True(grdInputs.BeginEdit(false));
                    grdInputs.CancelEdit();
                    Assert.Equal("5", grdInputs.CurrentCell.FormattedValue);
                    foreach (Tuple<string, int, int, string> pChoice in new[] { Tuple.Create("grdOutputSetting", 1, 2, "1"), Tuple.Create("grdInputSetting", 3, 1, "15/12,5 Hz (1x Filter)") })
                    {
                        DataGridView grdSetting = (DataGridView)Find(frm, pChoice.Item1);
                        grdSetting.CurrentCell = grdSetting.Rows[pChoice.Item2].Cells[3];
                        Assert.True(grdSetting.BeginEdit(false));
                        ((ComboBox)grdSetting.EditingControl).SelectedIndex = pChoice.Item3;
                        grdSetting.EndEdit();
                        Assert.Equal(pChoice.Item4, grdSetting.CurrentCell.FormattedValue);
                    }
                }));
                Assert.Equal(2m, Value(pSlave.Node, 0x6307, 1));
                Assert.Equal(5m, Value(pSlave.Node, 0x2000, 1));
                Assert.Equal(1m, Value(pSlave.Node, 0x2000, 4));
            }
        }

        [Fact]
        public void GenericDigitalInputFilterSetInTheModuleDialogReachesTheNodeAndSurvivesSaveAndReopen()
        {
            // The filter of the third input of the second module: bit 2 of 0x6003 sub 2.
            SecondModuleConfiguredInItsDialog(GENERIC, GEN_DI8, GEN_DI8, frm =>
            {
                DataGridView grdInput = (DataGridView)Find(frm, "grdInput");
                grdInput.Rows[2].Cells[2].Value = true;
            }, 0x6003, 4m);
        }

        /// <summary>
        /// A slave of strEds gets two modules; in the dialog of the second one the user's part runs
        /// and OK is clicked. Sub-index 2 of usMain then holds decValue while sub-index 1 stays 0,
        /// and decValue is there again once the network is saved and reopened.
        /// </summary>
        private static void SecondModuleConfiguredInItsDialog(string strEds, ushort usFirst, ushort usSecond, Action<Form> pUser, ushort usMain, decimal decValue)
        {
            using (ModularSlave pSlave = new ModularSlave(strEds))
            {
                pSlave.Append(usFirst, usSecond);
                Assert.Equal(LORMENEX_Configuration.ConfigureModuleCode.OK, ConfigureModule(pSlave.Handler, 2, pUser));
                Assert.Equal(decValue, Value(pSlave.Node, usMain, 2));
                Assert.Equal(0m, Value(pSlave.Node, usMain, 1));
                pSlave.Close();

                Assert.Equal(decValue, Value(pSlave.SaveAndReopen(), usMain, 2));
            }
        }

        [Fact]
        public void LormenexCouplerTakesAtMostSevenModulesWithinItsInputAndCurrentLimits()
        {
            using (ModularSlave pSlave = new ModularSlave(LORMENEX))
            {
                ModuleStructureHandler pHandler = pSlave.Handler;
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
                Assert.Equal(new ushort[] { ARI8LT, ARI8LT, DMM24DRF, DMM24DRF, DMM24DRF, DMM24DRF, DDO8TT }, ConnectedModules(pSlave.Node));
            }
        }

        [Fact]
        public void HandlerRefusesModuleZeroAndPositionZeroWhileAGenericHeadTakesMoreThanSevenModules()
        {
            using (ModularSlave pSlave = new ModularSlave(GENERIC))
            {
                ModuleStructureHandler pHandler = pSlave.Handler;
                ModularDevice.ErrorInformation pErrors;

                Assert.Equal(ModuleStructureHandler.Code.IllegalID, pHandler.InsertModule(0, 0, out pErrors));
                pSlave.Append(GEN_DI8, GEN_DO8, GEN_AI2, GEN_DI8, GEN_DO8, GEN_AI2, GEN_DI8, GEN_DO8);
                Assert.Equal(8, ConnectedModules(pSlave.Node).Length);

                // Position 0 is the head itself: it is neither moved nor removed.
                Assert.Equal(ModuleStructureHandler.Code.IllegalPos, pHandler.MoveModules(0, 2, false, out pErrors));
                Assert.Equal(ModuleStructureHandler.Code.IllegalPos, pHandler.DeleteModule(0, false, out pErrors));
                Assert.Equal(new ushort[] { GEN_DI8, GEN_DO8, GEN_AI2, GEN_DI8, GEN_DO8, GEN_AI2, GEN_DI8, GEN_DO8 }, ConnectedModules(pSlave.Node));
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

        /// <summary>
        /// A new network whose setup page the host has shown (as the overview needs it), with a
        /// slave of a modular device whose module dialog is open, as the setup page opens the
        /// network dialog (backup) and the network dialog the module dialog.
        /// </summary>
        private sealed class ModularSlave : IDisposable
        {
            public readonly TestNetwork Network = new TestNetwork();
            public readonly NodeWrapper Node;
            public readonly ModuleStructureHandler Handler;

            public ModularSlave(string strEds)
            {
                try
                {
                    Network.Driver.ShowDriverSetup(new TabPage(), Network.Root);
                    Node = TestEnvironment.AddSlave(Network.Project, strEds);
                    Network.Project.Backup();
                    Network.Project.Push();
                    Handler = new ModuleStructureHandler((ModularDevice)Node._pNodeDevice);
                }
                catch
                {
                    Network.Dispose();
                    throw;
                }
            }

            /// <summary>Adds the modules one after the other, each after the last, as Add does; each is taken.</summary>
            public void Append(params ushort[] aryModules)
            {
                ModularDevice.ErrorInformation pErrors;
                for (int i = 0; i < aryModules.Length; i++)
                    Assert.Equal(ModuleStructureHandler.Code.OK, Handler.InsertModule(aryModules[i], (ushort)i, out pErrors));
            }

            /// <summary>
            /// As the module dialog, the network dialog and the setup page close with OK: the slave's
            /// PDOs and terminals read again, the network compiled, the host tree rebuilt.
            /// </summary>
            public void Close()
            {
                Node.RefreshChildren(true);
                TestEnvironment.Confirm(Network.Project);
            }

            /// <summary>Saves as the host does, opens the saved data in a new driver and returns its slave.</summary>
            public NodeWrapper SaveAndReopen()
            {
                Network.SaveAndReopen();
                return Network.Project._lstAssignedNodes.Single();
            }

            public void Dispose()
            {
                Network.Dispose();
            }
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
