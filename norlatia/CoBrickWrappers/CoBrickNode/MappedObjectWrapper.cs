/*
 * Wraps one object mapped into a PDO, named by a main index and sub index, and owns the terminals
 * built for it as children. Its data type gives a byte length, the byte length picks a default
 * presentation, and the presentation sets how many CanTerminal children CreateTerminals builds.
 * Changing the presentation after its first assignment sets a changed flag, so the next
 * RefreshChildren rebuilds and renumbers the terminals. After calculation,
 * ProcessCallableAfterCalc fetches the object's byte offset from the owner node's layout. Equality
 * and hashing use only the index pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Belrilor.BrickInterop.CanOpen;
using ComSystem.IODriver.Library;
using norlatia.CatalogManager;
using norlatia.IOWindowItems;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    [Serializable]
    public class MappedObjectWrapper : CoBrickWrapperNode, IMapEventGenerator,
                                       CoBrickTreeItem
    {
        private CaptionGenerator m_pCaption;
        protected System.Windows.Forms.TreeNode m_pTreeNode;
        protected PDOWrapper     m_pParent;
        /// <summary>
        /// Set by the presentation setter. While set, _bIsVarAssigned reports false and
        /// RefreshChildren rebuilds the terminals. RefreshChildren and Clear reset it.
        /// </summary>
        private bool             m_bChanged;
        /// <summary>
        /// Only written by GetObjectLayout; it keeps its last value while the object is inactive.
        /// </summary>
        private uint             m_uiByteOffsetInPI;

        public ObjectPresentation m_ePresentation;
        //for uploading construction only
        private UInt16           m_usMainIndex;
        private byte             m_ucSubIndex;
        /// <summary>
        /// Optional listener. It is told about map changes, and when it is digital it forces the
        /// eBit presentation.
        /// </summary>
        private IOPoint          m_lstMapListener;
        /// <summary>
        /// The index-pair constructor leaves this false; ToggleExists switches it with the presence
        /// of catalog data.
        /// </summary>
        private bool             m_bExists;
        private norlatia.CatalogManager.IObjectData m_pCanObject;

        #region: property methods
        public IObjectData _pCanObject
        {
            get
            {
                return m_pCanObject;
            }
        }
        public PDOWrapper _pPDO
        {
            get
            {
                return m_pParent;
            }
        }
        private string m_strParameterName
        {
            get
            {
                //.EXACT: object descriptions and parameter names could have NEVER BEEN SET (changed) in this class!
                if (m_pCanObject == null)
                {
                    return "";
                }
                return m_pCanObject._strParameterName;
            }
        }
        public bool _bExists
        {
            get
            {
                return m_bExists;
            }
        }
        public bool _bIsActive
        {
            get
            {
                //m_pParent._bEnabled: the parent PDO must enable
                //m_pParent._iCurrentNumObject > m_pParent._lstMappedObjects.IndexOf(this):
                //  current mapped object number of the parent PDO must be bigger than this
                return m_bExists && m_pParent._bEnabled && (m_pParent._iCurrentNumObject > m_pParent._lstMappedObjects.IndexOf(this));
            }
        }
        public CaptionGenerator _pCaption
        {
            get
            {
                return m_pCaption;
            }

            set { m_pCaption = value; }
        }
        public TreeNode _pTreeNode
        {
            get
            {
                return m_pTreeNode;
            }

            set { m_pTreeNode = value; }
        }
        public String _strParameterName
        {
            get
            {
                return m_strParameterName;
            }
        }
        public UInt16 _usMainIndex
        {
            get { return m_usMainIndex; }
        }
        public byte _ucSubIndex
        {
            get
            {
                return m_ucSubIndex;
            }
        }
        public UInt32 _uiDataType
        {
            get
            {
                return m_uiDataType;
            }
        }
        /// <summary>
        /// 255 marks "no data type read yet"; ToggleExists restores it when catalog data is
        /// removed.
        /// </summary>
        private UInt32 m_uiDataType = 255u;

        public override CoBrickWrapperNode _pParent
        {
            get
            {
                return m_pParent;
            }
        }
        public override LvlInfo _stLvlInfo
        {
            get
            {
                // Three levels: slot 0 is the owning node's ID, slot 1 is the parent PDO's ID, and
                // slot 2 is this object's own ID.
                LvlInfo stInf = new LvlInfo();

                stInf[2] = m_usNodeID;
                stInf[0] = _pOwnerNode._usNodeID;
                stInf[1] = m_pParent._usNodeID;
                stInf._ucChildrenCount = (byte)m_lstChildren.Count;

                return stInf;
            }
        }
        public override bool _bIsVarAssigned
        {
            get
            {
                //if this object is changed, it is not assigned to any Variable Any longer
                if (m_bChanged)
                {
                    return false;
                }
                foreach (CoBrickWrapperNode pChild in m_lstChildren)
                {
                    if (pChild._bIsVarAssigned == true) //at least one child must be assigned!
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public NodeWrapper _pOwnerNode
        {
            //parent of the parent of the MappedObject is a node
            get
            {
                // The owner is the PDO's parent; the as cast yields null when that parent is not a
                // NodeWrapper.
                return m_pParent._pParent as NodeWrapper;
            }
        }
        public ObjectIndex _stObjectIndex
        {
            get
            {
                ObjectIndex oi;
                oi.dwMainIndex = m_usMainIndex;
                oi.dwSubIndex = m_ucSubIndex;

                return oi;
            }
        }
        public override Int32 _usSizeInLGIOInf
        {
            get
            {
                return 0; //Mapped object Wrapper node does not have any live guard object
            }
        }
        public override UInt16 _usNodeID
        {
            get
            {
                return m_usNodeID;
            }
        }
        #region: const
        public virtual Int16 _sByteLengthFromEDS
        {
            get
            {
                // Maps the data type to a byte count. The 24-bit types round up to 4 bytes and the
                // 40- to 56-bit types to 8. Any type not listed, including the initial value,
                // falls through to the throw.
                switch(m_uiDataType)
                {
                    case (UInt32)Misc.eDATATYPE.DT_REAL32:
                    case (UInt32)Misc.eDATATYPE.DT_UNSIGNED32:
                    case (UInt32)Misc.eDATATYPE.DT_UNSIGNED24:
                    case (UInt32)Misc.eDATATYPE.DT_INTEGER32:
                    case (UInt32)Misc.eDATATYPE.DT_INTEGER24:
                        return 4;
                    case (UInt32)Misc.eDATATYPE.DT_INTEGER16:
                    case (UInt32)Misc.eDATATYPE.DT_UNSIGNED16:
                        return 2;
                    case (UInt32)Misc.eDATATYPE.DT_INTEGER8:
                    case (UInt32)Misc.eDATATYPE.DT_UNSIGNED8:
                        return 1;
                    case (UInt32)Misc.eDATATYPE.DT_INTEGER64:
                    case (UInt32)Misc.eDATATYPE.DT_INTEGER56:
                    case (UInt32)Misc.eDATATYPE.DT_INTEGER48:
                    case (UInt32)Misc.eDATATYPE.DT_INTEGER40:
                    case (UInt32)Misc.eDATATYPE.DT_UNSIGNED64:
                    case (UInt32)Misc.eDATATYPE.DT_UNSIGNED56:
                    case (UInt32)Misc.eDATATYPE.DT_UNSIGNED48:
                    case (UInt32)Misc.eDATATYPE.DT_UNSIGNED40:
                        return 8;
                    case (UInt32)Misc.eDATATYPE.DT_UNASSIGNED:
                        return 0;
                }
                throw new ArgumentException();
            }
        }
        #endregion
        public ObjectPresentation _ePresentation
        {
            get
            {
                return m_ePresentation;
            }
            set
            {
                //need to be changed and the presentation should be set
                if (m_ePresentation != value)
                {
                    ObjectPresentation _ePre = m_ePresentation;
                    m_ePresentation = value;
                    if (_ePre == ObjectPresentation.eUnAssigned) //just created! just upload the structure in the print list
                    {
                        //if it is not changed, then do not show as Changed in the print list
                        return;
                    }
                    else
                    {
                        m_bChanged = true;
                    }
                }
            }
        }
        public UInt32 _uiByteOffsetInPI
        {
            get
            {
                return m_uiByteOffsetInPI;
            }
        }
        public override String _strNodeName
        {
            get
            {
                return String.Format("[{0:x4}.{1:x2}] {2}", m_usMainIndex, m_ucSubIndex, m_strParameterName); //view as entry+parametername
            }
        }
        #endregion: props

        protected virtual void GetObjectLayout()
        {
            // Inactive objects are skipped, so their offset stays as it was.
            if (_bIsActive == false)
            {
                return;
            }
            object stObLayout;
            ObjectIndex stIdx;
            stIdx.dwMainIndex = this.m_usMainIndex;
            stIdx.dwSubIndex = this.m_ucSubIndex;
            // The layout comes back as object and is unboxed to ObjectLayout; only its byte offset
            // is kept.
            this._pOwnerNode.GetObjectLayout(stIdx, out stObLayout);
            m_uiByteOffsetInPI = ((ObjectLayout)stObLayout).dwByteOffsetInPI;
        }

        /// <summary>
        /// Used by EmptyMappedObject. No catalog data is set, so the caption gets an empty
        /// parameter name and index pair 0.0, and the data type keeps its initializer value.
        /// </summary>
        protected MappedObjectWrapper(PDOWrapper pParentPDO)
        {
            m_bExists = true; //default is true
            m_usNodeID = UInt16.MaxValue;
            m_pParent = pParentPDO;
            m_pCaption = new EmptyObjectCaption(m_strParameterName, m_usMainIndex, m_ucSubIndex);
        }
        public MappedObjectWrapper(IObjectData pObject,
                                   PDOWrapper pParentPDO)
        {
            // Catalog data supplies the data type and index pair before SetDefaultPresentation
            // runs, because the default depends on the byte length from that data type.
            m_pCanObject = pObject;
            m_uiDataType = pObject._pEDSObject._stOBJEDS.dwDataType;
            m_usMainIndex = pObject._pEDSObject._stOBJEDS.dwMainIndex;
            m_ucSubIndex = pObject._pEDSObject._stOBJEDS.dwSubIndex;
            m_usNodeID = UInt16.MaxValue;
            m_pParent = pParentPDO;
            SetDefaultPresentation();

            m_bExists = true; //default is true
            m_pCaption = new DefaultCaption(pObject);
        }
        /// <summary>
        /// Describes an index pair with no catalog data behind it. m_bExists stays false, so the
        /// object is never active and gets a caption for a missing object.
        /// </summary>
        public MappedObjectWrapper(UInt16 usMainIdx, byte ucSubIdx,
                                   PDOWrapper pParentPDO)
        {
            m_usNodeID = UInt16.MaxValue;
            m_pParent = pParentPDO;
            m_usMainIndex = usMainIdx;
            m_ucSubIndex = ucSubIdx;
            m_pCaption = new NonExistentCaption(m_usMainIndex, m_ucSubIndex);
        }

        /// <summary>
        /// Does what the catalog-data constructor does, but keeps the current parent and
        /// presentation.
        /// </summary>
        public void SetCanObject(IObjectData pObject)
        {
            m_pCanObject = pObject;
            m_uiDataType = pObject._pEDSObject._stOBJEDS.dwDataType;
            m_usMainIndex = pObject._pEDSObject._stOBJEDS.dwMainIndex;
            m_ucSubIndex = pObject._pEDSObject._stOBJEDS.dwSubIndex;
            m_usNodeID = UInt16.MaxValue;
            m_bExists = true; //default is true
            m_pCaption = new DefaultCaption(pObject);
        }

        public bool AddSelfToTheParentPDO(PDOWrapper pNewParent)
        {
            try
            {
                // The new parent is assigned before AddObject. A COMException is reported as
                // false, and m_pParent still refers to the new parent afterwards.
                m_pParent = pNewParent;
                m_pParent.AddObject(this);
            } catch (COMException)
            {
                return false;
            }
            return true;
        }

        public void SetUploadedPresentation(ObjectPresentation ePre)
        {
            m_ePresentation = ePre;
        }

        public void ToggleExists(Misc.CANObjectWrapper pObject)
        {
            // Passing the same reference does nothing, not even the parent rescan.
            if (m_pCanObject == pObject) //Nothing to be done
            {
                return;
            }
            m_pCanObject = pObject;
            // Existence follows whether catalog data is present. The data type is refreshed so the
            // default presentation can be recomputed, and the parent PDO then rescans existence
            // across its objects.
            if (pObject != null)
            {
                m_bExists = true;
                m_uiDataType = pObject._stOBJEDS.dwDataType;
                SetDefaultPresentation();
            } else {
                m_bExists = false;
                m_uiDataType = 255u;
                SetDefaultPresentation();
            }
            m_pParent.ScanObjectExistence();
        }

        public void SetIOPoint(IOPoint pListener)
        {
            // The default presentation is recomputed when there was no listener before or the
            // listener is a different one. Setting the same non-null listener again keeps the
            // current presentation.
            bool bWasNull = false, bSameFound = true;
            if (m_lstMapListener == null)
            {
                bWasNull = true;
            }
            if (m_lstMapListener != pListener)
            {
                bSameFound = false;
            }
            m_lstMapListener = pListener;
            if (bWasNull)
            {
                SetDefaultPresentation();
                return;
            }
            if (bSameFound == false)
            {
                SetDefaultPresentation();
            }
        }
        public void FireMappedEvent(bool bMapped)
        {
            if (m_lstMapListener != null)
            {
                m_lstMapListener.Mapped(this, bMapped);
            }
        }
        public void SetParentPDO(PDOWrapper pParent)
        {
            m_pParent = pParent;
        }
        public void RemoveMappingSelf()
        {
            m_pParent.RemoveObject(this);
        }
        public UInt16 CreateTerminals(ObjectPresentation ePresentation, UInt16 usStartIdx)
        {
            // An explicit presentation overrides the default; eUnAssigned asks for the default
            // instead.
            if (ePresentation != ObjectPresentation.eUnAssigned)
            {
                m_ePresentation = ePresentation;
            } else {
                SetDefaultPresentation();
            }
            return CreateTerminals(usStartIdx);
        }
        private UInt16 CreateTerminals(UInt16 usStartIdx)
        {
            // Objects with no presentation get no terminals and report a count of 0.
            if (m_ePresentation == ObjectPresentation.eUnAssigned)
            {
                return 0;
            }
            //Create Terminals according to the selected Presentation
            UInt16 usTerminalCount = 0;
            UInt16 usBitLength = (UInt16)(_sByteLengthFromEDS * 8);
            m_lstChildren.Clear();
            // Terminal count is the bit length divided by the width of one terminal. For example,
            // a 4-byte object as eWord gives 32 / 16 = 2 terminals, and as eBit gives 32
            // terminals.
            switch (m_ePresentation)
            {
                case ObjectPresentation.eULONG:
                    usTerminalCount = (UInt16)(usBitLength / 64);
                    break;
                case ObjectPresentation.eDWord:
                    usTerminalCount = (UInt16)(usBitLength / 32);
                    break;
                case ObjectPresentation.eWord:
                    usTerminalCount = (UInt16)(usBitLength / 16);
                    break;
                case ObjectPresentation.eByte:
                    usTerminalCount = (UInt16)(usBitLength / 8);
                    break;
                case ObjectPresentation.eBit:
                    usTerminalCount = usBitLength;
                    break;

            }
            // A width larger than the object, such as eULONG on a 4-byte object (32 / 64 = 0), or
            // a presentation not in the switch, still yields one terminal.
            if (usTerminalCount == 0) //if still 0, then create one default terminal which does not convert the bit part!
            {
                usTerminalCount = 1;
            }
            //Create Terminals according to the Terminal Count
            for (UInt16 usI = 0; usI < usTerminalCount; usI++)
            {
                // Each terminal gets its position and the total count, and node terminal numbers
                // run on from usStartIdx.
                CanTerminal pTerminal = new CanTerminal(m_ePresentation, m_pParent, this, usI, (byte)usTerminalCount);
                pTerminal._usTerminalNoInNode = usStartIdx++;
                m_lstChildren.Add(pTerminal);
            }

            // This returns the count, not the next index; RefreshChildren ignores it and
            // renumbers anyway.
            return usTerminalCount;
        }
        /// <summary>
        /// The new ID is copied into every child, so all children must be CanTerminal instances.
        /// The cast keeps only the low 16 bits of the int.
        /// </summary>
        public void ChangeID(int iNewID)
        {
            m_usNodeID = (UInt16)iNewID;
            //new id should be inserted into its children
            foreach (CanTerminal pTerm in m_lstChildren)
            {
                pTerm._usObjectIndexInPDO = m_usNodeID;
            }
        }
        public CanTerminal AddTerminal(IOTreeNode pTerminalTree, UInt16 iTerminalNo)
        {
            IODTerminal pNV = pTerminalTree.Data as IODTerminal;
            // The terminal is built from the tree node's IODTerminal data, and that data is then
            // linked back to the new terminal and tree node.
            CanTerminal pTerminal = new CanTerminal(m_pParent, this, pNV, iTerminalNo);
            m_lstChildren.Add(pTerminal);
            pNV.SetConfigToolNode(pTerminal, pTerminalTree);
            return pTerminal;
        }
        public override void ProcessCallableAfterCalc()
        {
            GetObjectLayout();
        }
        public override Int32 GetHashCode()
        {
            // Main index shifted up 8 bits, OR-ed with the sub index. For example, 0x6000 and 0x01
            // give 0x600001.
            return ((Int32)this.m_usMainIndex << 8 | this.m_ucSubIndex);
        }
        public override bool Equals(object pObject)
        {
            // Any MappedObjectWrapper, subclasses included, is equal to this one when the index
            // pair matches, whatever its parent or presentation.
            if ((pObject is MappedObjectWrapper == false) || //obj types shall be exactly the same
                pObject.GetHashCode() != this.GetHashCode()) //Hash codes shall be the same!
            {
                return false;
            }
            return true;
        }

        private void SetDefaultPresentation()
        {
            // A digital listener always gets eBit, whatever the data type.
            if (m_lstMapListener != null)
            {
                if (m_lstMapListener._bIsDigital)
                {
                    m_ePresentation = ObjectPresentation.eBit;
                    return;
                }
            }
            Int16 sByteConsumption = this._sByteLengthFromEDS;
            // Byte length picks the widest presentation that fits: 0 bytes gives eUnAssigned, 1
            // gives eByte, 2 gives eWord, and 4 or 8 give eDWord. An 8-byte object therefore later
            // gets two eDWord terminals.
            if (sByteConsumption == 0)
            {
                m_ePresentation = ObjectPresentation.eUnAssigned;
            } else if (sByteConsumption <= 1)
            {
                m_ePresentation = ObjectPresentation.eByte;
            } else if (sByteConsumption <= 2)
            {
                m_ePresentation = ObjectPresentation.eWord;
            } else {
                m_ePresentation = ObjectPresentation.eDWord;
            }
        }
        public override String ToString()
        {
            return m_pParent.ToString() + "->" + this._strNodeName;
        }

        //CoBrickTreeItem
        public void InitTreeNode(ConfigTreeView pConfigView)
        {
            pConfigView.InitTreeNode(this);
        }
        public void RefreshChildren(ref UInt16 usNextTermIdx, ArrayList lstTerminals)
        {
            // Terminals are rebuilt only when there are none or the presentation changed;
            // otherwise the existing ones are kept and only renumbered.
            if ((m_lstChildren.Count == 0) || //terminals
                (m_bChanged))               //mapped object changed!
            {
                //create a new terminal structure according to presentation style!
                CreateTerminals(usNextTermIdx);
                m_bChanged = false;
            }

            // Local IDs restart at 0 for this object, but node-wide numbers carry on through the
            // ref parameter. For example, with usNextTermIdx = 5 and three children, they get 5, 6
            // and 7, and the caller receives 8 for the next object.
            UInt16 usTermID = 0;
            foreach (CanTerminal pTerm in m_lstChildren)
            {
                pTerm.SetTerminalID(usTermID);
                usTermID++;
            }
            //Terminal ID shall be set according to the location, instead of the AddChild method!
            lstTerminals.AddRange(m_lstChildren);
            foreach (CanTerminal pTerm in m_lstChildren)
            {
                pTerm._usTerminalNoInNode = usNextTermIdx++;
            }
        }
        public void Clear()
        {
            // This object's terminals are also held in the parent PDO's child list, so they are
            // removed there before the local list is emptied.
            foreach (Object pObj in m_lstChildren)
            {
                m_pParent._lstChildren.Remove(pObj);
            }
            m_lstChildren.Clear();
            m_bChanged = false;
        }
        public void TakeOverPresentation(EmptyMappedObject pEmpty)
        {
            // Copies the node ID and presentation straight into the fields, so the object is not
            // marked changed.
            m_usNodeID = pEmpty.m_usNodeID;
            m_ePresentation = pEmpty._ePresentation;
        }
    }
}
