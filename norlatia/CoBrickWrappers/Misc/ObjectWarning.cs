/*
 * Turns an object-related error into a warning that reuses the original error's position text. The
 * constructor picks the code and message from the original's consistency. For any consistency
 * other than range, default-value or COB-ID problems, both stay at their defaults: a null message
 * and code 0.
 */
using System;

using Misc = norlatia.Misc;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CatalogManager;



namespace norlatia.CoBrickWrappers.Misc
{
	public class ObjectWarning : ErrorInfoCoBrick
	{
		ErrorInfoCoBrick m_pOriginalError;
		string m_strMessage;
		UInt16 m_usErrorCode;

		public override ErrorSeverity _eSeverity
		{
			get
			{
				return ErrorSeverity.eWarning;
			}
		}

		public override string _strMessage
		{
			get
			{
				return m_strMessage;
			}
		}

		public override string _strPosition
		{
			get
			{
				// Read from the wrapped error on each call, so it follows that error's own
				// position override.
				return m_pOriginalError._strPosition;
			}
		}

		public override string _strSeverityText
		{
			get
			{
				return GetSeverityText( _eSeverity );
			}
		}


		public override UInt16 _usNodeID
		{
			get
			{
				return 0;
			}
		}

		public override UInt16 _usErrorCode
		{
			get
			{
				return m_usErrorCode;
			}
		}

        /// <summary>
        /// Overridden as a no-op, so a warning queues no corrections.
        /// </summary>
        public override void EDSClean(IEDSCleaner pEDSFile) { }		

		public ObjectWarning( ObjectRelatedError pOriginalError )
		{
			m_pOriginalError = pOriginalError;

			switch( pOriginalError._eConsistency )
			{
				case CANObjectWrapper.ObjectConsistency.IllegalRange:
				case CANObjectWrapper.ObjectConsistency.IllegalDefaultValue:
                    m_usErrorCode = 1070;
					m_strMessage = Messages.VALUE_RANGE_IGNORED;
					break;

				case CANObjectWrapper.ObjectConsistency.IllegalCOBID:
                    m_usErrorCode = 1072;
					m_strMessage = Messages.IMP_INVALID_COB_DEFAULT;
                    break;
			}
		}
	}
}
