/*
 * Wraps a tree of configuration nodes, each pairing a node ID and a list of children with an
 * IODNodeBase data object. Nodes compare by ID, so a sorted child list can be binary-searched with
 * a plain ushort. SyncChildren uses this to walk an IOTreeNode tree in step with the wrapper tree,
 * linking each data object and its wrapper both ways. The other recursive helpers walk
 * m_lstChildren depth first to sum sizes, find assigned variables, clear terminal variable IDs or
 * run the after-calculation hook on each node.
 */
using System;
using System.Collections;

using ComSystem.IODriver.Library;

using norlatia.Misc;
using norlatia.IOWindowItems;


namespace norlatia.CoBrickWrappers.CoBrickNode {
    /// <summary>
    /// Summary description for CoBrickWrapperNode.
    /// </summary>
    [Serializable]
    public abstract class CoBrickWrapperNode : IComparable {
        
        /// <summary>
        /// Properties
        /// </summary>
        /// 
        public abstract LvlInfo _stLvlInfo {
            get;
        }

        public abstract int _usSizeInLGIOInf {
            get;
        }

        public virtual ArrayList _lstChildren {
            get {
                return m_lstChildren;
            }
        }

        /// <summary>
        /// Orders by node ID and also accepts a boxed ushort, which lets ArrayList.BinarySearch
        /// find children by ID; any other type that is not a node throws InvalidCastException when
        /// unboxed. Null sorts first. Example: node 7 against node 3 gives 4, so 7 sorts after 3.
        /// </summary>
        public virtual int CompareTo( object pObject ) {
            if ( pObject==null )
                return 1;
            ushort iOther;
            if (pObject is CoBrickWrapperNode)
                iOther = (pObject as CoBrickWrapperNode)._usNodeID;
            else
                iOther = (ushort)pObject;
            return _usNodeID-iOther;
        }

        public abstract string _strNodeName {
            get;
        }

        public abstract ushort _usNodeID {
            get;
        }

        public abstract CoBrickWrapperNode _pParent {
            get;
        }
        public IODNodeBase _pIODNodeData {
            get {
                return m_pIODNodeData;
            }

            set {
                m_pIODNodeData = value;
            }
        }

        public virtual void ProcessCallableAfterCalc() {
        }

        /// <summary>
        /// Pre-order walk: the given node runs its hook before its children, recursively through
        /// the whole subtree.
        /// </summary>
        protected void NotifyNodesAfterCalcPI( CoBrickWrapperNode pRoot ) {
            pRoot.ProcessCallableAfterCalc();
            for ( int i =0; i<pRoot._lstChildren.Count; i++ ) {
                NotifyNodesAfterCalcPI( pRoot._lstChildren[i] as CoBrickWrapperNode );
            }            
        }

        public virtual bool _bIsVarAssigned {
            get {
                if ( m_pIODNodeData == null )
                    return false;

                bool bKeep;
                // Bit 0 of the manager's logic-system info overrides everything: when it is set,
                // no node reports an assigned variable. Otherwise a node counts as assigned if its
                // own data says so or any descendant does.
                m_pIODNodeData.m_pManager.GetLogicSystemInfoBit( 0/*keep VarID*/,out bKeep );
                if ( bKeep == true )
                    return false;

                bool var = m_pIODNodeData._bIsVarAssigned;
                if ( var == true )
                    return true;

                if ( m_lstChildren != null )
                    foreach(CoBrickWrapperNode wrapper in m_lstChildren) {
                        if ( wrapper._bIsVarAssigned == true )
                            return true;
                    }
                return false;
            }
        }

        /// <summary>
        /// Adds every descendant's size to this node's own, recursively; a leaf returns just its
        /// _usSizeInLGIOInf.
        /// </summary>
        public virtual int GetTotalSizeInLGIOInf() {
            int iSize = _usSizeInLGIOInf;
            foreach( CoBrickWrapperNode wpr in m_lstChildren )
                iSize += wpr.GetTotalSizeInLGIOInf();
            return iSize;
        }


        public void EraseVarID() {
            EraseVarID( this );
        }

        /// <summary>
        /// Recursion stops at CanTerminal nodes, whose children are not visited; only a terminal
        /// whose data is an IODTerminal gets VarID reset to -1.
        /// </summary>
        private void EraseVarID( CoBrickWrapperNode pNode ) {
            if ( pNode is CanTerminal ) {
                IODTerminal pTerm = pNode._pIODNodeData as IODTerminal;
                if ( pTerm != null )
                    pTerm.VarID= -1;
                return;
            }
            foreach( CoBrickWrapperNode pChild in pNode.m_lstChildren ) {
                EraseVarID( pChild );
            }
        }

        protected void SyncChildren( IOTreeNode pIodTreeNode ) {
            IODNodeBase iodNode = pIodTreeNode.Data as IODNodeBase;

            iodNode._pConfigToolNode = this;

            _pIODNodeData = iodNode;
            // The sort must come before the BinarySearch below, which needs the list ordered by
            // node ID. Each data child's ID must match a wrapper child, because a miss gives a
            // negative index.
            m_lstChildren.Sort();
            
            foreach ( IOTreeNode treeNode in pIodTreeNode.Children ) {
                IODNodeBase iodChildNode = treeNode.Data as IODNodeBase;
                CoBrickWrapperNode pWrapperChildNode = m_lstChildren[m_lstChildren.BinarySearch(
                    (ushort)iodChildNode.ID )] as CoBrickWrapperNode;
                pWrapperChildNode.SyncChildren( treeNode );
            }
        }

        public virtual bool Accept( ReloadChildrenVisitor pVisitor ) {
            return false;
        }

        public virtual bool Accept( TakeOverVisitor pVisitor ) {
            return false;
        }

        protected ushort m_usNodeID;
        protected byte[] m_aryStorage = null;
        protected ArrayList m_lstChildren = new ArrayList();
        
        protected IODNodeBase m_pIODNodeData;
    }
}
