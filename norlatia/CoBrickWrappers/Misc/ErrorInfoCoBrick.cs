/*
 * Wraps an error number from the CANopen interop layer, together with the context it arose in, as
 * an IErrorItem. The constructor takes a code and message from the number's low 12 bits.
 * _eSeverity reads the number's top two bits on each call, and _strPosition formats the context
 * according to its kind. Subclasses built through the protected constructor override these
 * accessors and the Equal and EDSClean hooks, which do nothing here.
 */
using System;

using Misc = norlatia.Misc;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CatalogManager;



namespace norlatia.CoBrickWrappers.Misc
{
	public class ErrorInfoCoBrick : IErrorItem
	{
		private ErrorContext m_stContext;

		/// <summary>
		/// The full error number as received; it is kept unmasked so that GetSeverity can read its
		/// top bits.
		/// </summary>
		private int m_iInternalErrNo;
		public string m_strErrMessage;
		public int m_iErrorCode;

		public virtual bool _bCorrectable
		{
			get
			{
				return false;
			}
		}

		public int _iInternalErrNo
		{
			get
			{
				return m_iInternalErrNo;
			}
		}

		/// <summary>
		/// Converts the CoBrick Severity to the local ErrorSeverity
		/// </summary>
		static public ErrorSeverity GetSeverity(int iErrno)
		{
			// The mask keeps the result in 0..3 even for negative numbers, where the shift is
			// arithmetic: 0x80000000 gives -2 after the shift and 2 after the mask, so the result
			// is eError.
			int iCoBrickSeverity = (iErrno >> 30) & 0x03; // Bits 30-31

			switch( iCoBrickSeverity )
			{
				case 0:
					{
						// Hack by changing a XXX_ERR_WARNING / XXX_ERR_INFO to XXX_SUCCESSFUL_SINCE_DIFFERENT_SERIAL for EDDRW and SPEED to an Error
						if ( ( 0x2008117A == iErrno ) || ( 0x2008117B == iErrno ) )
							return ErrorSeverity.eError;
						else
							return ErrorSeverity.eInfo;
					}

				case 1:
					return ErrorSeverity.eWarning;

				case 2:
					return ErrorSeverity.eError;

				case 3:
					return ErrorSeverity.eFatalError;

				default:
					return ErrorSeverity.eFatalError;
			}
		}

		/// <summary>
		/// Maps a severity to its label; any value outside the four known ones gets the fatal-error
		/// label.
		/// </summary>
		static public string GetSeverityText( ErrorSeverity eSeverity )
		{
			switch( eSeverity )
			{
				case ErrorSeverity.eFatalError:
					return StringTbl.ERR_DLG_FATALERROR;

				case ErrorSeverity.eError:
					return StringTbl.ERR_DLG_ERROR;

				case ErrorSeverity.eWarning:
					return StringTbl.ERR_DLG_WARNING;

				case ErrorSeverity.eInfo:
					return StringTbl.ERR_DLG_INFO;

				default:
					return StringTbl.ERR_DLG_FATALERROR;
			}
		}


		//############ IErrorItem Interface ##########################
		public virtual UInt16 _usErrorCode
		{
			get
			{
				return (UInt16)m_iErrorCode;
			}
		}

		public virtual UInt16 _usNodeID
		{
			get
			{
				// The context's node ID is cast down to 16 bits, so any higher bits are dropped.
				return (UInt16)m_stContext.dwNodeID;
			}
		}

		public virtual ErrorSeverity _eSeverity
		{
			get
			{
				return GetSeverity( m_iInternalErrNo );
			}
		}

		public virtual string _strSeverityText
		{
			get
			{
				return GetSeverityText( this._eSeverity );
			}
		}

		public virtual string _strMessage
		{
			get
			{
				return m_strErrMessage;
			}
		}

