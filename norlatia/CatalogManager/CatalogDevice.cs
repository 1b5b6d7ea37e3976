using System;

using System.Collections.Generic;

using System.Windows.Forms;

using System.Drawing;


using System.Diagnostics;

using Belrilor.BrickInterop.CanOpen;

using norlatia.CoBrickWrappers.CoBrickNode;

using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CatalogManager
{
	/// <summary>
	/// Summary description for CatalogDevice.
	/// </summary>
	public class CatalogDevice : CoBrickCatalogUser
	{
		#region Private Members

		/// <summary>
		/// this is our connect-object to the CoBrick.
		/// We will call methods/properties only at object initialization
		/// </summary>
		private StaticDeviceInformation m_pStaticInformation = null;

		/// <summary>
		/// contains general information about the device, i.e. profile, vendor, etc.
		/// </summary>
		private DeviceInfoEDS m_stDeviceInfoEDS;
		private DeviceInfoEDScomments m_stEDScomments;

		/// <summary>
		/// icon that should be used to represent this device
		/// </summary>
		protected Icon m_pIcon = null;

		/// <summary>
		/// our boss, our CoBrickCatalogUser
		/// </summary>
		private CoBrickCatalogUser m_pCatalogUser = null;

		/// <summary>
		/// contains informations about the XDS file package (IXL) which has been imported
		/// </summary>
		private FileInfoEDS m_stFileInfoEDS;

		/// <summary>
		/// string containing the revision that has been read from the CoBrick
		/// </summary>
		private string m_strRevision;
		private string m_strFileRevision;

		/// <summary>
		/// were there objects in a module with improper definition?
		/// </summary>
		private bool m_bModuleObjectError = false;

		/// <summary>
		/// time stamp of the imported XDS file
		/// </summary>
		private DateTime m_pXDS_TimeStamp;

		/// <summary>
		/// does the device support modules?
		/// </summary>
		private bool m_bIsModular;

		/// <summary>
		/// unique catalog key of the device
		/// </summary>
		private string m_strKey;
		

		
		/// <summary>
		/// This returns the objects that were defined in the base body of the device definition
		/// </summary>
		public SortedDictionary<System.UInt16, ObjectInfoEDSSubExtend> _dicAllFixedObjects
		{
			get { return m_dicAllFixedObjects; }
		}


		/// <summary>
		/// when the static information in this class
		/// has been read from Bricks, this key can be used
		/// to get a reference that can be put into the DLL
		/// manager's list
		/// </summary>
		private object m_pTag = null;
		private List<ushort> m_lstErrorModuleIDs = new List<ushort>();

		//!RQ: invalid modulIDs that haven't been filled with information currently not included
		public List<ushort> _lstErrorModuleIDs
		{
			get { return m_lstErrorModuleIDs; }
		}

		private List<ushort> m_lstConnectedModuleIDs = new List<ushort>();

		public List<ushort> _lstConnectedModuleIDs
		{
			get { return m_lstConnectedModuleIDs; }
		}

		public StaticDeviceInformation _pStaticInformation
		{
			get { return m_pStaticInformation; }
			set { m_pStaticInformation = value; }
		}

		public virtual string _strRevision
		{
			get { return m_strRevision; }
		}

		public virtual string _strFileRevision
		{
			get { return m_strFileRevision; }
		}

		public DeviceInfoEDS _stDeviceInfoEDS
		{
			get { return m_stDeviceInfoEDS; }
		}

		public DeviceInfoEDScomments _stDeviceComments
		{
			get { return m_stEDScomments; }
		}

		public CoBrickCatalogUser _pCatalogUser
		{
			set { m_pCatalogUser = value; }
		}

		public FileInfoEDS _stFileInfoEDS
		{
			get { return m_stFileInfoEDS; }
		}

		public bool _bIsModular
		{
			get { return m_bIsModular; }
		}

		public DateTime _pXDS_TimeStamp
		{
			get { return m_pXDS_TimeStamp; }
		}

		public CoBrickCatalogServer _pCoBrickCatalogServer
		{
			get { return m_pCatalogUser._pCoBrickCatalogServer; }
		}

		private Dictionary<ushort, Module> m_dicSupportedModules = new Dictionary<ushort, Module>();
		private SortedDictionary<ushort, ushort> m_lstMainSubExtends = new SortedDictionary<ushort, ushort>();

		struct MainIdxModuleID
		{
			public ushort m_usMainIdx;
			public ushort m_usModuleID;

			public MainIdxModuleID(ushort usMainIdx, ushort usModuleID)
			{
				m_usMainIdx = usMainIdx;
				m_usModuleID = usModuleID;
			}
		}

		private List<MainIdxModuleID> m_lstMainIdxModuleID = new List<MainIdxModuleID>();

		private SortedDictionary<ushort, ObjectInfoEDSSubExtend> m_dicAllFixedObjects = new SortedDictionary<ushort, ObjectInfoEDSSubExtend>();

		public Dictionary<ushort, Module> _dicSupportedModules
		{
			get { return m_dicSupportedModules; }
		}


		/// <summary>
		/// when the static information in this class
		/// has been read from Bricks, this key can be used
		/// to get a reference that can be put into the DLL
		/// manager's list
		/// </summary>
		public object _pTag
		{
			get { return m_pTag; }
			set { m_pTag = value; }
		}



		/// <summary>
		/// returns the encapsulation of the CoBrick2 ImpDevice
		/// </summary>
		/// <returns></returns>
		public IImportedDeviceEx GetCoBrickInterface()
		{
			CoBrickCatalogServer pCatServ = _pCoBrickCatalogServer;

			ImportedDevice pImpDevice = null;

			pCatServ.Instance.GetReference(this.m_strKey, out pImpDevice);

			return new ImportedDeviceEx(pImpDevice, pCatServ);
		}

		/// <summary>
		/// returns the encapsulation of the CoBrick2 ImpDevice
		/// </summary>
		/// <param name="pImpDevice"></param>
		/// <returns></returns>
		private IImportedDeviceEx GetImportedDeviceEx(ImportedDevice pImpDevice)
		{
			CoBrickCatalogServer pCatServ = _pCoBrickCatalogServer;

			return new ImportedDeviceEx(pImpDevice, pCatServ);
		}

		#region device creation and loading information

		/// <summary>
		/// checks whether a specific object is valid to be integrated into the object list
		/// </summary>
		/// <param name="pImpDevice"></param>
		/// <param name="pExtend"></param>
		/// <param name="usModuleID"></param>
		/// <param name="bFixed"></param>
		/// <param name="pErrorCoBrick"></param>
		/// <returns></returns>
		private bool CheckObjectValidity(ImportedDevice pImpDevice, ObjectInfoEDSSubExtend pExtend, ushort usModuleID, bool bFixed, ErrorInfoCoBricks pErrorCoBrick)
		{
			if (true == bFixed)
			{
				CANObjectWrapper.ObjectConsistency pObjectConsistency = CANObjectWrapper.ObjectConsistencyCheck(pExtend, bFixed);

				switch (pObjectConsistency)
				{
					case CANObjectWrapper.ObjectConsistency.OK:
						return true;

					case CANObjectWrapper.ObjectConsistency.UnknownDataType:
					case CANObjectWrapper.ObjectConsistency.UnknownAccessType:
					case CANObjectWrapper.ObjectConsistency.UnclearAccessTypeMapObject:
					case CANObjectWrapper.ObjectConsistency.IllegalRange:
					case CANObjectWrapper.ObjectConsistency.IllegalDefaultValue:
					case CANObjectWrapper.ObjectConsistency.UnknownObjectType:
					case CANObjectWrapper.ObjectConsistency.IllegalMainIndex:
					case CANObjectWrapper.ObjectConsistency.NullObject:
					{
						m_bModuleObjectError = true;

						pErrorCoBrick.Add(new FixedObjectError(usModuleID, (ushort)pExtend.dwMainIndex, (byte)pExtend.dwSubIndex, false, pObjectConsistency));

						return true;
					}

					default:
						Debug.Assert(false, "unknown object consistency");
						throw new ArgumentException();
				}
			}
			else
			{
				CANObjectWrapper.ObjectConsistency pObjectConsistency = CANObjectWrapper.ObjectConsistencyCheck( pExtend, bFixed );

				switch ( pObjectConsistency )
				{
					case CANObjectWrapper.ObjectConsistency.OK:

						return true;

					case CANObjectWrapper.ObjectConsistency.UnknownDataType:
					case CANObjectWrapper.ObjectConsistency.UnknownAccessType:
					case CANObjectWrapper.ObjectConsistency.UnclearAccessTypeMapObject:
					case CANObjectWrapper.ObjectConsistency.IllegalRange:
					case CANObjectWrapper.ObjectConsistency.IllegalDefaultValue:
					case CANObjectWrapper.ObjectConsistency.UnknownObjectType:
					case CANObjectWrapper.ObjectConsistency.IllegalMainIndex:
					case CANObjectWrapper.ObjectConsistency.NullObject:
					{
						m_bModuleObjectError = true;

						pErrorCoBrick.Add(new SubExtendObjectError(usModuleID, (ushort)pExtend.dwMainIndex, pObjectConsistency));

						return true;
					}

					default:
						Debug.Assert(false, "unknown object consistency");
						throw new ArgumentException();
				}
			}
		}

		/// <summary>
		/// creates a certain module according to its module ID passed
		/// </summary>
		/// <param name="pImpDevice"></param>
		/// <param name="usModuleID"></param>
		/// <param name="pModule"> new module created</param>
		/// <param name="pErrorCoBrick"></param>
		/// <returns></returns>
		private ModuleErrorCode CreateModule(ImportedDevice pImpDevice, ushort usModuleID, out Module pModule, ErrorInfoCoBricks pErrorCoBrick)
		{
			Dictionary<ushort, ObjectInfoEDSSubExtend> dicModuleInfoEDSSubExtend = new Dictionary<ushort, ObjectInfoEDSSubExtend>();
			Dictionary<ushort, ObjectInfoEDSSubExtend> dicModuleFixedInfoEDSSubExtend = new Dictionary<ushort, ObjectInfoEDSSubExtend>();

			pModule = null;

			//!In the XDS Spec the user may connect OBJECTMODULE.xdc wihtout any objects inside.
			object pResult;
			ModuleInfoEDS pModuleInfoEDS;
			ModuleInfoEDScomments pModuleInfoComments;

			#region static definition info section

			try
			{
				pImpDevice.GetModuleInfo(ModuleInfoKind.miEDS, usModuleID, out pResult);
				pModuleInfoEDS = (ModuleInfoEDS)pResult;
				//!Für den Fall dass das OBJEKT_MODULE.xdc ohne Module importiert wurde. In solchem Fall
				//!müssen alle Module ignoriert werden.
				if ((0 == pModuleInfoEDS.wFixedObjectsCnt) && (0 == pModuleInfoEDS.wSubExtendsCnt))
				{
					return ModuleErrorCode.Ignore;
				}
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				return ModuleErrorCode.Error;
			}

			try
			{
				pImpDevice.GetModuleInfo(ModuleInfoKind.miEDScomments, usModuleID, out pResult);
				pModuleInfoComments = (ModuleInfoEDScomments)pResult;
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				pModuleInfoComments = new ModuleInfoEDScomments();
			}

			#endregion static definition info section


			#region EDS SubExtend section

			//get all fixed IDs for the module
			ModuleInfoObjects pModInfoFixObjects;

			try
			{
				pImpDevice.GetModuleInfo(ModuleInfoKind.miEDSFixedObjects, usModuleID, out pResult);
				pModInfoFixObjects = (ModuleInfoObjects)pResult;
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				pModInfoFixObjects = new ModuleInfoObjects();
			}


			//get all mappable IDs for the module
			ModuleInfoObjects pModInfoMapObjects;

			try
			{
				pImpDevice.GetModuleInfo(ModuleInfoKind.miEDSSubExtends, usModuleID, out pResult);
				pModInfoMapObjects = (ModuleInfoObjects)pResult;
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				pModInfoMapObjects = new ModuleInfoObjects();
			}

			//adding fixed objects to the lists
			ModuleObject stObjectIndex;

			foreach (uint wElement in pModInfoFixObjects.awObjects)
			{
				//creating the object to be queried from the imported device
				stObjectIndex.dwMainIndex = wElement;
				stObjectIndex.dwSubIndex = 0;
				stObjectIndex.dwModuleNo = usModuleID;

				try
				{
					pImpDevice.GetObjectInfo(stObjectIndex, ObjectInfoKind.oiEDS, out pResult);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					pErrorCoBrick.Add(new FixedObjectError(usModuleID, (ushort)stObjectIndex.dwMainIndex, (byte)stObjectIndex.dwSubIndex, true, CANObjectWrapper.ObjectConsistency.MissingDefinition));

					return ModuleErrorCode.Error;
				}

				ObjectInfoEDSSubExtend stInfoFixObject = (ObjectInfoEDSSubExtend)pResult;

				if (!this.CheckObjectValidity(pImpDevice, stInfoFixObject, usModuleID, true, pErrorCoBrick))
				{
					return ModuleErrorCode.Error;
				}

				dicModuleFixedInfoEDSSubExtend.Add((ushort)stObjectIndex.dwMainIndex, stInfoFixObject);
				dicModuleInfoEDSSubExtend.Add((ushort)stObjectIndex.dwMainIndex, stInfoFixObject);

				if (!this.m_dicAllFixedObjects.ContainsKey((ushort)stObjectIndex.dwMainIndex))
				{
					m_dicAllFixedObjects.Add((ushort)stObjectIndex.dwMainIndex, stInfoFixObject);
				}

				m_lstMainIdxModuleID.Add(new MainIdxModuleID((ushort)stObjectIndex.dwMainIndex, usModuleID));
			}

			//now adding mappable objects
			foreach (uint uElement in pModInfoMapObjects.awObjects)
			{
				stObjectIndex.dwMainIndex = uElement;
				stObjectIndex.dwSubIndex = 0;
				stObjectIndex.dwModuleNo = usModuleID;

				try
				{
					pImpDevice.GetObjectInfo(stObjectIndex, ObjectInfoKind.oiEDS, out pResult);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					pErrorCoBrick.Add(new SubExtendObjectError(usModuleID, (ushort)stObjectIndex.dwMainIndex, CANObjectWrapper.ObjectConsistency.MissingDefinition));

					return ModuleErrorCode.Error;
				}

				ObjectInfoEDSSubExtend stInfoMapObject = (ObjectInfoEDSSubExtend)pResult;

				if (!CheckObjectValidity(pImpDevice, stInfoMapObject, usModuleID, false, pErrorCoBrick))
				{
					return ModuleErrorCode.Error;
				}

				ushort usMainIdx = (ushort)stObjectIndex.dwMainIndex;

				if (dicModuleInfoEDSSubExtend.ContainsKey(usMainIdx))
				{
					return ModuleErrorCode.DuplicateFixed;
				}

				dicModuleInfoEDSSubExtend.Add(usMainIdx, stInfoMapObject);

				if (!this.m_lstMainSubExtends.ContainsKey(usMainIdx))
				{
					m_lstMainSubExtends.Add(usMainIdx, usMainIdx);
				}
			}

			if (pModuleInfoEDS.wSubExtendsCnt != (dicModuleInfoEDSSubExtend.Count - dicModuleFixedInfoEDSSubExtend.Count))
			{
				Debug.Assert(false, "found subextend count mismatch to the CoBrick report");

				return ModuleErrorCode.Error;
			}

			if (pModuleInfoEDS.wFixedObjectsCnt != dicModuleFixedInfoEDSSubExtend.Count)
			{
				Debug.Assert(false, "fixed object count mismatch to the CoBrick report");

				return ModuleErrorCode.Error;
			}

			#endregion EDS SubExtend section else
			
			pModule = new Module(pModuleInfoEDS, pModuleInfoComments, dicModuleInfoEDSSubExtend, dicModuleFixedInfoEDSSubExtend);

			return ModuleErrorCode.OK;
		}

		/// <summary>
		/// central loading area for fixed device information and modules
		/// </summary>
		/// <param name="pImpDevice"></param>
		/// <param name="pErrorCoBrick"></param>
		protected void LoadDeviceInfo(ImportedDevice pImpDevice, ErrorInfoCoBricks pErrorCoBrick)
		{
			object pResult;

			#region loading static section and module information

			//now loading device information to the given structure
			pImpDevice.GetDeviceInfo(DeviceInfoKind.diEDS, out pResult);
			m_stDeviceInfoEDS = (DeviceInfoEDS)pResult;

			//as said before, comments may not exist. there sometimes come errors or exceptions up
			//due to the lack of the comment information
			try
			{
				pImpDevice.GetDeviceInfo(DeviceInfoKind.diEDScomments, out pResult);
				m_stEDScomments = (DeviceInfoEDScomments)pResult;
			}
			catch
			{
			}

			//get all supported module ids
			pImpDevice.GetModuleList(ModuleListKind.mlSupported, out pResult);
			//Damit man nicht Byte-Konfusion hat, array von Array abgeleitet und
			//nicht von Byte type
			Array arrSupportModules = pResult as Array;

			//now load the file info
			pImpDevice.GetFileInfo(FileInfoKind.fiEDS, out pResult);
			m_stFileInfoEDS = (FileInfoEDS)pResult;

			//loading all module EDS-information....
			//just for the case that someone would have read this data before we can set
			//this value from outside after construction
			if (0 == m_dicSupportedModules.Count)
			{
				Module pModule;

				foreach (ushort uElement in arrSupportModules)
				{
					//WORKAROUND: loading modul produces error
					if ((m_stDeviceInfoEDS.bstrDeviceCatalogKey == "PFHTB_001E") && (Defines.LEGACY_LORMENEX_MODULE_ID == uElement))
					{
						continue;
					}

					//das problem war, dass die ImportedDevice-Klasse nicht sofort merkt wenn ein svc aufruf auf einem objekt
					//scheitert sondern sie immer so tut als ym da sie den call EINMAL erfolgreich ausgeführt hat... in diesem fall HELFEN NUR
					//TRY-CATCH blöcke......
					ModuleErrorCode pErrorCode;

					try
					{
						//correct module information could only be loaded when the CanOpen Master is initialized and online
						pErrorCode = CreateModule(pImpDevice, uElement, out pModule, pErrorCoBrick);

						switch (pErrorCode)
						{
							case ModuleErrorCode.OK:
								m_dicSupportedModules.Add(uElement, pModule);
								break;

							case ModuleErrorCode.Error:
							case ModuleErrorCode.DuplicateFixed:
								m_lstErrorModuleIDs.Add(uElement);
								pErrorCoBrick.Add(new ModuleError(uElement, pErrorCode));
								break;

							default:
								pErrorCoBrick.Add(new ModuleError(uElement, ModuleErrorCode.Ignore));
								break;
						}
					}
					//do we have a problem with some modules, or are object definitions not correct in some modules
					//then we cant work with the device at all
					catch (System.Runtime.InteropServices.COMException)
					{
						throw;
					}
					catch
					{
					}
				}
			}

			//erkenne von überdoppelt angelegten ModuleInfoEdsSubextends
			//pro objektindex matched im aggregierten modul sollte es also höchstens ein objekt geben
			foreach (MainIdxModuleID stElement in m_lstMainIdxModuleID)
			{
				//WORKAROUND: mindestens ein gerät hat fixed objekte die nicht 2fach definiert sind...
				if ((m_lstMainSubExtends.ContainsKey(stElement.m_usMainIdx))
					&& (m_stDeviceInfoEDS.bstrDeviceCatalogKey != "PFHTB_001E"))
				{
					m_lstErrorModuleIDs.Add(0);

					pErrorCoBrick.Add(new DuplicateFixedObjectError(stElement.m_usModuleID, stElement.m_usMainIdx,
						CANObjectWrapper.ObjectConsistency.DuplicateFixed));
				}
			}

			//first check whether or not we have a module
			m_bIsModular = (0 == m_dicSupportedModules.Count) ? false : true;



			//now get all modules that have been used for this configuration
			//---------------------------------------------------------------------
			pImpDevice.GetModuleList(ModuleListKind.mlConnected, out pResult);
			
			//2009-06-20: the current status: slaves exist without having modules connected lying around...
			m_lstConnectedModuleIDs.Clear();

			foreach (ushort uElement in (Array)pResult)
			{
				m_lstConnectedModuleIDs.Add(uElement);
			}

			//im fall das wir keine module in der liste haben und das gerät modulfähig ist
			//müssen wir aus den objekten eine modulliste erstellen
			if ((0 == m_lstConnectedModuleIDs.Count) && (0 != m_dicSupportedModules.Count))
			{
				pImpDevice.GetObjectList(ObjectKind.okAll, AttributeKind.akAll, out pResult);

				SortedDictionary<ushort, byte> dicObjectIndex = new SortedDictionary<ushort, byte>();

				foreach (ObjectIndex stElement in (Array)pResult)
				{
					if (!dicObjectIndex.ContainsKey(stElement.dwMainIndex))
					{
						dicObjectIndex.Add(stElement.dwMainIndex, 0);
					}

					//damit man für jeden einen max wert für subindices hat
					//(falls gebraucht)
					dicObjectIndex[stElement.dwMainIndex] = Math.Max(dicObjectIndex[stElement.dwMainIndex], stElement.dwSubIndex);
				}

				m_pStaticInformation._pBareObjectsAlreadyObtained = dicObjectIndex;
			}

			int iHiWord, iMidWord, iLoWord;

			iHiWord = (int)((m_stDeviceInfoEDS.dwRevisionNumber & 0xff0000) >> 16);
			iMidWord = (int)((m_stDeviceInfoEDS.dwRevisionNumber & 0x00ff00) >> 8);
			iLoWord =  (int)(m_stDeviceInfoEDS.dwRevisionNumber & 0x0000ff);

			m_strRevision = iHiWord.ToString("D4") + "." + iMidWord.ToString("D2") + iLoWord.ToString("D2");
			m_strFileRevision = this.m_stFileInfoEDS.wFileVersion.ToString("D3") + "." + this.m_stFileInfoEDS.wFileRevision.ToString("D3");

			#endregion loading static section and module information
		}

		/// <summary>
		/// This method must be called from the CoBrickDevice (owner) after this object's loading information
		/// so that the owner can check whether or not there were fixed objects defined in the module which are
		/// also defined in the base body definition. This would be an error so that we had to give error messages.
		/// </summary>
		/// <param name="pErrorCoBrick"></param>
		public bool DetectErrorObjects(ErrorInfoCoBricks pErrorCoBrick)
		{
			return (m_pStaticInformation.DetectErrorInObjects(pErrorCoBrick) || m_bModuleObjectError);
		}

		#endregion device creation and loading information



		#region direct accessible _stDeviceInfoEDS members
		public string bstrCreatedBy
		{
			get { return m_stFileInfoEDS.bstrCreatedBy; }
		}

		public string bstrDescription
		{
			get { return m_stFileInfoEDS.bstrDescription; }
		}

		public string bstrEDSVersion
		{
			get { return m_stFileInfoEDS.bstrEDSVersion; }
		}

		public string bstrFileName
		{
			get { return m_stFileInfoEDS.bstrFileName; }
		}

		public string bstrModifiedBy
		{
			get { return m_stFileInfoEDS.bstrModifiedBy; }
		}

		public System.DateTime dateCreationDateTime
		{
			get { return m_stFileInfoEDS.dateCreationDateTime; }
		}

		public System.DateTime dateModificationDateTime
		{
			get { return m_stFileInfoEDS.dateModificationDateTime; }
		}

		public ushort wFileRevision
		{
			get { return m_stFileInfoEDS.wFileRevision; }
		}

		public ushort wFileVersion
		{
			get { return m_stFileInfoEDS.wFileVersion; }
		}

		public bool bBaudrate_10
		{
			get { return m_stDeviceInfoEDS.bBaudrate_10; }
		}

		public bool bBaudrate_100
		{
			get { return m_stDeviceInfoEDS.bBaudrate_100; }
		}

		public bool bBaudrate_1000
		{
			get { return m_stDeviceInfoEDS.bBaudrate_1000; }
		}

		public bool bBaudrate_125
		{
			get { return m_stDeviceInfoEDS.bBaudrate_125; }
		}

		public bool bBaudrate_20
		{
			get { return m_stDeviceInfoEDS.bBaudrate_20; }
		}

		public bool bBaudrate_250
		{
			get { return m_stDeviceInfoEDS.bBaudrate_250; }
		}

		public bool bBaudrate_50
		{
			get { return m_stDeviceInfoEDS.bBaudrate_50; }
		}

		public bool bBaudrate_500
		{
			get { return m_stDeviceInfoEDS.bBaudrate_500; }
		}

		public bool bBaudrate_800
		{
			get { return m_stDeviceInfoEDS.bBaudrate_800; }
		}

		public bool bGroupMessaging
		{
			get { return m_stDeviceInfoEDS.bGroupMessaging; }
		}

		public bool bLSSsupported
		{
			get { return m_stDeviceInfoEDS.bLSSsupported; }
		}

		public string bstrOrderCode
		{
			get { return m_stDeviceInfoEDS.bstrOrderCode; }
		}

		public string bstrProductName
		{
			get { return m_stDeviceInfoEDS.bstrProductName; }
		}

		public string bstrVendorName
		{
			get { return m_stDeviceInfoEDS.bstrVendorName; }
		}

		public UInt32 dwDynamicChannelsSupported
		{
			get { return m_stDeviceInfoEDS.dwDynamicChannelsSupported; }
		}

		public UInt32 dwProductNumber
		{
			get { return m_stDeviceInfoEDS.dwProductNumber; }
		}

		public UInt32 dwRevisionNumber
		{
			get { return m_stDeviceInfoEDS.dwRevisionNumber; }
		}

		public UInt32 dwVendorNumber
		{
			get { return m_stDeviceInfoEDS.dwVendorNumber; }
		}

		public UInt16 wGranularity
		{
			get { return m_stDeviceInfoEDS.wGranularity; }
		}

		public UInt16 wNrOfRxPDO
		{
			get { return m_stDeviceInfoEDS.wNrOfRxPDO; }
		}

		public UInt16 wNrOfTxPDO
		{
			get { return m_stDeviceInfoEDS.wNrOfTxPDO; }
		}

		//simple getter for iconic device presentation
		public Icon pIcon
		{
			get { return m_pIcon; }
			set { m_pIcon = value; }
		}

		//simple getter for accessing the device key
		public string bstrDeviceCatalogKey
		{
			get { return m_stDeviceInfoEDS.bstrDeviceCatalogKey; }
			set { m_strKey = m_stDeviceInfoEDS.bstrDeviceCatalogKey = value; }
		}

		#endregion direct accessible _stDeviceInfoEDS members

		#endregion Private Members

		#region Constructor
		/// <summary>
		/// constructor used to create an instance of a device
		/// </summary>
		/// <param name="pIcon"></param>
		/// <param name="strKey"></param>
		/// <param name="pTimeStamp"></param>
		/// <param name="pCatalogUser"></param>
		/// <param name="pErrorCoBrick"></param>
		public CatalogDevice(Icon pIcon, string strKey, DateTime pTimeStamp, CoBrickCatalogUser pCatalogUser, ErrorInfoCoBricks pErrorCoBrick)
		{
			m_strKey = strKey;
			m_pCatalogUser = pCatalogUser;
			m_pXDS_TimeStamp = pTimeStamp;
			m_pIcon = pIcon;

			//last but not least: create new device static information
			m_pStaticInformation = new StaticDeviceInformation(this);

			using (CoBrickCatalogServer pCatServ = _pCoBrickCatalogServer)
			{
				ImportedDevice pImpDevice = null;
				pCatServ.Instance.GetReference(m_strKey, out pImpDevice);

				LoadDeviceInfo(pImpDevice, pErrorCoBrick);
			}
		}
		#endregion Constructor
	} // class CatalogDevice : CoBrickCatalogUser
}
