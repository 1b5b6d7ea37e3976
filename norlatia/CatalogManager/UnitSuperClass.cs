/*
 * Base class for coupler and module units. It holds their IO points grouped by main index, their
 * catalog name, order code and revision, their device information and their strategy. The point
 * dictionary exists from construction, so a strategy can take a reference to it before the derived
 * constructor fills it.
 */
using System;
using System.Collections.Generic;
using norlatia.CoBrickWrappers.Misc;//for CANObjectWrapper

using norlatia.CoBrickWrappers.CoBrickNode;
using Belrilor.BrickInterop.CanOpen;
using norlatia.GenericIO;
using System.Windows.Forms;

using m_pPDOWrapper = System.Collections.Generic.Dictionary<byte, norlatia.CoBrickWrappers.Misc.CANObjectWrapper>;

using norlatia.LORMENEX_Configuration;

namespace norlatia.CatalogManager
{
	[Serializable]
	public abstract class UnitSuperClass
	{
		protected UnitSuperClass() { }
	
		#region for property 
		/// <summary>
		/// True as soon as any IO point has a variable assigned; false for a unit with no points.
		/// </summary>
		public virtual bool _bIsVarAssigned
		{
			get
			{
				foreach( KeyValuePair<ushort, List<IOPoint>> pkvpEach in m_dicIO_Points)
				{
					foreach( IOPoint each in pkvpEach.Value)
					{
						if(each._bIsVarAssigned)
						{
							return true;
						}
					}
				}

				return false;
			}
		}


		protected Dictionary<ushort, List<IOPoint>> m_dicIO_Points = new Dictionary<ushort, List<IOPoint>>();

		public StrategyGeneric _pStrategy
		{
			get{ return m_pStrategy; }
		}

		public Dictionary<ushort, List<IOPoint>> _dicIO_Points
		{
			get{ return m_dicIO_Points; }
		}

		public DeviceInformationModular _pDeviceInformation
		{
			get{ return m_pDeviceInformation; }
		}

		protected string m_strName;
		public string _strName
		{
			get{ return m_strName; }
		}

		protected string m_strOrderCode;
		public string _strOrderCode
		{
			get{ return m_strOrderCode; }
		}

		protected string m_strRevision;
		public string _strRevision
		{
			get{ return m_strRevision; }
		}

		/// <summary>
		/// Set to true by the BaseCoupler and ConnectedModule constructors; it is not read in this
		/// class.
		/// </summary>
		protected bool m_bNewlyAdded;

		protected DeviceInformationModular m_pDeviceInformation;

		protected StrategyGeneric m_pStrategy;

        #endregion

	}
}
