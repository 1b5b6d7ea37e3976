/*
 * Caches the static object description of a catalog device, read through the device's interop
 * interface. Load first fetches the full object index list once and sorts it. If the object
 * dictionary is still empty, Load then reads the EDS info of each index into a sorted dictionary
 * and steps a progress argument for each one. LoadOnlyObjectList stops after the index list, which
 * CheckObjectExistense needs before it can search. DetectErrorInObjects runs Load and then reports
 * every object that fails the consistency check.
 */
using System;
using System.Collections.Generic;
using norlatia.CatalogManager;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
	public class StaticDeviceInformation
	{
		/// <summary>
		/// Filled once by GetObjectDetails, one entry per index in m_aryObjectIndices.
		/// Dictionary.Add throws if two indices map to the same key.
		/// </summary>
		protected SortedDictionary<ObjectIndexEx, EDSObjectWrapper> m_dicAllObjects = new SortedDictionary<ObjectIndexEx, EDSObjectWrapper>();
		protected Array m_aryObjectIndices = null;
		protected ushort m_usSearchFor = 0;
			
		protected CatalogDevice m_pCatalogDevice;
		public CatalogDevice _pCatalogDevice
		{
			get { return m_pCatalogDevice; }
		}

		protected SortedDictionary<ushort, byte> m_pBareObjectsAlreadyObtained;
		public SortedDictionary<ushort, byte> _pBareObjectsAlreadyObtained
		{
			get { return m_pBareObjectsAlreadyObtained; }
			// Only the first assignment is accepted while the field is still null. Any later set
			// throws InvalidOperationException.
			set 
			{ 
				if (m_pBareObjectsAlreadyObtained == null)
				{
					m_pBareObjectsAlreadyObtained = value;
				}
				else
				{
					throw (new InvalidOperationException());
				}
			}
		}

		public SortedDictionary<ObjectIndexEx, EDSObjectWrapper> _dicAllObjects
		{
			get { return m_dicAllObjects; }
		}
	
		internal StaticDeviceInformation(CatalogDevice pCatalogDevice)
		{
			m_pCatalogDevice = pCatalogDevice;
		}

		private IImportedDeviceEx GetCoBrickInterface()
		{
			return m_pCatalogDevice.GetCoBrickInterface();
		}

		public void Load(DeviceInformation.DeviceInfoEventArg pArg)
		{			
			using (IImportedDeviceEx pDevice = GetCoBrickInterface())
			{
				// Getting all objects' info
				if (m_aryObjectIndices == null)
				{
					GetAllObjectIndices(pDevice);
				}
				if (m_dicAllObjects.Count == 0)
				{
					// The maximum is twice the index count, but GetObjectDetails steps only once
					// per index. For example, 10 indices give a maximum of 20 and 10 steps here.
					pArg.m_iMax = m_aryObjectIndices.GetLength(0) * 2;
					GetObjectDetails(pDevice, pArg);
				}
				else
				{
					// The details are already cached, so the maximum is just the index count and
					// nothing is stepped here.
					pArg.m_iMax = m_aryObjectIndices.GetLength(0);
				}
			}
		}

		public void LoadOnlyObjectList()
		{
			using (IImportedDeviceEx pDevice = GetCoBrickInterface())
			{
				// Getting all objects' info
				if (m_aryObjectIndices == null)
				{
					GetAllObjectIndices(pDevice);
				}
			}
		}

		private bool CheckObject(object pObj)
		{
			ObjectIndex stIndex = (ObjectIndex)pObj;
			return (stIndex.dwMainIndex == m_usSearchFor);
		}

		private void GetAllObjectIndices(IImportedDeviceEx pDevice)
		{
			if (m_aryObjectIndices == null)
			{
				Object repObjList;
				pDevice.GetObjectList(ObjectKind.okAll, AttributeKind.akAll, out repObjList);
				// The cast assumes the interop call returns an array of ObjectIndex values, since
				// the rest of the class enumerates and searches it as one.
				m_aryObjectIndices = (Array)repObjList;
				//Sort the object indexes to be searched
				Array.Sort(m_aryObjectIndices, new ObjectComparer());
			}
		}

		/// <summary>
		/// This returns true when the object is a plain value. It returns
		/// false for arrays, records and void-typed objects, so callers store the result as "no
		/// array".
		/// </summary>
		public static bool CheckIfNoArray(IImportedDeviceEx pDevice, ushort usMainIdx)
		{
			// See if this is an array
			object pItemDetails;
			ObjectIndex IdxVerify = new ObjectIndex();
			IdxVerify.dwMainIndex = usMainIdx;
			// Sub 0 does not really exist, if not array
			// V3.39 see the generic_type_table.pdf. If no array, sub index will be 255
			IdxVerify.dwSubIndex = 255;
			pDevice.GetObjectInfo(IdxVerify, ObjectInfoKind.oiEDS, out pItemDetails);
			ObjectInfoEDS stEDSInfo = (ObjectInfoEDS)pItemDetails;
			if ((stEDSInfo.dwObjectType == (uint)ObjectType.eObjectTypeArray) ||
				(stEDSInfo.dwObjectType == (uint)ObjectType.eObjectTypeRecord) ||
				(stEDSInfo.dwDataType == (uint)DataType.eDataTypeVoid))
			{
				return false;
			}
			return true;
		}

		private void GetObjectDetails(IImportedDeviceEx pDevice, DeviceInformation.DeviceInfoEventArg pArg)
		{
			EDSObjectWrapper pObjInfo = null;
			object pItemDetails;
							
			foreach (ObjectIndex stEach in m_aryObjectIndices)				
			{
				pObjInfo = null;
				pDevice.GetObjectInfo(stEach, ObjectInfoKind.oiEDS, out pItemDetails);
				pObjInfo = new EDSObjectWrapper((ObjectInfoEDS)pItemDetails);

				// Only sub index 0 entries get the array check. Entries with any other sub index
				// keep the wrapper's default _bNoArray.
				if (stEach.dwSubIndex == 0)
				{
					pObjInfo._bNoArray = CheckIfNoArray(pDevice, stEach.dwMainIndex);
				}

				m_dicAllObjects.Add(new ObjectIndexEx(stEach), pObjInfo);
				pArg.Step();
			}			
		}

		public bool DetectErrorInObjects(ErrorInfoCoBricks pErrorCoBrick)
		{
			bool bError = false;
			norlatia.CoBrickWrappers.CoBrickNode.DeviceInformation.DummyInfoEventArg pArg = new norlatia.CoBrickWrappers.CoBrickNode.DeviceInformation.DummyInfoEventArg();
			Load(pArg);
	
			CANObjectWrapper.ObjectConsistency eCheckRes;
			foreach (KeyValuePair<ObjectIndexEx, EDSObjectWrapper> stEach in m_dicAllObjects)
			{
				eCheckRes = CANObjectWrapper.ObjectConsistencyCheck(stEach.Value._stOBJEDS);
				if (eCheckRes != CANObjectWrapper.ObjectConsistency.OK)
				{
					bError = true;
					// The array flag in the error is the negation of _bNoArray.
					pErrorCoBrick.Add(new norlatia.CoBrickWrappers.Misc.ObjectError(stEach.Key._usMain, (byte)stEach.Key._ucSub, !stEach.Value._bNoArray, eCheckRes));
				}
			}
			return bError;
		}

		public bool ScanPDOs(ErrorInfoCoBricks pErrorCoBrick)
		{
			return true;
		}

		public bool CheckObjectExistense(ObjectIndex stIndex)
		{
			// This needs the index list to be loaded first. Array.BinarySearch throws
			// ArgumentNullException while m_aryObjectIndices is still null.
			return (Array.BinarySearch(m_aryObjectIndices, stIndex, new ObjectComparer()) >= 0);
		}
	}
}
