/*
 * Drives the device catalog through its result codes, import states, the files in the user catalog
 * folder and the controls of the catalog form. Most tests open a TestNetwork, load the project's
 * catalog manager with OpenCatalog and import EDS copies that EdsFile writes under keys of their
 * own. They then check the ResultCode, the user device list and the stored .xds file. Where a
 * second TestNetwork is opened, they check that the state was read back from disk. Form tests show
 * the catalog form, select a row with SelectDevice and answer its dialogs through
 * TestEnvironment.WithDialogs. Recovery tests start from OpenWithMissingDevice, where the slave is
 * an EmptyNode, and expect a real slave once the key is in the catalog again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Misc;
using norlatia.CoBrickWrappers.ConfigGUI.Overview;
using Xunit;

namespace norlatia.Tests
{
    /// <summary>
    /// The device catalog jobs (the Catalog button of the setup page): importing EDS files,
    /// listing, renaming, cloning, deleting and exporting devices, catalog archives, and the
    /// project brought back in line when the catalog form closes. The user catalog belongs to the
    /// whole test run, so each test works on catalog keys of its own.
    /// </summary>
    public class CatalogTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each Fact, so TestEnvironment.Init runs
        /// before every test.
        /// </summary>
        public CatalogTests()
        {
            TestEnvironment.Init();
        }

        /// <summary>
        /// The catalog manager of a project, loaded as the setup page loads it before it opens the
        /// catalog form.
        /// </summary>
        private static CatalogManagerMain OpenCatalog(ProjectWrapper pProject)
        {
            List<CatalogMinorErrorInfo> lstErrors;
            // The minor load errors are dropped. Load runs on the project's own _frmCatManMain, so
            // a second call on the same project loads that same manager again; the tests do this
            // after AddSlave so that the manager sees which devices the project uses.
            pProject._frmCatManMain.Load(out lstErrors, pProject);
            return pProject._frmCatManMain;
        }

        /// <summary>
        /// A test EDS copied to a folder of its own under the file name of the catalog key, with
        /// its text changed by Change, as a user picks a file; with bIcon the icon of CatIconIO goes
        /// beside it under the same name.
        /// </summary>
        private static string EdsFile(string strKey, string strFrom = "SlaveIO.eds", bool bIcon = false, Func<string, string> Change = null)
        {
            // The file is named after strKey, and the tests look the device up under that key
            // afterwards. For the default SlaveIO.eds this name differs from the one the EDS
            // itself names, which is why the plain import in the first test reports NameDifferent.
            string strPath = Path.Combine(TestEnvironment.NewFolder(), strKey + ".eds");
            string strText = File.ReadAllText(TestEnvironment.DataFile(strFrom));
            // Change gets the whole text and returns the text to write. string.Replace matches
            // exactly, CRLF line ends included, and returns the text unchanged when nothing
            // matches.
            File.WriteAllText(strPath, Change == null ? strText : Change(strText));
            if (bIcon)
            {
                // Path.ChangeExtension turns ".../CatX.eds" into ".../CatX.ico", the icon beside
                // the EDS under the same name.
                File.Copy(TestEnvironment.DataFile("CatIconIO.ico"), Path.ChangeExtension(strPath, "ico"));
            }
            return strPath;
        }

        private static CatalogDevice Import(CatalogManagerMain pCatalog, string strPath)
        {
            CatalogDevice pDevice;
            // The import state and the error list are discarded. A result other than OK fails the
            // test right here, so callers can use the returned device without a check.
            Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.AddDevice(strPath, out pDevice, out _, out _));
            return pDevice;
        }

        [Fact]
        public void ImportedEdsFilesAreListedWithTheIconBesideOneAlsoWhenTheCatalogIsReadAgain()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                CatalogManagerMain pCatalog = OpenCatalog(pNetwork.Project);
                CatalogDevice pIconDevice, pPlainDevice;
                CatalogManagerMain.ImportState eIconState, ePlainState;
                // The data file is imported in place, so the icon that lies beside it in the data
                // folder is found.
                Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.AddDevice(TestEnvironment.DataFile("CatIconIO.eds"), out pIconDevice, out eIconState, out _));
                Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.AddDevice(EdsFile("CatPlainIO"), out pPlainDevice, out ePlainState, out _));

                // The icon beside the file is taken; the other device asks for one, and for its key,
                // which is not the file name its EDS names.
                Assert.Equal(CatalogManagerMain.ImportState.OK, eIconState);
                // ImportState combines flags: the plain copy reports both NoIcon and
                // NameDifferent, while the icon device reports only OK.
                Assert.Equal(CatalogManagerMain.ImportState.NoIcon | CatalogManagerMain.ImportState.NameDifferent, ePlainState);
                Assert.Equal("CatIconIO 8DI/8DO", pIconDevice.bstrProductName);
                Assert.Contains(pIconDevice, pCatalog._lstUserDevices);
                Assert.Contains(pPlainDevice, pCatalog._lstUserDevices);
                Assert.True(pCatalog.HasIcon(pIconDevice));
                Assert.False(pCatalog.HasIcon(pPlainDevice));

                // A key that the catalog's index still names, without its file, is taken all the same.
                File.AppendAllText(Path.Combine(pCatalog._strUserCatalogPath, "CATAUSER.FBC"), "\r\nCatGhostIO=CatGhostIO.xds\r\n");
                // The appended index line starts with CRLF so that it begins a line of its own. No
                // CatGhostIO.xds exists, and the import under that key must still succeed.
                Assert.Contains(Import(pCatalog, EdsFile("CatGhostIO")), pCatalog._lstUserDevices);
            }

            // A new project reads the catalog from its folders again, the icons from the image
            // list of the meta information.
            using (TestNetwork pNetwork = new TestNetwork())
            {
                // A second TestNetwork reads the catalog from disk, so everything asserted here
                // was saved by the first block.
                CatalogManagerMain pAgain = OpenCatalog(pNetwork.Project);
                // The lookup under "catplainio" finds the device, yet the key keeps the spelling
                // it was imported with.
                Assert.Equal("CatPlainIO", pAgain.GetDevice("catplainio").bstrDeviceCatalogKey);
                Assert.True(pAgain.HasIcon(pAgain.GetDevice("CatIconIO")));
                Assert.False(pAgain.HasIcon(pAgain.GetDevice("CatPlainIO")));
            }
        }

        [Fact]
        public void ImportRefusesACoreKeyAKeyTakenAndAnEdsWhoseDefectCannotBeMended()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                CatalogManagerMain pCatalog = OpenCatalog(pNetwork.Project);
                ErrorInfoCoBricks pErrors;

                // This key is refused as forbidden before the file is looked at further. The same
                // key is used for the forbidden cases of rename, clone and delete below.
                Assert.Equal(CatalogManagerMain.ResultCode.ForbiddenKey, pCatalog.AddDevice(EdsFile("PFHTB_001E"), out _, out _, out _));
                Import(pCatalog, EdsFile("CatTakenIO"));
                // The key differs from CatTakenIO only in case and is still refused, so keys are
                // compared without case.
                Assert.Equal(CatalogManagerMain.ResultCode.KeyExists, pCatalog.AddDevice(EdsFile("cattakenio"), out _, out _, out _));

                // An object type that CANopen does not know is no defect the correction mends.
                string strPath = EdsFile("CatBadTypeIO", Change: t => t.Replace("[100C]\r\nParameterName=Guard time\r\nObjectType=0x7", "[100C]\r\nParameterName=Guard time\r\nObjectType=0x4"));
                // Only the ObjectType line of section [100C] is altered, so this single defect is
                // the one error expected.
                Assert.Equal(CatalogManagerMain.ResultCode.EDSError, pCatalog.AddDevice(strPath, out _, out _, out pErrors));
                Assert.Null(pCatalog.GetDevice("CatBadTypeIO"));
                // Assert.Single fails unless exactly one error is reported, and it returns that
                // one.
                ErrorInfoCoBrick pError = Assert.Single(pErrors.GetErrors());
                Assert.Equal(Messages.IMP_INVALID_OBJECTTYPE, pError._strMessage);

                // The error dialog that the catalog form shows for it tells that nothing was imported.
                using (EDS_ErrorDialog dlgErrors = new EDS_ErrorDialog(pErrors))
                {
                    // TestEnvironment.Field reads a control of the dialog through its field name.
                    Assert.Equal(Messages.ERMSG_CATA_DEV_IMPORT_ERROR, TestEnvironment.Field<Label>(dlgErrors, "m_lblMessage").Text);
                }
            }
        }

        [Fact]
        public void TextThatIsNoEdsIsRefusedWithTheEdsErrorAndLeavesNothingInTheCatalog()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                CatalogManagerMain pCatalog = OpenCatalog(pNetwork.Project);
                ErrorInfoCoBricks pErrors;
                // Change ignores the data file and writes one line of plain text.
                Assert.Equal(CatalogManagerMain.ResultCode.EDSError, pCatalog.AddDevice(EdsFile("NotAnEds", Change: t => "Plain text.\r\n"), out _, out _, out pErrors));
                Assert.Equal("The EDS file contains errors.", Assert.Single(pErrors.GetErrors())._strMessage);
                Assert.Null(pCatalog.GetDevice("NotAnEds"));
                // The refused import must write no .xds into the user catalog.
                Assert.False(File.Exists(Path.Combine(pCatalog._strUserCatalogPath, "NotAnEds.xds")));
            }
        }

        [Fact]
        public void DefaultOutsideItsLimitsIsMendedByTheCorrectionAndImportedWithAWarning()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                CatalogManagerMain pCatalog = OpenCatalog(pNetwork.Project);
                CatalogDevice pDevice;
                ErrorInfoCoBricks pErrors;
                Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.AddDevice(TestEnvironment.DataFile("CatLimitsIO.eds"), out pDevice, out _, out pErrors));

                // The limits of the heartbeat time are taken out of a copy; the file given stays.
                ErrorInfoCoBrick pWarning = Assert.Single(pErrors);
                // The correction reports an ObjectWarning of severity eWarning, and the import
                // still returns OK.
                Assert.IsType<ObjectWarning>(pWarning);
                Assert.Equal(ErrorSeverity.eWarning, pWarning._eSeverity);
                Assert.Contains(pDevice, pCatalog._lstUserDevices);
                string strStored = File.ReadAllText(Path.Combine(pCatalog._strUserCatalogPath, "CatLimitsIO.xds"));
                // These are substring checks on the stored text, so any limit line starting with
                // these values would fail them as well.
                Assert.DoesNotContain("LowLimit=100", strStored);
                Assert.DoesNotContain("HighLimit=1000", strStored);
                Assert.Contains("LowLimit=100", File.ReadAllText(TestEnvironment.DataFile("CatLimitsIO.eds")));
            }
        }

        [Fact]
        public void RenamedDeviceKeepsItsIconUnderTheNewKeyButNoCoreOrTakenKeyIsGiven()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                CatalogManagerMain pCatalog = OpenCatalog(pNetwork.Project);
                // With bIcon, CatRenameIO.ico lies beside the file, so the device has an icon to
                // carry over to the new key.
                CatalogDevice pDevice = Import(pCatalog, EdsFile("CatRenameIO", bIcon: true));
                Import(pCatalog, EdsFile("CatOtherIO"));

                // Both refusals come first and must leave the device under its old key, because
                // the accepted rename below still starts from CatRenameIO.
                Assert.Equal(CatalogManagerMain.ResultCode.ForbiddenKey, pCatalog.RenameDevice(pDevice, "PFHTB_001E", false));
                Assert.Equal(CatalogManagerMain.ResultCode.KeyExists, pCatalog.RenameDevice(pDevice, "CATOTHERIO", false));
                Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.RenameDevice(pDevice, "CatRenamedIO", false));

                Assert.Null(pCatalog.GetDevice("CatRenameIO"));
                // The rename changes the existing object in place; it is not replaced by a new
                // device.
                Assert.Same(pDevice, pCatalog.GetDevice("CatRenamedIO"));
                Assert.True(File.Exists(Path.Combine(pCatalog._strUserCatalogPath, "CatRenamedIO.xds")));
                Assert.False(File.Exists(Path.Combine(pCatalog._strUserCatalogPath, "CatRenameIO.xds")));
            }

            using (TestNetwork pNetwork = new TestNetwork())
            {
                // Reading the catalog again proves that the icon was stored under the new key on
                // disk.
                CatalogManagerMain pAgain = OpenCatalog(pNetwork.Project);
                Assert.True(pAgain.HasIcon(pAgain.GetDevice("CatRenamedIO")));
            }
        }

        [Fact]
        public void CloneButtonOfTheCatalogFormClonesTheSelectedDeviceUnderTheKeyTyped()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                CatalogManagerMain pCatalog = OpenCatalog(pNetwork.Project);
                CatalogDevice pDevice = Import(pCatalog, EdsFile("CatCloneIO"));
                using (CatalogManagerForm frmCatalog = ShowCatalogForm(pNetwork.Project, pCatalog))
                {
                    // The grid is kept so that the test can check afterwards that the clone's row
                    // was added.
                    DataGridView pGrid = SelectDevice(frmCatalog, "CatCloneIO");
                    Button btnClone = TestEnvironment.Field<Button>(frmCatalog, "btnClone");
                    // The button must be usable once a user device is selected.
                    Assert.True(btnClone.Visible && btnClone.Enabled);

                    // The first delegate presses the button; the second handles the dialog it
                    // opens, which the test expects to be an InputBox.
                    TestEnvironment.WithDialogs(() => { btnClone.PerformClick(); return true; }, f =>
                    {
                        InputBox dlgName = (InputBox)f;
                        dlgName.m_Input.Text = "CatClonedIO";
                        dlgName.AcceptButton.PerformClick();
                    });

                    CatalogDevice pClone = pCatalog.GetDevice("CatClonedIO");
                    Assert.NotNull(pClone);
                    Assert.NotSame(pDevice, pClone);
                    Assert.Equal(pDevice.bstrProductName, pClone.bstrProductName);
                    Assert.Contains(pClone, pCatalog._lstUserDevices);
                    // The form's list must show the clone without being reloaded.
                    Assert.Contains(pGrid.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells["keyDataGridViewTextBoxColumn"].Value == "CatClonedIO");
                    // Cloning again under the same key in other case is refused, as import and
                    // rename refuse it.
                    Assert.Equal(CatalogManagerMain.ResultCode.KeyExists, pCatalog.CloneDevice(pDevice, "catclonedio", out pClone));
                    Assert.Equal(CatalogManagerMain.ResultCode.ForbiddenKey, pCatalog.CloneDevice(pDevice, "PFHTB_001E", out pClone));
                }
            }
        }

        [Fact]
        public void NameBoxStaysOpenOnARefusedNameUntilOneIsAccepted()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                CatalogManagerMain pCatalog = OpenCatalog(pNetwork.Project);
                Import(pCatalog, EdsFile("CatNameBoxIO"));
                using (CatalogManagerForm frmCatalog = ShowCatalogForm(pNetwork.Project, pCatalog))
                {
                    SelectDevice(frmCatalog, "CatNameBoxIO");
                    TestEnvironment.WithDialogs(() => { TestEnvironment.Field<Button>(frmCatalog, "btnRename").PerformClick(); return true; }, f =>
                    {
                        InputBox dlgName = (InputBox)f;
                        // The empty name is submitted first, and the box must stay open after it.
                        dlgName.m_Input.Text = "";
                        dlgName.AcceptButton.PerformClick();
                        // The empty name is refused; a moment later the user types one that is accepted.
                        Timer tmrUser = new Timer();
                        // This is a System.Windows.Forms timer, so Tick runs on the UI thread
                        // inside the name box's message loop 100 ms later, while the box is still
                        // shown.
                        tmrUser.Interval = 100;
                        tmrUser.Tick += (s, e) =>
                        {
                            // The timer is disposed in its first Tick, so the second name is
                            // submitted only once.
                            tmrUser.Dispose();
                            dlgName.m_Input.Text = "CatNamedBoxIO";
                            dlgName.AcceptButton.PerformClick();
                        };
                        tmrUser.Start();
                    });
                    // Only the accepted name reached the catalog.
                    Assert.NotNull(pCatalog.GetDevice("CatNamedBoxIO"));
                }
            }
        }

        [Fact]
        public void DeviceIsDeletedUnlessItIsACoreDeviceOrTheProjectUsesIt()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                ProjectWrapper pProject = pNetwork.Project;
                CatalogManagerMain pCatalog = OpenCatalog(pProject);
                CatalogDevice pUsed = Import(pCatalog, EdsFile("CatUsedIO"));
                CatalogDevice pDevice = Import(pCatalog, EdsFile("CatDeleteIO", bIcon: true));
                // The slave makes the project use CatUsedIO; the catalog is loaded again so that
                // it knows about that use.
                TestEnvironment.AddSlave(pProject, "CatUsedIO.eds");
                pCatalog = OpenCatalog(pProject);

                Assert.Equal(CatalogManagerMain.ResultCode.InUse, pCatalog.DeleteDevice(pUsed, false));
                // The forbidden key names a device that GetDevice finds, but DeleteDevice refuses
                // it.
                Assert.Equal(CatalogManagerMain.ResultCode.ForbiddenKey, pCatalog.DeleteDevice(pCatalog.GetDevice("PFHTB_001E"), false));
                Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.DeleteDevice(pDevice, false));

                Assert.Null(pCatalog.GetDevice("CatDeleteIO"));
                Assert.DoesNotContain(pDevice, pCatalog._lstUserDevices);
                Assert.False(File.Exists(Path.Combine(pCatalog._strUserCatalogPath, "CatDeleteIO.xds")));
                // The refused delete leaves the used device in the catalog.
                Assert.NotNull(pCatalog.GetDevice("CatUsedIO"));
            }
        }

        [Fact]
        public void ExportedEdsHoldsTheDeviceAsTheCatalogKeepsIt()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                CatalogManagerMain pCatalog = OpenCatalog(pNetwork.Project);
                CatalogDevice pDevice = Import(pCatalog, EdsFile("CatExportIO"));
                // The target lies in a fresh folder, so nothing of an earlier run is read.
                string strPath = Path.Combine(TestEnvironment.NewFolder(), "CatExportIO.eds");

                Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.ExportDevice(pDevice, strPath));
                // The exported file must equal the stored .xds in its text.
                Assert.Equal(File.ReadAllText(Path.Combine(pCatalog._strUserCatalogPath, "CatExportIO.xds")), File.ReadAllText(strPath));
                Assert.Contains("ProductName=SlaveIO 8DI/8DO", File.ReadAllText(strPath));
                // strPath is a file, so no folder can exist beneath it; the failure comes back as
                // NotWritable and is not thrown.
                Assert.Equal(CatalogManagerMain.ResultCode.NotWritable, pCatalog.ExportDevice(pDevice, Path.Combine(strPath, "no-folder", "x.eds")));
            }
        }

        [Fact]
        public void ArchiveExportedAndImportedAgainBringsTheDevicesBackWithTheirIcons()
        {
            using (TestNetwork pNetwork = new TestNetwork())
            {
                ProjectWrapper pProject = pNetwork.Project;
                CatalogManagerMain pCatalog = OpenCatalog(pProject);
                CatalogDevice pIcon = Import(pCatalog, EdsFile("CatArchiveA", bIcon: true));
                CatalogDevice pPlain = Import(pCatalog, EdsFile("CatArchiveB"));
                string strArchive = Path.Combine(TestEnvironment.NewFolder(), "devices.cat");
                List<CatalogMinorErrorInfo> lstErrors;
                // Both devices go into one archive, and no minor error may come with it.
                Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.ExportCatalog(strArchive, new List<CatalogDevice> { pIcon, pPlain }, out lstErrors));
                Assert.Empty(lstErrors);

                // The archive lists its devices; those still in the catalog are not ticked at
                // first, and one that the project uses may not be replaced.
                TempCatalog pArchive = pCatalog.GetCatalog(strArchive, out lstErrors);
                // The archive is only read into a TempCatalog. The keys are sorted so that the
                // check does not depend on the archive's order.
                Assert.Equal(new[] { "CatArchiveA", "CatArchiveB" }, pArchive._lstDevices.Select(d => d.bstrDeviceCatalogKey).OrderBy(k => k));
                // Both keys are still in the catalog, so each reads as Existing.
                Assert.All(pArchive._lstDevices, d => Assert.Equal(CatalogManagerMain.DeviceState.Existing, pCatalog.LookUpStateOfDevice(d)));
                // After the slave is added and the catalog loaded again, CatArchiveB reads as
                // InUse.
                TestEnvironment.AddSlave(pProject, "CatArchiveB.eds");
                pCatalog = OpenCatalog(pProject);
                Assert.Equal(CatalogManagerMain.DeviceState.InUse, pCatalog.LookUpStateOfDevice(pArchive._lstDevices.Single(d => d.bstrDeviceCatalogKey == "CatArchiveB")));

                Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.DeleteDevice(pIcon, false));
                // Once CatArchiveA is deleted from the catalog, its archive entry reads as
                // Unregistered.
                Assert.Equal(CatalogManagerMain.DeviceState.Unregistered, pCatalog.LookUpStateOfDevice(pArchive._lstDevices.Single(d => d.bstrDeviceCatalogKey == "CatArchiveA")));

                // Only CatArchiveA is imported; the other archive entries are left out.
                List<CatalogDevice> lstImported = pCatalog.ImportCatalog(pArchive, pArchive._lstDevices.Where(d => d.bstrDeviceCatalogKey == "CatArchiveA").ToList(), out lstErrors);
                Assert.Empty(lstErrors);
                CatalogDevice pBack = Assert.Single(lstImported);
                Assert.Same(pBack, pCatalog.GetDevice("CatArchiveA"));
                // The icon comes back from the archive, because the deleted device had one.
                Assert.True(pCatalog.HasIcon(pBack));
                Assert.Equal(pIcon.bstrProductName, pBack.bstrProductName);
                Assert.True(File.Exists(Path.Combine(pCatalog._strUserCatalogPath, "CatArchiveA.xds")));
            }
        }

        /// <summary>
        /// A saved configuration whose slave's device was deleted from the catalog since, opened
        /// again as the host opens it: the slave stands there as a missing device.
        /// </summary>
        private static TestNetwork OpenWithMissingDevice(string strKey)
        {
            // Three phases: the first network imports the key, adds a slave and saves tree and
            // config; the second deletes the device from the shared user catalog; the third opens
            // the saved bytes.
            byte[] aryTree, aryConfig;
            using (TestNetwork pNetwork = new TestNetwork())
            {
                Import(OpenCatalog(pNetwork.Project), EdsFile(strKey));
                TestEnvironment.AddSlave(pNetwork.Project, strKey + ".eds");
                pNetwork.Save(out aryTree, out aryConfig);
            }

            using (TestNetwork pNetwork = new TestNetwork())
            {
                CatalogManagerMain pCatalog = OpenCatalog(pNetwork.Project);
                // The delete happens in a fresh project because its project does not use the
                // device, while the first project would get InUse.
                Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.DeleteDevice(pCatalog.GetDevice(strKey), false));
            }

            // This network is not disposed here; it is returned, and the caller disposes it.
            TestNetwork pOpened = new TestNetwork(aryTree, aryConfig);
            // The saved slave must come back as the only child, and it must be an EmptyNode in
            // state Missing.
            EmptyNode pMissing = Assert.IsType<EmptyNode>(Assert.Single(pOpened.Project._lstChildren.Cast<NodeWrapper>()));
            Assert.Equal(EmptyNode.ErrorState.Missing, pMissing._eState);
            return pOpened;
        }

        /// <summary>The catalog form as the setup page shows it, for the project and its catalog manager.</summary>
        private static CatalogManagerForm ShowCatalogForm(ProjectWrapper pProject, CatalogManagerMain pCatalog)
        {
            CatalogManagerForm frmCatalog = new CatalogManagerForm();
            // The project is set before the manager is handed over, and the form is shown
            // modeless.
            frmCatalog._pProject = pProject;
            frmCatalog.SetCatalogManagerMain(pCatalog);
            frmCatalog.Show();
            // DoEvents runs the messages queued by Show before the caller reads the form's
            // controls.
            Application.DoEvents();
            return frmCatalog;
        }

        /// <summary>Selects the device's row in the catalog form's list, as a click on it does; returns the list.</summary>
        private static DataGridView SelectDevice(CatalogManagerForm frmCatalog, string strKey)
        {
            CatalogManagerControl ctrlManager = TestEnvironment.Field<CatalogManagerControl>(frmCatalog, "ctrlCatalogManagerControl");
            // The grid sits two private controls deep, and each is reached through its field name.
            DataGridView pGrid = TestEnvironment.Field<DataGridView>(TestEnvironment.Field<CatalogControl>(ctrlManager, "pnlCatalogControl"), "deviceDataGridView");
            // Single fails if the key has no row or more than one.
            DataGridViewRow pRow = pGrid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["keyDataGridViewTextBoxColumn"].Value == strKey);
            pGrid.ClearSelection();
            // The current cell and the selection are both set, so code that reads either one finds
            // this row.
            pGrid.CurrentCell = pRow.Cells["keyDataGridViewTextBoxColumn"];
            pRow.Selected = true;
            return pGrid;
        }

        [Fact]
        public void MissingDeviceImportedAgainBringsItsSlaveBackWhenTheCatalogFormCloses()
        {
            // The plain Form plays the parent that the setup page is placed into.
            using (Form frmTab = new Form())
            using (TestNetwork pNetwork = OpenWithMissingDevice("CatRecoverIO"))
            {
                ProjectWrapper pProject = pNetwork.Project;
                IodManager pDriver = pNetwork.Driver;
                // The user opens the catalog from the setup page, imports the device again and
                // closes the catalog form.
                Assert.True(pDriver.ShowDriverSetup(frmTab, pDriver.NeedToGetIOTree()));
                // ShowDriverSetup must have put an OverviewPanel into frmTab; the panel is looked
                // up right after the form is shown.
                frmTab.Show();
                Application.DoEvents();
                OverviewPanel pPanel = frmTab.Controls.OfType<OverviewPanel>().Single();
                // The handler closes every dialog that opens; the catalog form first receives the
                // import.
                TestEnvironment.WithDialogs(() => { TestEnvironment.Field<Button>(pPanel, "m_btnCatalog").PerformClick(); return true; }, f =>
                {
                    if (f is CatalogManagerForm)
                    {
                        // Before the import, the catalog does not yet flag the project for
                        // recovery.
                        Assert.False(pProject._frmCatManMain._bProjectRecoverNeeded);
                        Import(pProject._frmCatManMain, EdsFile("CatRecoverIO"));
                    }
                    // Closing the catalog form is the step that must bring the slave back.
                    f.Close();
                });

                NodeWrapper pSlave = Assert.Single(pProject._lstChildren.Cast<NodeWrapper>());
                Assert.IsNotType<EmptyNode>(pSlave);
                // The recovered slave carries the key and the catalog device that the import
                // brought back.
                Assert.Equal("CatRecoverIO", pSlave._str_EDS_Key);
                Assert.Equal("SlaveIO 8DI/8DO", pSlave._pCatalogDevice.bstrProductName);
                // The root's single node must have two children again, rebuilt for the recovered
                // device.
                Assert.Equal(2, pDriver.NeedToGetIOTree().Children.Single().Children.Count);
                // The setup page must hide its error panel once the slave is back.
                Assert.False(TestEnvironment.Field<Panel>(pPanel, "pnlError").Visible);
            }
        }

        [Fact]
        public void CloneUnderTheKeyOfAMissingDeviceBringsItsSlaveBackToo()
        {
            using (TestNetwork pNetwork = OpenWithMissingDevice("CatRecloneIO"))
            {
                ProjectWrapper pProject = pNetwork.Project;
                CatalogManagerMain pCatalog = OpenCatalog(pProject);
                CatalogDevice pClone;
                // A device imported under another key is cloned under the missing key, and the
                // clone alone sets the recovery flag.
                Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.CloneDevice(Import(pCatalog, EdsFile("CatRecloneSource")), "CatRecloneIO", out pClone));
                Assert.True(pCatalog._bProjectRecoverNeeded);

                // The user closes the catalog form; it brings the project in line.
                using (CatalogManagerForm frmCatalog = ShowCatalogForm(pProject, pCatalog))
                {
                    // Close must try the recovery, report no error and leave a real slave as the
                    // only child.
                    frmCatalog.Close();
                    Assert.True(frmCatalog._bRecoveryTried);
                    Assert.Empty(frmCatalog._pRecoverErrors);
                    Assert.IsNotType<EmptyNode>(Assert.Single(pProject._lstChildren.Cast<NodeWrapper>()));
                }
            }
        }
    }
}
