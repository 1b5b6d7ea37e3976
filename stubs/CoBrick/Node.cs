// Stand-in for the native CoBrick CANopen engine, which cannot be had here. API surface only: the
// members that the plug-in calls; the behaviour is filled in by the stand-in proper.
using System;

namespace Belrilor.BrickInterop.CanOpen
{
    public class Node
    {
        public event EventHandler<ProgressEventArgs> GetObjectListProgress;

        public void AddModule(ushort moduleId) { throw new NotImplementedException(); }
        public void DeleteModule(ushort position, out ErrorList errors) { throw new NotImplementedException(); }
        public void Dispose() { throw new NotImplementedException(); }
        public void ExportDCF(string path) { throw new NotImplementedException(); }
        public void GetDeviceInfo(DeviceInfoKind kind, out object info) { throw new NotImplementedException(); }
        public void GetGenerateObjectList(GenerateObjectListKind kind, out object indices, out object values) { throw new NotImplementedException(); }
        public void GetModuleInfo(ModuleInfoKind kind, ushort moduleId, out object info) { throw new NotImplementedException(); }
        public void GetModuleList(ModuleListKind kind, out object list) { throw new NotImplementedException(); }
        public void GetObjectInfo(ObjectIndex index, ObjectInfoKind kind, out object info) { throw new NotImplementedException(); }
        public void GetObjectInfo(ModuleObject obj, ObjectInfoKind kind, out object info) { throw new NotImplementedException(); }
        public void GetObjectLayout(ObjectIndex index, out object layout) { throw new NotImplementedException(); }
        public void GetObjectList(ObjectKind objectKind, AttributeKind attributeKind, out object list) { throw new NotImplementedException(); }
        public void GetObjectValue(ObjectIndex index, out string value) { throw new NotImplementedException(); }
        public void GetPdo(ref object pdo) { throw new NotImplementedException(); }
        public void GetPdoLayout(PdoInfo pdo, out object layout) { throw new NotImplementedException(); }
        public void GetPdoList(out object list) { throw new NotImplementedException(); }
        public void GetPdoMapping(PdoInfo pdo, out object mapping) { throw new NotImplementedException(); }
        public void ImportDCF(string path, out ErrorList errors) { throw new NotImplementedException(); }
        public void ResetObjectValue(ObjectIndex index) { throw new NotImplementedException(); }
        public void ResetPdo(PdoCommPar pdo) { throw new NotImplementedException(); }
        public void ResetPdoMapping(PdoCommPar pdo) { throw new NotImplementedException(); }
        public void SetDeviceInfo(DeviceInfoKind kind, object info) { throw new NotImplementedException(); }
        public void SetGenerateObjectList(GenerateObjectListKind kind, ObjectIndex[] indices, string[] values, out ErrorList errors) { throw new NotImplementedException(); }
        public void SetObjectInfo(ObjectIndex index, ObjectInfoKind kind, object info) { throw new NotImplementedException(); }
        public void SetObjectValue(ObjectIndex index, string value) { throw new NotImplementedException(); }
        public void SetObjectValui(ObjectIndex index, uint value) { throw new NotImplementedException(); }
        public void SetPdo(PdoCommPar pdo) { throw new NotImplementedException(); }
        public void SetPdoMapping(PdoInfo pdo, ObjectIndex[] mapping) { throw new NotImplementedException(); }
    }
}
