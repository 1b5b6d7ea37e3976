/*
 * Reports an object error inside a specific module, adding the module ID to equality, to the
 * position text and to the corrections queued into an EDS cleaner. Otherwise it behaves as
 * ObjectError, whose constructor fills the message, code and correctability.
 */
using System;

using Misc = norlatia.Misc;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CatalogManager;


namespace norlatia.CoBrickWrappers.Misc
{
	public class FixedObjectError : ObjectError
	{
		private UInt16 m_usModuleID;
	    /// <summary>
	    /// Matches only another FixedObjectError with the same main index, sub-index and module ID;
	    /// the index check is delegated to ObjectError.Equal.
	    /// </summary>
	    public override bool Equal( ErrorInfoCoBrick pError )
		{
			if( pError is FixedObjectError )
			{
				FixedObjectError pFObj = (FixedObjectError)pError;
				if( !base.Equal( pFObj ) )
					return false;

				if( m_usModuleID != pFObj.m_usModuleID )
					return false;

				return true;
			}
			else
				return false ;		
		}

		public override string _strPosition
		{
			get
			{
				if( !m_bArray )
					return string.Format( StringTbl.ERR_DLG_OBJECT_Fixed_Mod_NoArray, m_usMainIdx, m_usModuleID );
				else
					return string.Format( StringTbl.ERR_DLG_OBJECT_Fixed_Mod, m_usMainIdx, m_ucSubIdx, m_usModuleID );
			}
		}

		/// <summary>
		/// Range and default-value errors queue high and low limit corrections for the module's
		/// object, using the sub-index only for arrays. An illegal COB-ID queues a default-value
		/// correction, and other consistencies queue nothing.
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
						pEDSFile.AddObject( m_usModuleID, m_usMainIdx, m_ucSubIdx, EDSFile.Operation.HighLimit );
						pEDSFile.AddObject( m_usModuleID, m_usMainIdx, m_ucSubIdx, EDSFile.Operation.LowLimit );
					}
					else
					{
						pEDSFile.AddObject( m_usModuleID, m_usMainIdx, EDSFile.Operation.HighLimit, true );
						pEDSFile.AddObject( m_usModuleID, m_usMainIdx, EDSFile.Operation.LowLimit, true );
					}
					break;

				case CANObjectWrapper.ObjectConsistency.IllegalCOBID:
					m_bCorrectable = true;
					pEDSFile.AddObject( m_usModuleID, m_usMainIdx, m_ucSubIdx, EDSFile.Operation.DefaultValue );
					break;
			}
		}
		
		public FixedObjectError( UInt16 usModuleID, UInt16 usMainIdx, byte ucSubIdx, bool bArray, CANObjectWrapper.ObjectConsistency eConsistency )
			: base( usMainIdx, ucSubIdx, bArray, eConsistency )
		{
			m_usModuleID = usModuleID;
		}
	}
}
