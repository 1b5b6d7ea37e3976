/*
 * Wraps an imported CANopen device together with the catalog server it came from, and exposes the
 * device through the editing interfaces. Every query and edit method forwards straight to the
 * wrapped device, with no extra state kept between calls. The two objects are handed in at
 * construction and released together in Dispose.
 */
using System;

namespace norlatia.CatalogManager
    {
    // this is used in cases when the hw autodetection failes
    // but a dcf an file must be loaded
    class ImportedDeviceEx : IImportedDeviceEx, IDisposable
        {
        #region data
        /// <summary>
        /// The device that every interface method forwards to; it is set once in the constructor.
        /// </summary>
        Belrilor.BrickInterop.CanOpen.ImportedDevice m_ThisNode;
        /// <summary>
        /// Held only so that Dispose can release it along with the device; no other member uses it.
        /// </summary>
        CoBrickCatalogServer m_Server;
        #endregion data

        #region Constructors

        public ImportedDeviceEx(Belrilor.BrickInterop.CanOpen.ImportedDevice pCoBrick, CoBrickCatalogServer pServer)
            {
            m_ThisNode = pCoBrick;
            m_Server = pServer;
            }


        #endregion Constructors

        #region IEditDevice Members

        public void AddModule(ushort aModuleNo)
            {
            m_ThisNode.AddModule(aModuleNo);
            }

        /// <summary>
        /// The out parameter is set to null before the delete is forwarded, so a caller that
        /// returns normally always receives a null error list.
        /// </summary>
        public void DeleteModule(ushort aModuleIdx, out Belrilor.BrickInterop.CanOpen.ErrorList aErrors)
            {
            aErrors = null;
            m_ThisNode.DeleteModule(aModuleIdx);
            }

        /// <summary>
        /// This overload and the one below differ only in how the object is named: by a module
        /// object here, by an object index there.
        /// </summary>
        public void GetObjectInfo(Belrilor.BrickInterop.CanOpen.ModuleObject aObject, Belrilor.BrickInterop.CanOpen.ObjectInfoKind aObjInfoKind, out object aInfo)
            {
            m_ThisNode.GetObjectInfo(aObject, aObjInfoKind, out aInfo);
            }

        public void GetDeviceInfo(Belrilor.BrickInterop.CanOpen.DeviceInfoKind aDevInfoKind, out object aInfo)
            {
            m_ThisNode.GetDeviceInfo(aDevInfoKind, out aInfo);
            }

        public void GetObjectInfo(Belrilor.BrickInterop.CanOpen.ObjectIndex aObject, Belrilor.BrickInterop.CanOpen.ObjectInfoKind aObjInfoKind, out object aInfo)
            {
            m_ThisNode.GetObjectInfo(aObject, aObjInfoKind, out aInfo);
            }

        public void GetObjectList(Belrilor.BrickInterop.CanOpen.ObjectKind aObjectKindFilter, Belrilor.BrickInterop.CanOpen.AttributeKind aAttributeFilter, out object pavObjects)
            {
            m_ThisNode.GetObjectList(aObjectKindFilter, aAttributeFilter, out pavObjects);
            }

        public void GetPdoList(out object pavPdoList)
            {
            m_ThisNode.GetPdoList(out pavPdoList);
            }

        public void GetPdoMapping(Belrilor.BrickInterop.CanOpen.PdoInfo aPDO, out object pavMapping)
            {
            m_ThisNode.GetPdoMapping(aPDO, out pavMapping);
            }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the device first and then the server, both of them objects passed to the
        /// constructor, so the wrapper owns them from construction on.
        /// </summary>
        public void Dispose()
            {
            m_ThisNode.Dispose();
            m_Server.Dispose();
            }

        #endregion

        #region IImportedDeviceEx Members

        /// <summary>
        /// The one member that writes object data; it pairs with the ObjectIndex overload of
        /// GetObjectInfo.
        /// </summary>
        public void SetObjectInfo(Belrilor.BrickInterop.CanOpen.ObjectIndex aObject, Belrilor.BrickInterop.CanOpen.ObjectInfoKind aObjInfoKind, object aInfo)
            {
            m_ThisNode.SetObjectInfo(aObject, aObjInfoKind, aInfo);
            }

        #endregion

        #region IDevice Members


        public void GetModuleInfo(Belrilor.BrickInterop.CanOpen.ModuleInfoKind aModInfoKind, ushort aModuleNo, out object aInfo)
            {
            m_ThisNode.GetModuleInfo(aModInfoKind, aModuleNo, out aInfo);
            }

        public void GetModuleList(Belrilor.BrickInterop.CanOpen.ModuleListKind aModList, out object pavModuleNos)
            {
            m_ThisNode.GetModuleList(aModList, out pavModuleNos);
            }

        #endregion
        }
    }
