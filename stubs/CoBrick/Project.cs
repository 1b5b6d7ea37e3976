// Stand-in for the native CoBrick CANopen engine, which cannot be had here. API surface only: the
// members that the plug-in calls; the behaviour is filled in by the stand-in proper.
using System;

namespace Belrilor.BrickInterop.CanOpen
{
    public class Project
    {
        public event EventHandler<ProgressEventArgs> CalculateProgress;
        public event EventHandler<ProgressEventArgs> GenerateProgress;
        public event EventHandler<ProgressEventArgs> UploadProgress;

        public void AddNode(string catalogKey, ushort nodeId, out Node node) { throw new NotImplementedException(); }
        public void Calculate(CalculateRule rule, out ErrorList errors) { throw new NotImplementedException(); }
        public void ChangeNodeID(ushort oldId, ushort newId) { throw new NotImplementedException(); }
        public void Clear() { throw new NotImplementedException(); }
        public void CloneNode(ushort sourceId, ushort newId, out Node node) { throw new NotImplementedException(); }
        public void DeleteNode(ushort nodeId) { throw new NotImplementedException(); }
        public void Dispose() { throw new NotImplementedException(); }
        public void Generate(string path, GenerateRule rule, out ErrorList errors) { throw new NotImplementedException(); }
        public void GetNode(ushort nodeId, out Node node) { throw new NotImplementedException(); }
        public void GetProjectInfo(ProjectInfoKind kind, out object info) { throw new NotImplementedException(); }
        public void Save(bool overwrite) { throw new NotImplementedException(); }
        public void SetCatalogBasefolder(CatalogKind kind, string folder) { throw new NotImplementedException(); }
        public void SetProjectInfo(ProjectInfoKind kind, object info) { throw new NotImplementedException(); }
        public void Upload(CatalogKeyToNodeId[] keys, string path, UploadRule rule, out ErrorList errors) { throw new NotImplementedException(); }
    }
}
