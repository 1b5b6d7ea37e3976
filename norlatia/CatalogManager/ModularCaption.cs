using System;

using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.Misc;

namespace norlatia.CatalogManager
{
	/// <summary>
	/// Caption of the terminals of an object mapped to an I/O point of a modular device: the
	/// object's indices, then the position and name of the module that the terminal's bits belong
	/// to, then the terminal text. A terminal whose bits no module or channel uses is shown as
	/// unused.
	/// </summary>
	[Serializable]
	public class ModularCaption : CaptionGenerator
	{
		private IOPoint m_pPoint;
		private IObjectData m_pObject;
		private ParamStrategyGeneric m_pParam;

		public ModularCaption( IOPoint pPoint, IObjectData pObject, ParamStrategyGeneric pParam)
		{
			m_pPoint = pPoint;
			m_pObject = pObject;
			m_pParam = pParam;
		}

		public string GetCaption( ObjectPresentation ePresentation, int iTerminalNo)
		{
			// The first bit of the terminal inside the object, e.g. word terminal 2 starts at bit 32.
			int iBitNo = iTerminalNo * GetBitWidth( ePresentation);
			IModularUnit pModule = m_pPoint.GetConnectedModule( iBitNo);
			UInt16 usMain = m_pObject._pEDSObject._stOBJEDS.dwMainIndex;
			byte ucSub = m_pObject._pEDSObject._stOBJEDS.dwSubIndex;

			if( pModule == null)
			{
				return String.Format( "[{0:x4}.{1:x2}] {2}", usMain, ucSub, StringTbl.Term_Unused);
			}

			string strTerminal;
			if( m_pParam.IsUnused( m_pPoint, iBitNo))
			{
				strTerminal = StringTbl.Term_Unused;
			}
			else
			{
				strTerminal = DefaultCaption.GetTerminalText( ePresentation, iTerminalNo);
			}
			return DefaultCaption.Format( usMain, ucSub, String.Format( "#{0} {1}", pModule._iPosition, pModule._strName), strTerminal);
		}

		private static int GetBitWidth( ObjectPresentation ePresentation)
		{
			switch( ePresentation)
			{
				case ObjectPresentation.eULONG:
					return 64;
				case ObjectPresentation.eDWord:
					return 32;
				case ObjectPresentation.eWord:
					return 16;
				case ObjectPresentation.eByte:
					return 8;
				default:
					return 1;
			}
		}
	}

	/// <summary>
	/// Tells ModularCaption which channels of a generic module are unused: none, all channels of
	/// an I/O point are used.
	/// </summary>
	[Serializable]
	public class ParamStrategyGeneric
	{
		public virtual bool IsUnused( IOPoint pPoint, int iBitNo)
		{
			return false;
		}
	}

	/// <summary>
	/// For a LORMENEX digital module with a fixed channel count, the bits past that count are
	/// unused (StrategyDigitalLORMENEX.IsIndexUnUsed).
	/// </summary>
	[Serializable]
	public class ParamStrategyLORMENEX : ParamStrategyGeneric
	{
		private StrategyDigitalLORMENEX m_pStrategy;

		public ParamStrategyLORMENEX( StrategyDigitalLORMENEX pStrategy)
		{
			m_pStrategy = pStrategy;
		}

		public override bool IsUnused( IOPoint pPoint, int iBitNo)
		{
			return m_pStrategy.IsIndexUnUsed( pPoint._usMain, pPoint._ucSub, iBitNo);
		}
	}
}
