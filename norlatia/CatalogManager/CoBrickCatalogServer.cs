namespace norlatia.CatalogManager
{
    using System;
    using Belrilor.BrickInterop.CanOpen;

    /// <summary>
    /// One instance of the engine's catalog server, pointed at the folder of one catalog kind.
    /// Each user creates its own and disposes it when done (DeviceCatalog._pCoBrickCatalogServer).
    /// </summary>
    public class CoBrickCatalogServer : IDisposable
    {
        private CatalogServer m_pServer;

        /// <summary>
        /// The engine's catalog server; null once this wrapper is disposed.
        /// </summary>
        public CatalogServer Instance
        {
            get { return m_pServer; }
        }

        public CoBrickCatalogServer(CatalogKind eKind, string strCatalogPath)
        {
            m_pServer = new CatalogServer();
            m_pServer.SetCatalogBasefolder(eKind, strCatalogPath);
        }

        public void Dispose()
        {
            // Releases the engine server; a second Dispose does nothing.
            m_pServer = null;
        }
    }
}
