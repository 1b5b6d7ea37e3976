/*
 * Builds the lists of IO points for a modular CANopen device, grouped by main index, for two kinds
 * of unit. BaseCoupler takes its points from the mappable bare objects in its device information.
 * ConnectedModule takes its points from the extended EDS objects of a catalog module entry. Each
 * constructor first hands itself to its strategy, which then shares the unit's m_dicIO_Points
 * dictionary, and only after that fills the dictionary. For a connected module, SetOffset stores
 * the offset table and gives each point its sub index and bit offset, so it must run before the
 * offset accessors, SaveValues or ClearObjectValues. SaveValues reads the writable object values
 * from the owner node per main index, and LoadValues writes them back at the offsets it is given.
 */
using System;
using System.Collections.Generic;

using Belrilor.BrickInterop.CanOpen;
using norlatia.CoBrickWrappers.Misc;
using norlatia.CoBrickWrappers.CoBrickNode;

namespace norlatia.CatalogManager
{
    /// <summary>
    /// The coupler as a modular unit. It has no position or module ID of its own and reports a
    /// fixed offset of 1 with bit offset 0 for any main index.
    /// </summary>
    [Serializable]
	public class BaseCoupler :  UnitSuperClass, IModularUnit
	{
		#region for update PDOWrapper
		
		public int _iPosition
		{
			get{ return 0; } // will not be used
		}

		public UInt16 _usModuleID
		{
			get{ return 0; } // will not be used
		}


		/// <summary>
		/// Walks every bare object in the device information, grouped first by main index and then
		/// by sub index, and skips those that IsMappable rejects. It adds one IOPointBaseModule for
		/// each remaining object to the list for its main index, creating the list on first use.
		/// Unlike ConnectedModule, the sub index of each point comes straight from the object here.
		/// </summary>
		private void CreateIOPoints()
		{
			UInt16 usMain;
			Byte ucSub;
			int iBits;
			IOPointBaseModule pPoint;

			List<IOPoint> pList;

			
			foreach( Dictionary<byte, CANObjectWrapper> pmMVEach in m_pDeviceInformation._dicBareObjects.Values)
			{
				foreach( CANObjectWrapper pCANObjEach in pmMVEach.Values)
				{
                    if (!pCANObjEach.IsMappable())
                    {
                        continue;
                    }
					
					usMain = pCANObjEach._stIndex.dwMainIndex;
					ucSub  = pCANObjEach._stIndex.dwSubIndex;
                    iBits = pCANObjEach._cBitSize;

					pPoint = new IOPointBaseModule( usMain, ucSub, iBits, this, m_pStrategy);

					if( !m_dicIO_Points.TryGetValue( usMain, out pList))
					{
						pList = new List<IOPoint>();
						m_dicIO_Points.Add( usMain, pList);
					}
					pList.Add((IOPoint)pPoint);
				}
			}
		}
		#endregion

		#region for constructor

		public BaseCoupler( DeviceInformationModular pDevInfo, CatalogDevice pDevice, StrategyGeneric pStrategy)
		{
			m_bNewlyAdded = true;

			m_pDeviceInformation = pDevInfo;

			m_strName = pDevice._stDeviceInfoEDS.bstrProductName;
			m_strOrderCode = pDevice._stDeviceInfoEDS.bstrOrderCode;
			m_strRevision = pDevice._strRevision;
			m_pStrategy = pStrategy;
			// The strategy keeps a reference to this unit's IO point dictionary, so the points
			// that CreateIOPoints adds afterwards are visible to the strategy as well.
			m_pStrategy.SetModule( this);

			// for locate default io index, must run at the end
			CreateIOPoints();

		}

		#endregion

		#region for iomodular

		/// <summary>
		/// True when the device information reports at least one bare object under usMain.
		/// GetOffset and GetBitOffset return their constants whether or not this is true.
		/// </summary>
		public bool HasOffset(ushort usMain)
		{
			return m_pDeviceInformation.GetNumBareObjects(usMain) != 0;
		}
		
