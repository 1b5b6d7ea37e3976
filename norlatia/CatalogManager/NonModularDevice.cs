/*
 * Device information handlers through which a node reaches its object dictionary and EDS data.
 * NonModularDevice builds a DeviceInformation for its owner node, and its LoadInformation loads
 * that dictionary and then has each PDO of the node load against this handler. MasterDevice loads
 * only the catalog device's object list at construction and fills its dictionary later through
 * LoadObjectDetail. EmptyDevice stands in with no objects and no dictionary, and LegacyLORMENEX
 * uses its own dictionary type.
 */
using System;

using Belrilor.BrickInterop.CanOpen;
using norlatia.Misc;
using norlatia.CoBrickWrappers.CoBrickNode;
using System.Windows.Forms;
using norlatia.CoBrickWrappers.ConfigGUI;
using norlatia.CoBrickWrappers.Misc;


namespace norlatia.CatalogManager
{
    [Serializable]
    public class NonModularDevice : DeviceInfoHandler
    {

        #region properties

        /// <summary>
        /// Object dictionary for the owner node; CheckObjectExistense answers from it, so it must
        /// be set before any lookup.
        /// </summary>
        protected DeviceInformation m_pObjectDictionary;
        protected bool m_bUploaded;

        public DeviceInformation _pDeviceInformation
        {
            get
            {
                return m_pObjectDictionary;
            }
        }

        protected NodeWrapper m_pOwnerNode;

        /// <summary>
        /// Read through the owner node on every access, so it follows whatever catalog device the
        /// node holds at that moment; m_pOwnerNode must be set first.
        /// </summary>
        protected CatalogDevice m_pCatalogDevice
        {
            get
            {
                return this.m_pOwnerNode._pCatalogDevice;
            }
        }

       
        public DeviceInfoEDS _stEDS
        {
            get
            {
                return m_pCatalogDevice._stDeviceInfoEDS;
            }
        }

        /// <summary>
        /// Fixed at true and writes are ignored; _eObjectSortMethod below likewise stays None.
        /// </summary>
        public bool _bManualObjectMapping
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        public ObjectSortMethod _eObjectSortMethod
        {
            get
            {
                return ObjectSortMethod.None;
            }
            set
            {
            }
        }
        #endregion
        /// <summary>
        /// Leaves every field unset, so a subclass using it must assign the owner node and object
        /// dictionary itself, as LegacyLORMENEX does.
        /// </summary>
        protected NonModularDevice() { }
        /// <summary>
        /// A new device starts with m_bUploaded false, and an existing one with true.
        /// </summary>
        public NonModularDevice(NodeWrapper pNodeWrapper, bool bIsNew)
        {
            m_bUploaded = !bIsNew;
            m_pOwnerNode = pNodeWrapper;
            m_pObjectDictionary = new DeviceInformation(pNodeWrapper);
        }
        /// <summary>
        /// The dictionary gets static information and then the user object list before the PDO
        /// loop, and each PDO receives this handler for its own loading.
        /// </summary>
        public virtual void LoadInformation()
        {
            m_pObjectDictionary.LoadFromStaticInfo();
            m_pObjectDictionary.GetUserObjectList();
            foreach (PDOWrapper p in this.m_pOwnerNode._lstAllPDOs)
            {
                p.LoadPDOInformation(this);
            }
        }

        public virtual bool CheckObjectExistense(ObjectIndex stIndex)
        {
            return this.m_pObjectDictionary.CheckObjectExistense(stIndex);
        }

        public void RegisterMappedObject(MappedObjectWrapper pMappedObject)
        {
        }

    }


    [Serializable]
    public class MasterDevice : NonModularDevice
    {
        public MasterDevice(MasterNodeWrapper pNodeWrapper, bool bIsNew)
            : base(pNodeWrapper, bIsNew)
        {
            // Runs the MasterDevice override, which loads only the catalog device's object list
            // and leaves the dictionary unfilled.
            LoadInformation();
        }

        /// <summary>
        /// Fills the object dictionary from static information, the step the constructor leaves
        /// out.
        /// </summary>
        public void LoadObjectDetail()
        {
            m_pObjectDictionary.LoadFromStaticInfo();
        }

        public override void LoadInformation()
        {
            m_pOwnerNode._pCatalogDevice._pStaticInformation.LoadOnlyObjectList();
        }

        public override bool CheckObjectExistense(ObjectIndex stIndex)
        {
            return this.m_pObjectDictionary.CheckObjectExistense(stIndex);
        }

    }




    /// <summary>
    /// A handler with no data: no dictionary, a fresh empty EDS on each read, manual mapping off,
    /// and no object ever found.
    /// </summary>
    [Serializable]
    public class EmptyDevice : DeviceInfoHandler
    {
        #region properties
        public DeviceInformation _pDeviceInformation
        {
            get
            {
                return null;
            }
        }

        public DeviceInfoEDS _stEDS
        {
            get
            {
                return new DeviceInfoEDS();
            }
        }

        private ObjectSortMethod m_eObjectSortMethod = new ObjectSortMethod();
        public ObjectSortMethod _eObjectSortMethod
        {
            get
            {
                return m_eObjectSortMethod;
            }
            set
            {
                m_eObjectSortMethod = value;
            }
        }

        public bool _bManualObjectMapping
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        #endregion

        public bool CheckObjectExistense(ObjectIndex stIndex)
        {
            return false;
        }

        #region operations
        public void RegisterMappedObject(MappedObjectWrapper pMappedObject)
        {
        }

        public void LoadInformation()
        {
        }
        #endregion

    }

    /// <summary>
    /// Builds the fields directly so the object dictionary is a LegacyLORMENEXDeviceInformation instead
    /// of the base DeviceInformation.
    /// </summary>
    [Serializable]
    public class LegacyLORMENEX : NonModularDevice
    {
        public LegacyLORMENEX(NodeWrapper pNodeWrapper, bool bIsNew)
        {
            m_bUploaded = !bIsNew;
            m_pOwnerNode = pNodeWrapper;
            m_pObjectDictionary = new LegacyLORMENEXDeviceInformation(pNodeWrapper);
        }
    }


}
