using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using ComSystem.IODriver.Library;
using norlatia.CoBrickWrappers.CoBrickNode;
using Xunit;

namespace norlatia.Tests
{
    /// <summary>The jobs the host calls on the driver: the IO tree, its labels, saving and opening.</summary>
    public class HostDriverTests
    {
        public HostDriverTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void NewNetworkGetsItsTreeAndASlaveAddedInTheNetworkBringsItsPdosAndTerminals()
        {
            IOTreeNode pRoot;
            IodManager pDriver = TestEnvironment.NewNetwork(out pRoot);
            try
            {
                Assert.Empty(pRoot.Children);
                TestEnvironment.AddSlave(TestEnvironment.Project(pRoot), "SlaveIO.eds");

                IOTreeNode pSlave = pDriver.NeedToGetIOTree(1).Children.Single();
                Assert.Equal("SlaveIO 8DI/8DO @ID:1 ", pDriver.GetCaption(1, pSlave.ChainOfData, IodManagerBase.CaptionType.CT_NODEID));
                Assert.Equal(new[] { "TPDO0", "RPDO0" }, pSlave.Children.Select(p => pDriver.GetCaption(2, p.ChainOfData, IodManagerBase.CaptionType.eCaptionName)));
                IOTreeNode pInput = pSlave.Children[0].Children.Single();
                IOTreeNode pOutput = pSlave.Children[1].Children.Single();
                Assert.Equal("[6000.01] Inputs 1 to 8: Byte 0", pDriver.GetCaption(3, pInput.ChainOfData, IodManagerBase.CaptionType.eCaptionName));
                Assert.Equal("%IB.1.01.000", pDriver.GetIECAddress(3, pInput.ChainOfData));
                Assert.Equal("%QB.1.01.001", pDriver.GetIECAddress(3, pOutput.ChainOfData));
            }
            finally
            {
                pDriver.DisposeDriver();
            }
        }
    }
}
