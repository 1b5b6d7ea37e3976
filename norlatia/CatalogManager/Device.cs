/*
 * Abstract base for a device attached to a node. Most of its data is read through the owner node's
 * catalog device and that device's EDS information on every access, so m_pOwnerNode must be set
 * before any property is read. Subclasses supply the CoBrick interface and the checks for
 * inserting, moving and deleting modules. The base keeps m_lstConnectedModuleIDs as a mirror of
 * the module order, where list index i holds the module at 1-based position i+1. It carries out
 * each change by deleting modules through the interface and adding them back.
 */
using System;
using System.Collections.Generic;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.ThreadGuarding;
using Belrilor.BrickInterop.CanOpen;
using System.Drawing;

namespace norlatia.CatalogManager
{
	[Serializable]
	public abstract class Device
	{
		/// <summary>
		/// These filters take every object area and every attribute, so one test accepts variables,
		/// arrays and records of any attribute.
		/// </summary>
		public const ObjectKind OBJKINDFILTER = ObjectKind.okAll;
		public const AttributeKind ATTRIBFILTER = AttributeKind.akAll;

		/// <summary>
		/// Evaluated on every access through the owner node, so it always reflects that node's
		/// current catalog device.
		/// </summary>
		protected CatalogDevice m_pCatalogDevice { get { return this.m_pOwnerNode._pCatalogDevice; } }

		protected OffsetCalculator m_pOffsetCalculator;
		protected bool m_bIsModular { get { return this.m_pCatalogDevice._bIsModular; } }
		protected Dictionary<ushort, Module> m_dicSupportedModules { get { return this.m_pCatalogDevice._dicSupportedModules; } }
		protected NodeWrapper m_pOwnerNode;

		/// <summary>
		/// Set using infomation from XML.
		/// </summary>
		protected DeviceInformationModular m_pDeviceInformation;

		/// <summary>
		/// Set from Device Information from EDS.
		/// </summary>
		protected DeviceInfoEDS m_stDeviceInfoEDS { get { return this.m_pCatalogDevice._stDeviceInfoEDS; } }

		/// <summary>
		/// Icon of this device.
		/// </summary>
		protected Icon m_pIcon { get { return this.m_pCatalogDevice.pIcon; } }

		#region Device Information
		/// <summary>
		/// Wrapped EDS.
		/// </summary>
		public DeviceInfoEDS _stEDS
		{
			get
			{
				return this.m_stDeviceInfoEDS;
			}
		}

		/// <summary>
		/// Device Information from CoBrick
		/// </summary>
		public DeviceInformation _pDeviceInformation
		{
			get
			{
				return this.m_pDeviceInformation;
			}
		}

		public bool _bIsModular
		{
			get
			{
				return this.m_bIsModular;
			}
		}

		/// <summary>
		/// Contains all supported modules. Since only built in modules can be found in EDS, this information is preserved when node is not modular.
		/// </summary>
		public Dictionary<ushort, Module> _dicSupportedModules { get { return this.m_pCatalogDevice._dicSupportedModules; } }

		/// <summary>
		/// Only refreshed when movement or deletion or insersion of module is done.
		/// </summary>
		public List<ushort> _lstConnectedModules { get { return m_lstConnectedModuleIDs; } }

		public Icon pIcon
		{
			get
			{
				return this.m_pIcon;
			}
		}

		public string bstrDeviceCatalogKey
		{
			get
			{
				return m_stDeviceInfoEDS.bstrDeviceCatalogKey;
			}
		}

		/// <summary>
		/// Each baud rate flag is read live from the EDS information and is not stored here.
		/// </summary>
		public bool bBaudrate_10
		{
			get
			{
				return m_stDeviceInfoEDS.bBaudrate_10;
			}
		}

		public bool bBaudrate_100
		{
			get
			{
				return m_stDeviceInfoEDS.bBaudrate_100;
			}
		}

		public bool bBaudrate_1000
		{
			get
			{
				return m_stDeviceInfoEDS.bBaudrate_1000;
			}
		}

		public bool bBaudrate_125
		{
			get
			{
				return m_stDeviceInfoEDS.bBaudrate_125;
			}
		}

		public bool bBaudrate_20
		{
			get
			{
				return m_stDeviceInfoEDS.bBaudrate_20;
			}
		}

		public bool bBaudrate_250
		{
			get
			{
				return m_stDeviceInfoEDS.bBaudrate_250;
			}
		}

		public bool bBaudrate_50
		{
			get
			{
				return m_stDeviceInfoEDS.bBaudrate_50;
			}
		}

		public bool bBaudrate_500
		{
			get
			{
				return m_stDeviceInfoEDS.bBaudrate_500;
			}
		}

		public bool bBaudrate_800
		{
			get
			{
				return m_stDeviceInfoEDS.bBaudrate_800;
			}
		}

		public bool bGroupMessaging
		{
			get
			{
				return m_stDeviceInfoEDS.bGroupMessaging;
			}
		}

		public bool bLSSsupported
		{
			get
			{
				return m_stDeviceInfoEDS.bLSSsupported;
			}
		}

		public string bstrOrderCode
		{
			get
			{
				return m_stDeviceInfoEDS.bstrOrderCode;
			}
		}

