/*
 * Declares the contracts and codes that the catalog layer shares. A strategy finds catalog devices
 * by key and reports their state, and an imported device gives access to its modules, objects and
 * PDOs. Modular units and object data are what ConfigurationData reads and edits. For each main
 * index, IModularUnit supplies the first sub-index and a bit offset, which ConfigurationData uses
 * to turn a channel or point number into a sub-index and bit. The enums carry the kinds of minor
 * catalog error, per-module result codes and the object sort choice of DeviceInfoHandler.
 */
using System;
using System.Collections.Generic;
using norlatia.CoBrickWrappers.ThreadGuarding;
using norlatia.CoBrickWrappers.Misc;
using System.Windows.Forms;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;



namespace norlatia.CatalogManager
{
    public interface CatalogManagerStrategy
    {
        /// <summary>
        /// Returns the catalog state of a device that is already resolved, whereas GetDevice starts
        /// from a key string.
        /// </summary>
        CatalogManagerMain.DeviceState LookUpStateOfDevice(CatalogDevice pDevice);

        /// <summary>
        /// Liefert ein Geraet mit dem angegebenen Key zu.
        /// </summary>
        CatalogDevice GetDevice(string strKey);
    }

    /// <summary>
    /// Kinds of minor catalog errors, one for each operation that can fail, such as export, import
    /// or image registration.
    /// </summary>
    public enum CatalogMinorErrorCode
    {
        XDS_Inaccessible,
        CleanGhostEntry,
        RetrieveEDSInfo,
        RetrieveImageList,
        ExportFailed,
        ImportCatalog,
        RegisterImage,
        CleanTempCatalog,
        ForbiddenDevicesInUserCatalog
    }

    public interface CatalogMinorErrorInfo
    {
        string Info { get; }
    }

    /// <summary>
    /// Hands out the catalog server a component works with; the property has no setter, so only the
    /// implementer decides which server it is.
    /// </summary>
    public interface CoBrickCatalogUser
    {
        CoBrickCatalogServer _pCoBrickCatalogServer
        {
            get;
        }
    }

    public interface DeviceInfoHandler
    {
        CoBrickWrappers.CoBrickNode.DeviceInformation _pDeviceInformation
        {
            get;
        }

        DeviceInfoEDS _stEDS
        {
            get;
        }

        ObjectSortMethod _eObjectSortMethod
        {
            get;
            set;
        }

        bool _bManualObjectMapping
        {
            get;
            set;
        }

        /// <summary>
        /// Reports whether an object with the given index exists in the device information.
        /// </summary>
        bool CheckObjectExistense(ObjectIndex stIndex);

        void RegisterMappedObject(CoBrickWrappers.CoBrickNode.MappedObjectWrapper pMappedObject);

        void LoadInformation();
    }

    /// <summary>
    /// Collects objects together with an EDSFile.Operation. The overloads identify an object by
    /// main index alone, by main and sub-index, by module with main and sub-index, or by module and
    /// main index with a fixed flag.
    /// </summary>
    public interface IEDSCleaner
    {

        void AddObject(ushort usMainIdx, EDSFile.Operation eOperation);

        void AddObject(ushort usMainIdx, byte ucSubIndex, EDSFile.Operation eOperation);

        void AddObject(ushort usModuleID, ushort usMainIdx, byte ucSubIndex, EDSFile.Operation eOperation);

        void AddObject(ushort usModuleID, ushort usMainIdx, EDSFile.Operation eOperation, bool bFixed);
    }

    /// <summary>
    /// Results come back through out object parameters, so callers cast them to the type that
    /// matches the requested info or list kind.
    /// </summary>
    public interface IImportedDeviceEx : IDisposable
    {
        void AddModule(ushort aModuleNo);

        void GetModuleInfo(ModuleInfoKind aModInfoKind, ushort aModuleNo, out object aInfo);