		public virtual string _strPosition
		{
			get
			{
				string strTPDO			= StringTbl.ERR_DLG_TPDO;
				string strRPDO			= StringTbl.ERR_DLG_RPDO;
                string strInput			= StringTbl.ERR_DLG_INPUT;
                string strOutput		= StringTbl.ERR_DLG_OUTPUT;

				// Each context kind reads only its own member of the context; invalid, empty and
				// unlisted kinds yield an empty string.
				switch( m_stContext.eKind )
				{

				case ErrorContextKind.ecInvalid:
					return String.Empty;

				case ErrorContextKind.ecEmpty:
					return String.Empty;

				case ErrorContextKind.ecObject:
					return String.Format( StringTbl.ERR_DLG_OBJECT, m_stContext.Object.dwMain, m_stContext.Object.dwSub );

				case ErrorContextKind.ecPDOtype:
					return( m_stContext.PDOtype.bIsInNotOut ? strRPDO: strTPDO );

				case ErrorContextKind.ecPDO:
					return String.Format( "{0}{1}", m_stContext.PDO.bIsInNotOut ? strTPDO: strRPDO, m_stContext.PDO.dwPDOno );


				case ErrorContextKind.ecPDOCOBID:
					return String.Format( StringTbl.ERR_DLG_COB_ID, m_stContext.PDOCOBID.bIsInNotOut ? strRPDO: strTPDO, m_stContext.PDOCOBID.dwPDOno, m_stContext.PDOCOBID.dwCOBID );


				case ErrorContextKind.ecPDOmapp:
					return String.Format( StringTbl.ERR_DLG_PDO_MAPP, m_stContext.PDOmapp.bIsInNotOut ? strRPDO: strTPDO, m_stContext.PDOmapp.dwPDOno, m_stContext.PDOmapp.wEntry );


				case ErrorContextKind.ecPItype:
					return String.Format( StringTbl.ERR_DLG_PITYPE, m_stContext.PItype.bIsInNotOut ? strOutput : strInput );


				case ErrorContextKind.ecNWVdatatype:
					return String.Format( StringTbl.ERR_DLG_NVTYPE, m_stContext.NWVdatatype.bIsInNotOut ? strOutput : strInput , m_stContext.NWVdatatype.DataType.ToString() );


				case ErrorContextKind.ecCOBID:
					return String.Format( StringTbl.ERR_DLG_PDO_COB_ID,  m_stContext.COBID.dwCOBID );


				case ErrorContextKind.ecCiAprofile:
					return String.Format( StringTbl.ERR_DLG_CIA_PROFILE,  m_stContext.CiAprofile.dwNumber );


				case ErrorContextKind.ecDeviceKey:
					return String.Format( StringTbl.ERR_DLG_CATALOG_KEY,  m_stContext.DeviceKey.bsKey );

				default:
					return string.Empty;
				}
			}
		}
		//############ -IErrorItem Interface ##########################

		public ErrorInfoCoBrick( ErrorContext pContext, int iErrNo )
		{
			m_stContext			= pContext;

			m_iInternalErrNo	= iErrNo;

			// Only the low 12 bits select the case, so the same code is recognised whatever the
			// upper bits hold; for example, 0x20080385 lands on 0x0385 and gets code 2002.
			switch( m_iInternalErrNo & 0x0000FFF )	//RemotE 1.6.6 compatibility
			{
				case 0x0001:
                    m_iErrorCode = 2001;
                    m_strErrMessage = Messages.ERMSG_UPL_MISSING_OBJECT;
					break;
				case 0x0389:
                    m_strErrMessage = Messages.ERMSG_UPL_IDENTIFICATION;
                    m_iErrorCode = 2008;
					break;
                case 0x0385:
                    m_strErrMessage = Messages.ERMSG_UPL_MISSING_DEVICE;
                    m_iErrorCode = 2002;
                    break;

				default:
					// Other numbers keep those low 12 bits as the code, so it always fits the
					// UInt16 that _usErrorCode returns.
					m_iErrorCode = m_iInternalErrNo & 0x00000FFF;
					// A code the plug-in has no text for gets the interop layer's text.
					m_strErrMessage = ErrorTranslator.Translate( (uint)iErrNo ) ?? Belrilor.BrickInterop.CanOpen.ErrorTranslator.HRESULTtoMessage( iErrNo );
					break;
			}
		}

		/// <summary>
		/// Leaves the context, number, code and message at their defaults; subclasses that use it
		/// override the accessors that would read them.
		/// </summary>
		protected ErrorInfoCoBrick()
		{
		}

        public virtual void EDSClean(IEDSCleaner pEDSFile) { }
		
		/// <summary>
		/// A base error never matches any other error; subclasses override this to compare their
		/// indices.
		/// </summary>
		public virtual bool Equal( ErrorInfoCoBrick pError )
		{
			return false;
		}		
	}
}
