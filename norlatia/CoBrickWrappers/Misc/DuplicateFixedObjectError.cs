/*
 * Reports an object-related error tied to a module, carrying the module ID so that its position
 * text names both the object main index and the module.
 */
using System;

using Misc = norlatia.Misc;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CatalogManager;



namespace norlatia.CoBrickWrappers.Misc
{
	public class DuplicateFixedObjectError : ObjectRelatedError
	{
		private UInt16 m_usModuleID;

		public override String _strPosition
		{
			get
			{
				return string.Format( StringTbl.ERR_DLG_MOD_OBJECT, m_usMainIdx, m_usModuleID );
			}
		}

		public DuplicateFixedObjectError( UInt16 usModuleID, UInt16 usMainIdx, CANObjectWrapper.ObjectConsistency eConsistency )
			: base( usMainIdx, eConsistency )
		{
			m_usModuleID = usModuleID;
			// An unlisted consistency value makes this throw ArgumentException.
			TranslateErrorCode( eConsistency, out m_strMessage,out m_usErrorCode, out m_bCorrectable );
		}
	}
}
