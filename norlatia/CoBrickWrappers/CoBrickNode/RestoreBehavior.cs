using System;
using System.Collections;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
	[Serializable]
	/// <summary>
	/// High-level class representing the Restore Behavior of a CoBrick
	/// </summary>
	public class RestoreBehavior
	{
		#region Public structure

		/// <summary>
		/// Structure that stores the sub-index of a restore behavior indicated in a CoBrick EDS file
		/// </summary>
		[Serializable]
		public struct SubIndex
		  : IComparable
		{
			/// <summary>
			/// Index indicated in EDS file
			/// N.B: the indices have a consequence in CoBrick to indicate the behaviour:
			/// Index 0 indicates no restore function for this CoBrick
			/// Index 1, 2 and 3 indicates a restore prior to pre-operational, start up and operational state
			/// Other indices indicates no specific behaviour (customized behaviour)
			/// </summary>
			public uint m_uiIndex;
			/// <summary>
			/// The description of the index, indicated in the EDS file
			/// </summary>
			public string m_strName;

			/// <summary>
			/// Implemented to sort ArrayList objects
			/// </summary>
			/// <param name="pObj">Object to compare the class object to</param>
			/// <returns>Difference of m_uiIndex</returns>
			public int CompareTo(object pObj)
			{
				// Subtraction on uint wraps before the cast. It gives the right sign only while
				// the indices differ by less than 2^31, which holds for values up to 127.
				return (int)(m_uiIndex - ((SubIndex)pObj).m_uiIndex);
			}
		}

		#endregion

		#region Private fields

		/// <summary>
		/// List of SubIndex objects, in ascending order of m_uiIndex
		/// </summary>
		private ArrayList m_lstSubIndices = new ArrayList();
		/// <summary>
		/// The NodeWrapper of the owning CoBrick 
		/// </summary>
		private NodeWrapper m_pOwner;
		/// <summary>
		/// The selected restore behavior index
		/// </summary>
		private uint m_uiRestoreSetting;

		/// <summary>
		/// The number of restore behavior indices in the CoBrick EDS file
		/// </summary>
		private uint m_uiNumRestoreOptions;

		/// <summary>
		/// Address of the object where the restore behaviour is saved on the master's DCF
		/// </summary>
		private ObjectIndex _stRestoreIndex
		{
			get
			{
				ObjectIndex stIndex;
				// Master object 0x1F8A, with the node ID as sub-index, stores the restore
				// behaviour chosen for this node.
				stIndex.dwMainIndex = 0x1F8A;
				stIndex.dwSubIndex = (byte)m_pOwner._usNodeID;
				return stIndex;
			}
		}
		#endregion

		#region Public fields
		/// <summary>
		/// List of available CoBrick restore behaviours in the CoBrick EDS file
		/// </summary>
		public ArrayList _lstSubIndices
		{
			get{ return m_lstSubIndices; }
		}

		/// <summary>
		/// Number of available CoBrick restore behaviours in the CoBrick EDS file
		/// </summary>
		public uint _uiNumRestoreOptions
		{
			get
			{
				return m_uiNumRestoreOptions;
			}
		}

		/// <summary>
		/// The selected restore behavior
		/// </summary>
		public uint _uiRestoreSetting
		{
			get
			{
				return m_uiRestoreSetting;
			}
			set
			{
				m_uiRestoreSetting = value;
			}
		}
		#endregion

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="pOwner">The node of the CoBrick</param>
		public RestoreBehavior(NodeWrapper pOwner)
		{
			m_pOwner = pOwner;
		}

		/// <summary>
		/// Get the available restore behaviours from the CoBrick EDS file
		/// </summary>
		/// <param name="pObject">The object in the EDS descripting the number of available restore behaviours</param>
		private void GetRestoreOptions(CANObjectWrapper pObject)
		{
			// The count comes from 0x1011 sub 0. It is capped at 127 so the byte sub-index loop
			// stays in range.
			m_uiNumRestoreOptions = (uint)pObject._ulDefaultObjValueDecimal.Value;
			if (m_uiNumRestoreOptions > 127)
			{
				m_uiNumRestoreOptions = 127;
			}

			// Sub-indices that are not valid are skipped, so the final count can be lower than the
			// declared count.
			for (uint uiSubIndex = 1; uiSubIndex <= m_uiNumRestoreOptions; uiSubIndex++)
			{
				CANObjectWrapper hObject = m_pOwner.GetCANObject(0x1011,
					(byte)uiSubIndex);
				if (hObject._bIsValid)
				{
					SubIndex stIndex;
					stIndex.m_uiIndex = uiSubIndex;
					stIndex.m_strName = hObject._strParameterName;
					m_lstSubIndices.Add(stIndex);
				}
			}
			//Mettre le compte dans le NombreDeChoix
			m_uiNumRestoreOptions = (uint)m_lstSubIndices.Count;
			m_lstSubIndices.Sort();
		}

		/// <summary>
		/// Restore the last restore behaviour from the master's DCF file
		/// </summary>
		/// <param name="pMaster">The master</param>
		private void RetrieveSetting(MasterNodeWrapper pMaster)
		{
			// When the node has no usable sub-indices, 0 is written to the master.
			if (m_lstSubIndices.Count == 0)
			{
				SetNoRestoreOption(pMaster);
				return;
			}

			CANObjectWrapper hObject = pMaster.GetCANObject(0x1F8A,
				(byte)m_pOwner._usNodeID);
			// When the master object is not valid, m_uiRestoreSetting keeps its earlier value.
			if (hObject._bIsValid)
			{
				uint uiSetting = (uint)hObject._ulObjValui;
				//0 means no restore behavior
				if (uiSetting == 0)
				{
					m_uiRestoreSetting = 0;
					return;
				}
				foreach (SubIndex hSubIndex in m_lstSubIndices)
				{
					if (hSubIndex.m_uiIndex == uiSetting)
					{
						m_uiRestoreSetting = uiSetting;
						return;
					}
				}
				// A stored value that matches no available sub-index falls back to index 1.
				m_uiRestoreSetting = 1;
			}
		}

		/// <summary>
		/// Attribute the "no restore option" to the CoBrick 
		/// </summary>
		/// <param name="pMaster">The master</param>
		private void SetNoRestoreOption(MasterNodeWrapper pMaster)
		{
			CANObjectWrapper hObject = pMaster.GetCANObject(0x1F8A,
				(byte)m_pOwner._usNodeID);
			if (hObject._bIsValid)
			{
				hObject.SetObjectValueUint32(0);
			}
		}

		/// <summary>
		/// Sets the currently selected restore behaviour in the DCF file
		/// </summary>
		/// <param name="pMaster">The master</param>
		public void SetDCF(MasterNodeWrapper pMaster)
		{
			CANObjectWrapper hObject = pMaster.GetCANObject(0x1F8A,
				(byte)m_pOwner._usNodeID);
			
			if (hObject._bIsValid)
			{
				hObject.SetObjectValueUint32(m_uiRestoreSetting);
			}
		}

		/// <summary>
		/// Initalise the restore behaviour to the one found in the DCF file or, if not found, sets 
		/// "no restore option" for the CoBrick.
		/// </summary>
		/// <param name="pMaster">The master</param>
		public void Init(MasterNodeWrapper pMaster)
		{
			// Sub-index 0 of 0x1011 gives the number of restore options. A value of 0 or an
			// invalid object means the node has no restore function.
			CANObjectWrapper hObject = m_pOwner.GetCANObject(0x1011, 0);

			if (hObject._bIsValid && hObject._ulObjValui != 0)
			{
				GetRestoreOptions(hObject);
				RetrieveSetting(pMaster);	
			}
			else
			{
				SetNoRestoreOption(pMaster);
			}
		}
	}
}