		public string bstrProductName
		{
			get
			{
				return m_stDeviceInfoEDS.bstrProductName;
			}
		}

		public string bstrVendorName
		{
			get
			{
				return m_stDeviceInfoEDS.bstrVendorName;
			}
		}

		public uint dwDynamicChannelsSupported
		{
			get
			{
				return m_stDeviceInfoEDS.dwDynamicChannelsSupported;
			}
		}

		public uint dwProductNumber
		{
			get
			{
				return m_stDeviceInfoEDS.dwProductNumber;
			}
		}

		public uint dwRevisionNumber
		{
			get
			{
				return m_stDeviceInfoEDS.dwRevisionNumber;
			}
		}

		public uint dwVendorNumber
		{
			get
			{
				return m_stDeviceInfoEDS.dwVendorNumber;
			}
		}

		public ushort wGranularity
		{
			get
			{
				return m_stDeviceInfoEDS.wGranularity;
			}
		}

		

		public ushort wNrOfRxPDO
		{
			get
			{
				return m_stDeviceInfoEDS.wNrOfRxPDO;
			}
		}

		public ushort wNrOfTxPDO
		{
			get
			{
				return m_stDeviceInfoEDS.wNrOfTxPDO;
			}
		}
		#endregion

		/// <summary>
		/// Changed only by InsertModule and DeleteModule; its order must match the modules held by
		/// the CoBrick interface.
		/// </summary>
		protected List<ushort> m_lstConnectedModuleIDs = new List<ushort>();
		
		protected abstract IImportedDeviceEx GetCoBrickInterface();
		public abstract LORMENEX_Configuration.InsertModuleCode CheckDeleting(ushort usPosition);
		public abstract LORMENEX_Configuration.InsertModuleCode CheckMoving(ushort usFrom, ushort usTo);
		public abstract LORMENEX_Configuration.InsertModuleCode CheckInserting(ushort usModuleID, ushort usPosition1basedInsertAfter);

		//! This function does not Check NODE-ID conflict.
		//! just writes node.
		protected virtual LORMENEX_Configuration.InsertModuleCode InsertModule(ushort usModuleID, ushort usPosition1basedInsertAfter)
		{
			// Example: with [A,B,C] and X inserted after position 1, modules 3 and 2 are deleted,
			// the list becomes [A,X,B,C], and X, B and C are added back in order. Inserting after
			// 0 puts the module first. Any exception, including a position past the end, returns
			// CoBrickError.
			using (IImportedDeviceEx L_CoBrickInterface = this.GetCoBrickInterface())
			{
				try
				{
					//! After reconstruct, delete all modules from the new position.
					for (ushort i = (ushort)m_lstConnectedModuleIDs.Count; usPosition1basedInsertAfter + 1 <= i;i--)
					{
						// The error list is discarded.
						ErrorList L_Dummy;
						L_CoBrickInterface.DeleteModule(i, out L_Dummy);
					}

					//! Insert new module.
					m_lstConnectedModuleIDs.Insert(usPosition1basedInsertAfter, usModuleID);

					//! Reconstruct at the end of process.
					for (int i = usPosition1basedInsertAfter; i < m_lstConnectedModuleIDs.Count; i++)
					{
						L_CoBrickInterface.AddModule(m_lstConnectedModuleIDs[i]);
					}

					
					return LORMENEX_Configuration.InsertModuleCode.OK;
				}
				catch
				{
					return LORMENEX_Configuration.InsertModuleCode.CoBrickError;
				}
			}
		}

		protected virtual LORMENEX_Configuration.InsertModuleCode MoveModules(ushort usFrom, ushort usTo)
		{
			// usFrom is 1-based, and usTo applies to the list after the removal. Example: moving 1
			// to 2 in [A,B,C] removes A to leave [B,C], then inserts after position 2 to give
			// [B,C,A].
			ushort L_usID = m_lstConnectedModuleIDs[usFrom - 1];
			this.DeleteModule(usFrom);
			return this.InsertModule(L_usID, usTo);
		}

		/// <summary>
		/// The interface takes the 1-based position, while the list index is usPosition - 1. There
		/// is no catch block, so exceptions reach the caller.
		/// </summary>
		protected virtual LORMENEX_Configuration.InsertModuleCode DeleteModule(ushort usPosition)
		{
			using (IImportedDeviceEx L_CoBrickInterface = this.GetCoBrickInterface())
			{
				try
				{
					ErrorList L_Dummy;
					L_CoBrickInterface.DeleteModule(usPosition, out L_Dummy);

					//! Pop from list.
					m_lstConnectedModuleIDs.RemoveAt(usPosition - 1);
				}
				finally
				{
					L_CoBrickInterface.Dispose();
				}
			}
			return LORMENEX_Configuration.InsertModuleCode.OK;
		}

		public abstract void LoadInformation();

		/// <summary>
		/// Requires m_pDeviceInformation to be set before it is called.
		/// </summary>
		public virtual bool CheckObjectExistense(ObjectIndex stIndex)
		{
			return this.m_pDeviceInformation.CheckObjectExistense(stIndex);
		}
	}
}
