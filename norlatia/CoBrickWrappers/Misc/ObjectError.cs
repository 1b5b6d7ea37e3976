/*
 * Reports a consistency problem in one object, addressed by main index and sub-index. The
 * constructor turns the consistency into a message, code and correctability through
 * ObjectRelatedError. EDSClean queues the matching correction into an EDS cleaner, and the node ID
 * is always 0.
 */
using System;

using Misc = norlatia.Misc;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CatalogManager;



namespace norlatia.CoBrickWrappers.Misc
{
	public class ObjectError : ObjectRelatedError
	{
		protected byte m_ucSubIdx;
		/// <summary>
		/// True when the object is an array, so that the sub-index belongs in the position text and
		/// in limit corrections.
		/// </summary>
		protected bool m_bArray;

		public override String _strPosition
		{
			get
			{
				if( m_bArray )
					return string.Format( StringTbl.ERR_DLG_OBJECT, m_usMainIdx, m_ucSubIdx );
				else
					return string.Format( StringTbl.ERR_DLG_OBJECT_NoArray, m_usMainIdx );

			}
		}

		public override ushort _usNodeID
		{
			get
			{
				return 0;
			}
		}

		public ushort _usMainIdx
		{
			get
			{
				return m_usMainIdx;
			}

		}

		public byte _ucSubIdx
		{
			get
			{
				return m_ucSubIdx;
			}

		}

		/// <summary>
		/// Marks the error correctable and queues corrections: high and low limits for range or
		/// default-value errors, or a default value for an illegal COB-ID. Other consistencies
		/// queue nothing.
		/// </summary>
		public override void EDSClean( IEDSCleaner pEDSFile )
		{
			switch( m_eConsistency )
			{
				case CANObjectWrapper.ObjectConsistency.IllegalRange:
				case CANObjectWrapper.ObjectConsistency.IllegalDefaultValue:
					m_bCorrectable = true;
					if( m_bArray )
					{
						pEDSFile.AddObject( m_usMainIdx, m_ucSubIdx, EDSFile.Operation.HighLimit );
						pEDSFile.AddObject( m_usMainIdx, m_ucSubIdx, EDSFile.Operation.LowLimit );
					}
					else
					{
						pEDSFile.AddObject( m_usMainIdx, EDSFile.Operation.HighLimit );
						pEDSFile.AddObject( m_usMainIdx, EDSFile.Operation.LowLimit );
					}
					break;

				case CANObjectWrapper.ObjectConsistency.IllegalCOBID:
					m_bCorrectable = true;
					pEDSFile.AddObject( m_usMainIdx, m_ucSubIdx, EDSFile.Operation.DefaultValue );
					break;
			}
		}
		
		public override bool Equal( ErrorInfoCoBrick pError )
		{
			if( pError is ObjectError )
			{
				ObjectError pObjErr = (ObjectError)pError;

				// Equality ignores the array flag and the consistency; because FixedObjectError
				// derives from this class, this also matches one with the same indices whatever
				// its module ID.
				if( 	( m_usMainIdx == pObjErr.m_usMainIdx ) 
					&&	( m_ucSubIdx == pObjErr.m_ucSubIdx) 
					)
					return true;
				else
					return false;				
			}
			else
				return false ;
		}

		public ObjectError( UInt16 usMainIdx, byte ucSubIdx, bool bArray, CANObjectWrapper.ObjectConsistency eConsistency )
			: base( usMainIdx, eConsistency )
		{
			m_ucSubIdx = ucSubIdx;
			m_bArray = bArray;
			TranslateErrorCode( eConsistency, out m_strMessage, out m_usErrorCode, out m_bCorrectable );
		}
	}
}
