// Stand-in for the native CoBrick CANopen engine, which cannot be had here. API surface only: the
// members that the plug-in calls; the behaviour is filled in by the stand-in proper.
using System;

namespace Belrilor.BrickInterop.CanOpen
{
    public class ImportedDevice
    {
        public void AddModule(ushort moduleId) { throw new NotImplementedException(); }
        public void DeleteModule(ushort position) { throw new NotImplementedException(); }
        public void Dispose() { throw new NotImplementedException(); }
        public void GetDeviceInfo(DeviceInfoKind kind, out object info) { throw new NotImplementedException(); }
        public void GetFileInfo(FileInfoKind kind, out object info) { throw new NotImplementedException(); }
        public void GetModuleInfo(ModuleInfoKind kind, ushort moduleId, out object info) { throw new NotImplementedException(); }
        public void GetModuleList(ModuleListKind kind, out object list) { throw new NotImplementedException(); }
        public void GetObjectInfo(ModuleObject obj, ObjectInfoKind kind, out object info) { throw new NotImplementedException(); }
        public void GetObjectInfo(ObjectIndex index, ObjectInfoKind kind, out object info) { throw new NotImplementedException(); }
        public void GetObjectList(ObjectKind objectKind, AttributeKind attributeKind, out object list) { throw new NotImplementedException(); }
        public void GetPdoList(out object list) { throw new NotImplementedException(); }
        public void GetPdoMapping(PdoInfo pdo, out object mapping) { throw new NotImplementedException(); }
        public void SetObjectInfo(ObjectIndex index, ObjectInfoKind kind, object info) { throw new NotImplementedException(); }
    }
}
