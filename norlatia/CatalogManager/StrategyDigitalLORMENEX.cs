/*
 * Specializes the generic module strategy for module types that LORMENEXType.GetSpecialIndexList
 * describes with an attribute giving a bit count per IO type. When no attribute exists, most
 * overrides defer to StrategyGeneric. With an attribute, LookForDefaultIO picks each type's
 * default main index from the Profile_401 index table according to the bit count. It also records
 * how many leading objects those bits fill. EnableIOPoints, SetEnabledState and GetEnabledState
 * then touch only that many leading points of the default list, and IsIndexUnUsed reports bits
 * past the count as unused.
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
 	public class StrategyDigitalLORMENEX : StrategyGeneric
 	{
		/// <summary>
		/// Bit count per IO type for this module type. It is null when no attribute exists for the
		/// module ID.
		/// </summary>
		LORMENEXType.ModuleSpecialAttribute m_pSpAttribute;
	 

		/// <summary>
		/// How many leading points of each type's default list the attribute's bits occupy.
		/// LookForDefaultIO fills it, and it is indexed like m_aryDefaultIOIndex.
		/// </summary>
		private int[] m_aryNumObjects = new int[4];

		/// <summary>
		/// Relies on LookForDefaultIO having filled both arrays, which the base
		/// AfterSetOffsetNewlyAdded does first.
		/// </summary>
		protected override void EnableIOPoints()
		{
			if( m_pSpAttribute == null)
			{
				base.EnableIOPoints();
				return;
			}

			int iBitEach; 
			IOPoint pEach;
			foreach( Profile_401.IO_TYPE eType in Enum.GetValues(typeof(Profile_401.IO_TYPE)))
			{
				if( eType != Profile_401.IO_TYPE.Other)
				{
					for( iBitEach = 0; iBitEach < m_aryNumObjects[(int)eType]; iBitEach++)
					{
						pEach = m_dicIO_Points[m_aryDefaultIOIndex[(int)eType]][iBitEach]; // a list from start
						pEach._bEnabled = true;
					}
				}
			}
		}
	 
	 
 
		/// <summary>
		/// Adds up the bit sizes of the points before the one whose sub index matches, and calls a
		/// bit unused once the attribute's count is at or below that sum plus iBitNo. For example,
		/// with a count of 12 and 8-bit points, bit 4 of the second point gives 12 &lt;= 8 + 4, so
		/// it is unused, while bit 3 is used. A sub index that matches no point returns false.
		/// </summary>
		public override bool IsIndexUnUsed(UInt16 usMainIdx, byte ucSubIdx, int iBitNo)
		{
			if( m_pSpAttribute == null) return false;

			Profile_401.IO_TYPE eType  = Profile_401.GetIO_TYPE( usMainIdx);

			if( eType == Profile_401.IO_TYPE.Other) return false;

			List<IOPoint> pList = m_dicIO_Points[usMainIdx]; // a index per module, no check for null

			int iBitSizePerPoint = pList[0]._iBitSize;

			int iNumPoints = pList.Count;
			int iBitCounter = 0;
			IOPoint pEach;
			for( int iEachIO = 0; iEachIO < iNumPoints; iEachIO++)
			{
				pEach = pList[iEachIO];
				if( pEach._ucSub == ucSubIdx)
				{
					if( m_pSpAttribute[eType] <=iBitCounter + iBitNo)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				iBitCounter += pEach._iBitSize;
			}

			return false;
		}


		public override UInt16 GetMainIdxForIOtype( Profile_401.IO_TYPE eType)
		{
			return m_aryDefaultIOIndex[(int)eType];
		}

		public override void SetEnabledState( Profile_401.IO_TYPE eType, DigitalEnabled eNewState)
		{
			if( eNewState == DigitalEnabled.Partly)
			{
				return;
			}

			if( m_pSpAttribute == null)
			{
				base.SetEnabledState( eType, eNewState);
			}
			
			UInt16 usMain = m_aryDefaultIOIndex[(int)eType]; 

			int iBitEach; 
			IOPoint pEach;
			// Only the leading m_aryNumObjects points change; points later in the list keep their
			// state.
			for( iBitEach = 0; iBitEach < m_aryNumObjects[(int)eType]; iBitEach++)
			{
				pEach = m_dicIO_Points[usMain][iBitEach]; // a list from start
				pEach._bEnabled = DigitalEnabled.Yes == eNewState ;
			}
		}
	 
		public override DigitalEnabled GetEnabledState( Profile_401.IO_TYPE eType  )
		{
			if( m_pSpAttribute == null)
			{
				return base.GetEnabledState( eType);
			}
			

			UInt16 usMain = m_aryDefaultIOIndex[(int)eType]; 

			int iBitEach;
			
			bool?  bFirstState = null; 
			IOPoint pEach;

			// Compares only the leading m_aryNumObjects points, so a point past them never makes
			// the result Partly.
			for( iBitEach = 0; iBitEach < m_aryNumObjects[(int)eType]; iBitEach++)
			{
				pEach = m_dicIO_Points[usMain][iBitEach]; // a list from start

				if( bFirstState != null)
				{
					if( bFirstState != pEach._bEnabled)
					{
						return DigitalEnabled.Partly;
					}
				}
				bFirstState = pEach._bEnabled;
			}
			
			if( !(bool)bFirstState)
			{
				return DigitalEnabled.No;
			}
			return DigitalEnabled.Yes;
		}


		public override void AfterSetOffsetNewlyAdded( AutoPDOHandler pPDOHandler)
		{
			base.AfterSetOffsetNewlyAdded( pPDOHandler);
		}


	 	public override ModularCaption CreateModularCaption(IOPoint pPoint, MappedObjectWrapper pObject)
		{
			return new ModularCaption( pPoint, pObject._pCanObject, new ParamStrategyLORMENEX( this));
		}
 
		/// <summary>
		/// For DIN and DOUT, the bit count picks a column of the index table and is rounded up to
		/// whole groups of 8, 16 or 32. For example, 12 bits take column 1 and 12/16 + 1 = 1
		/// object, 20 bits take column 0 and one object, and 0 bits take column 2 and no objects.
		/// Other types always use column 0 with groups of 16.
		/// </summary>
		protected override void LookForDefaultIO( AutoPDOHandler pPDOHandler)
		{
			if( m_pSpAttribute == null)
			{
				base.LookForDefaultIO( pPDOHandler);
				return;
			}

			int iNumPoints;
			
			foreach( Profile_401.IO_TYPE eType in Enum.GetValues(typeof(Profile_401.IO_TYPE)))
			{
				if( eType == Profile_401.IO_TYPE.Other)
				{
					continue;
				}
				if( eType == Profile_401.IO_TYPE.DIN || eType == Profile_401.IO_TYPE.DOUT)
				{
					iNumPoints = m_pSpAttribute[eType];
					if( iNumPoints <= 8)
					{
						m_aryDefaultIOIndex[(int)eType] = Profile_401.m_aryIO_Indices[(int)eType][2];
						m_aryNumObjects[(int)eType] = iNumPoints/8 + ((iNumPoints%8==0)?0:1);
					}
					else if( iNumPoints <= 16)
					{
						m_aryDefaultIOIndex[(int)eType] = Profile_401.m_aryIO_Indices[(int)eType][1];
						m_aryNumObjects[(int)eType] = iNumPoints/16 + ((iNumPoints%16==0)?0:1);
					}
					else
					{
						m_aryDefaultIOIndex[(int)eType] = Profile_401.m_aryIO_Indices[(int)eType][0];
						m_aryNumObjects[(int)eType] = iNumPoints/32 + ((iNumPoints%32==0)?0:1);
					}
				}
 
				else
				{
					iNumPoints = m_pSpAttribute[eType];
					m_aryDefaultIOIndex[(int)eType] = Profile_401.m_aryIO_Indices[(int)eType][0];
					m_aryNumObjects[(int)eType] = iNumPoints/16 + ((iNumPoints%16==0)?0:1);
				}
			}
		}

		/// <summary>
		/// Looks up the attribute by module ID; the other constructor uses a fixed attribute
		/// instead.
		/// </summary>
		public StrategyDigitalLORMENEX( UInt16 usModuleID, bool bUploaded) : base( bUploaded)
		{
			m_bUploaded = bUploaded;
			m_pSpAttribute = LORMENEXType.GetSpecialIndexList( usModuleID);
		}

		public StrategyDigitalLORMENEX( bool bUploaded) : base( bUploaded)
		{
			m_bUploaded = bUploaded;
			m_pSpAttribute = new LORMENEXType.ModuleSpecialAttribute(12,8,0,0);
		}

		public override int GetNumberOfBits(Profile_401.IO_TYPE eType, int iNumberOfBits)
		{
			if( m_pSpAttribute == null)
			{
				return iNumberOfBits;
			}
			return m_pSpAttribute[eType];
		}

		public override bool HasPoint( Profile_401.IO_TYPE eType)
		{
			if( m_pSpAttribute == null)
			{
				return base.HasPoint(eType);
			}

			return m_pSpAttribute[eType] != 0;
		}
	}

}
