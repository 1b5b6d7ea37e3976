// Stand-in for the native CoBrick CANopen engine, which cannot be had here. API surface only: the
// members that the plug-in calls; the behaviour is filled in by the stand-in proper.
using System;

namespace Belrilor.BrickInterop.CanOpen
{
    public class CatalogServer
    {
        public event EventHandler<ProgressEventArgs> AddDeviceProgress;

        public void AddDevice(string edsPath, string catalogKey, CatalogKind kind, out ImportedDevice device, out ErrorList errors) { throw new NotImplementedException(); }
        public void CloneReference(string catalogKey, string newKey, out ImportedDevice device) { throw new NotImplementedException(); }
        public void DeleteReference(string catalogKey) { throw new NotImplementedException(); }
        public void ExportEDS(string catalogKey, string path) { throw new NotImplementedException(); }
        public void ExportUserReference(string catalogKey, string dirpath, string filename) { throw new NotImplementedException(); }
        public void GetCatalogBasefolder(CatalogKind kind, out string folder) { throw new NotImplementedException(); }
        public void GetReference(string catalogKey, out ImportedDevice device) { throw new NotImplementedException(); }
        public void GetReferenceList(CatalogKind kind, out string[] keys) { throw new NotImplementedException(); }
        public void ImportUserReference(string catalogKey, string dirpath, string filename) { throw new NotImplementedException(); }
        public void RenameReference(string catalogKey, string newKey) { throw new NotImplementedException(); }
        public void Save(CatalogKind kind, bool overwrite) { throw new NotImplementedException(); }
        public void SetCatalogBasefolder(CatalogKind kind, string folder) { throw new NotImplementedException(); }
    }
}
