/*
 * Gathers the problems found while loading or comparing a configuration into one list of
 * IErrorItem entries. Entries from an ErrorInfoCoBricks collection are copied in when it is
 * assigned, and Mismatch objects are appended one at a time. The Mismatch base class supplies
 * error severity, node ID, error code and position from protected fields. Each subclass fills
 * these in its constructors, mostly with a fixed code per kind of mismatch, and overrides the
 * message and sometimes the position. Constructors that take different node types extract the node
 * ID and a readable position from each one.
 */
namespace norlatia.CoBrickWrappers.Misc
{
    using System;
    using System.Collections.Generic;

    using norlatia.Misc;
    using norlatia.CoBrickWrappers.CoBrickNode;
    using norlatia.Exceptions;
    using norlatia.IOWindowItems;

    public class ErrorItemList
    {
        private List<IErrorItem> m_lstLoadErrors = new List<IErrorItem>();

        /// <summary>
        /// Returns the live list, so callers see later additions and can change it directly.
        /// </summary>
        public List<IErrorItem> _lstLoadErrors
        {
            get
            {
                return m_lstLoadErrors;
            }
        }

        private ErrorInfoCoBricks m_pErrorInfos;

        public ErrorInfoCoBricks _pErrorInfos
        {
            set
            {
                // Every assignment appends its items to those already present, so assigning the
                // same collection twice duplicates them. A null value throws when enumerated.
                m_pErrorInfos = value;

                foreach( IErrorItem pItem in m_pErrorInfos )
                {
                    m_lstLoadErrors.Add( pItem );
                }
            }
        }

        public void Add( Mismatch pMismatch )
        {
            m_lstLoadErrors.Add( pMismatch );
        }
    }

    public abstract class Mismatch : IErrorItem
    {
        virtual public ErrorSeverity _eSeverity
        {
            get{ return ErrorSeverity.eError; }
        }

        protected ushort m_usNodeID;
        protected ushort m_usErrorCode;
        protected String m_strPosition;

        virtual public String _strPosition
        {
            get { return m_strPosition; }
        }

        virtual public String _strMessage
        {
            // Subclasses that do not override this report ToString(), which by default gives the
            // type name.
            get { return this.ToString(); }
        }

        virtual public ushort _usNodeID
        {
            get { return m_usNodeID; }
        }

        virtual public ushort _usErrorCode
        {
            get { return m_usErrorCode; }
        }

        public String _strSeverityText
        {
            // Reads the virtual _eSeverity, so a subclass that overrides severity also changes
            // this text.
            get{ return ErrorInfoCoBrick.GetSeverityText( _eSeverity ); }
        }
    }

    public class MissingDevice : Mismatch
    {
        public MissingDevice( EmptyNode pNode )
            : base()
        {
            m_usNodeID = pNode._usNodeID;
            // The position stays empty because a missing device has no location inside it.
            m_usErrorCode = 2002;
        }

        public override string _strMessage
        {
            get{ return Messages.ERMSG_UPL_MISSING_DEVICE; }
        }

        public override string _strPosition
        {
            get
            {
                return String.Empty;
            }
        }
    }

    public class LoadErrorDevice : Mismatch
    {
        private Exception m_pException;

        public LoadErrorDevice( EmptyNode pNode, Exception exception )
            : base()
        {
            m_pException = exception;

            m_usNodeID = pNode._usNodeID;
            m_usErrorCode = 2006;
        }

        public override string _strMessage
        {
            get
            {
                // Appends the caught exception's message in parentheses, giving text such as
                // "<load error message> (<exception message>)".
                return String.Format( "{0} ({1})", Messages.ERMSG_UPL_LOAD_ERROR_DEVICE, m_pException.Message );
            }
        }

        public override string _strPosition
        {
            get
            {
                return String.Empty;
            }
        }
    }

    public class ConciseDCFMismatch : Mismatch
    {
        public ConciseDCFMismatch( EmptyNode pNode )
            : base()
        {
            m_usNodeID = pNode._usNodeID;
            m_usErrorCode = 2007;
        }

        public override string _strMessage
        {
            get { return Messages.ERMSG_UPL_CONCISE_DCF_MISMATCH; }
        }

        public override string _strPosition
        {
            get
            {
                return String.Empty;
            }
        }
    }

    public class EDSParam : Mismatch
    {
        private EDSRelatedException m_pError;

        public EDSParam( EmptyNode pNode, EDSRelatedException exception )
            : base()
        {
            m_usNodeID = pNode._usNodeID;
            m_pError = exception;
            // Unlike the other mismatches, the code comes from the exception, and the position is
            // also taken from it.
            m_usErrorCode = exception._usErrorCode;
        }

