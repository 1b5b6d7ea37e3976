using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComSystem.IODriver.Library;
using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.Misc;
using norlatia.IOWindowItems;
using Xunit;

// The driver keeps process-wide state (the CoBrick thread, the document folder read once, named
// semaphores), so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace norlatia.Tests
{
    /// <summary>
    /// Gives the whole test run one document folder of its own; the driver reads it once, on first use.
    /// </summary>
    internal static class TestEnvironment
    {
        public static readonly string DocumentRoot;

        static TestEnvironment()
        {
            DocumentRoot = Path.Combine(Path.GetTempPath(), "norlatia-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DocumentRoot);
            IodManagerBase.DocumentRoot = DocumentRoot;
            // Mono's file dialogs start in the desktop folder when they remember no other one.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory, Environment.SpecialFolderOption.DoNotVerify));
            // As the host does before it uses the driver: the installation check, which also
            // makes the driver's document folders (it fails here for the engine's own files).
            IodManager._CheckDriver();
        }

        /// <summary>Call before anything of the driver runs.</summary>
        public static void Init()
        {
        }

        /// <summary>The folder of the test data (EDS files).</summary>
        public static string DataFile(string strName)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(TestEnvironment).Assembly.Location), "data", strName);
        }

        /// <summary>The driver's project behind the root of its IO tree.</summary>
        public static ProjectWrapper Project(IOTreeNode pRoot)
        {
            return (ProjectWrapper)((IODNodeBase)pRoot.Data)._pConfigToolNode;
        }

        /// <summary>The chain of data of the first terminal of the first PDO of the first slave.</summary>
        public static IONodeData[] FirstTerminal(IOTreeNode pRoot)
        {
            return pRoot.Children[0].Children[0].Children[0].ChainOfData;
        }

        /// <summary>
        /// The catalog device of an EDS file of the test data, imported into the user catalog as
        /// the catalog manager does it unless an earlier test did.
        /// </summary>
        public static CatalogDevice Device(ProjectWrapper pProject, string strEds)
        {
            CatalogManagerMain pCatalog = pProject._frmCatManMain;
            CatalogDevice pDevice = pCatalog.GetDevice(Path.GetFileNameWithoutExtension(strEds));
            if (pDevice != null) return pDevice;
            Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.AddDevice(DataFile(strEds), out pDevice, out _, out _));
            return pDevice;
        }

        /// <summary>
        /// Adds a slave of a catalog device as the network dialog does (backup, add, the settings
        /// of pSetup, compile on OK)
        /// and lets the host tree follow, as the overview page does after OK.
        /// </summary>
        public static NodeWrapper AddSlave(ProjectWrapper pProject, string strEds, Action<NodeWrapper> pSetup = null)
        {
            CatalogDevice pDevice = Device(pProject, strEds);
            pProject.Backup();
            pProject.Push();
            NodeWrapper pNode = pProject.AddNode(pDevice);
            Assert.NotNull(pNode);
            pSetup?.Invoke(pNode);
            Confirm(pProject);
            return pNode;
        }

        /// <summary>
        /// As the network dialog and the setup page close with OK: the network compiled, the
        /// changes kept, the host tree rebuilt.
        /// </summary>
        public static void Confirm(ProjectWrapper pProject)
        {
            List<IErrorItem> lstErrors = new List<IErrorItem>();
            Assert.NotEqual(ProjectWrapper.ResultCode.Error, pProject.CalculatePI(lstErrors));
            Assert.NotEqual(ProjectWrapper.ResultCode.Error, pProject.Generate(lstErrors));
            pProject.Confirm();
            pProject.UpdateAllIoTree();
        }

        /// <summary>
        /// Saves a network with one slave of a copy of SlaveAnalog.eds under strKey, set up by
        /// pSetup before the network is confirmed, and then imports that device again from the EDS text as pChange changes it, as
        /// after an update of the device's EDS.
        /// </summary>
        public static void SavedWithDeviceImportedAgain(string strKey, Action<NodeWrapper> pSetup, Func<string, string> pChange, out byte[] aryTree, out byte[] aryConfig)
        {
            string strEds = Path.Combine(NewFolder(), strKey + ".eds");
            string strText = File.ReadAllText(DataFile("SlaveAnalog.eds"));
            File.WriteAllText(strEds, strText);
            using (TestNetwork pNetwork = new TestNetwork())
            {
                AddSlave(pNetwork.Project, strEds, pSetup);
                pNetwork.Save(out aryTree, out aryConfig);
            }

            using (TestNetwork pNetwork = new TestNetwork())
            {
                CatalogManagerMain pCatalog = pNetwork.Project._frmCatManMain;
                Assert.Equal(CatalogManagerMain.ResultCode.OK, pCatalog.DeleteDevice(pCatalog.GetDevice(strKey), false));
                File.WriteAllText(strEds, pChange(strText));
                Device(pNetwork.Project, strEds);
            }
        }

        /// <summary>A private field of a form or wrapper, as its own code reads it.</summary>
        public static T Field<T>(object pOwner, string strName)
        {
            return (T)pOwner.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(pOwner);
        }

        /// <summary>
        /// Runs pShow, which opens a modal window, and meanwhile hands each new window that opens
        /// to pAnswer, which acts on it as a user would and closes it.
        /// </summary>
        public static T WithDialogs<T>(Func<T> pShow, Action<Form> pAnswer)
        {
            List<Form> lstSeen = Application.OpenForms.Cast<Form>().ToList();
            Timer pTimer = new Timer();
            pTimer.Interval = 50;
            pTimer.Tick += (s, e) =>
            {
                Form pNew = Application.OpenForms.Cast<Form>().LastOrDefault(f => !lstSeen.Contains(f) && f.Visible);
                if (pNew == null) return;
                lstSeen.Add(pNew);
                pAnswer(pNew);
            };
            pTimer.Start();
            try
            {
                return pShow();
            }
            finally
            {
                pTimer.Stop();
                pTimer.Dispose();
            }
        }

        /// <summary>A fresh folder for one test's own files.</summary>
        public static string NewFolder()
        {
            string strPath = Path.Combine(DocumentRoot, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strPath);
            return strPath;
        }
    }

    /// <summary>
    /// A driver with its network, as the host makes it, for a using block: the driver, its model,
    /// and the IO tree built through it. Disposing it closes the driver as the host does.
    /// </summary>
    internal sealed class TestNetwork : IDisposable
    {
        public IodManager Driver { get; private set; }
        public IOTreeNode Root { get; private set; }

        /// <summary>A new network of the PLC model iModel (0x0900: an LT4000).</summary>
        public TestNetwork(int iModel = 1)
        {
            Open(iModel, null, null);
        }

        /// <summary>A saved network, opened as the host opens a saved configuration.</summary>
        public TestNetwork(byte[] aryTree, byte[] aryConfig)
        {
            Open(1, aryTree, aryConfig);
        }

        /// <summary>The driver's project behind the root of its IO tree.</summary>
        public ProjectWrapper Project
        {
            get { return TestEnvironment.Project(Root); }
        }

        private void Open(int iModel, byte[] aryTree, byte[] aryConfig)
        {
            Driver = new IodManager();
            Driver.SetModel(iModel);
            Root = Driver.BuildIOTree(1, aryTree);
            Assert.NotNull(Root);
            if (aryConfig != null)
                Assert.True(Driver.SetConfigData(aryConfig));
        }

        /// <summary>Saves as the host does: the IO tree and the configuration data.</summary>
        public void Save(out byte[] aryTree, out byte[] aryConfig)
        {
            aryTree = Driver.SaveIOTree();
            aryConfig = Driver.GetConfigData();
        }

        /// <summary>Saves, closes the driver and opens the saved data in a new driver.</summary>
        public void SaveAndReopen()
        {
            byte[] aryTree, aryConfig;
            Save(out aryTree, out aryConfig);
            Driver.DisposeDriver();
            Open(1, aryTree, aryConfig);
        }

        /// <summary>As the host closes the driver: its setup page cleared, then the driver disposed.</summary>
        public void Dispose()
        {
            Driver.Clear();
            Driver.DisposeDriver();
        }
    }
}