		public int GetOffset( ushort usMain)
		{
			return 1;
		}
		public int GetBitOffset(ushort usMain)
		{
			return 0;
		}

		public void SetConfigurationData( ConfigurationData pData)
		{
			pData.SetModule( this);
		}
		#endregion
	}	


 [Serializable]
 public class ConnectedModule : UnitSuperClass, IModularUnit
 {

	#region for variable

	/// <summary>
	/// Key into the supported-module dictionary given to the constructor and to the save and load
	/// methods; every lookup there throws KeyNotFoundException if the ID is missing.
	/// </summary>
	UInt16 m_usModuleID;

	int m_iPosition;


	/// <summary>
	/// Offset per main index. It stays null until SetOffset runs, and HasOffset, GetOffset,
	/// GetBitOffset, SaveValues and ClearObjectValues all dereference it.
	/// </summary>
	Dictionary<ushort, Offset> m_pOffsets; 

	bool m_bUploaded;

	/// <summary>
	/// Values captured by SaveValues, one list per main index; while this is null, LoadValues does
	/// nothing.
	/// </summary>
	Dictionary<UInt16, List<Decimal> > m_dicPreviousValues;


	#endregion

	#region for property

	public Dictionary<ushort, Offset> _pOffsets
	{
		get{ return m_pOffsets; }
	}

	public UInt16 _usModuleID
	{
		get{ return m_usModuleID; }
	}

	public int _iPosition
	{
		get{ return m_iPosition; }
		set{	m_iPosition = value; }
	}
	#endregion

	#region for update PDOWrapper
	/// <summary>
	/// Creates an empty list for each mappable extended object of a suitable data type before
	/// checking its counts. It adds bCount byte points when bCount is set; otherwise a bit-wise
	/// entry gets a single point.
	/// </summary>
	private void CreateIOPoints( Module pModule)
	{
		ObjectInfoEDSSubExtend pEDSExtend;
		List<IOPoint> pList;
		foreach( KeyValuePair<ushort, ObjectInfoEDSSubExtend> pkvpEach in  pModule._dicExtendObjects)
		{
			pEDSExtend = pkvpEach.Value;
			if( pEDSExtend.bMappable == 0) continue;
			if( !CANObjectWrapper.IsSuitableForMapping( pEDSExtend.dwDataType)) continue;
			
			if( !m_dicIO_Points.TryGetValue( pkvpEach.Key, out pList))
			{
				pList = new List<IOPoint>();
				m_dicIO_Points.Add( pkvpEach.Key, pList);				
			} 

			if( pEDSExtend.bCount != 0)// not bit-wised
			{
				// All bCount points share the main index and get no sub index yet; SetOffset later
				// numbers them upward from the offset's sub index.
				for( byte ucSubOffset = 0; ucSubOffset < pEDSExtend.bCount ; ucSubOffset++)
				{

					pList.Add( (IOPoint) new IOPointByte((UInt16)pEDSExtend.dwMainIndex,
																										   CANObjectWrapper.BitSize(pEDSExtend.dwDataType),
																											               this,
																										                   m_pStrategy));
				}
			}
			else if( pEDSExtend.bCountBits != 0)// bit wised could be;							
			{
				// When bCountBits is a whole multiple of the data type size from
				// CANObjectWrapper.BitSize, the bits fill whole objects and one byte point is
				// used. Otherwise an IOPointBit built from the EDS entry is used; for example, 12
				// bits against a size of 8 leaves a remainder of 4.
				if( pEDSExtend.bCountBits%CANObjectWrapper.BitSize(pEDSExtend.dwDataType) == 0)
				{
					pList.Add( new IOPointByte((UInt16)pEDSExtend.dwMainIndex,
						   							   CANObjectWrapper.BitSize(pEDSExtend.dwDataType),
													   this,
													   m_pStrategy));	
				}
				else
				{
					pList.Add( new IOPointBit( pEDSExtend, this, m_pStrategy));
				}

			}


		}
	}