        public override string _strMessage
        {
            get { return Messages.ERMSG_UPL_EDS_PARAM; }
        }

        public override String _strPosition
        {
            get
            {
                return m_pError._strPosition;
            }
        }
    }

    public class OrphanedCanNode : Mismatch
    {
        public OrphanedCanNode( NodeWrapper pNode )
            : base()
        {
            // The NodeWrapper form sets no position, and this class does not override
            // _strPosition, so the position is null.
            m_usNodeID = pNode._usNodeID;
            m_usErrorCode = 2003;
        }

        public OrphanedCanNode( PDOWrapper pNode )
            : base()
        {
            // For a PDO, the node ID comes from the parent node and the position is the PDO's
            // name.
            m_usNodeID = pNode._pParent._usNodeID;
            m_strPosition = pNode._strNodeName;
            m_usErrorCode = 2003;
        }

        public OrphanedCanNode( MappedObjectWrapper pNode )
            : base()
        {
            m_usNodeID = pNode._pOwnerNode._usNodeID;
            // The position combines the parent and object names as "Parent:Object".
            m_strPosition = String.Format( "{0}:{1}", pNode._pParent._strNodeName, pNode._strNodeName );
            m_usErrorCode = 2003;
        }

        public override string _strMessage
        {
            get { return Messages.ERMSG_UPL_MISSING_IOITEM; }
        }
    }

    public class OrphanedIOTreeNode : Mismatch
    {
        public OrphanedIOTreeNode( IODSlave pNode )
            : base()
        {
            // The ID is cast to ushort, so values above 65535 wrap around.
            m_usNodeID = ( ushort ) pNode.ID;
            m_usErrorCode = 2005;
        }

        public OrphanedIOTreeNode( IODPDO pNode )
            : base ()
        {
            // Level info index 0 holds the node ID and index 1 the PDO level, which
            // PDOWrapper.GetNodeName turns into a name.
            m_usNodeID = pNode._stLvlInfo[ 0 ];
            m_strPosition = PDOWrapper.GetNodeName( pNode._stLvlInfo[ 1 ] );
            m_usErrorCode = 2005;
        }

        public OrphanedIOTreeNode( IODTerminal pNode )
            : base()
        {
            m_usNodeID = pNode._stLvlInfo[ 0 ];
            // Index 2 is the object entry, giving text like "<PDO name>, Object:<entry>".
            m_strPosition = String.Format( "{0}, Object:{1}", PDOWrapper.GetNodeName( pNode._stLvlInfo[ 1 ] ), pNode._stLvlInfo[ 2 ] );
            m_usErrorCode = 2005;
        }

        public OrphanedIOTreeNode( EmptyNode pNode )
            : base()
        {
            m_usNodeID = pNode._usNodeID;
            m_strPosition = pNode._strNodeName;
            m_usErrorCode = 2005;
        }

        public OrphanedIOTreeNode( EmptyPDO pNode )
            : base()
        {
            m_usNodeID = pNode._pParent._usNodeID;
            m_strPosition = pNode._strNodeName;
            m_usErrorCode = 2005;
        }

        public OrphanedIOTreeNode( EmptyMappedObject pNode )
            : base()
        {
            m_usNodeID = pNode._pOwnerNode._usNodeID;
            m_strPosition = String.Format( "{0}, Object:{1}", PDOWrapper.GetNodeName( pNode._stLvlInfo[ 1 ] ), pNode._stLvlInfo[ 2 ] );
            m_usErrorCode = 2005;
        }

        public override string _strMessage
        {
            get { return Messages.ERMSG_UPL_MISSING_MAPOBJECT; }
        }
    }

    public class DataTypeMismatch : Mismatch
    {
        private String m_strDataTypeOfTerminal;
        private String m_strDataTypeOfMapObject;

        public DataTypeMismatch( IODTerminal pIONode, MappedObjectWrapper pCoNode )
            : base()
        {
            m_strDataTypeOfTerminal = CANObjectWrapper.TranslateDataType( pIONode._uiVarTypeInPI );
            m_strDataTypeOfMapObject = CANObjectWrapper.TranslateDataType( pCoNode._uiDataType );
            m_strPosition = String.Format( "{0}:{1}", pCoNode._pParent._strNodeName, pCoNode._strNodeName );
            // The node ID comes from the mapped object's own level info rather than from its owner
            // node.
            m_usNodeID = pCoNode._stLvlInfo[ 0 ];
            m_usErrorCode = 2004;
        }

        public override string _strMessage
        {
            // The message format receives the terminal's data type first and the mapped object's
            // data type second.
            get { return String.Format( Messages.ERMSG_UPL_DATATYPE_MISMATCH, m_strDataTypeOfTerminal, m_strDataTypeOfMapObject ); }
        }
    }
}
