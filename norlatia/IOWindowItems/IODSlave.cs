using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Runtime.Serialization;



//! Ref. CommonLibrary
using	norlatia.CoBrickWrappers.CoBrickNode;
using	norlatia.Misc;
using norlatia.CoBrickWrappers.ConfigGUI;
using norlatia.CoBrickWrappers;
using norlatia.CatalogManager;

using ComSystem.IODriver.Library;


namespace	norlatia.IOWindowItems
{
	/// <summary>
	/// Summary description for IODSlave.
	/// </summary>
	[Serializable()]
	public class IODSlave : IODNodeBase
	{
		#region Types
		/// <summary>
		/// This layout is part of the saved byte image: sequential with 1-byte packing, so no
		/// padding sits between fields.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		[Serializable]
		protected struct	Alias
		{
			/// <summary>
			/// The alias is marshalled as a fixed 20-character field, so every record has the same
			/// width whatever the alias length.
			/// </summary>
			[ MarshalAs( UnmanagedType.ByValTStr, SizeConst = 20 )]
			public string	m_strAlias;
		};
		#endregion


		#region Variables
		private	Alias	m_stAlias;
		#endregion


		#region Properties
		public string	_strAlias
		{
			get
			{
				return m_stAlias.m_strAlias;
			}
			set
			{
				m_stAlias.m_strAlias = value;
			}
		}
		#endregion


		#region Interfaces...
		protected override void	SyncToConfigToolNode()
		{
			if( m_pConfigToolNode != null &&  m_pConfigToolNode is NodeWrapper )
			{
				NodeWrapper	pNode = m_pConfigToolNode as NodeWrapper;

				m_stAlias.m_strAlias	= pNode._strAliasName;
			}
		}
		protected override void	FromBytes( int iIndex, byte[] aryBytes )
		{
			index	= iIndex;

			ArrayList	aryStruct	= new ArrayList();

			// Order must match GetBytes: level info first, then alias. Results are read back by
			// position.
			aryStruct.Add( m_stLvlInfo );
			aryStruct.Add( m_stAlias );

			Utility.ConvertFromBYTEs( aryBytes, aryStruct );

			m_stLvlInfo	= (LvlInfo)( aryStruct[0] );
			m_stAlias	= (Alias)(aryStruct[1]);
		}
		#endregion

		#region Serializable Stuffs
		public	IODSlave( SerializationInfo info, StreamingContext context ) : base ( info, context )
		{
		}
		#endregion

		#region Constructors / Destructor
		public	IODSlave( int iIndex )	: base( iIndex, 1 )
		{
		}

		public	IODSlave( int iIndex, byte[] aryBytes )	: base( iIndex, 1, aryBytes )
		{
		}
		#endregion

		#region Interface
		/// <summary>
		/// \brief Retrieve the caption of this node.
		/// \param	eType -- caption type wanted.
		/// \return The caption string.
		/// </summary>
		public override string			GetCaption( IodManagerBase.CaptionType eType )
		{
			// With no wrapper attached, every caption type is empty.
			if( m_pConfigToolNode == null )
				return string.Empty;

			switch( eType )
			{
				case	IodManagerBase.CaptionType.CT_NODEID:
				case	IodManagerBase.CaptionType.CT_NICKANME:
					// Both caption types give the same text, e.g. "Slave @ID:5 Pump" for caption
					// "Slave", node 5, alias "Pump".
					return	m_strCaption + " @ID:" + m_pConfigToolNode._usNodeID + " " + m_stAlias.m_strAlias;

				case	IodManagerBase.CaptionType.CT_DEVICE:
				default:
					return	string.Empty;
			}
		}

		/// <summary>
		/// \brief Copy (clone) this node data.
		/// \return Pointer to new object.
		/// </summary>
		public override IONodeData		Clone()
		{
			// The alias struct is copied by value; reference fields are shared with the original.
			return	base.MemberwiseClone() as IODSlave;
		}

		/// <summary>
		/// \brief Copy this data to another node.
		/// \param pCopyTo -- copied to this object.
		/// </summary>
		public override	void			CopyTo( IONodeData pCopyTo )
		{
			if( pCopyTo is IODSlave )
			{
				IODSlave	pCopyNode = pCopyTo as IODSlave;

				pCopyNode.m_stAlias		= m_stAlias;
			}

			base.CopyTo( pCopyTo );
		}

		/// <summary>
		/// \brief Retrive the binary data of a iodata.
		/// \return Pointer to array of binary byte.
		/// </summary>
		public override byte[]			GetBytes()
		{
			// This order defines the byte layout that FromBytes reads. Changing it breaks loading
			// of previously saved data.
			object[]	aryStruct = new object[]{ m_stLvlInfo, m_stAlias };
			
			return	Utility.ConvertToBYTEs( aryStruct );
		}

		/// <summary>
		/// \brief Initialize from a configuration tool wrapper.
		/// \param pNode -- the node wrapper to load.
		/// </summary>
		public override		void	InitByConfigToolNode( CoBrickWrapperNode pNode )
		{
			base.InitByConfigToolNode( pNode );

			// Slot 1 of the level info holds the node's object sort method as a ushort.
			// SetConfigToolNode writes it back from the same slot. pNode must be a NodeWrapper or
			// the cast throws.
			m_stLvlInfo[1]	= (ushort)((NodeWrapper)pNode)._pNodeDevice._eObjectSortMethod;
		}

		/// <summary>
		/// \brief Attach from a configuration tool wrapper.
		/// \param pNode -- attach what.
		/// </summary>
		public override		void			AttachConfigToolNode( CoBrickWrapperNode pNode )
		{
			base.AttachConfigToolNode( pNode );

			m_stLvlInfo[1]	= (ushort)((NodeWrapper)pNode)._pNodeDevice._eObjectSortMethod;
		}

		/// <summary>
		/// \brief This is a passive/dummy function to comform IF.
		/// <para>If you want the really add/remove signal, you
		///			should call in a active mode and argument.</para>
		/// </summary>
		public override		int		Check( eIoVarType eVartype, eIoInOutType eIotype, int iNumberOfArrayElements )
		{
			return 0;
		}

		/// <summary>
		/// Association with IOTreeNode and ConfigToolNode.
		/// </summary>
		/// <param name="pNode"></param>
		/// <param name="pIOTreeNode"></param>
		public override void	SetConfigToolNode(CoBrickWrapperNode pNode, IOTreeNode pIOTreeNode)
		{
			NodeWrapper aSlaveNode = (pNode as NodeWrapper);

			// pNode must be a NodeWrapper; otherwise aSlaveNode is null and the assignments below
			// throw.
			aSlaveNode._strAliasName = this.m_stAlias.m_strAlias;
			aSlaveNode._pNodeDevice._eObjectSortMethod = (ObjectSortMethod)this.m_stLvlInfo[1];

			base.SetConfigToolNode (pNode, pIOTreeNode);
		}

		#endregion

	};
}
