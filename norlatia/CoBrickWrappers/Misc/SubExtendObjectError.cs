/*
 * Reports an object error scoped to a module and addressed only by main index, with position text
 * naming the index and the module. Equality compares the main index and the module ID, and
 * EDSClean queues limit corrections for the module's object.
 */
using System;

using Misc = norlatia.Misc;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CatalogManager;



namespace norlatia.CoBrickWrappers.Misc
{
	public class SubExtendObjectError : ObjectRelatedError
	{
		private ushort m_usModuleID;
		public override String _strPosition
		{
			get
			{
				return string.Format( StringTbl.ERR_DLG_MOD_OBJECT, m_usMainIdx, m_usModuleID );
			}
		}

		public override bool Equal( ErrorInfoCoBrick pError )
		{
			if( pError is SubExtendObjectError )
			{
				SubExtendObjectError pObjErr = (SubExtendObjectError)pError;

				if( 	( m_usMainIdx != pObjErr.m_usMainIdx ) 
					||	( m_usModuleID != pObjErr.m_usModuleID )
					)
					return false;
				else
					return true;
			}
			else
				return false ;
		}
		public UInt16 _usMainIdx
		{
			get
			{
				return m_usMainIdx;
			}
		}

		public override void EDSClean( IEDSCleaner pEDSFile )
		{
			switch( m_eConsistency )
			{
				case CANObjectWrapper.ObjectConsistency.IllegalRange:
				case CANObjectWrapper.ObjectConsistency.IllegalDefaultValue:
					m_bCorrectable = true;
					// Range and default-value errors queue high and low limits with the flag
					// false; other consistencies queue nothing.
					pEDSFile.AddObject( m_usModuleID, m_usMainIdx, EDSFile.Operation.HighLimit, false );
					pEDSFile.AddObject( m_usModuleID, m_usMainIdx, EDSFile.Operation.LowLimit, false );
					break;
			}
		}

		public SubExtendObjectError( UInt16 usModuleID, UInt16 usMainIdx, CANObjectWrapper.ObjectConsistency eConsistency )
			: base( usMainIdx, eConsistency )
		{
			m_usModuleID = usModuleID;
			// Fills the message, code and correctability; an unlisted consistency throws
			// ArgumentException.
			TranslateErrorCode( eConsistency, out m_strMessage, out m_usErrorCode, out m_bCorrectable );
		}
	}
}