        void GetModuleList(ModuleListKind aModList, out object pavModuleNos);

        void DeleteModule(ushort aModuleIdx, out ErrorList aErrors);

        void GetDeviceInfo(DeviceInfoKind aDevInfoKind, out object aInfo);

        void GetObjectInfo(ObjectIndex aObject, ObjectInfoKind aObjInfoKind, out object aInfo);

        void GetObjectInfo(ModuleObject aObject, ObjectInfoKind aObjInfoKind, out object aInfo);

        void GetObjectList(ObjectKind aObjectKindFilter, AttributeKind aAttributeFilter, out object pavObjects);

        void GetPdoList(out object pavPdoList);

        void GetPdoMapping(PdoInfo aPDO, out object pavMapping);

        void SetObjectInfo(ObjectIndex aObject, ObjectInfoKind aObjInfoKind, object aInfo);
    }

    /// <summary>
    /// A coupler or connected module as ConfigurationData sees it. HasOffset tells whether a main
    /// index belongs to the unit, GetOffset gives the sub-index that channel 1 maps to, and
    /// GetBitOffset gives the shift added to a point counter before it is split into sub-index and
    /// bit.
    /// </summary>
    public interface IModularUnit
    {
        string _strName
        {
            get;
        }

        int _iPosition
        {
            get;
        }

        ushort _usModuleID
        {
            get;
        }

        Dictionary<ushort, List<IOPoint>> _dicIO_Points
        {
            get;
        }


        bool HasOffset(ushort usMain);

        int GetOffset(ushort usMain);

        string _strOrderCode
        {
            get;
        }

        string _strRevision
        {
            get;
        }

        void SetConfigurationData(ConfigurationData pData);

        /// <summary>
        /// ConfigurationData asks this strategy which IO types the unit has and how many bits a
        /// type takes out of a given bit total.
        /// </summary>
        StrategyGeneric _pStrategy
        {
            get;
        }

        int GetBitOffset(ushort usMain);
    }

    public interface IModuleStrategy
    {
        void AfterSetOffsetNewlyAdded(AutoPDOHandler pPDOHandler);

        void SetModule(IModularUnit pUnit);
    }

    /// <summary>
    /// Common view of one configured object; ConfigurationData keeps numeric and non-numeric
    /// objects in the same list through it.
    /// </summary>
    public interface IObjectData
    {
        CoBrickWrappers.Misc.Constraint GetConstraint();

        string SetDefault();

        void SetObjectValue(string strNewValue);

        EDSObjectWrapper _pEDSObject
        {
            get;
        }

        string _strObjValue
        {
            get;
        }

        bool _bIsConfigured
        {
            get;
        }

        DCFForceMode _eForceMode
        {
            get;
            set;
        }

        DCFIncludeMode _eIncludeMode
        {
            get;
            set;
        }



        string _strParameterName
        {
            get;
        }

        bool _bReadOnly
        {
            get;
        }

        bool _bIsValid
        {
            get;
        }

        bool _bIsEdittable
        {
            get;
        }


    }

    /// <summary>
    /// Cycle, event and inhibit are nullable, so a missing value is told apart from zero; the
    /// length is always present.
    /// </summary>
    public interface IPDOSettings : CoBrickWrappers.CoBrickNode.PDOSettingHolder
    {
        string _strMode
        {
            get;
        }

        int? _iCycle
        {
            get;
        }

        int? _iEvent
        {
            get;
        }

        int _iLength
        {
            get;
        }

        int? _iInhibit
        {
            get;
        }
    }

    public enum ModuleErrorCode
    {
        OK,
        Ignore,
        Error,
        ObjectConsistencyError,
        DuplicateFixed
    }

    /// <summary>
    /// Numbering starts at 1, so a default zero value matches no member.
    /// </summary>
    public enum ObjectSortMethod
    {
        None = 1,
        InPDO = 2,
        InNode = 3
    }
}
