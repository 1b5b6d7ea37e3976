/*
 * Wraps one CANopen slave node of a project. It reads the node's device data through a guarded
 * editing interface, tracks the node's PDOs, and keeps derived settings such as heartbeat, node
 * guarding and sync support. Construction fetches the catalog key, builds the device handler and
 * self-checks the object dictionary. For a node new to the project it also writes default sync,
 * error-control and PDO transmission settings, collecting warnings as it goes. Nearly every device
 * access goes through GetCoBrickInterface, which returns either a per-call guarded node or,
 * between StartBatchMode and StopBatchMode, one shared instance; Backup and Revert snapshot and
 * restore all object values.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using System.Windows.Forms;
using System.Drawing;
using Belrilor.BrickInterop.CanOpen;

using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Exceptions;
using norlatia.Misc;

using norlatia.CoBrickWrappers.ThreadGuarding;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
	/// <summary>
	/// Serializable so Clone can deep-copy it with BinaryFormatter. Fields marked NonSerialized
	/// (the project, the catalog device and the batch interface) come back null and must be set
	/// again after deserialization.
	/// </summary>
	[Serializable]
	public class NodeWrapper
		: CoBrickWrapperNode, CoBrickTreeItem
	{		
		#region Data Members
		/// <summary>
		/// <see cref="_lstWarnings"/>
		/// </summary>
		private List<SlaveWarnings> m_lstWarnings = new List<SlaveWarnings>();
			
		/// <summary>
		/// <see cref="_stSpecialObjects"/>
		/// </summary>
		private SpecialObjects m_stSpecialObjects;

		/// <summary>
		/// <see cref="_lstAllPDOs"/>
		/// </summary>
		private List<PDOWrapper> m_lstAllPDOs = new List<PDOWrapper>();

		/// <summary>
		/// Just a list to store all the value of the CAN objects of the node, for reset
		/// </summary>
		private List<ObjectValue> m_lstValueList;

		/// <summary>
		/// Count of consumer heartbeat entries, read in InitInfoObjects from sub-index 0 of the
		/// consumer heartbeat object. It is set to 0 when that object is missing and left untouched
		/// when the node has no producer heartbeat.
		/// </summary>
		private int m_iNumOfHBEntry;

    /// <summary>
    /// UTF-8 without a byte order mark, used only to measure the alias. The alias limit therefore
    /// counts encoded bytes, not characters: "abc" costs 3 bytes, while a single "é" costs 2.
    /// </summary>
    private UTF8Encoding pEncoding = new UTF8Encoding(false);

		/// <summary>
		/// Once assigned through _strAliasName it is never null, because the setter stores null as
		/// an empty string.
		/// </summary>
		private string m_strAliasName;
		/// <summary>
		/// <see cref="_pIcon"/>
		/// </summary>
		private System.Drawing.Icon m_icoIcon = null;

		/// <summary>
		/// False for a node that is new to the project, in which case LoadFromCoBrick writes
		/// default sync, error-control and PDO settings. True skips those writes, and the device
		/// handler is created with the inverse flag.
		/// </summary>
		private bool m_bUploaded;

		/// <summary>
		/// InitInfoObjects sets each support flag from whether the matching object exists.
		/// SetDefaultErrorControlSetting may later clear heartbeat and node guarding when no valid
		/// default can be written.
		/// </summary>
		protected bool m_bSupportNodeGuard;
		protected bool m_bSupportSync;
		protected bool m_bSupportHeartbeat;

		//contain the data of node's setting tab
		protected NodeSettings m_pNodeSetting;

		/// <summary>
		/// Number of I/O loaction for all dynamic specific modules
		/// </summary>
		public UInt16 m_usTerminalCount = 0;

		/// <summary>
		/// Cached copy of the mandatory flag from the general device info. It is read in
		/// InitInfoObjects and updated by the _bIsMandatory setter after the device accepts the
		/// write.
		/// </summary>
		private bool m_bMandatory;
		#endregion

		#region Property
		internal List<SlaveWarnings> _lstWarnings
		{
			// Returns the live list, not a copy, so callers see and can change the node's
			// warnings.
			get { return m_lstWarnings; }
		}

		/// <summary>
		/// Some parameters which need special handling when setting them
		/// </summary>
		public SpecialObjects _stSpecialObjects
		{
			// Returns a copy of the struct, so changing members of the result does not change the
			// node's limits.
			get { return m_stSpecialObjects; }
		}

		/// <summary>
        /// <see cref="_stEDS"/>
		/// </summary>
		protected DeviceInfoEDS m_stEDSInfo
		{
			// Reads through m_pNodeDevice, so it cannot be used until the constructor has created
			// the device handler.
			get { return m_pNodeDevice._stEDS; }
		}

        /// <summary>
        /// <see cref="_pObjectDictionary"/>
        /// </summary>
        public DeviceInformation _pObjectDictionary
        {
            get { return m_pNodeDevice._pDeviceInformation; }
        }

        public CatalogDevice _pCatalogDevice
        {
            get { return m_pCatalogDevice; }
        }

		/// <summary>
		/// The tree node represent this node
		/// </summary>
		protected TreeNode m_pTreeNode;
		public TreeNode _pTreeNode
		{
			set { m_pTreeNode = value; }
            get { return m_pTreeNode; }
		}


        /// <summary>
        /// <see cref="_pNodeDevice"/>
        /// </summary>
		protected DeviceInfoHandler m_pNodeDevice;
        public virtual DeviceInfoHandler _pNodeDevice
        {
            get { return m_pNodeDevice; }
        }

        /// <summary>
        /// Not serialized; Clone copies the reference from the original after deserialization.
        /// </summary>
        [NonSerialized]
        protected CatalogDevice m_pCatalogDevice;

        /// <summary>
        /// <see cref="_str_EDS_Key"/>
        /// </summary>
        protected string m_str_EDS_Key;


        /// <summary>
        /// <see cref="_pParent"/>
        /// </summary>
        [NonSerialized()] protected ProjectWrapper m_pParent;
		public override CoBrickWrapperNode _pParent
		{
			// Returns the owning project, typed as the base node class. It is not serialized, so
			// Clone restores it by hand.
			get { return m_pParent; }
		}

		/// <summary>
		/// Contains the value of CAN_EDS.bstrDeviceCatalogKey
		/// </summary>
		public string _str_EDS_Key
		{
			get { return m_str_EDS_Key; }
		}

		/// <summary>
		/// <see cref="_pNodeSetting"/>
		/// </summary>
		public NodeSettings _pNodeSetting
		{
			get { return m_pNodeSetting; }
		}

		/// <summary>
		/// Used to mark the revision for LG-IO-Inf
		/// </summary>
		public virtual string _uiRev
		{
			get
			{
				// Taken from the catalog entry rather than from the device data.
				return m_pCatalogDevice._strRevision;
			}
		}

		/// <summary>
		/// <see cref="m_lstAllPDOs"/>
		/// </summary>
		public List<PDOWrapper> _lstAllPDOs
		{
			get { return m_lstAllPDOs; }
		}

		public override LvlInfo _stLvlInfo
		{
			get
			{
				// Level 0 holds the node ID, and the child count is the size of the child list.
				// The cast to Byte keeps only the low 8 bits, so 256 children would read as 0.
				LvlInfo stInfo = new LvlInfo();
				stInfo[0] = _usNodeID;
				stInfo._ucChildrenCount = (Byte)m_lstChildren.Count;
				return stInfo;
			}
		}

		public override Int32 _usSizeInLGIOInf
		{
			get { return Defines.LGIOINF_LV1_SIZE; }
		}

		public bool _bUseHeartBeat
		{
			get
			{
				// The master's consumer heartbeat table is indexed by node ID minus one, so node 1
				// reads entry 0. An entry of UInt32.MaxValue means the master does not consume
				// this node's heartbeat, and the result is false. A node without producer
				// heartbeat is always false.
				if (_bHasHeartBeat)
				{
					DeviceInfoHeartbeat254 stHBInfo = m_pParent._pMaster._stHeartBeatInfo;
					UInt32 uiHBTime = stHBInfo.adwConsumerTime[m_usNodeID-1];
					if (uiHBTime == UInt32.MaxValue)
					{
						return false;
					}
					else
						return true;
				}
				else
					return false;
			}
		}

		public bool _bHasHeartBeat
		{
			get { return m_bSupportHeartbeat; }
		}

		public bool _bHasNodeGuarding
		{
			get { return m_bSupportNodeGuard; }
		}

		public bool _bHasSync
		{
			get { return m_bSupportSync; }
		}

		public override string _strNodeName
		{
			get
			{
				// Product name from the EDS, so every node of the same device type shows the same
				// name; the alias is kept separately.
				return m_stEDSInfo.bstrProductName;
			}
		}

		public virtual string _strNodeNameForAssignedSlaveGrid
		{
			get
			{
				// Virtual so subclasses can show a different name in the assigned-slave grid; here
				// it equals _strNodeName.
				return _strNodeName;
			}
		}

		public int _iNumOfHBEntry
		{
			get { return m_iNumOfHBEntry; }
		}

        /// <summary>
        /// <see cref="_stEDS"/>
        /// </summary>
        public DeviceInfoEDS _stEDS
        {
            get { return m_stEDSInfo; }
        }


        public DeviceInfoEDScomments _stDeviceComments
        {
            get
            {
                return _pCatalogDevice._stDeviceComments;
            }
        }

		public List<UInt16> _lstNodeIDList
		{
			get
			{
				// Builds a new list from the project's free IDs plus this node's own ID, sorted
				// ascending, so the current ID is always offered. For example, free IDs {5, 2}
				// with own ID 3 give {2, 3, 5}. The project's list is not changed.
				List<UInt16> list = new List<ushort>(m_pParent._lstFreeNodeIDs);
				list.Add(m_usNodeID);
				list.Sort();
				return list;
			}
		}

		public override UInt16 _usNodeID
		{
			get { return m_usNodeID; }
		}

		public System.Drawing.Icon _pIcon
		{
			get
			{
				return m_icoIcon;
			}
			set
			{
				m_icoIcon = value;
			}
		}

		public DeviceInfoHeartbeat254 _stHeartBeatInfo
		{
			get
			{
				object objRawSetting;
				// Each accessor opens the guarded interface in a using block, so outside batch
				// mode the interface is released right after the single call.
				using (IEditDevice node = GetCoBrickInterface())
				{
					node.GetDeviceInfo(DeviceInfoKind.diHeartbeat254, out objRawSetting);
				}
				// A missing heartbeat record yields a default-constructed struct instead of null.
				if (objRawSetting == null)
				{
					DeviceInfoHeartbeat254 stInfo = new DeviceInfoHeartbeat254();
					return stInfo;
				}

				return (DeviceInfoHeartbeat254)objRawSetting;
			}
			set
			{
                // Before writing, every consumer time entry is set to UInt32.MaxValue, which
                // _bUseHeartBeat treats as unused, so consumer times passed in are never stored.
                // The array is reached through the struct by reference, so the caller's array is
                // overwritten too.
                for (int i = 0; i < value.adwConsumerTime.GetLength(0); i++)
                {
                    value.adwConsumerTime.SetValue(UInt32.MaxValue, i);
                }
				using (IEditDevice node = GetCoBrickInterface())
				{
					node.SetDeviceInfo(DeviceInfoKind.diHeartbeat254, value);
				}
			}
		}

		public DeviceInfoNodeGuarding _stNodeGuardInfo
		{
			get
			{
				object objRawSetting;
				using (IEditDevice node = GetCoBrickInterface())
				{
					node.GetDeviceInfo(DeviceInfoKind.diNodeGuarding, out objRawSetting);
				}

				// As with the heartbeat getter, a missing record gives a default struct.
				if (objRawSetting == null)
				{
					DeviceInfoNodeGuarding stInfo = new DeviceInfoNodeGuarding();
					return stInfo;
				}

				return (DeviceInfoNodeGuarding)objRawSetting;
			}
			set
			{
				using (IEditDevice node = GetCoBrickInterface())
				{
					node.SetDeviceInfo(DeviceInfoKind.diNodeGuarding, value);
				}
			}
		}

		public DeviceInfoBootupDirective _stDeviceInfoBootupDirective
		{
			get
			{
				object objRawSetting;
				using (IEditDevice node = GetCoBrickInterface())
				{
					node.GetDeviceInfo(DeviceInfoKind.diSlaveBootupDirective, out objRawSetting);
				}

				// Unlike the heartbeat and node-guarding getters, there is no fallback here for a
				// missing record.
				return (DeviceInfoBootupDirective)objRawSetting;
			}
			set
			{
				using (IEditDevice node = GetCoBrickInterface())
				{
					node.SetDeviceInfo(DeviceInfoKind.diSlaveBootupDirective, value);
				}
			}
		}

        /// <summary>
        /// <see cref="_bIsMandatory"/>
        /// </summary>
        public bool _bIsMandatory
        {
            get
            {
                return m_bMandatory;
            }
            set
            {
                // A new general record is filled with only the catalog key and the flag before
                // being written. The cached flag changes only after the write returns, so a
                // throwing write leaves it as it was.
                DeviceInfoGeneral stGeneral = new DeviceInfoGeneral();
                stGeneral.bstrDeviceCatalogKey = m_stEDSInfo.bstrDeviceCatalogKey;
                stGeneral.IsMandatoryNotOptional = value;
                using (IEditDevice pGuarded = GetCoBrickInterface())
                {
                    pGuarded.SetDeviceInfo(DeviceInfoKind.diGeneral, stGeneral);
                }
                m_bMandatory = value;
            }
        }

		public string _strMandatoryYesNo
		{
			get
			{
				// Localized yes/no text for the cached mandatory flag, for display.
				if (_bIsMandatory)
					return StringTbl.OVERVIEW_YES;
				else
					return StringTbl.OVERVIEW_NO;
			}
		}

		/// <summary>
		/// Get/set the synchronize period of the node
		/// </summary>
		public DeviceInfoSyncCAN _stSyncPeriod
		{
			get
			{
				object objRawSetting;
				using (IEditDevice node = GetCoBrickInterface())
				{
					node.GetDeviceInfo(DeviceInfoKind.diSyncCAN, out objRawSetting);
				}
				return (DeviceInfoSyncCAN)objRawSetting;
			}
			set
			{
				using (IEditDevice node = GetCoBrickInterface())
				{
					node.SetDeviceInfo(DeviceInfoKind.diSyncCAN, value);
				}
			}
		}


		public string _strAliasName
		{
			get
			{
				return m_strAliasName;
			}
			set
			{
				// Null is stored as an empty string. A value whose UTF-8 byte count exceeds
				// MAX_ALIAS_CHARS throws AliasError and keeps the previous alias.
				if (value == null)
				{
					value = string.Empty;
				}
				if (pEncoding.GetByteCount(value) > Defines.MAX_ALIAS_CHARS)
				{
					throw new AliasError(value);
				}
				m_strAliasName = value;
			}
		}
		#endregion


		#region Method

		/// <summary>
		/// Check if there are object which has order-issue
		/// </summary>
		private void ObjectSelfCheck()
		{
			// ScanObjects returns the objects found out of order. Only the first is reported,
			// through IllegalValueRange with its main and sub-index, and the throw aborts the
			// constructor that called this.
			List<ObjectIndexEx> lstResults = m_pNodeDevice._pDeviceInformation.ScanObjects();
			if (lstResults.Count != 0)
			{
				ObjectIndexEx stOutOfOrderObj = lstResults[0];
				throw new IllegalValueRange(stOutOfOrderObj._usMain, stOutOfOrderObj._ucSub);
			}
		}

		/// <summary>
		/// Set some possible parameter if they are legal 
		/// to make sure all related parameter are valid
		/// </summary>
		private void SetDefaultErrorControlSetting()
		{
         // Heartbeat is preferred. Node guarding is tried only when no heartbeat default can be
         // set, and heartbeat support is switched off first in that case. If heartbeat succeeds,
         // node guarding is left alone; if both fail, both support flags end up false.
         if (!SetDefaultHBSetting())
			{
				m_bSupportHeartbeat = false;
				if (!SetDefaultNGSetting())
				{
					m_bSupportNodeGuard = false;
				}
			}
		}

        /// <summary>
        /// Set default HB/Consumer time, if it should
        /// </summary>
		public bool SetDefaultHBSetting()
		{
            if (m_bSupportHeartbeat)
            {
                try
                {
                    // Object 0x1017 sub 0 is the producer heartbeat time, and the target is 200.
                    // If 200 lies within the limits from InitInfoObjects, nothing is written: the
                    // current value stays and the method returns true.
                    CANObjectWrapper stEntry0 = GetCANObject(0x1017, 0);

                    /// not in range
                    if (!m_stSpecialObjects.m_stProdHeartbeat.CheckValueInRange(200))
                    {
                        /// Can't fix the error
                        if (m_stSpecialObjects.m_stProdHeartbeat.m_decHighlimit < 50)
                        {
                            // A high limit below 50 is treated as unfixable, for example limits
                            // 0..40: HB_NoValidSetting is recorded and the method returns false.
                            m_lstWarnings.Add(SlaveWarnings.HB_NoValidSetting);
                            return false;
                        }

                        /// Fix the error
                        if (m_stSpecialObjects.m_stProdHeartbeat.m_decLowlimit > 200)
                        {
                            // The limit nearest to 200 is written and HB_OutOfSync is recorded.
                            // Limits 250..1000 write 250 here; limits 0..100 take the next branch
                            // and write 100.
                            m_lstWarnings.Add(SlaveWarnings.HB_OutOfSync);
                            stEntry0.SetObjectValueUint32((UInt32)m_stSpecialObjects.m_stProdHeartbeat.m_decLowlimit);
                        }
                        else if (m_stSpecialObjects.m_stProdHeartbeat.m_decHighlimit < 200)
                        {
                            m_lstWarnings.Add(SlaveWarnings.HB_OutOfSync);
                            stEntry0.SetObjectValueUint32((UInt32)m_stSpecialObjects.m_stProdHeartbeat.m_decHighlimit);
                        }
                        else
                        {
                            m_lstWarnings.Add(SlaveWarnings.HB_NoValidSetting);
                            return false;
                        }
                    }
                }
                catch (COMException)
                {
                    // A COM failure while reading or writing the object counts as no valid
                    // setting.
                    m_lstWarnings.Add(SlaveWarnings.HB_NoValidSetting);
                    return false;
                }
                return true;
            }
            return false;
		}

        /// <summary>
        /// Set default node guarding setting, if it should
        /// </summary>
		public bool SetDefaultNGSetting()
		{
            if (m_bSupportNodeGuard)
            {
                try
                {
                    CANObjectWrapper stEntry;
                    /// Guard time
                    stEntry = GetCANObject(Defines.GUARD_TIME, 0);

                    /// not in range
                    if (!m_stSpecialObjects.m_stGuardTime.CheckValueInRange(Defines.GUARDTIME_DEFAULT))
                    {
                        /// Can't fix the error
                        if (m_stSpecialObjects.m_stGuardTime.m_decHighlimit < 50)
                        {
                            /// error
                            return false;
                        }
                        /// Fix the error
                        if (m_stSpecialObjects.m_stGuardTime.m_decLowlimit > Defines.GUARDTIME_DEFAULT)
                        {
                            stEntry.SetObjectValueUint32((UInt32)m_stSpecialObjects.m_stGuardTime.m_decLowlimit);
                        }
                        else if (m_stSpecialObjects.m_stGuardTime.m_decHighlimit < Defines.GUARDTIME_DEFAULT)
                        {
                            stEntry.SetObjectValueUint32((UInt32)m_stSpecialObjects.m_stGuardTime.m_decHighlimit);
                        }
                        else
                        {
                            /// error
                            return false;
                        }
                    }

                    /// Life time
                    stEntry = GetCANObject(Defines.LIFETIME_FACTOR, 0);
                    // The life time factor is adjusted after the guard time. A value outside its
                    // limits is set to the low limit if the default lies below it, otherwise to
                    // the high limit; unlike the guard time, this branch never returns false.
                    if (stEntry != null)
                    {
                        if (!m_stSpecialObjects.m_stLifeTime.CheckValueInRange(Defines.LIFETIME_FACTOR_DEFAULT))
                        {
                            if (m_stSpecialObjects.m_stLifeTime.m_decLowlimit > Defines.LIFETIME_FACTOR_DEFAULT)
                            {
                                stEntry.SetObjectValueUint32((UInt32)m_stSpecialObjects.m_stLifeTime.m_decLowlimit);
                            }
                            else
                            {
                                stEntry.SetObjectValueUint32((UInt32)m_stSpecialObjects.m_stLifeTime.m_decHighlimit);
                            }
                        }
                    }
                }
                catch (COMException)
                {
                    //when slave doesn't accept, should not change
                    return false;
                }
                return true;
            }
            return false;
		}

        /// <summary>
        /// Set default synchronize setting, if it should
        /// </summary>
        private void SetDefaultSyncSetting()
		{
            // Nodes without object 0x1006, the communication cycle period, are left untouched.
            if (!m_bSupportSync)
            { return; }

            try
            {
                // Only an EDS default of exactly 0 is applied directly, by writing 0 to 0x1006.
                // Any other default, no default, or a COM failure falls through to the platform's
                // AdaptSyncSetting, which receives the limits and the warning list.
                if ((m_stSpecialObjects.m_stSync.m_decDefault != null) && 
                                        (m_stSpecialObjects.m_stSync.m_decDefault.Value == 0))
                {
                    CANObjectWrapper stEntry;
                    stEntry = GetCANObject(0x1006, 0);
                    stEntry.SetObjectValueUint32(0);
                    return;
                }
            }
            catch (COMException)
            {
            }

            m_pParent._pIodManager.Platform.AdaptSyncSetting(this, m_stSpecialObjects, m_lstWarnings);
		}

        /// <summary>
        /// Collect all PDOs of the node, the enabled ones become children
        /// </summary>
        protected virtual void RetirevePDOs()
        {
            // Rebuilds the full PDO list from the device, sorts it, and appends the enabled PDOs
            // to the children. Unlike RefreshChildren, it does not clear the children first. The
            // constructors call it before the device handler is created.
            m_lstAllPDOs.Clear();
            PDOWrapper[] arrPDOs = PDOWrapper.CreatePDOWrapper(this);
            m_lstAllPDOs.AddRange(arrPDOs);
            m_lstAllPDOs.Sort();
            foreach (PDOWrapper pPDO in m_lstAllPDOs)
            {
                if (pPDO._bEnabled)
                {
                    m_lstChildren.Add(pPDO);
                }
            }
        }

    /// <param name="pProject"></param>
		private void AdaptSyncSetting(ProjectWrapper pProject)
		{
			try
			{
				// Tries to make the slave asynchronous by writing a sync period of 0, and stops if
				// that works. If that write throws, the local copy already holds 0, so the
				// comparison is 0 against the project period. For any nonzero project period, such
				// as 10, that period is then written. Any other failure is ignored.
				DeviceInfoSyncCAN stSyncInfo = _stSyncPeriod;
				UInt32 uiSyncTime = pProject._stCommPar.dwSyncPeriod;

				// make the slave asynch
				if (stSyncInfo.dwSyncPeriod != 0) // only if we have a sync time
				{
					try
					{
						stSyncInfo.dwSyncPeriod = 0; // set to asynch
						_stSyncPeriod = stSyncInfo;
						return;
					}
					catch // set to asynch didn't work
					{
					}
					
					// set the sync to the same value of the master.
					if (stSyncInfo.dwSyncPeriod < uiSyncTime)
					{
						stSyncInfo.dwSyncPeriod = uiSyncTime;
						_stSyncPeriod = stSyncInfo;
					}
				}
			}
			catch
			{
				//if the device doesn't support Synchronization objets this 
				//will throw an exception because the init before failed
			}
			
		}

		/// <summary>
        /// Init things when load CoBrick project
		/// </summary>
		protected virtual void InitInfoObjects()
		{
			m_bSupportHeartbeat = true;
         m_bSupportNodeGuard = true;
         m_bSupportSync = true;

         object objRawSetting;

         #region Check support (DS-401 8.3.3.2)
         // One index is reused for every check, always with sub-index 0; only the main index
         // changes between checks.
         ObjectIndex stObjectIndex = new ObjectIndex();

         // Producer Heartbeat Time
         stObjectIndex.dwMainIndex = 0x1017;
         stObjectIndex.dwSubIndex = 0;
         m_bSupportHeartbeat = m_pNodeDevice.CheckObjectExistense(stObjectIndex);
         if (m_bSupportHeartbeat)
         {
             Constraint stConstraint;
             CANObjectWrapper stObj = m_pNodeDevice._pDeviceInformation.GetCANObjectWrapper(stObjectIndex);
             // A default is copied only when the EDS declares one. Otherwise m_decDefault keeps
             // its previous value, which is null on a fresh node.
             if (stObj._pEDSObject._bHasDefault)
             {
                 m_stSpecialObjects.m_stProdHeartbeat.m_decDefault = stObj._ulDefaultObjValueDecimal;
             }
             stConstraint = stObj.GetConstraint();
             // Limits are clamped to the object's width: 0..65535 for the 16-bit heartbeat and
             // guard times, 0..255 for the life time factor, and 0..0xFFFFFFFF for the sync
             // period. For example, an EDS maximum of 100000 for 0x1017 becomes 65535.
             m_stSpecialObjects.m_stProdHeartbeat.m_decHighlimit = Math.Min(stConstraint.MaxInDecimal, 65535);
             m_stSpecialObjects.m_stProdHeartbeat.m_decLowlimit = Math.Max(stConstraint.MinInDecimal, 0);
         }


         stObjectIndex.dwMainIndex = Defines.GUARD_TIME;
         m_bSupportNodeGuard = m_pNodeDevice.CheckObjectExistense(stObjectIndex);
         if (m_bSupportNodeGuard)
         {
             Constraint stConstraint;
             CANObjectWrapper stObj = m_pNodeDevice._pDeviceInformation.GetCANObjectWrapper(stObjectIndex);
             if (stObj._pEDSObject._bHasDefault)
             {
                 m_stSpecialObjects.m_stGuardTime.m_decDefault = stObj._ulDefaultObjValueDecimal;
             }
             stConstraint = stObj.GetConstraint();
             m_stSpecialObjects.m_stGuardTime.m_decHighlimit = Math.Min(stConstraint.MaxInDecimal, 65535);
             m_stSpecialObjects.m_stGuardTime.m_decLowlimit = Math.Max(stConstraint.MinInDecimal, 0);
         }


         stObjectIndex.dwMainIndex = Defines.LIFETIME_FACTOR;
         // The life time factor does not set any support flag. When the object is missing, its
         // limits stay at zero.
         if (m_pNodeDevice.CheckObjectExistense(stObjectIndex))
         {
             Constraint stConstraint;
             CANObjectWrapper stObj = m_pNodeDevice._pDeviceInformation.GetCANObjectWrapper(stObjectIndex);
             if (stObj._pEDSObject._bHasDefault)
             {
                 m_stSpecialObjects.m_stLifeTime.m_decDefault = stObj._ulDefaultObjValueDecimal;
             }
             stConstraint = stObj.GetConstraint();
             m_stSpecialObjects.m_stLifeTime.m_decHighlimit = Math.Min(stConstraint.MaxInDecimal, 0xFF);
             m_stSpecialObjects.m_stLifeTime.m_decLowlimit = Math.Max(stConstraint.MinInDecimal, 0);
         }


         // Sync period
         stObjectIndex.dwMainIndex = 0x1006;
         m_bSupportSync = m_pNodeDevice.CheckObjectExistense(stObjectIndex);
         if (m_bSupportSync)
         {
             Constraint stConstraint;
             CANObjectWrapper stObj = m_pNodeDevice._pDeviceInformation.GetCANObjectWrapper(stObjectIndex);
             if (stObj._pEDSObject._bHasDefault)
             {
                 m_stSpecialObjects.m_stSync.m_decDefault = stObj._ulDefaultObjValueDecimal;
             }
             stConstraint = stObj.GetConstraint();
             m_stSpecialObjects.m_stSync.m_decHighlimit = Math.Min(stConstraint.MaxInDecimal, 0xFFFFFFFF);
             m_stSpecialObjects.m_stSync.m_decLowlimit = Math.Max(stConstraint.MinInDecimal, 0);
         }
         #endregion

         #region Other initialization
			if (m_bSupportHeartbeat)
			{
				ObjectIndex stNumOfHBEntryIndex = new ObjectIndex();
				stNumOfHBEntryIndex.dwMainIndex = Defines.CONSUMER_HB_INDEX;
				stNumOfHBEntryIndex.dwSubIndex = 0;
				if (m_pNodeDevice.CheckObjectExistense(stNumOfHBEntryIndex))
				{
                    // Looks up the cached object by its extended index and casts its unsigned
                    // value to int.
                    m_iNumOfHBEntry = (int)m_pNodeDevice._pDeviceInformation._dicAllObjects[new norlatia.CoBrickWrappers.CoBrickNode.ObjectIndexEx(stNumOfHBEntryIndex)]._ulObjValui;
				}
				else
				{
					m_iNumOfHBEntry = 0;
				}
			}

			// The mandatory flag is read from the device's general record. If no record comes
			// back, m_bMandatory keeps its previous value.
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{		
				pGuarded.GetDeviceInfo(DeviceInfoKind.diGeneral, out objRawSetting);
			}
			if (objRawSetting != null)
			{
				DeviceInfoGeneral stGeneral = (DeviceInfoGeneral)objRawSetting;
				m_bMandatory = stGeneral.IsMandatoryNotOptional;
			}

			#endregion
		}

		/// <summary>
        /// Backup all the parameters
		/// </summary>
		public void Backup()
		{
			// Replaces any earlier snapshot. Every read-only, write-only and read/write object is
			// stored with its current value as a string, which Revert later writes back.
			m_lstValueList = new List<ObjectValue>();
			object objInfoValue;
			// This interface is disposed in the finally block. In batch mode it is the shared
			// batch interface, which that leaves open until StopBatchMode.
			IEditDevice pGuarded = GetCoBrickInterface();
			try
			{
				pGuarded.GetObjectList(ObjectKind.okAll, AttributeKind.akReadOnly | AttributeKind.akWriteOnly | AttributeKind.akReadWrite, out objInfoValue);
				Array objectList = (Array)objInfoValue;
				Int32 iListLen = objectList.GetLength(0);
				// Capacity is set to the object count up front, because one entry is added per
				// object.
				m_lstValueList.Capacity = iListLen;
				for (int i = 0; i < iListLen; i++)
				{
					ObjectValue objInfo = new ObjectValue();
					objInfo.m_stIndex = (ObjectIndex)objectList.GetValue(i);
					pGuarded.GetObjectValue(objInfo.m_stIndex, out objInfo.m_strValue);
					m_lstValueList.Add(objInfo);
				}
			}
			finally
			{
				if (pGuarded != null)
					pGuarded.Dispose();
			}
		}

		/// <summary>
		/// Reset the node, return back all the paramers which were backeup first
		/// </summary>
		public void Revert()
		{
			//restore dynamically created pdos to their original state
			foreach (PDOWrapper pPDO in m_lstAllPDOs)
			{
				try
				{
					// PDOs are reset first, each on its own, so a COM failure on one does not stop
					// the others.
					pPDO.Reset();
				}
				catch (COMException)
				{
					/// Unrecoverable error
				}
			}

			object objInfoValue;

			IEditDevice pGuarded = GetCoBrickInterface();
			try
			{
				pGuarded.GetObjectList(ObjectKind.okAll, AttributeKind.akReadOnly | AttributeKind.akWriteOnly | AttributeKind.akReadWrite, out objInfoValue);

				Array objectList = (Array)objInfoValue;
				// BinarySearch below needs the snapshot sorted by the same key
				// ObjectValue.CompareTo uses. Revert depends on Backup having run first to fill
				// the snapshot.
				m_lstValueList.Sort();

				for (int i = 0; i < objectList.GetLength(0); i++)
				{
					ObjectValue objInfo = new ObjectValue();
					objInfo.m_stIndex = (ObjectIndex)objectList.GetValue(i);

                    // 0x1400 to 0x1BFF holds the CANopen PDO communication and mapping parameters.
                    // These were handled by the PDO resets above, so both passes skip them.
                    if (objInfo.m_stIndex.dwMainIndex >= 0x1400 && objInfo.m_stIndex.dwMainIndex <= 0x1BFF)
                        continue;

					// An object that exists now but is missing from the snapshot is reset to its
					// default; a COM failure there is ignored.
					if (m_lstValueList.BinarySearch(objInfo) < 0)
					{
						//Can't fix write protected objects
						//the assume the causing objects are removed
						try
						{
							pGuarded.ResetObjectValue(objInfo.m_stIndex);
						}
						catch (System.Runtime.InteropServices.COMException)
						{
							//can't reset, move on
						}
					}
				}

				//Now restore all the objects reset objects
				foreach (ObjectValue objInfo1 in m_lstValueList)
				{
					{
						try
						{
							if (objInfo1.m_stIndex.dwMainIndex >= 0x1400 && objInfo1.m_stIndex.dwMainIndex <= 0x1BFF)
                                continue;

							// Every snapshot value outside the PDO range is written back. A failed
							// write is skipped so the remaining values still get restored.
							pGuarded.SetObjectValue(objInfo1.m_stIndex, objInfo1.m_strValue);
						}
						catch (System.Runtime.InteropServices.COMException)
						{
							//an exception, but continue
						}
					}
				}
			}
			finally
			{
				if (pGuarded != null)
					pGuarded.Dispose();
			}
		}

        /// <summary>
        /// <see cref="_usNodeID"/>
        /// </summary>
        /// <param name="usNewID"></param>
		public void SetNodeID(UInt16 usNewID)
		{
			// Changes only the stored ID. GetCoBrickInterface looks up the guarded node by this
			// ID, so later device calls go to whatever node is registered under the new ID.
			m_usNodeID = usNewID;
		}
		#endregion

		#region Constructor, inherit from CoBrickWrapperNode
		protected NodeWrapper(ProjectWrapper pOwner)
		{
			// For subclasses: sets only the project and does none of the loading the public
			// constructors do.
			m_pParent = pOwner;
		}

		/// <summary>
		/// Constructor, called for both new added and load existing slaves
		/// </summary>
		/// <param name="pOwner">the project</param>
		/// <param name="ulNodeID">the node ID assinged</param>
		/// <param name="bUploaded">whether the node is new or exists</param>
		public NodeWrapper(ProjectWrapper pOwner, UInt16 ulNodeID, bool bUploaded)
		{
			// The project and node ID must be set first, because GetCoBrickInterface uses both to
			// find the guarded node.
			m_pParent = pOwner;
			m_usNodeID	= ulNodeID;
			m_bUploaded = bUploaded;

			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				object objRawSetting;
				pGuarded.GetDeviceInfo(DeviceInfoKind.diGeneral, out objRawSetting);
				DeviceInfoGeneral stGeneral = (DeviceInfoGeneral)objRawSetting;

				// The catalog key read here drives the catalog lookup, the icon and the legacy
				// check.
				m_str_EDS_Key = stGeneral.bstrDeviceCatalogKey;
			}
			
			m_pCatalogDevice = m_pParent._frmCatManMain.GetDevice(m_str_EDS_Key);

			// Order matters below. PDOs are read before the device handler is created,
			// ObjectSelfCheck needs the handler, and LoadFromCoBrick needs both the settings
			// object and the handler.
			m_pNodeSetting = new NodeSettings(this);

            RetirevePDOs();

            // The handler is told whether the node is new (the inverse of bUploaded), whether the
            // catalog device is modular, and whether the legacy single-module case applies.
            m_pNodeDevice = DeviceObjectCreator.Create(this, !bUploaded, m_pCatalogDevice._bIsModular, CheckLegacyLORMENEX());

			m_icoIcon = m_pParent._pIconCatalogAgg.LoadIcon(m_str_EDS_Key);

			// An out-of-order object throws here, and the node is never loaded.
			ObjectSelfCheck();

			LoadFromCoBrick();
		}

        /// <summary>
        /// Constructor, called when slave come from a different project
        /// </summary>
        /// <param name="pOwner"></param>
        /// <param name="ulNodeID"></param>
        /// <param name="bUploaded"></param>
        /// <param name="pDevice"></param>
		public NodeWrapper(ProjectWrapper pOwner, UInt16 ulNodeID, bool bUploaded, CatalogDevice pDevice)
		{
			// Same sequence as the other public constructor, except that the catalog key, catalog
			// device and icon come from pDevice instead of the device record and catalog lookup.
			m_pParent = pOwner;
			m_usNodeID	= ulNodeID;
			m_bUploaded = bUploaded;

			m_pNodeSetting = new NodeSettings(this);

			m_str_EDS_Key = pDevice.bstrDeviceCatalogKey;
			m_pCatalogDevice = pDevice;

			m_icoIcon = pDevice.pIcon;

			RetirevePDOs();

			m_pNodeDevice = DeviceObjectCreator.Create(this, !m_bUploaded, m_pCatalogDevice._bIsModular, CheckLegacyLORMENEX());

			ObjectSelfCheck();

			LoadFromCoBrick();
		}

		#region Legacy LORMENEX support
		private bool CheckLegacyLORMENEX()
		{
			// Applies to only one catalog key. It is true exactly when the device reports a single
			// connected module whose ID equals LEGACY_LORMENEX_MODULE_ID; any other key skips the
			// device call.
			if (m_str_EDS_Key == "PFHTB_001E")
			{
				using (IEditDevice pGuarded = GetCoBrickInterface())
				{
					object pObjects;
					pGuarded.GetModuleList(ModuleListKind.mlConnected, out pObjects);
					Array objectList = (Array)pObjects;
					if ((objectList.GetLength(0) == 1) && ((UInt16)objectList.GetValue(0) == Defines.LEGACY_LORMENEX_MODULE_ID))
						return true;
					else
						return false;
				} 
			}
			else
				return false;
		}
		#endregion

		protected virtual void LoadFromCoBrick()
		{
			// Node settings are initialised first. InitInfoObjects must run before the
			// default-setting calls, because they read the support flags and limits it fills.
			m_pNodeSetting.Init(m_pParent._pMaster,m_bUploaded);

			InitInfoObjects();

			//these one is not necessary for the merging case
			if (!m_bUploaded)
			{
				// Sync defaults are set before error control. Both, and the PDO check, run only
				// for nodes new to the project.
				SetDefaultSyncSetting();
				SetDefaultErrorControlSetting();
				CheckPDOTransType();
			}
		}

		/// <summary>
		/// Correct PDO with invalid transmission type
		/// </summary>
		private void CheckPDOTransType()
		{
			// Every PDO gets a chance to correct itself, and one warning is added if at least one
			// changed. A COM failure stops the loop and is rethrown as IllegalTransType naming
			// that PDO; earlier corrections stay in place.
			bool bFix = false;
			foreach (PDOWrapper pPDO in m_lstAllPDOs)
			{
				try
				{
					bFix |= pPDO.CorrectUnsupportedTransType();
				}
				catch (System.Runtime.InteropServices.COMException err)
				{
					throw new IllegalTransType(pPDO,err);
				}
			}
			if (bFix)
			{
				m_lstWarnings.Add(SlaveWarnings.PDO_UnsupportedTransType);
			}
		}

		#endregion

		#region Accessing
		public virtual CANObjectWrapper GetCANObject(UInt16 usMainIndex, Byte ucSubIndex)
		{
			ObjectIndex stIndex = new ObjectIndex();
			stIndex.dwMainIndex = usMainIndex;
			stIndex.dwSubIndex = ucSubIndex;

			// An existing object is returned with its value freshly read from the device. A
			// missing one comes back as a NonExistentObject placeholder, so this implementation
			// never returns null.
			if (m_pNodeDevice.CheckObjectExistense(stIndex))
			{
				CANObjectWrapper objWrapper = m_pNodeDevice._pDeviceInformation.GetCANObjectWrapper(usMainIndex, ucSubIndex);
				objWrapper.GetObjectValue();
				return objWrapper;
			}
			else
				return new NonExistentObject(usMainIndex, ucSubIndex);
		}

        /// <summary>
        /// <see cref="NodeSettings.SetRestoreBehaviorToDCF"/>
        /// </summary>
        /// <param name="pMaster"></param>
		public virtual void SetRestoreBehaviorToDCF(MasterNodeWrapper pMaster)
		{
         m_pNodeSetting.SetRestoreBehaviorToDCF(pMaster);
		}

		public virtual void SetIdentificationBehavior()
		{
			m_pNodeSetting.SetIdentificationSettings();
		}
		#endregion


		public override string ToString()
		{
			// For example, node 5 gives "Node ID: 5".
			return "Node ID: " + _usNodeID.ToString();
		}

		public void InitTreeNode(ConfigTreeView pConfigView)
		{
			pConfigView.InitTreeNode(this);
		}

		public override void ProcessCallableAfterCalc()
		{
		}

		#region Assign Slave
		public bool IfObjectAlreadyMapped(MappedObjectWrapper pMappedObject)
		{
			// Searches every PDO, whether enabled or not.
			foreach (PDOWrapper pPDOWrapper in m_lstAllPDOs)
			{
				if (pPDOWrapper.IfObjectAlreadyMapped(pMappedObject))
					return true;
			}
			return false;
		}

		/// <summary>
      /// Check if there are dumplicated mapped objects for all the enabled PDOs
		/// </summary>
		public bool CheckDuplicateMappedObjects(PDOWrapper pPdoToBeEnabled)
		{
			// Only enabled PDOs and the one about to be enabled are checked, and within each only
			// the first _iCurrentNumObject entries that exist in the list. Each object is stored
			// as both key and value, and ContainsValue scans all stored values using the objects'
			// equality. The first repeat found returns true.
			Hashtable pMappedList = new Hashtable();

			//for puniness objects
			ArrayList unchangedPDOList = new ArrayList(m_lstAllPDOs);

			foreach (PDOWrapper pPDOWrapper in unchangedPDOList)
			{
				if(pPDOWrapper._bEnabled || pPDOWrapper == pPdoToBeEnabled)
				{
					for (int i=0;i<pPDOWrapper._iCurrentNumObject && i<pPDOWrapper._lstMappedObjects.Count;i++)
					{
						MappedObjectWrapper pMappedObject = pPDOWrapper._lstMappedObjects[i];
						if (pMappedList.ContainsValue(pMappedObject))
							return true;
                    pMappedList.Add(pMappedObject,pMappedObject);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Not serialized, so a clone never starts in batch mode. It is non-null only between
		/// StartBatchMode and StopBatchMode.
		/// </summary>
		[NonSerialized]
		IEditDevice m_pBatchGuardedNode = null;

		/// <summary>
		/// <see cref="norlatia.CatalogManager.IImportedDevice.StartBatchMode"/>
		/// </summary>
		public void StartBatchMode()
		{
			// While batch mode is set, every GetCoBrickInterface call returns this one instance,
			// which stays open through using blocks. StopBatchMode must be called exactly once to
			// release it, because calling it without a prior start would dereference null.
			m_pBatchGuardedNode = GetCoBrickInterface();
			((GuardedNode)m_pBatchGuardedNode).m_bInBatchMode = true;
		}

		/// <summary>
		/// <see cref="norlatia.CatalogManager.IImportedDevice.StopBatchMode"/>
		/// </summary>
		public void StopBatchMode()
		{
			((GuardedNode)m_pBatchGuardedNode).m_bInBatchMode = false;
			// The shared interface is disposed after its batch flag is cleared, and the field is
			// reset so later GetCoBrickInterface calls fetch a fresh node.
			m_pBatchGuardedNode.Dispose();
			m_pBatchGuardedNode = null;
		}

		/// <summary>
		/// <see cref="norlatia.CatalogManager.IImportedDevice.GetCoBrickInterface"/>
		/// </summary>
		public IEditDevice GetCoBrickInterface()
		{
			// In batch mode the shared instance is returned; the using blocks of callers leave it
			// open, and only StopBatchMode disposes it.
			if (m_pBatchGuardedNode != null)
			{
				return m_pBatchGuardedNode;
			}

			GuardedNode pNode;
			// Outside batch mode, each call asks the project for the guarded node registered under
			// the current node ID.
			m_pParent._pGuardedProject.GetNode(m_usNodeID, out pNode);
        return pNode;
		}
		#endregion

      public SYNCPeriod.RangeCheckCode CheckSlaveSyncRange(uint uiNewVal)
      {
         // Delegates to the project's sync period object, which checks uiNewVal for this slave.
         return m_pParent._stSyncPeriod.CheckSlaveSyncRange(this, uiNewVal);
      }

      public virtual void RefreshChildren (bool bRecursive)
      {
			// Unlike RetirevePDOs, the child list is cleared first, then refilled with enabled
			// PDOs only and sorted. When bRecursive is true, each of those PDOs also refreshes its
			// own children.
			m_lstChildren.Clear();
			foreach (PDOWrapper pPDO in m_lstAllPDOs)
			{
				if (pPDO._bEnabled)
				{
					if (bRecursive)
						pPDO.RefleshChildren();
					m_lstChildren.Add(pPDO);
				}
			}
			m_lstChildren.Sort();
      }

		public CoBrickWrapperNode Clone(CoBrickWrapperNode pParent)
		{
			MemoryStream pMemoryStream = new MemoryStream();
			BinaryFormatter pBinaryFormatter = new BinaryFormatter();
			// Deep copy through binary serialization, with the project passed as the streaming
			// context.
			pBinaryFormatter.Context = new StreamingContext(StreamingContextStates.All,m_pParent);
			pBinaryFormatter.Serialize(pMemoryStream, this);
			pMemoryStream.Position = 0;
			
			NodeWrapper pClone = pBinaryFormatter.Deserialize(pMemoryStream) as NodeWrapper;
		    // The NonSerialized project and catalog device are copied by reference from the
		    // original, and the clone keeps the same node ID.
		    pClone.m_pParent = this.m_pParent;
            pClone.m_pCatalogDevice = m_pCatalogDevice;
			return pClone;
		}
		/// <summary>
      /// calculates the total IO size for this node
		/// </summary>
		public override Int32 GetTotalSizeInLGIOInf()
		{
			return base.GetTotalSizeInLGIOInf();
		}


		#region Visitor
		public override bool Accept(ReloadChildrenVisitor pVisitor)
		{
			// Double dispatch: hands this node to the visitor's Visit overload.
			return pVisitor.Visit(this);
		}
		#endregion


		#region IImportedDevice members

		public void GetDeviceInfo(DeviceInfoKind aDevInfoKind, out object aInfo)
		{
			// Every forwarding method below follows one pattern. In batch mode the call goes
			// straight to the shared interface without a using block; otherwise a guarded node is
			// fetched and disposed right after the call.
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.GetDeviceInfo(aDevInfoKind, out aInfo);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.GetDeviceInfo(aDevInfoKind, out aInfo);
			}
		}

        /// <summary>
        /// <see cref="norlatia.CatalogManager.IImportedDeviceEx.GetObjectInfo"/>
        /// </summary>
        /// <param name="aObject"></param>
        /// <param name="aObjInfoKind"></param>
        /// <param name="aInfo"></param>
		[System.Diagnostics.DebuggerNonUserCode]
		public void GetObjectInfo(ObjectIndex aObject, ObjectInfoKind aObjInfoKind, out object aInfo)
		{
            // The interface is cast to the extended interface to reach GetObjectInfo; the cast
            // throws if the instance does not implement it.
            if (m_pBatchGuardedNode != null)
            {
                ((IImportedDeviceEx)m_pBatchGuardedNode).GetObjectInfo(aObject, aObjInfoKind, out aInfo);
                return;
            }
            using (IEditDevice pGuarded = GetCoBrickInterface())
            {
                ((IImportedDeviceEx)pGuarded).GetObjectInfo(aObject, aObjInfoKind, out aInfo);
            }
		}

		public void GetObjectLayout(ObjectIndex aObject, out object aLayout)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.GetObjectLayout(aObject, out aLayout);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.GetObjectLayout(aObject, out aLayout);
			}
		}

		public void GetObjectList(ObjectKind aObjectKindFilter, AttributeKind aAttributeFilter, out object pavObjects)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.GetObjectList(aObjectKindFilter, aAttributeFilter, out pavObjects);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.GetObjectList(aObjectKindFilter, aAttributeFilter, out pavObjects);
			}
		}

		/// <summary>
		/// Marked so the debugger steps over it, like GetObjectInfo.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode]
		public void GetObjectValue(ObjectIndex aObject, out string aValue)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.GetObjectValue(aObject, out aValue);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.GetObjectValue(aObject, out aValue);
			}
		}

		public void GetPdo(ref object aPDO)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.GetPdo(ref aPDO);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.GetPdo(ref aPDO);
			}
		}

		public void GetPdoLayout(PdoInfo aPDO, out object aLayout)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.GetPdoLayout(aPDO, out aLayout);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.GetPdoLayout(aPDO, out aLayout);
			}
		}
     
      public void GetPdoList(out object pavPdoList)
      {
         if (m_pBatchGuardedNode != null)
         {
            m_pBatchGuardedNode.GetPdoList (out pavPdoList);
            return;
         }
         using (IEditDevice pGuarded = GetCoBrickInterface())
         {
            pGuarded.GetPdoList (out pavPdoList);
         }    
      }

      public void GetPdoMapping(PdoInfo aPDO, out object pavMapping)
      {
         if (m_pBatchGuardedNode != null)
         {
            m_pBatchGuardedNode.GetPdoMapping(aPDO, out pavMapping);
            return;
         }
         using (IEditDevice pGuarded = GetCoBrickInterface())
         {
            pGuarded.GetPdoMapping(aPDO, out pavMapping);
         }
      }
      
		public void ImportDCF(string aDCFFilenamePath, out ErrorList aErrors)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.ImportDCF(aDCFFilenamePath, out aErrors);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.ImportDCF(aDCFFilenamePath, out aErrors);
			}
		}

		public void ResetObjectValue(ObjectIndex aObject)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.ResetObjectValue(aObject);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.ResetObjectValue(aObject);
			}
		}

		public void ResetPdo(PdoCommPar aPDO)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.ResetPdo(aPDO);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.ResetPdo(aPDO);
			}
		}

		public void ResetPdoMapping(PdoCommPar aPDO)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.ResetPdoMapping(aPDO);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.ResetPdoMapping(aPDO);
			}
		}

		public void SetDeviceInfo(DeviceInfoKind aDevInfoKind, object aInfo)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.SetDeviceInfo(aDevInfoKind, aInfo);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.SetDeviceInfo(aDevInfoKind, aInfo);
			}
		}

		public void SetObjectInfo(ObjectIndex aObject, ObjectInfoKind aObjInfoKind, object aInfo)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.SetObjectInfo(aObject, aObjInfoKind, aInfo);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.SetObjectInfo(aObject, aObjInfoKind, aInfo);
			}
		}

		public void SetObjectValue(ObjectIndex aObject, string aValue)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.SetObjectValue(aObject, aValue);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.SetObjectValue(aObject, aValue);
			}
		}

		/// <summary>
		/// Unsigned-number variant of SetObjectValue, with the same batch forwarding.
		/// </summary>
		public void SetObjectValui(ObjectIndex aObject, UInt32 aValue)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.SetObjectValui(aObject, aValue);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.SetObjectValui(aObject, aValue);
			}
		}

		public void SetPdo(PdoCommPar aPDO)
		{
			if (m_pBatchGuardedNode != null)
			{
				m_pBatchGuardedNode.SetPdo(aPDO);
				return;
			}
			using (IEditDevice pGuarded = GetCoBrickInterface())
			{
				pGuarded.SetPdo(aPDO);
			}
		}

      public void SetPdoMapping(PdoInfo aPDO, ObjectIndex[] pavMapping)
      {
         if (m_pBatchGuardedNode != null)
         {
            m_pBatchGuardedNode.SetPdoMapping(aPDO, pavMapping);
            return;
         }
         using (IEditDevice pGuarded = GetCoBrickInterface())
         {
            pGuarded.SetPdoMapping(aPDO, pavMapping);
         }
      }
      #endregion
    
      #region SpecialObjects
      /// <summary>
      /// Some parameters which need special handling when setting them
      /// </summary>
      [Serializable]
      public struct SpecialObjects
      {
         /// <summary>
         /// Limits and optional default for the sync period (0x1006), producer heartbeat (0x1017),
         /// guard time and life time factor, all filled by InitInfoObjects.
         /// </summary>
         public Parameter m_stSync;
         public Parameter m_stProdHeartbeat;
         public Parameter m_stGuardTime;
         public Parameter m_stLifeTime;

         [Serializable]
         public struct Parameter
         {
            /// <summary>
            /// Does it have default value?
            /// </summary>
            public Nullable<decimal> m_decDefault;
            /// <summary>
            /// Inclusive bounds. Both stay zero when the object is missing, so then only 0 counts
            /// as in range.
            /// </summary>
            public decimal m_decLowlimit;
            public decimal m_decHighlimit;

            /// <summary>
            /// Indicate whether the value lies within the limits
            /// </summary>
            public bool CheckValueInRange(decimal decCheck)
            {
               // Both ends count: with limits 50..200, the values 50 and 200 pass and 201 fails.
               if (m_decLowlimit <= decCheck && decCheck <= m_decHighlimit)
                  return true;
               else
                  return false;
            }
         }
      }
      #endregion
      #region ObjectValue
      /// <summary>
      /// Temporarily used to backup the values of every objects
      /// </summary>
      [Serializable]
      class ObjectValue
         : IComparable<ObjectValue>
      {
         /// <summary>
         /// The value as the device returned it, written back unchanged by Revert.
         /// </summary>
         public string m_strValue;

			/// <summary>
			/// Index of the object
			/// </summary>
			public ObjectIndex m_stIndex
			{
				get
				{
					// Stored internally as ObjectIndexEx and converted on each read, with the
					// sub-index narrowed to a Byte.
					ObjectIndex stIndex = new ObjectIndex();
					stIndex.dwMainIndex = m_stIndexEx._usMain;
					stIndex.dwSubIndex = (Byte)m_stIndexEx._ucSub;
					return stIndex;
				}
				set
				{
					m_stIndexEx._usMain = value.dwMainIndex;
					m_stIndexEx._ucSub = value.dwSubIndex;
				}
			}
      private ObjectIndexEx m_stIndexEx = new ObjectIndexEx();
      #region IComparable members

      public int CompareTo(NodeWrapper.ObjectValue pOther)
      {
			// Orders by main index, then sub-index, packed as main << 8 | sub. For example,
			// 0x1017/0 gives 0x101700 and 0x1018/4 gives 0x101804, so 0x1017/0 sorts first. Equal
			// indexes compare as 0, which lets Revert's BinarySearch find an entry by index alone.
			return	((m_stIndexEx._usMain << 8) | (byte)m_stIndexEx._ucSub) - 
					((pOther.m_stIndexEx._usMain << 8) | (byte)pOther.m_stIndexEx._ucSub);
      }

      #endregion
      }
      #endregion
	}
}
