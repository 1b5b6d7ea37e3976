using System;
using norlatia.Misc;
using System.Windows.Forms;
using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.ThreadGuarding;

namespace norlatia.CoBrickWrappers.CoBrickNode
    {
    /// <summary>
    /// this class acts as a place holder for a node that has
    /// a serious error. Misisng device, wrong device parameters
    /// so it can be displayed in the assinged slave grid.
    /// 
    /// Even a missing device node gets a place holder so it
    /// can be corrected
    /// </summary>
    [Serializable()]
    public class EmptyNode : NodeWrapper
        {
        #region data
        private Exception m_pException;
        private ErrorState m_eState;
        #endregion data

        #region enums
        /// <summary>
        /// The numeric values are fixed from 0 to 3.
        /// </summary>
        public enum ErrorState
            {
            Missing = 0,
            Inconsistent = 1,
            LoadError = 2,
            EDSParam = 3
            } 
        #endregion enums

        #region constructors
        public ErrorState _eState
            {
            get { return m_eState; }
            set { m_eState = value; }
            }

        /// <summary>
        /// constructor is used to show a non existing device also
        /// should be used when an error occured while creting the device
        /// </summary>
        /// <param name="pOwner"></param>
        /// <param name="usNodeID"></param>
        /// <param name="eState"></param>
        public EmptyNode(ProjectWrapper pOwner, ushort usNodeID, ErrorState eState)
            : base(pOwner)
            {
            // The device, state and node ID are all assigned before LoadFromCoBrick runs, because
            // the load happens inside this constructor.
            m_pNodeDevice = new EmptyDevice();
            m_eState = eState;
            m_usNodeID = usNodeID;
            LoadFromCoBrick();
            }
        #endregion constructors
        
        #region Co Brick

        protected override void LoadFromCoBrick()
            {
            // The interface is disposed when the block ends, so only the copied catalog key is
            // kept afterwards.
            using (IEditDevice iEditDevice = GetCoBrickInterface())
                {
                object oDeviceInfo;
                iEditDevice.GetDeviceInfo(Belrilor.BrickInterop.CanOpen.DeviceInfoKind.diGeneral,
                                            out oDeviceInfo);
                Belrilor.BrickInterop.CanOpen.DeviceInfoGeneral pDevInfoKndGeneral;
                // The returned object is cast directly, so an info object of another type throws
                // InvalidCastException and aborts construction.
                pDevInfoKndGeneral = (Belrilor.BrickInterop.CanOpen.DeviceInfoGeneral)oDeviceInfo;
                // key
                m_str_EDS_Key = pDevInfoKndGeneral.bstrDeviceCatalogKey;
                }
            }

        #endregion Co Brick

        #region properties
        /// <summary>
        /// Write-only; it is read only by the assigned-slave grid name to pick its text.
        /// </summary>
        public Exception _pException { set { m_pException = value; } }



        public override string _uiRev
            {
            // A placeholder has no revision, so this is always empty rather than null.
            get { return System.String.Empty; }
            
            }
        public override string _strNodeNameForAssignedSlaveGrid
            {
            get
                {
                // With a name of "A" and a message of "B", this yields "A: B".
                string strFormat = "{0}: {1}";
                // The grid text depends on the stored exception, not on the error state: only a
                // COMException gives the load-error text, and any other or no exception gives the
                // missing-device text.
                if (m_pException is System.Runtime.InteropServices.COMException)
                    return System.String.Format(strFormat,
                            _strNodeName,
                            Messages.ERMSG_UPL_LOAD_ERROR_DEVICE);
                else
                    return System.String.Format(strFormat,
                                _strNodeName,
                                Messages.ERMSG_UPL_MISSING_DEVICE);
                }
            }
        public override string _strNodeName
            {
            get 
                {
                switch (m_eState)
                    {
                    case ErrorState.Missing:
                        return Messages.ERMSG_UPL_MISSING_DEVICE;
                    case ErrorState.Inconsistent:
                        return Messages.ERMSG_UPL_CONCISE_DCF_MISMATCH;
                    case ErrorState.LoadError:
                        return Messages.ERMSG_UPL_LOAD_ERROR_DEVICE;
                    case ErrorState.EDSParam:
                        return Messages.ERMSG_UPL_EDS_PARAM;
                    default:
                        // Any value outside the four defined states throws here, so a new
                        // ErrorState member needs its own case or reading the name will fail.
                        throw new System.ArgumentException();
                    }
                }
            }
        #endregion properties
        #region methodes
        /// <summary>
        /// This is used for the node discription dialog
        /// </summary>
        /// <param name="strNewKey"></param>
        public void ChangeKey(string strNewKey)
            {
            // Only the stored key changes here; nothing is reloaded, so the children stay as they
            // are until they are refreshed.
            m_str_EDS_Key = strNewKey;
            }

        /// <summary>
        /// Since this empty server represents
        /// a proper EDS the method is basically the same
        /// as for a device wrapper.
        /// </summary>
        /// <param name="bRecursive"></param>
        public override void RefreshChildren(bool bRecursive)
            {
            // Every child must be a PDOWrapper, since the loop casts each entry.
            foreach (PDOWrapper pPDO in m_lstChildren)
                {
                    if (bRecursive)
                        pPDO.RefleshChildren();
                }
            // Sorting happens whether or not bRecursive is set, so the child order is always
            // rebuilt.
            m_lstChildren.Sort();
            }

        /// <summary>
        /// The empty database has no special behavior, so this method
        /// does nothing
        /// </summary>
        /// <param name="pMaster">is not used here</param>
        public override void SetRestoreBehaviorToDCF(MasterNodeWrapper pMaster)
            {
            }

        /// <summary>
        /// The empty database has no special behavior, so this method
        /// does nothing
        /// </summary>
        public override void SetIdentificationBehavior()
            {
            }

        #endregion methodes
        #region Visitor
        /// <summary>
        /// both implementations are the same
        /// </summary>
        /// <param name="pVisitor"></param>
        public override bool Accept(ReloadChildrenVisitor pVisitor)
            {
            // Each overload is needed so the visitor resolves its EmptyNode-specific Visit at
            // compile time.
            return pVisitor.Visit(this);
            }
        public override bool Accept(TakeOverVisitor pVisitor)
            {
            return pVisitor.Visit(this);
            }
        #endregion Visitor
        }
    }
