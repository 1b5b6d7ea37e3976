/*
 * Holds the IO-selection logic shared by module strategies. It works on the same m_dicIO_Points
 * dictionary as the unit passed to SetModule, and keeps one default main index per IO type in
 * m_aryDefaultIOIndex, where 0 means none. On its first call, AfterSetOffsetNewlyAdded fills the
 * defaults through LookForDefaultIO and then, unless the configuration was uploaded, enables each
 * point of every default list. The enabled-state, channel-count and HasPoint queries all read
 * through that index table, so before the first call they see index 0.
 */
using System;
using System.Collections.Generic;

using Belrilor.BrickInterop.CanOpen;
using norlatia.CoBrickWrappers.Misc;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.LORMENEX_Configuration;
using norlatia.GenericIO;

namespace norlatia.CatalogManager
{
	using m_pPDOWrapper = Dictionary<byte, CANObjectWrapper>;

	[Serializable]
 	public class StrategyGeneric : IModuleStrategy
 	{
	 
		public bool _bIsNew
		{
			get{ return m_bNewlyAdded; }
		}

		protected bool m_bNewlyAdded = true;
		protected bool m_bUploaded;


		protected Dictionary<ushort, List<IOPoint>> m_dicIO_Points; // each module has it's own, different for each coupler


		// for locate default io object 
		protected UInt16[] m_aryDefaultIOIndex = new ushort[4];

		public virtual UInt16 GetMainIdxForIOtype( Profile_401.IO_TYPE eType)
		{
			return m_aryDefaultIOIndex[(int)eType];
		}

		/// <summary>
		/// Counts the points in the type's default list. An index with no list, such as an unset 0,
		/// gives 0 through the caught KeyNotFoundException.
		/// </summary>
		public int GetChannelNumbersOfIOType( Profile_401.IO_TYPE eType)
		{
			try
			{
				return m_dicIO_Points[m_aryDefaultIOIndex[(int)eType]].Count;
			}
			catch( KeyNotFoundException)
			{
				return 0;
			}
		}



		public StrategyGeneric( bool bUploaded)
		{
			m_bUploaded = bUploaded;
		}

		/// <summary>
		/// Stores the unit's dictionary object itself, so points that the unit adds later are
		/// visible here.
		/// </summary>
		public void SetModule( IModularUnit pUnit)
		{
			m_dicIO_Points = pUnit._dicIO_Points;
		}

		public virtual int GetNumberOfBits(Profile_401.IO_TYPE eType, int iNumberOfBits)
		{
			return iNumberOfBits;
		}

		// i.e. what to do with the io points for a new added module
		protected virtual void EnableIOPoints()
		{
			// Index 0 marks a type with no default and is skipped.
			foreach( UInt16 usEach in m_aryDefaultIOIndex)
			{
				if( usEach != 0)
				{
					foreach( IOPoint pEach in m_dicIO_Points[usEach])
					{
						pEach._bEnabled = true;
					}
				}

			}
		}

		public virtual void SetEnabledState( Profile_401.IO_TYPE eType, DigitalEnabled eNewState)
		{
			if( eNewState == DigitalEnabled.Partly)
			{
				return;
			}

			
			UInt16 usMain = m_aryDefaultIOIndex[(int)eType]; 
			foreach( IOPoint pEach in m_dicIO_Points[usMain])
			{
				pEach._bEnabled = DigitalEnabled.Yes == eNewState ;
			}
		}
	 
		public virtual DigitalEnabled GetEnabledState( Profile_401.IO_TYPE eType )
		{
			UInt16 usMain = m_aryDefaultIOIndex[(int)eType]; 
			
			bool? bFirstState  = null; 
			
			foreach( IOPoint pEach in m_dicIO_Points[usMain])
			{
				// Returns Partly as soon as a point differs from the one before it; otherwise the
				// shared state decides between Yes and No.
				if( bFirstState != null)
				{
					if( bFirstState != pEach._bEnabled)
					{
						return DigitalEnabled.Partly;
					}
				}
				
				bFirstState = pEach._bEnabled;
			}
			if( !(bool)bFirstState )
			{
				return DigitalEnabled.No;
			}
			return DigitalEnabled.Yes;
		}



		/// <summary>
		/// Acts only on the first call; later calls do nothing because m_bNewlyAdded is cleared at
		/// the end.
		/// </summary>
		public virtual void AfterSetOffsetNewlyAdded( AutoPDOHandler pPDOHandler)
		{
			if( m_bNewlyAdded )
			{
				//note that the order of these functions call.
				LookForDefaultIO( pPDOHandler);
				
				if( !m_bUploaded)
				{
					EnableIOPoints();
					m_bUploaded = false; // for one connected module
				}
				
				m_bNewlyAdded = false;
			}
		}

	 	public virtual bool HasPoint( Profile_401.IO_TYPE eType)
		{
			return m_aryDefaultIOIndex[(int)eType] != 0;
		}
	 
	 
		public virtual ModularCaption CreateModularCaption( IOPoint pPoint, MappedObjectWrapper pObject)
		{
			return new ModularCaption( pPoint, pObject._pCanObject, new ParamStrategyGeneric());
		}

		public virtual bool IsIndexUnUsed(UInt16 usMainIdx, byte ucSubIdx, int iBitNo)
		{
			return false;
		}

		// preset the device for the first upload.
		protected virtual void LookForDefaultIO( AutoPDOHandler pPDOHandler)
		{

			bool[] aryTriggered = new bool[4];// trigger means, the value has been set.
			Profile_401.IO_TYPE eIOType;
			
			bool bDefaultIOPointState;

			foreach( List<IOPoint> pList in m_dicIO_Points.Values)
			{
				foreach( IOPoint pIOEach in pList)
				{
					eIOType = Profile_401.GetIO_TYPE( pIOEach._usMain);
					if( eIOType != Profile_401.IO_TYPE.Other && aryTriggered[(int)eIOType])
					{
						continue;// the very first one has been the good one.
					}
					
					bDefaultIOPointState = false;
					if(m_bUploaded)
					{
						bDefaultIOPointState = pPDOHandler.GetDefaultStatusForObjectInDCF(pIOEach._usMain, pIOEach._ucSub);						
					}
					else
					{
						bDefaultIOPointState = pPDOHandler.GetDefaultStatusForObjectInEDS(pIOEach._usMain, pIOEach._ucSub);
					}
					
					if( bDefaultIOPointState)
					{
						pIOEach._bEnabled = true;// the io will be enabled automatically.
						if( eIOType != Profile_401.IO_TYPE.Other)
						{
							m_aryDefaultIOIndex[(int)eIOType] = pIOEach._usMain;
							aryTriggered[(int)eIOType] = true;

							continue;
						}

					}
					
					// A point that is not flagged can still become its type's default if
					// HasMorePriority ranks its main index above the current one, which starts at
					// 0.
					if(   eIOType != Profile_401.IO_TYPE.Other 
						&& Profile_401.HasMorePriority( m_aryDefaultIOIndex[(int)eIOType], pIOEach._usMain))
					{
						m_aryDefaultIOIndex[(int)eIOType] = pIOEach._usMain;
					}
				}
			}
		}

	}
}