	public ConnectedModule( UInt16 usID, int iPos, Dictionary<UInt16, Module> pdicSupportedModules, bool bUploaded, StrategyGeneric pStrategy)
	{
		m_strName = pdicSupportedModules[usID].bstrProductName;
		m_strOrderCode = pdicSupportedModules[usID].bstrOrderCode;
		// Pads version and revision to three digits each; for example, version 1 and revision 12
		// give "001.012".
		m_strRevision = pdicSupportedModules[usID].dwProductVersion.ToString("D3") + "." + 
			pdicSupportedModules[usID].dwProductRevision.ToString("D3");

		m_usModuleID = usID;
		m_iPosition = iPos;
		m_bNewlyAdded = true;
		m_bUploaded = bUploaded;
		m_pStrategy = pStrategy;
		m_pStrategy.SetModule( this);

		// for locate default io index, must run at the end
		CreateIOPoints( pdicSupportedModules[m_usModuleID]);//ext
	}
	
	/// <summary>
	/// Forwards to the strategy. With StrategyGeneric this picks the default IO only on the first
	/// call, and also enables the default points unless the strategy was built for an uploaded
	/// configuration.
	/// </summary>
	public void AfterSetOffsetNewlyAdded( AutoPDOHandler pPDOHandler)
	{
		m_pStrategy.AfterSetOffsetNewlyAdded( pPDOHandler);
	}


	/// <summary>
	/// Each key of pOffsets must exist in the module's extended objects, and each mappable key must
	/// have an IO point list, which CreateIOPoints makes using the same two filters.
	/// </summary>
	public void SetOffset( Dictionary<UInt16, Offset> pOffsets, Dictionary<UInt16, Module> pdicSupportedModules) 
	{
		m_pOffsets = pOffsets;

		// must give the main-index order as same as io-device specification!!!
		// there imply that pOffsets and pEach must be synchronizd!
		Module pModule = pdicSupportedModules[_usModuleID];

		ObjectInfoEDSSubExtend pEDSExtend;

		Offset pEachOffset;
		List<IOPoint> pList;
		foreach(KeyValuePair<UInt16, Offset> pkvpEach in pOffsets)
		{
			pEDSExtend = pModule._dicExtendObjects[pkvpEach.Key];
			if( pEDSExtend.bMappable == 0) continue;
			if( !CANObjectWrapper.IsSuitableForMapping( pEDSExtend.dwDataType)) continue;

			pEachOffset = pkvpEach.Value;
			pList = m_dicIO_Points[pkvpEach.Key];
			for( int iEachIO = 0; iEachIO < pList.Count; iEachIO++)
			{
				// Points take consecutive sub indices from the offset's base and all share its bit
				// offset; for example, a base sub index of 5 with three points gives 5, 6 and 7.
				pList[iEachIO].SetOffset((Byte)(pEachOffset._iSubIndex + iEachIO), pEachOffset._uiBitOffset);
			}
		}
	}
	#endregion



	#region for save and load values of connected module
	/// <summary>
	/// Returns 0 for a bit-wise entry, where bCountBits is non-zero, so callers use 0 to choose the
	/// single-object bit path; otherwise it returns bCount.
	/// </summary>
	private int GetNumberOfObject(Dictionary<UInt16, Module> pdicSupportedModules, UInt16 usMain)
	{
		Module pModule = pdicSupportedModules[_usModuleID];

		ObjectInfoEDSSubExtend pEDSExtend = pModule._dicExtendObjects[usMain];

		if( pEDSExtend.bCountBits != 0)
		{
			return 0;
		}
		return pEDSExtend.bCount;
	}

