/*
 * Gathers the entries of a library ErrorList into this list, dropping fixed codes and
 * info-severity entries and recording whether any error or fatal error was seen. The other members
 * query or edit the gathered entries: filtering by severity, removing a node's entries, checking a
 * node for EDS/DCF mismatch codes, and adding warnings for earlier object errors that no longer
 * occur. The string-only constructor starts empty, with _bError false.
 */
using System.Collections.Generic;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.Misc
{
	public class ErrorInfoCoBricks : List<ErrorInfoCoBrick>
	{
		#region Error value constants

		private const uint E_GEN_NOTFOUND = 0xA0010001;
		private const uint E_GEN_INVALIDDATATYPE = 0xA0010003;

		#endregion

		private List<ErrorInfoCoBrick> m_lstErrors = new List<ErrorInfoCoBrick>();
		private List<byte> m_lstMissingSlaveIDs = new List<byte>();
		/// <summary>
		/// Set only by the ErrorList constructor; later Add calls never update it.
		/// </summary>
		private bool m_bError;
		private string m_strCatalogKey;

		public ErrorInfoCoBricks(string strCatalogKey)
		{
			m_strCatalogKey = strCatalogKey;
		}

		public ErrorInfoCoBricks(ErrorList aryErrors, string strCatalogKey = null)
		{
			m_lstErrors = new List<ErrorInfoCoBrick>();
			m_lstMissingSlaveIDs = new List<byte>();
			m_strCatalogKey = strCatalogKey;

			int iNumErrors;
			int iErrorNo = 0;
			object pContext = null;

			if (aryErrors != null)
			{
				aryErrors.GetCount(out iNumErrors);

				// Next is relied on to update iNumErrors; the loop ends only when it reaches zero.
				while (iNumErrors != 0)
				{
					aryErrors.Next(ref iNumErrors, ref iErrorNo, ref pContext);

					switch ((uint)iErrorNo)
					{
						// These three codes are dropped before any severity check.
						case 0x6008002D:
						case 0x60080036:
						case 0xA0005392:
							continue;

						// Invalid data type errors are skipped only for the master at node 127.
						case E_GEN_INVALIDDATATYPE:
							if (((ErrorContext)pContext).dwNodeID == 127)
							{
								//Do not report wrong device type error of the master device
								continue;
							}
							break;

						default:
							break;
					}//switch

					// Info entries are not kept; error and fatal entries set the flag; any other
					// severity is kept without setting it.
					if (ErrorInfoCoBrick.GetSeverity(iErrorNo) != ErrorSeverity.eInfo)
					{
						if (ErrorInfoCoBrick.GetSeverity(iErrorNo) == ErrorSeverity.eError ||
							ErrorInfoCoBrick.GetSeverity(iErrorNo) == ErrorSeverity.eFatalError)
							m_bError = true;

						Add(new ErrorInfoCoBrick((ErrorContext)pContext, iErrorNo));
					}

				}
				//Note that the ErrorList object never gets disposed unless you call Dispose on the object.
				aryErrors.Dispose();
			}
		}

		/// <summary>
		/// Returns the same shared list on every call, cleared and refilled each time, so an
		/// earlier result changes with the next call.
		/// </summary>
		public List<ErrorInfoCoBrick> GetErrors()
		{
			m_lstErrors.Clear();

			foreach (ErrorInfoCoBrick hInfo in this)
			{
				if (hInfo._eSeverity == ErrorSeverity.eError ||
					hInfo._eSeverity == ErrorSeverity.eFatalError)
				{
					m_lstErrors.Add(hInfo);
				}
			}
			return m_lstErrors;
		}

		public void SetMissingSlave(ushort usID)
		{
			// Removal works on a copy, since changing a List while enumerating it with foreach
			// throws InvalidOperationException.
			List<ErrorInfoCoBrick> lstRemains = new List<ErrorInfoCoBrick>(this);

			foreach (ErrorInfoCoBrick hError in this)
			{
				if (hError._usNodeID == usID)
					lstRemains.Remove(hError);
			}

			Clear();
			AddRange(lstRemains);
		}

		/// <summary>
		/// False if any entry for the node carries one of the three codes; true otherwise,
		/// including for an empty list.
		/// </summary>
		public bool CheckEDS_cDCF_Consistency(ushort usNodeID)
		{
			foreach (ErrorInfoCoBrick hError in this)
			{
				if (hError._usNodeID == usNodeID)
				{
					switch ((uint)hError._iInternalErrNo)
					{
						case 0xA0005389:
						case E_GEN_NOTFOUND:
						case E_GEN_INVALIDDATATYPE:
							return false;
					}
				}
			}

			return true;

		}

		/// <summary>
		/// Each earlier error with no Equal match here is added as an ObjectWarning when it is an
		/// ObjectRelatedError; others are ignored.
		/// </summary>
		public void AutoCorrected(ErrorInfoCoBricks pPreviousErrors)
		{
			bool bFound;

			foreach (ErrorInfoCoBrick hPrevError in pPreviousErrors)
			{
				bFound = false;

				foreach (ErrorInfoCoBrick hError in this)
				{
					if (hPrevError.Equal(hError))
					{
						bFound = true;
						break;
					}
				}

				if (!bFound)
				{
					if (hPrevError is ObjectRelatedError)
					{
						Add(new ObjectWarning((ObjectRelatedError)hPrevError));
					}
				}
			}
		}

		/// <summary>
		/// True as soon as one entry is correctable; false for an empty list.
		/// </summary>
		public bool CanBeCorrected()
		{
			foreach (ErrorInfoCoBrick hError in this)
			{
				if (hError._bCorrectable)
					return true;
			}
			return false;
		}

		public string _strCatalogKey
		{
			get
			{
				return m_strCatalogKey;
			}
		}

		public bool _bError
		{
			get
			{
				return m_bError;
			}
		}

	}//class ErrorInfoCoBricks
}
