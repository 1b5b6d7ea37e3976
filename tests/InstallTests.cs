/*
 * Covers three checks: the driver name for a culture with no table of its own, how engine COM
 * errors are turned into text, and the installation check. The last test runs in a fresh folder
 * and registers class keys. Then it calls IodManager._CheckDriver twice, once on the full layout
 * and once with a listed file moved away. The current directory and registry are restored in
 * finally blocks so other tests see the same machine state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using norlatia.Misc;
using Xunit;

namespace norlatia.Tests
{
    /// <summary>The driver's name, its engine error texts and the installation check.</summary>
    public class InstallTests
    {
        public InstallTests()
        {
            // xUnit builds a new instance for each test, so Init runs before every test in this
            // class.
            TestEnvironment.Init();
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int mkdir(string path, int mode);

        [DllImport("libc", SetLastError = true)]
        private static extern int creat(string path, int mode);

        [DllImport("libc")]
        private static extern int close(int fd);

        [Fact]
        public void DriverNameInACultureWithoutItsOwnTableIsTheNeutralText()
        {
            Assert.Equal("CANopen master (norlatia)", IodManager._GetDriverName(new CultureInfo("fr-FR")));
        }

        [Fact]
        public void EngineErrorsGetTheirOwnTextOrTheUnknownErrorText()
        {
            CoBrickWrappers.Misc.ErrorTranslator.Initialize();

            // unchecked is needed because the value is above int.MaxValue; the high bit makes it a
            // negative int, as COMException error codes are.
            string strKnown = CoBrickWrappers.Misc.ErrorTranslator.Translate(new COMException("engine text", unchecked((int)0xA00800C9)));
            string strUnknown = CoBrickWrappers.Misc.ErrorTranslator.Translate(new COMException("engine text", unchecked((int)0xA0089999)));

            Assert.Equal("The PDO communication parameter is not valid.", strKnown);
            // A code with no entry shows as hex digits after the prefix, then the exception's own
            // message.
            Assert.Equal("CoBrick error 0xA0089999: engine text", strUnknown);
        }

        [Fact]
        public void InstallationCheckPassesOnACompleteLayoutAndFailsWhenAListedFileIsMissing()
        {
            string strOldDirectory = Environment.CurrentDirectory;
            // These keys are created below and removed again in the finally block, whether or not
            // the test passed.
            string[] aryClsids = { "{B795435A-5308-4D87-9937-4CA9D1C18CF4}", "{25280D3C-1859-4EAA-9AAA-D65CDF68CEDD}", "{1455C0CF-A3E3-4D96-B158-DCDFED4DD0BB}" };
            // NORLATIAConfig.p_Sys is a relative path, so the fresh folder keeps the created files
            // out of the real working directory.
            Environment.CurrentDirectory = TestEnvironment.NewFolder();
            try
            {
                // What the engine's and the host's installers put in place: the engine's files and
                // the host's registered classes. On this platform the engine's folder is a relative
                // path whose name holds a backslash, which Mono's file calls (under MONO_IOMAP) only
                // find as that literal name; so it is made through the C library as it is named.
                Assert.Equal(0, mkdir(NORLATIAConfig.p_Sys, Convert.ToInt32("755", 8)));
                // The checker's private file list is read by reflection, so exactly the files it
                // expects are created. If the field is renamed, GetField returns null and the loop
                // throws.
                FieldInfo fiFiles = typeof(IntegrityChecker).GetField("m_CoBrickFiles", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (string strFile in (string[])fiFiles.GetValue(new IntegrityChecker()))
                {
                    // creat returns -1 on failure, and close(-1) fails too, so this one assert
                    // covers both calls.
                    Assert.Equal(0, close(creat(Path.Combine(NORLATIAConfig.p_Sys, strFile), Convert.ToInt32("644", 8))));
                }
                foreach (string strClsid in aryClsids)
                {
                    // Only the key's existence matters here, so the handle is closed at once.
                    Registry.ClassesRoot.CreateSubKey(@"CLSID\" + strClsid).Close();
                }

                Assert.True(IodManager._CheckDriver());

                string strListed = Path.Combine(NORLATIAConfig._strBaseFolder, "manual.xml");
                // The file is moved rather than deleted so the finally block can put it back for
                // later tests.
                File.Move(strListed, strListed + ".away");
                try
                {
                    Assert.False(IodManager._CheckDriver());
                }
                finally
                {
                    File.Move(strListed + ".away", strListed);
                }
            }
            finally
            {
                Environment.CurrentDirectory = strOldDirectory;
                foreach (string strClsid in aryClsids)
                {
                    // Passing false means a missing key does not throw, so cleanup also works when
                    // registration stopped partway.
                    Registry.ClassesRoot.DeleteSubKey(@"CLSID\" + strClsid, false);
                }
            }
        }
    }
}