	private int GetNumberOfBits(Dictionary<UInt16, Module> pdicSupportedModules, UInt16 usMain)
	{
		Module pModule = pdicSupportedModules[_usModuleID];

		ObjectInfoEDSSubExtend pEDSExtend = pModule._dicExtendObjects[usMain];
		return pEDSExtend.bCountBits;
	}

	/// <summary>
	/// Replaces any earlier snapshot. For each offset key it reads the owner node's objects at the
	/// current sub indices and keeps only the writable ones.
	/// </summary>
	public void SaveValues(Dictionary<UInt16, Module> pdicSupportedModules, NodeWrapper pOwnerNode)
	{
		m_dicPreviousValues = new Dictionary<ushort, List< Decimal> >();
		List<Decimal> pList;
		int iTotalObject , iTotalBits;// note that only either one equaliy 0.
		CANObjectWrapper pObject;
		Decimal dcmInput;

		int iEach;
		CANObjectWrapper pCANObject;

		foreach( KeyValuePair<UInt16, Offset> pkvpEach in m_pOffsets)
		{
			pList = new List<decimal>();

			iTotalObject = GetNumberOfObject( pdicSupportedModules, pkvpEach.Key);

			if( iTotalObject == 0)
			{
				iTotalBits = GetNumberOfBits( pdicSupportedModules, pkvpEach.Key);
				pObject = pOwnerNode.GetCANObject(pkvpEach.Key, (Byte)(pkvpEach.Value._iSubIndex));

				// The bit path reads the one object at the offset's sub index and only for values
				// that fit in 32 bits.
				if( !pObject._bReadOnly && pObject._ulObjValui <= UInt32.MaxValue)
				{
					// need open for negative value such as 0x88888888, otherwise exception 
                    dcmInput = pObject._ulObjValui;
                    // A negative decimal cast straight to UInt64 throws OverflowException, so that
                    // case goes through Int64 first.
                    if (dcmInput >= 0)
                    {
                        // The mask (2 << n - 1) - 1 shifts by n - 1 first, giving n one-bits; for
                        // example, 4 bits give 2 << 3 = 16, and 16 - 1 = 0x0F, applied after
                        // shifting right by the bit offset.
                        pList.Add(((UInt64)dcmInput >> pkvpEach.Value._uiBitOffset) & (UInt64)((2 << iTotalBits - 1) - 1));
                    }
                    else
                    { 
                        pList.Add(((UInt64)Decimal.ToInt64(dcmInput) >> pkvpEach.Value._uiBitOffset) & (UInt64)((2 << iTotalBits - 1) - 1));
                    }
				}
			}
			else
			{
				for( iEach = 0; iEach < iTotalObject; iEach++)
				{
					pCANObject = pOwnerNode.GetCANObject(pkvpEach.Key, (Byte)(pkvpEach.Value._iSubIndex+iEach));
					if( !pCANObject._bReadOnly )
					{
						pList.Add( pCANObject._ulObjValui);
					}

				}

			}
			// A list is stored for every offset key, even an empty one when every object is
			// read-only.
			m_dicPreviousValues.Add(pkvpEach.Key, pList);
		}//enumerate for key
	}


	/// <summary>
	/// Resets each writable object under every offset key to its default value, walking the same
	/// sub indices as SaveValues.
	/// </summary>
	public void ClearObjectValues(Dictionary<UInt16, Module> pdicSupportedModules, NodeWrapper pOwnerNode)
	{
		int iTotalObject;

		int iEachObj;
		CANObjectWrapper pCANObject;

		// we assume all objects can not be changed once added.
		foreach( KeyValuePair<UInt16, Offset> pkvpEach in m_pOffsets)
		{

			iTotalObject = GetNumberOfObject( pdicSupportedModules, pkvpEach.Key);

			if( iTotalObject == 0)
			{
				// A bit-wise entry occupies one object, so it is cleared once.
				iTotalObject = 1;
			}
            for (iEachObj = 0; iEachObj < iTotalObject; iEachObj++)
            {
                pCANObject = pOwnerNode.GetCANObject(pkvpEach.Key, (Byte)(pkvpEach.Value._iSubIndex + iEachObj));
                if (!pCANObject._bReadOnly)
                {
                    pCANObject.SetDefault();
                }
            }
		}
	}



