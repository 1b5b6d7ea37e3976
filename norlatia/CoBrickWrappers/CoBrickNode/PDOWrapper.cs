/*
 * Wraps one PDO of a node in the configuration tree. It keeps a serializable cache of the PDO's
 * communication settings and a list of mapped objects, whose terminals become this node's
 * children. Every device change goes through the owning NodeWrapper: settings are written with
 * SetPdo and then read back with GetPdo into the cache. The mapping list is sent whole with
 * SetPdoMapping after each edit, and a COMException undoes the edit. CreatePDOWrapper builds the
 * wrappers from the node's PDO list, and LoadPDOInformation must run before members that use the
 * count object or the constraint.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using norlatia.CatalogManager;
using norlatia.Exceptions;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Misc;

using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
	/// <summary>
	/// PDOWrapper
	/// PDO's nodes in configuration tree
	/// child: MappedObjectWrapper
	/// </summary>
	[Serializable]
	public class PDOWrapper : CoBrickWrapperNode, PDOSettingHolder, CoBrickTreeItem
	{
		public ushort m_usNextTerminalNo;
                
		#region CoBrickTreeItem member
		/// <summary>
		/// Declared with new, so this field and _pTreeNode hide the base class members of the same
		/// name; code reaching the node through the base type sees the base field instead.
		/// </summary>
		new protected TreeNode m_pTreeNode;
		#endregion

		/// <summary>
		/// Subindex 0 of the mapping parameter object, fetched in CheckCANobjectOfThisPDO;
		/// SetNumberOfMappedObjects and CheckIfAlreadyMappedObjects write the mapped count through
		/// it, so they need LoadPDOInformation to have run.
		/// </summary>
		protected CANObjectWrapper m_CanObject;

		/// <summary>
		/// Number of leading entries of m_lstMappedObjects that count as mapped; for semi-static
		/// PDOs it can be smaller than the list size.
		/// </summary>
		private int m_iCurrentNumObject;
		/// <summary>
		/// Count limit from the count object's constraint, capped at 255.
		/// </summary>
		private int m_iMaxNumObject;
		/// <summary>
		/// m_iMaxNumObject further capped by ScanObjectExistence to the number of leading objects
		/// that exist; this is the value _iMaxNumObject reports.
		/// </summary>
		private int m_iCurrentMaxNumObject;
		private int m_iMinNumObject;

		/// <summary>
		/// True when the mapping is static but the count object is writable, so only the count may
		/// change.
		/// </summary>
		private bool m_bSemiStatic;
		/// <summary>
		/// Mapping taken from device information; used as the mapping of static PDOs and as a
		/// fallback when reading the mapping fails.
		/// </summary>
		private List<ObjectIndexEx> m_lstDefaultObjects = new List<ObjectIndexEx>();
		
		#region CoBrickWrapperNode properties
		/// <summary>
		/// Owning node; every device call for this PDO goes through it.
		/// </summary>
		protected NodeWrapper m_pParent;
		#endregion

		/// <summary>
		/// Ordered by mapping position; ChangeID gives each entry its position.
		/// </summary>
		protected List<MappedObjectWrapper> m_lstMappedObjects
			= new List<MappedObjectWrapper>();

		/// <summary>
		/// Serializable mirror of the interop PdoInfo struct; the two methods copy all fifteen
		/// fields each way, so a field added on one side needs both methods updated.
		/// </summary>
		[Serializable]
		public struct PdoInfo_Class
		{
			public bool bExistsEventTimer;
			public bool bExistsInhibitTime;
			public bool bExistsTransmissionType;
			public bool bHasStaticActivation;
			public bool bHasStaticEventTimer;
			public bool bHasStaticInhibitTime;
			public bool bHasStaticMapping;
			public bool bHasStaticTransmissionType;
			public bool bIsEnabled;
			public bool bIsInNotOut;
			public UInt32 dwPDOCOBID;
			public UInt16 wEventTimer;
			public UInt16 wInhibitTime;
			public UInt16 wPDOno;
			public UInt16 wPDOTransmissionType;

			public void SetFromStructure( ref PdoInfo stPdoInfo )
			{
				this.bExistsEventTimer = stPdoInfo.bExistsEventTimer;
				this.bExistsInhibitTime = stPdoInfo.bExistsInhibitTime;
				this.bExistsTransmissionType = stPdoInfo.bExistsTransmissionType;
				this.bHasStaticActivation = stPdoInfo.bHasStaticActivation;
				this.bHasStaticEventTimer = stPdoInfo.bHasStaticEventTimer;
				this.bHasStaticInhibitTime = stPdoInfo.bHasStaticInhibitTime;
				this.bHasStaticMapping = stPdoInfo.bHasStaticMapping;
				this.bHasStaticTransmissionType = stPdoInfo.bHasStaticTransmissionType;
				this.bIsEnabled = stPdoInfo.bIsEnabled;
				this.bIsInNotOut = stPdoInfo.bIsInNotOut;
				this.dwPDOCOBID = stPdoInfo.dwPDOCOBID;
				this.wEventTimer = stPdoInfo.wEventTimer;
				this.wInhibitTime = stPdoInfo.wInhibitTime;
				this.wPDOno = stPdoInfo.wPDOno;
				this.wPDOTransmissionType = stPdoInfo.wPDOTransmissionType;
			}

			public void SetToStructure( ref PdoInfo stPdoInfo )
			{
				stPdoInfo.bExistsEventTimer = this.bExistsEventTimer;
				stPdoInfo.bExistsInhibitTime = this.bExistsInhibitTime;
				stPdoInfo.bExistsTransmissionType = this.bExistsTransmissionType;
				stPdoInfo.bHasStaticActivation = this.bHasStaticActivation;
				stPdoInfo.bHasStaticEventTimer = this.bHasStaticEventTimer;
				stPdoInfo.bHasStaticInhibitTime = this.bHasStaticInhibitTime;
				stPdoInfo.bHasStaticMapping = this.bHasStaticMapping;
				stPdoInfo.bHasStaticTransmissionType = this.bHasStaticTransmissionType;
				stPdoInfo.bIsEnabled = this.bIsEnabled;
				stPdoInfo.bIsInNotOut = this.bIsInNotOut;
				stPdoInfo.dwPDOCOBID = this.dwPDOCOBID;
				stPdoInfo.wEventTimer = this.wEventTimer;
				stPdoInfo.wInhibitTime = this.wInhibitTime;
				stPdoInfo.wPDOno = this.wPDOno;
				stPdoInfo.wPDOTransmissionType = this.wPDOTransmissionType;
			}
		}

		/// <summary>
		/// Cached settings; methods that write settings refresh it from GetPdoInfo so it holds what
		/// the device accepted rather than what was requested.
		/// </summary>
		protected PdoInfo_Class m_stPdoInfo = new PdoInfo_Class();

		public List<ObjectIndexEx> _lstDefaultObjects
		{
			get { return m_lstDefaultObjects; }
		}
	   
		/// <summary>
		/// Bit 0x200 selects the receive label and the low eight bits give the number, matching
		/// _usNodeID; for example 0x203 gives the RPDO label followed by 3.
		/// </summary>
		public static String GetNodeName( UInt16 usPDONo )
		{
			return String.Format( "{0}{1}", ((usPDONo & 0x200) != 0) ? StringTbl.ERR_DLG_RPDO : StringTbl.ERR_DLG_TPDO, (usPDONo & 0xFF) );
		}

		/// <summary>
		/// 0x1600 plus the number when bIsInNotOut is set, else 0x1A00 plus the number; for example
		/// PDO 2 with the flag set gives 0x1602.
		/// </summary>
		private UInt16 _usMappingParamIndex
		{
			get { return (UInt16)((m_stPdoInfo.bIsInNotOut ? 0x1600 : 0x1A00) + m_stPdoInfo.wPDOno); }
		}

		public Boolean _bIsStatic
		{
			get { return m_stPdoInfo.bHasStaticMapping; }
		}

		public Boolean _bIsSemiStatic
		{
			get { return m_bSemiStatic; }
		}

		public Int32 _iMaxNumObject
		{
			get { return m_iCurrentMaxNumObject; }
		}

		public Int32 _iMinNumObject
		{
			get { return m_iMinNumObject; }
		}

		public Int32 _iCurrentNumObject
		{
			get { return m_iCurrentNumObject; }
		}

		#region CoBrickTreeItem properties
		new public TreeNode _pTreeNode
		{
			get { return m_pTreeNode; }
			set { m_pTreeNode = value; }
		}
		#endregion

		#region CoBrickWrapperNode properties
		
		override public CoBrickWrapperNode _pParent
		{
			get { return m_pParent; }
		}
		#endregion

		/// <summary>
		/// Counts every entry in the list, including those beyond m_iCurrentNumObject.
		/// </summary>
		public Int32 _iMapLength
		{
			get
			{
				int iLength = 0;
				foreach( MappedObjectWrapper pMapObject in m_lstMappedObjects )
				{
					iLength += pMapObject._sByteLengthFromEDS;
				}

				return iLength;
			}
		}

		public List<MappedObjectWrapper> _lstMappedObjects
		{
			get{ return m_lstMappedObjects; }
		}

		public override int _usSizeInLGIOInf
		{
			get { return Defines.LGIOINF_LV2_SIZE; }
		}

		public override LvlInfo _stLvlInfo
		{
			get
			{
				LvlInfo lvlInfo = new LvlInfo();
				lvlInfo[ 0 ] = _pParent._usNodeID;
				lvlInfo[ 1 ] = _usNodeID;
				// The count is cast to byte, so only its low eight bits reach the level info.
				lvlInfo._ucChildrenCount = (byte)m_iCurrentNumObject;
				return lvlInfo;
			}
		}

		/// <summary>
		/// PDO number with 0x200 added for the in direction; for example number 1 in gives 0x201.
		/// </summary>
		public override ushort _usNodeID
		{
			get{ return (ushort)(m_stPdoInfo.wPDOno | (m_stPdoInfo.bIsInNotOut ? 0x200 : 0x000)); }
		}

		/// <summary>
		/// Uses 0x1A00 when bIsInNotOut is set and 0x1600 otherwise, combined by OR; for example
		/// number 1 with the flag set gives 0x1A01. Reported by ZeroDummyMappingParameter.
		/// </summary>
		public ushort _usMainIndexMapping
		{
			get{ return (ushort)(m_stPdoInfo.wPDOno | (m_stPdoInfo.bIsInNotOut ? 0x1A00 : 0x1600)); }
		}

		public override String _strNodeName
		{
			get { return String.Format( "{0}{1}", (m_stPdoInfo.bIsInNotOut ? StringTbl.ERR_DLG_RPDO : StringTbl.ERR_DLG_TPDO), m_stPdoInfo.wPDOno ); }
		}

		public virtual Boolean _bIsInNotOut
		{
			get { return m_stPdoInfo.bIsInNotOut; }
		}

		public virtual Boolean _bEnabled
		{
			get { return m_stPdoInfo.bIsEnabled; }
		}

		/// <summary>
		/// Returns a new interop struct each time, so changing it does not touch the cache.
		/// </summary>
		public PdoInfo _stPDOInfo
		{
			get
			{
				PdoInfo stPdoInfo = new PdoInfo();
				m_stPdoInfo.SetToStructure( ref stPdoInfo );
				return stPdoInfo;
			}
		}

		/// <summary>
		/// The number, enabled flag and direction of the value are replaced by the cached ones, so
		/// only the timer, inhibit time and transmission type come from the caller; afterwards the
		/// cache is reloaded from the device.
		/// </summary>
		public PdoCommPar _stPdoCommPar
		{
			set
			{
				value.wPDOno = m_stPdoInfo.wPDOno;
				value.bIsEnabled = m_stPdoInfo.bIsEnabled;
				value.bIsInNotOut = m_stPdoInfo.bIsInNotOut;
				m_pParent.SetPdo( value );
				PdoInfo stPdoInfo = GetPdoInfo();
				m_stPdoInfo.SetFromStructure( ref stPdoInfo );
			}
		}

		protected PdoConstraint m_pPdoConstraint;
		/// <summary>
		/// Null until LoadPDOInformation runs.
		/// </summary>
		public PdoConstraint _pPdoConstraint
		{
			get{ return m_pPdoConstraint; }
		}

		// object communication config
		public void SetObjectsInPDO()
		{

			// Sends the whole list, in order, with the cached settings; m_iCurrentNumObject is
			// updated only after the call returns, so a COMException leaves it unchanged and lets
			// callers roll back their edit.
			ObjectIndex[] arrObjectIndex;
			arrObjectIndex = new ObjectIndex[ m_lstMappedObjects.Count ];

			for( Int32 i = 0; i < m_lstMappedObjects.Count; i++ )
			{
				MappedObjectWrapper pMapObject =
					m_lstMappedObjects[ i ];
				arrObjectIndex[ i ] = pMapObject._stObjectIndex;
			}

			PdoInfo stPdoInfo = new PdoInfo();
			m_stPdoInfo.SetToStructure( ref stPdoInfo );
			m_pParent.SetPdoMapping( stPdoInfo,
				arrObjectIndex );

			m_iCurrentNumObject = m_lstMappedObjects.Count;
		}

		public void ClearMapping()
		{
			// Static and semi-static PDOs keep their mapping; otherwise both lists are emptied and
			// an empty mapping is written.
			if( _bIsSemiStatic || _bIsStatic ) return;
			m_lstMappedObjects.Clear();
			m_lstChildren.Clear();
			SetObjectsInPDO();
		}

		/// <summary>
		/// Moves leading objects of lstObjects into this PDO as far as the device accepts; accepted
		/// objects are removed from lstObjects so the caller can hand the rest to another PDO. Does
		/// nothing for static or semi-static PDOs.
		/// </summary>
		public void SetObjectsInPDO( List<MappedObjectWrapper> lstObjects )
		{
			if( _bIsSemiStatic ) return;
			if( _bIsStatic ) return;

			List<MappedObjectWrapper> lstObjectCandidates =
				new List<MappedObjectWrapper>();

			// This sums byte lengths. Leading objects are taken while the total
			// stays within 8 bytes. For example, lengths 4, 2 and 4 take the first two (6 bytes),
			// because the third would make 10.
			Int32 iNumBytes = 0;
			foreach( MappedObjectWrapper pObject in lstObjects )
			{
				iNumBytes += pObject._sByteLengthFromEDS;
				if( iNumBytes > 8 ) break;
				// Candidates are numbered from 0 in the order taken.
				pObject.ChangeID( lstObjectCandidates.Count );
				pObject.SetParentPDO( this );
				lstObjectCandidates.Add( pObject );
			}

			// Each COMException removes the appended candidates again and drops the last one, so
			// three rejected candidates are retried as two, then one; when none is accepted the
			// loop ends with lstObjects unchanged.
			do
			{
				try
				{
					m_lstMappedObjects.AddRange( lstObjectCandidates );
					SetObjectsInPDO();
					foreach( MappedObjectWrapper pMapObject in lstObjectCandidates )
					{
						foreach( CanTerminal pTerm in pMapObject._lstChildren )
						{
							m_lstChildren.Add( pTerm );
						}

						lstObjects.Remove( pMapObject );
					}
					return;
				}
				catch( System.Runtime.InteropServices.COMException )
				{
					m_lstMappedObjects.RemoveRange( m_lstMappedObjects.Count - lstObjectCandidates.Count, lstObjectCandidates.Count );
					lstObjectCandidates.RemoveAt( lstObjectCandidates.Count - 1 );
				}
			}
			while( lstObjectCandidates.Count > 0 );
		}

		/// <summary>
		/// Rebuilds the mapping list inside batch mode, which the finally block always stops.
		/// Static PDOs take the default objects; others read the mapping from the device, and a
		/// failed read falls back to the defaults. New wrappers go straight into
		/// m_lstMappedObjects, since lstNewMappedObjects is the same list.
		/// </summary>
		public void GetObjectsInPDO( DeviceInfoHandler pDevInfoHandler )
		{
			try
			{
				m_pParent.StartBatchMode();
				List<MappedObjectWrapper> lstNewMappedObjects =
					m_lstMappedObjects;
				List<ObjectIndexEx> lstObjectIndeces;
				bool bArrangeMappingParam = false;
			
				// for static and semistatic pdo
				if( _bIsStatic )
				{
					lstObjectIndeces = m_lstDefaultObjects;
				}
				else
				{
					lstObjectIndeces = new List<ObjectIndexEx>();
					try
					{
						object oMappedIndeces;
						PdoInfo stPdoInfo = new PdoInfo();
						m_stPdoInfo.SetToStructure( ref stPdoInfo );
						m_pParent.GetPdoMapping( stPdoInfo, out oMappedIndeces );
					   
						foreach( ObjectIndex stIndex in (System.Array)oMappedIndeces )
						{
							// Entries below 0x1000 are dropped and force the mapping to be written
							// back without them.
							if( stIndex.dwMainIndex < 0x1000 )
								bArrangeMappingParam = true;
							else
								lstObjectIndeces.Add( new ObjectIndexEx( stIndex ) );
						}
					}
					catch( System.Runtime.InteropServices.COMException )
					{
						lstObjectIndeces = m_lstDefaultObjects;
						bArrangeMappingParam = true;
					}
				}
				
				for( int i = 0; i < lstObjectIndeces.Count; i++ )
				{
					ObjectIndexEx stIndex = lstObjectIndeces[ i ];
					// Only objects the device information knows get a wrapper built from their CAN
					// object.
					if( pDevInfoHandler.CheckObjectExistense( stIndex._stIndex ) )
					{

						MappedObjectWrapper pNewMappedObject = new MappedObjectWrapper(
							pDevInfoHandler._pDeviceInformation.GetCANObjectWrapper( stIndex._usMain, (byte)stIndex._ucSub ), this );
						
						lstNewMappedObjects.Add( pNewMappedObject );
					}
					else
					{
						// Static PDOs never set the rewrite flag: a modular device gets a wrapper
						// built from the index alone, a semi-static PDO skips the object, and any
						// other case throws.
						if( _bIsStatic )
						{
							if( pDevInfoHandler is ModularDevice )
							{
								MappedObjectWrapper pNewMappedObject = new MappedObjectWrapper( stIndex._usMain, (byte)stIndex._ucSub, this );
								lstNewMappedObjects.Add( pNewMappedObject );
							}
							else if( m_bSemiStatic )
							{
								// Do nothing
							}
							else
							{
								throw new ZeroDummyMappingParameter( _usMainIndexMapping );
							}
								
							continue;
						}
						// A missing object in a non-static PDO is dropped, so the device mapping
						// is rewritten from the list.
						bArrangeMappingParam = true;
					}
				}
				if( bArrangeMappingParam && !_bIsStatic )
				{
					SetObjectsInPDO();
				}
			}
			catch( System.Runtime.InteropServices.COMException exImportant )
			{
				// COMExceptions, including one from the rewrite, become IllegalMappingParameter;
				// ZeroDummyMappingParameter passes through as it is.
				throw new IllegalMappingParameter( this, exImportant );
			}
			finally
			{
				m_pParent.StopBatchMode();
			}
		}

		/// <summary>
		/// Applies to semi-static PDOs only. Counts leading entries up to the first missing one, so
		/// exists, exists, missing, exists gives 2. If that is below the minimum it throws;
		/// otherwise it caps the current maximum and the current count to it.
		/// </summary>
		public void ScanObjectExistence()
		{
			if( m_bSemiStatic )
			{
				int iExistingObjCount = 0;
				foreach( MappedObjectWrapper pMapObject in m_lstMappedObjects )
				{
					if( pMapObject._bExists == false ) break;

					++iExistingObjCount;
				}
				if( m_iMinNumObject > iExistingObjCount )
				{
					throw new IllegalMappingParameter( this, null );
				}
				m_iCurrentMaxNumObject = Math.Min( m_iMaxNumObject, iExistingObjCount );
				m_iCurrentNumObject = Math.Min( m_iCurrentNumObject, iExistingObjCount );
			}
		}

		/// <summary>
		/// Loads counts and limits from the count object, then sorts a static mapping into
		/// read-only static or semi-static by whether that object is writable. It loads the
		/// defaults for the direction and then the mapping. Only a PDO that is neither semi-static
		/// nor read-only static has its count replaced by the loaded list size; the others keep the
		/// device value, and ScanObjectExistence runs last.
		/// </summary>
		private void CheckCANobjectOfThisPDO( DeviceInfoHandler pDevInfoHandler )
		{
			DeviceInformation pDevInformation = pDevInfoHandler._pDeviceInformation;

			Boolean bIsLocalReadOnlySTatic = false;
			m_CanObject = pDevInformation.GetCANObjectWrapper( _usMappingParamIndex, 0 );
			m_CanObject.GetObjectValue();
			m_iCurrentNumObject = (Int32)m_CanObject._ulObjValui;
			m_iCurrentMaxNumObject = m_iMaxNumObject = (Int32)Math.Min( m_CanObject.GetConstraint().MaxInDecimal, 255 );
			m_iMinNumObject = (Int32)m_CanObject.GetConstraint().MinInDecimal;
			if( m_stPdoInfo.bHasStaticMapping  )
			{
				if( m_CanObject._bReadOnly ) bIsLocalReadOnlySTatic = true;
				else m_bSemiStatic = true;
			}

			m_lstDefaultObjects = pDevInformation.GetMappedObjectIndices( !m_stPdoInfo.bIsInNotOut,
				m_stPdoInfo.wPDOno );

			GetObjectsInPDO( pDevInfoHandler );
			if( !m_bSemiStatic && !bIsLocalReadOnlySTatic )
			{
				m_iCurrentNumObject = m_lstMappedObjects.Count;
			}
			
			ScanObjectExistence();
		}

		/// <summary>
		/// Writes the parameters and returns what GetPdoInfo reads back afterwards.
		/// </summary>
		private PdoInfo SetPdoCommPar( PdoCommPar stPDOCommPar )
		{
			m_pParent.SetPdo( stPDOCommPar );			
			PdoInfo stPDOInfo = new PdoInfo();
			stPDOInfo.bIsEnabled = true;
			stPDOInfo.wPDOno = m_stPdoInfo.wPDOno;
			stPDOInfo.bIsInNotOut = m_stPdoInfo.bIsInNotOut;
			stPDOInfo.wPDOTransmissionType = m_stPdoInfo.wPDOTransmissionType;
			return GetPdoInfo();
		}

		/// <summary>
		/// The PDO is identified by number and direction in a boxed struct, since GetPdo fills an
		/// object passed by reference; the result is unboxed.
		/// </summary>
		protected PdoInfo GetPdoInfo()
		{
			PdoInfo stPDOInfo;
			object oPDOInfo = new PdoInfo()
			{
				wPDOno = m_stPdoInfo.wPDOno,
				bIsInNotOut = m_stPdoInfo.bIsInNotOut
			};
			m_pParent.GetPdo( ref oPDOInfo );
			stPDOInfo = (PdoInfo)oPDOInfo;
			return stPDOInfo;
		}

		/// <summary>
		/// Sends the cached settings with the new enabled flag and reloads the cache. The disabled
		/// check uses the read-back flag, so terminals lose their node data only when the device
		/// reports the PDO disabled.
		/// </summary>
		public virtual void EnablePDO( Boolean bEnable )
		{
			PdoCommPar stPDOCommPar;
			stPDOCommPar.bIsEnabled = bEnable;
			stPDOCommPar.bIsInNotOut = m_stPdoInfo.bIsInNotOut;
			stPDOCommPar.wEventTimer = m_stPdoInfo.wEventTimer;
			stPDOCommPar.wInhibitTime = m_stPdoInfo.wInhibitTime;
			stPDOCommPar.wPDOno = m_stPdoInfo.wPDOno;
			stPDOCommPar.wPDOTransmissionType = m_stPdoInfo.wPDOTransmissionType;
			m_pParent.SetPdo( stPDOCommPar );
			PdoInfo stPdoInfo = GetPdoInfo();
			m_stPdoInfo.SetFromStructure( ref stPdoInfo );

			if( !m_stPdoInfo.bIsEnabled )
			{
				foreach( CanTerminal pTerminal in m_lstChildren )
				{
					pTerminal._pIODNodeData = null;
				}
			}
		}

		public Boolean CheckDuplicateObjects()
		{
			return m_pParent.CheckDuplicateMappedObjects( this );
		}

		/// <summary>
		/// A disabled PDO never reports a match. Only the first m_iCurrentNumObject entries are
		/// scanned. A match is an entry with an equal hash code that is not the same instance, so
		/// an object already in this list does not match itself.
		/// </summary>
		public virtual Boolean IfObjectAlreadyMapped( MappedObjectWrapper pMappedObject )
		{
			if( !m_stPdoInfo.bIsEnabled ) return false;

			for( int i = 0; i < m_iCurrentNumObject && i < m_lstMappedObjects.Count; i++ )
			{
				if( m_lstMappedObjects[ i ].GetHashCode() ==
					pMappedObject.GetHashCode() &&
					!Object.ReferenceEquals( pMappedObject, m_lstMappedObjects[ i ] )
					)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Rewrites the mapping unless it is static. It then compares the device's enabled flag,
		/// direction, event timer, inhibit time and transmission type with the cache, and writes
		/// and reloads only when one of them differs.
		/// </summary>
		public virtual void Reset()
		{
			if( !m_stPdoInfo.bHasStaticMapping )
				SetObjectsInPDO();

			PdoInfo stPdoInfo = GetPdoInfo();
			bool bIsSame = true;
			bIsSame &= ( stPdoInfo.bIsEnabled == m_stPdoInfo.bIsEnabled );
			PdoCommPar stPDOCommPar;
			stPDOCommPar.bIsEnabled = m_stPdoInfo.bIsEnabled;

			bIsSame &= ( stPdoInfo.bIsInNotOut == m_stPdoInfo.bIsInNotOut );
			stPDOCommPar.bIsInNotOut = m_stPdoInfo.bIsInNotOut;

			bIsSame &= ( stPdoInfo.wEventTimer == m_stPdoInfo.wEventTimer );
			stPDOCommPar.wEventTimer = m_stPdoInfo.wEventTimer;

			bIsSame &= ( stPdoInfo.wInhibitTime == m_stPdoInfo.wInhibitTime );
			stPDOCommPar.wInhibitTime = m_stPdoInfo.wInhibitTime;

			bIsSame &= ( stPdoInfo.wPDOTransmissionType == m_stPdoInfo.wPDOTransmissionType );
			stPDOCommPar.wPDOTransmissionType = m_stPdoInfo.wPDOTransmissionType;
			stPDOCommPar.wPDOno = m_stPdoInfo.wPDOno;

			if( !bIsSame )
			{
				m_pParent.SetPdo( stPDOCommPar );
				stPdoInfo = GetPdoInfo();
				m_stPdoInfo.SetFromStructure( ref stPdoInfo );
			}
		}

		/// <summary>
		/// Builds one wrapper per entry of the node's PDO list, in list order, holding settings
		/// only; LoadPDOInformation must run on each before its mapping is usable.
		/// </summary>
		public static PDOWrapper[] CreatePDOWrapper(NodeWrapper pOwner)
		{
			PDOWrapper[] m_PDOList;

			System.Array arrPDO;
			object oPDO;
			pOwner.GetPdoList(out oPDO);
			arrPDO = (System.Array)oPDO;

			Int32 iLength = arrPDO.GetLength(0);
			m_PDOList = new PDOWrapper[iLength];

			for( Int32 i = 0; i < iLength; i++ )
			{
				PdoInfo stVariant = (PdoInfo)arrPDO.GetValue( i );
				m_PDOList[ i ] = new PDOWrapper( pOwner, stVariant );
			}
			
			return m_PDOList;
		}


		protected PDOWrapper( NodeWrapper pOwner, PdoInfo stVariant )
		{
			m_stPdoInfo.SetFromStructure( ref stVariant );

			m_pParent = pOwner;
		}
		/// <summary>
		/// Leaves the cached settings at their defaults.
		/// </summary>
		protected PDOWrapper( NodeWrapper pOwner )
		{
			m_pParent = pOwner;
		}

		/// <summary>
		/// The count object and mapping are loaded first, and the constraint is built from the
		/// cache afterwards so it sees the settings as loaded.
		/// </summary>
		public void LoadPDOInformation( DeviceInfoHandler pDevInfoHandler )
		{
			CheckCANobjectOfThisPDO( pDevInfoHandler );

			PdoInfo stPdoInfo = new PdoInfo();
			m_stPdoInfo.SetToStructure( ref stPdoInfo );

			m_pPdoConstraint = new PdoConstraint( stPdoInfo, pDevInfoHandler._pDeviceInformation );
		}

		/// <summary>
		/// Transmission types 0xF1 to 0xFD are replaced with 0 through _stPdoCommPar and the method
		/// returns true; for example 0xF5 becomes 0, while 0xF0 and 0xFE are left as they are.
		/// </summary>
		public bool CorrectUnsupportedTransType()
		{
			if ( m_stPdoInfo.wPDOTransmissionType > 0xF0 &&
				m_stPdoInfo.wPDOTransmissionType < 0xFE )
			{
				PdoCommPar stPDOCommPar = new PdoCommPar();
				stPDOCommPar.bIsEnabled = m_stPdoInfo.bIsEnabled;
				stPDOCommPar.bIsInNotOut = m_stPdoInfo.bIsInNotOut;
				stPDOCommPar.wEventTimer = m_stPdoInfo.wEventTimer;
				stPDOCommPar.wInhibitTime = m_stPdoInfo.wInhibitTime;
				stPDOCommPar.wPDOno = m_stPdoInfo.wPDOno;
				stPDOCommPar.wPDOTransmissionType = 0;

				this._stPdoCommPar = stPDOCommPar;

				return true;
			}
			return false;
		}

		/// <summary>
		/// Searches the whole current list, including entries beyond the mapped count.
		/// </summary>
		public Boolean HasObjectMappedInDCF( ushort usMain, byte ucSub )
		{

			foreach ( MappedObjectWrapper pMapObject in m_lstMappedObjects )
			{
				if ( pMapObject._usMainIndex == usMain &&
					pMapObject._ucSubIndex == ucSub )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Searches the default mapping from the device information.
		/// </summary>
		public Boolean HasObjectMappedInEDS( ushort usMain, byte ucSub )
		{
			foreach( ObjectIndexEx pObjectEx in m_lstDefaultObjects )
			{
				if( pObjectEx._usMain == usMain &&
					pObjectEx._ucSub == ucSub )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the new count to the device, then registers entries below it with the node device
		/// and detaches the child terminals of the rest, without shortening the list. For example,
		/// a four-entry list set to 2 registers entries 0 and 1 and clears the children of 2 and 3.
		/// An unchanged count writes nothing.
		/// </summary>
		public void SetNumberOfMappedObjects( Int32 iNewValue )
		{

			Int32 iDifference = iNewValue - m_iCurrentNumObject;
			if( iDifference == 0 ) return;

			m_CanObject.SetObjectValueUint32( (uint)iNewValue );

			for (int i = 0; i < m_lstMappedObjects.Count; i++)
			{
				MappedObjectWrapper pMappedObject;
				pMappedObject = m_lstMappedObjects[i];
				if (iNewValue > i)
				{
					m_pParent._pNodeDevice.RegisterMappedObject( pMappedObject );
				}
				if (iNewValue <= i)
				{
					foreach (CoBrickWrapperNode pNode in pMappedObject._lstChildren)
					{
						m_lstChildren.Remove(pNode);
					}
					pMappedObject._lstChildren.Clear();
				}
			}

			m_iCurrentNumObject = iNewValue;
		}

		/// <summary>
		/// Appends at the end; the object's ID is the list size before the append.
		/// </summary>
		public void AddObject( MappedObjectWrapper pMappedObj )
		{
			pMappedObj.ChangeID( m_lstMappedObjects.Count );
			pMappedObj.SetParentPDO( this );

			InsertObject( m_lstMappedObjects.Count, pMappedObj );
		}

		public void AddObjectManually( MappedObjectWrapper pMappedObj )
		{
			AddObject( pMappedObj );
		}

		/// <summary>
		/// The PDO is enabled before the mapping is written. On COMException the object is taken
		/// out, the old mapping rewritten, the previous enabled state restored and the exception
		/// rethrown. Children are added only when the PDO ends up enabled.
		/// </summary>
		private void InsertObject( int iIndex, MappedObjectWrapper pMappedObj )
		{
			bool bOriginalEnabled = m_stPdoInfo.bIsEnabled;
			this.EnablePDO( true );

			m_lstMappedObjects.Insert( iIndex, pMappedObj );
			try
			{
				this.SetObjectsInPDO();
			}
			catch( COMException ex )
			{
				m_lstMappedObjects.Remove( pMappedObj );
				this.SetObjectsInPDO();
				EnablePDO( bOriginalEnabled );
				throw ex;
			}

			if( m_stPdoInfo.bIsEnabled )
			{
				m_lstChildren.AddRange( pMappedObj._lstChildren );
			}

			m_pParent._pNodeDevice.RegisterMappedObject( pMappedObj );
			m_iCurrentNumObject = m_lstMappedObjects.Count;
		}

		/// <summary>
		/// Removes the object and then fires its mapped event with false.
		/// </summary>
		public void RemoveObjectManually( MappedObjectWrapper pMappedObj )
		{
			RemoveObjectFromList( pMappedObj );
			pMappedObj.FireMappedEvent( false );
		}
		/// <summary>
		/// If the device rejects the smaller mapping, the object is added back at the end of the
		/// list and the exception rethrown. An emptied list disables the PDO.
		/// </summary>
		private void RemoveObjectFromList( MappedObjectWrapper pMappedObj )
		{
			m_lstMappedObjects.Remove( pMappedObj );

			try
			{
				SetObjectsInPDO();
			}
			catch( COMException e )
			{
				m_lstMappedObjects.Add( pMappedObj );
				throw e;
			}

			// Read before EnablePDO so the children are still removed when this removal disables
			// the PDO.
			bool bWasEnabled = m_stPdoInfo.bIsEnabled;
			if( m_lstMappedObjects.Count == 0 )
			{
				this.EnablePDO( false );
			}

			if( bWasEnabled )
			{
				foreach( CoBrickWrapperNode pWrapper in pMappedObj._lstChildren )
				{
					m_lstChildren.Remove( pWrapper );
				}
			}

			m_iCurrentNumObject = m_lstMappedObjects.Count;
		}

		/// <summary>
		/// For static and semi-static PDOs, only an object that no longer exists in the node device
		/// is handled, and its existence is toggled; a semi-static PDO also cuts its count at that
		/// object's position. An existing object is left alone. Other PDOs remove the object from
		/// the list.
		/// </summary>
		public void RemoveObject( MappedObjectWrapper pMappedObj )
		{
			if( this._bIsSemiStatic || this._bIsStatic )
			{
				if( !m_pParent._pNodeDevice
					.CheckObjectExistense( pMappedObj._stObjectIndex )
					)
				{
					if( this._bIsSemiStatic )
					{
						int iQuitPoint = m_lstMappedObjects.IndexOf( pMappedObj );
						SetNumberOfMappedObjects( iQuitPoint );
					}
					pMappedObj.ToggleExists( null );
					return;
				}
			}
			else
			{
				RemoveObjectFromList( pMappedObj );
			}
		}

		override public String ToString()
		{
			return (m_pParent.ToString() + " " + _strNodeName);
		}

		public void InitTreeNode ( ConfigTreeView pConfigView )
		{
			pConfigView.InitTreeNode( this );
		}

		public override void ProcessCallableAfterCalc()
		{
			foreach( MappedObjectWrapper pObject in m_lstMappedObjects )
			{
				pObject.ProcessCallableAfterCalc();
			}
		}

		/// <summary>
		/// Rebuilds the children from scratch. Active entries within the mapped count are
		/// registered and numbered consecutively from 0, and the remaining entries are cleared. The
		/// in-descriptor counter runs on across entries by reference. For example, active,
		/// inactive, active with a count of 3 get IDs 0, none and 1.
		/// </summary>
		public virtual void RefleshChildren()
		{
			ushort ushInDescriptorNo = 0;
			ushort ushOutDescriptorNo = 0;

			m_lstChildren.Clear();
			for( int iIndex = 0; iIndex < m_lstMappedObjects.Count; iIndex++ )
			{
				MappedObjectWrapper pMappedObj = m_lstMappedObjects[ iIndex ];
				if( iIndex < m_iCurrentNumObject && pMappedObj._bIsActive )
				{
					m_pParent._pNodeDevice.RegisterMappedObject( pMappedObj );
					pMappedObj.ChangeID( ushOutDescriptorNo++ );
					pMappedObj.RefreshChildren( ref ushInDescriptorNo, m_lstChildren );
				}
				else
				{
					pMappedObj.Clear();
				}
			}
		}

		public override int GetTotalSizeInLGIOInf()
		{
			return base.GetTotalSizeInLGIOInf();
		}

		public override bool Accept(ReloadChildrenVisitor pVisitor)
		{
			return pVisitor.Visit( this );
		}

		/// <summary>
		/// True if any entry from iNewValue up to the current count has an assigned variable, that
		/// is, lowering the count to iNewValue would drop one.
		/// </summary>
		public bool CheckIfAssignedVariables( Int32 iNewValue )
		{
			for( Int32 i = iNewValue; i < m_iCurrentNumObject; i++ )
			{
				if( m_lstMappedObjects[ i ]._bIsVarAssigned ) return true;
			}
			return false;
		}

		/// <summary>
		/// Checks the first iNewValue entries, bounded by the list size, against the owning node.
		/// </summary>
		public bool CheckIfAlreadyMappedObjects( Int32 iNewValue )
		{
			for( Int32 i = 0; i < m_lstMappedObjects.Count && i < iNewValue; i++ )
			{
				MappedObjectWrapper pMapObject = m_lstMappedObjects[ i ];
				if( m_pParent.IfObjectAlreadyMapped( pMapObject ) )
				{
					// When a duplicate is found, subindex 0 is written back to the current count
					// before returning true.
					m_CanObject.SetObjectValueUint32( 
						(uint)( m_iCurrentNumObject ) );
				            
					return true;
				}
			}
			return false;
		}

	}
}
