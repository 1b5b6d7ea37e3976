/*
 * Base for errors tied to one object main index. Severity is always eError and the node ID is
 * always 0. The code, message and correctability sit in protected fields that subclass
 * constructors fill by calling TranslateErrorCode, since this constructor stores only the index
 * and the consistency. EDSClean overrides in subclasses may later set the correctable flag.
 */
using System;

using Misc = norlatia.Misc;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CatalogManager;



namespace norlatia.CoBrickWrappers.Misc
{
	public class ObjectRelatedError : ErrorInfoCoBrick
	{
		protected UInt16 m_usMainIdx;
		protected UInt16 m_usErrorCode;
		protected String m_strMessage;
		/// <summary>
		/// Kept so that EDSClean overrides and ObjectWarning can choose their action from it.
		/// </summary>
		protected CANObjectWrapper.ObjectConsistency m_eConsistency;
		protected bool	m_bCorrectable;

		public CANObjectWrapper.ObjectConsistency _eConsistency
		{
			get
			{
				return m_eConsistency;
			}
		}


		//############ IErrorItem Interface ##########################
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
		
		public override String _strMessage
		{
			get
			{
				return m_strMessage;
			}
		}

		public override bool _bCorrectable
		{
			get
			{
				return m_bCorrectable;
			}
		}

		/// <summary>
		/// Fixed at eError; correctability does not lower it.
		/// </summary>
		public override ErrorSeverity _eSeverity
		{
			get
			{
				return ErrorSeverity.eError;
			}
		}

		public override String _strSeverityText
		{
			get
			{
				return GetSeverityText( _eSeverity );
			}
		}
		//############ -IErrorItem Interface ##########################

		public ObjectRelatedError( UInt16 usMainIdx, CANObjectWrapper.ObjectConsistency eConsistency )
		{
			m_usMainIdx		= usMainIdx;
			m_eConsistency	= eConsistency;
		}

		/// <summary>
		/// Maps each handled consistency to a message and a code between 1060 and 1080; only
		/// IllegalRange, IllegalDefaultValue and IllegalCOBID come out auto-correctable.
		/// </summary>
		static protected void TranslateErrorCode( CANObjectWrapper.ObjectConsistency eConsistency,
			out string strMessage, out ushort usErrorCode, out bool bAutoCorrectable )
		{
			// Set up front so that every case that does not change it leaves the flag false.
			bAutoCorrectable = false;

			switch( eConsistency )
			{
				case CANObjectWrapper.ObjectConsistency.UnknownObjectType:
                    strMessage = Messages.IMP_INVALID_OBJECTTYPE;
                    usErrorCode = 1061;
					break;

				case CANObjectWrapper.ObjectConsistency.UnknownDataType:
                    strMessage = Messages.IMP_INVALID_DATA_TYPE;
                    usErrorCode = 1064;
					break;

				case CANObjectWrapper.ObjectConsistency.UnknownAccessType:
                    strMessage = Messages.IMP_INVALID_ACC_TYPE;
                    usErrorCode = 1063;
					break;

				case CANObjectWrapper.ObjectConsistency.UnclearAccessTypeMapObject:
                    strMessage = Messages.IMP_INVALID_PDO_ACC_TYPE;
                    usErrorCode = 1065;
					break;

				case CANObjectWrapper.ObjectConsistency.IllegalRange:
					strMessage = Messages.IMP_INVALID_RANGE;
					usErrorCode = 1060;
					bAutoCorrectable = true;
					break;

				// RemotE 1.6.6 compatibility
				case CANObjectWrapper.ObjectConsistency.IllegalDefaultValue:
                    strMessage = Messages.IMP_INVALID_DEF_VALUE;
                    usErrorCode = 1062;
					bAutoCorrectable = true;
					break;

				case CANObjectWrapper.ObjectConsistency.NullObject:
					strMessage = Messages.IMP_NULL_OBJECT;
                    usErrorCode = 1066;
					break;

				case CANObjectWrapper.ObjectConsistency.MissingDefinition:
					strMessage = Messages.IMP_MISSING_DEF;
                    usErrorCode = 1067;
					break;

				case CANObjectWrapper.ObjectConsistency.IllegalCOBID:
					bAutoCorrectable = true;
					strMessage = Messages.IMP_INVALID_COB_DEFAULT;
                    usErrorCode = 1068;
					break;

				// Shares code 1080 and its message with ModuleError's DuplicateFixed case.
				case CANObjectWrapper.ObjectConsistency.DuplicateFixed:
					strMessage = Messages.IMP_DUP_FIXEDOBJECT;
					usErrorCode = 1080;
					break;	

				default:
					// Any other consistency value throws, so a caller must pass only one of the
					// listed cases.
					throw new ArgumentException();
			}
		}
	}
}