	/// <summary>
	/// Each key of pOffsets must have been in m_pOffsets when SaveValues ran, or the lookup of
	/// previous values throws KeyNotFoundException.
	/// </summary>
	public void LoadValues(Dictionary<UInt16, Offset> pOffsets, Dictionary<UInt16, Module> pdicSupportedModules, NodeWrapper pOwnerNode)
	{
		// do not clear old values, coz offset block is the same.
		if( m_dicPreviousValues == null)
		{
			return;// after upoad or do not see the module in the node
		}


		Module pModule = pdicSupportedModules[_usModuleID];


		List<Decimal> pList;
		int iTotalBits;
		CANObjectWrapper pCANObject;
		Decimal dcmInput;
		UInt32 uiVal;// if not as uint32, bit-wised xor for uint32 then the global var is int32, that would leads to overflow!.

		foreach( KeyValuePair<UInt16, Offset> pkvpEach in pOffsets)
		{

			pList = m_dicPreviousValues[pkvpEach.Key];
			iTotalBits = GetNumberOfBits( pdicSupportedModules, pkvpEach.Key);

			if( iTotalBits > 0)
			{
				pCANObject = pOwnerNode.GetCANObject(pkvpEach.Key, (Byte)(pkvpEach.Value._iSubIndex));
				if( !pCANObject._bReadOnly && pCANObject._ulObjValui <= UInt32.MaxValue)
				{
					dcmInput = pCANObject._ulObjValui;
                    uiVal = 0;
                    if (dcmInput >= 0)
                    {
                        uiVal = (UInt32)dcmInput;
                    }
                    else
                    { 
                        uiVal = (UInt32)Decimal.ToInt64(dcmInput);
                    }


					// Clears the field and then ORs the saved value in. For example, with 4 bits
					// at bit offset 8, the mask (0xF << 8) = 0xF00 is inverted and ANDed, and then
					// pList[0] << 8 is ORed in.
					uiVal &= ~( (2U << iTotalBits - 1) - 1U << pkvpEach.Value._uiBitOffset);
					uiVal = uiVal | ((UInt32)pList[0] << pkvpEach.Value._uiBitOffset);
					pCANObject.SetObjectValueUint32( uiVal);
				}
			}
			else
			{
				for( int iEach = 0; iEach < pList.Count ; iEach++)
				{
					pCANObject = pOwnerNode.GetCANObject(pkvpEach.Key, (Byte)(pkvpEach.Value._iSubIndex+iEach));
					if( !pCANObject._bReadOnly)
					{
                        // Negative saved values are written as text; all others are written as
                        // unsigned 32-bit values.
                        if (pList[iEach] < 0)
                        {
                            pCANObject.SetObjectValue(pList[iEach].ToString());
                        }
                        else
                        { 
						    pCANObject.SetObjectValueUint32((uint)pList[iEach]);
                        }

					}
				}
			}

		}//enumerate for key

	}
	#endregion

	#region for offset functions
	/// <summary>
	/// These three accessors read the table stored by SetOffset; GetOffset and GetBitOffset throw
	/// KeyNotFoundException for a main index that is not in it.
	/// </summary>
	public bool HasOffset( ushort usMain)
	{
		return m_pOffsets.ContainsKey( usMain);
	}
	
	public int GetOffset( ushort usMain)
	{
		Offset pOffset = m_pOffsets[usMain];
		return pOffset._iSubIndex;
	}

	public int GetBitOffset( ushort usMain)
	{

		Offset pOffset = m_pOffsets[usMain];
		return pOffset._uiBitOffset;
	}
	#endregion

	public void SetConfigurationData( ConfigurationData pData)
	{
		pData.SetModule( this);
	}
	
 }
}
