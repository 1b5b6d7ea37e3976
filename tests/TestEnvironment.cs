using System;
using System.IO;
using ComSystem.IODriver.Library;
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
        }

        /// <summary>Call before anything of the driver runs.</summary>
        public static void Init()
        {
        }

        /// <summary>A fresh folder for one test's own files.</summary>
        public static string NewFolder()
        {
            string strPath = Path.Combine(DocumentRoot, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strPath);
            return strPath;
        }
    }
}
