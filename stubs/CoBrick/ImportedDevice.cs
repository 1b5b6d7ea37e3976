// Stand-in for the native CoBrick CANopen engine, which cannot be had here. A device of a catalog
// as the catalog server hands it out: it answers the device, file, object, PDO and module queries
// from the EDS it was read from. Modules added or deleted and object flags set here stay with this
// instance; the catalog file does not change.
using System;

namespace Belrilor.BrickInterop.CanOpen
{
    public class ImportedDevice
    {
        private DeviceState m_pState;

        internal ImportedDevice(DeviceState pState)
        {
            m_pState = pState;
        }

        private DeviceState State
        {
            get
            {
                if (m_pState == null)
                {
                    throw EngineError.Fail(EngineError.DOCUMENT_CLOSED);
                }
                return m_pState;
            }
        }

        public void AddModule(ushort moduleId)
        {
            State.AddModule(moduleId);
        }

        /// <summary>Removes the module at the 1-based position.</summary>
        public void DeleteModule(ushort position)
        {
            State.DeleteModule(position);
        }

        /// <summary>Releases the device; a second call does nothing.</summary>
        public void Dispose()
        {
            m_pState = null;
        }

        public void GetDeviceInfo(DeviceInfoKind kind, out object info)
        {
            info = State.DeviceInfo(kind);
        }

        public void GetFileInfo(FileInfoKind kind, out object info)
        {
            if (kind != FileInfoKind.fiEDS)
            {
                throw EngineError.Fail(EngineError.UNKINFOKIND);
            }
            info = State.NeedDevice().FileInfo();
        }

        public void GetModuleInfo(ModuleInfoKind kind, ushort moduleId, out object info)
        {
            info = State.ModuleInfo(kind, moduleId);
        }

        /// <summary>A ushort[] of module numbers.</summary>
        public void GetModuleList(ModuleListKind kind, out object list)
        {
            list = State.ModuleList(kind);
        }

        public void GetObjectInfo(ModuleObject obj, ObjectInfoKind kind, out object info)
        {
            info = State.ModuleObjectInfo(obj, kind);
        }

        public void GetObjectInfo(ObjectIndex index, ObjectInfoKind kind, out object info)
        {
            info = State.ObjectInfo(index, kind);
        }

        /// <summary>An object[] of boxed ObjectIndex values.</summary>
        public void GetObjectList(ObjectKind objectKind, AttributeKind attributeKind, out object list)
        {
            list = State.ListObjects(objectKind, attributeKind);
        }

        /// <summary>A PdoInfo[] of every PDO of the device.</summary>
        public void GetPdoList(out object list)
        {
            list = State.PdoList();
        }

        /// <summary>An ObjectIndex[] of the objects mapped into the PDO.</summary>
        public void GetPdoMapping(PdoInfo pdo, out object mapping)
        {
            State.NeedPdo(pdo.bIsInNotOut, pdo.wPDOno);
            mapping = State.Mapping(pdo.bIsInNotOut, pdo.wPDOno);
        }

        public void SetObjectInfo(ObjectIndex index, ObjectInfoKind kind, object info)
        {
            State.SetObjectInfo(index, kind, info);
        }
    }
}
