/*
 * Reports a problem with a whole module rather than with one object, identified by module ID. The
 * constructor fixes the code, the message and whether the problem counts as an error, all from the
 * module error code. The overrides report those values with node ID 0.
 */
using System;

using Misc = norlatia.Misc;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CatalogManager;



namespace norlatia.CoBrickWrappers.Misc
{
	public class ModuleError : ErrorInfoCoBrick
	{
		/// <summary>
		/// Set only for Error and DuplicateFixed; otherwise it stays false, so Ignore and OK report
		/// as warnings.
		/// </summary>
		bool m_pIsError;

		UInt16 m_usErrorCode;
		UInt16 m_usModuleID;
		string m_strMessage;
		ModuleErrorCode m_eModError;

		public override ErrorSeverity _eSeverity
		{
			get
			{
				if( m_pIsError )
					return ErrorSeverity.eError;
				else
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
				return string.Format( StringTbl.Module_ID  , m_usModuleID );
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

		public ModuleError( UInt16 usModuleID, ModuleErrorCode eModError	)
		{
			m_usModuleID	= usModuleID;
			m_eModError		= eModError;

			// OK keeps code 0 and a null message; any value not listed throws ArgumentException.
			switch( eModError )
			{

			case ModuleErrorCode.OK:
				m_usErrorCode	= 0;
				break;
			case ModuleErrorCode.Ignore:
                m_usErrorCode = 1051;
				m_strMessage	= Messages.IMP_IGNORED_MODULE;
				break;

			case ModuleErrorCode.Error:
                m_usErrorCode = 1050;
				m_pIsError = true;
				m_strMessage = Messages.IMP_INVALID_MODULE;
				break;

			case ModuleErrorCode.DuplicateFixed:
				m_pIsError = true;
				m_usErrorCode = 1080;
				m_strMessage = Messages.IMP_DUP_FIXEDOBJECT;
				break;

			default:
				throw new ArgumentException();
			}
		}
	}
}
