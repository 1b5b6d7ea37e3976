/*
 * Rebuilds a project's node list after a DCF reload, matching each previous child against what is
 * now present and turning placeholder EmptyNodes back into real NodeWrappers where their contents
 * still fit. Visit(ProjectWrapper) is the entry point; the EmptyNode, EmptyPDO and
 * EmptyMappedObject overloads run through Accept, each reading the real counterpart its caller
 * stored first in m_RealNodeWrapper, m_RealPdoWrapper or m_RealMappedObjectWrapper. A nested Visit
 * returning true marks a mismatch and keeps the placeholder as Inconsistent. Errors gather in
 * _pErrors, and nodes whose IO tree children still need reloading are queued as EmptyNodeUpdate
 * items for the caller to Execute.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Misc;
using norlatia.CoBrickWrappers.ConfigGUI;
using norlatia.CatalogManager;
using ComSystem.IODriver.Library;
using Belrilor.BrickInterop.CanOpen;
using norlatia.IOWindowItems;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
  public class TakeOverVisitor
  {
    #region Fields
    //The masternode in the requesting tree will accept in his children when he
    //encounters an empty node. That Emptynode will use these to accept into
    //them.
    NodeWrapper m_RealNodeWrapper;
    PDOWrapper m_RealPdoWrapper;
    MappedObjectWrapper m_RealMappedObjectWrapper;
    private List<IErrorItem> m_pErrors = new List<IErrorItem>();
    private List<EmptyNodeUpdate> m_lstEmptyNodeToBeUpdated = new List<EmptyNodeUpdate>();
    /// <summary>
    /// Set whenever a child ends up as an EmptyNode and returned by Visit(ProjectWrapper); it is
    /// not cleared at the start of a visit.
    /// </summary>
    private bool m_bAnyEmptyNode;
    #endregion

    #region Properties
    public List<EmptyNodeUpdate> _lstEmptyNodeToBeUpdated {
      get { return m_lstEmptyNodeToBeUpdated; }
    }
    public List<IErrorItem> _pErrors {
      get { return m_pErrors; }
    }
    public bool _bAnyEmptyNode { get { return m_bAnyEmptyNode; } }
    #endregion

    #region public functions

    public bool Visit(ProjectWrapper pAcceptor)
    {
      ErrorInfoCoBricks sErrorTable;
      pAcceptor.ReloadDCF(out sErrorTable);
      m_lstEmptyNodeToBeUpdated.Clear();

      // The children are copied before the list is cleared because the loop rebuilds _lstChildren
      // in the same order, one replacement per old child.
      ArrayList lstNewChildren = new ArrayList(pAcceptor._lstChildren);
      pAcceptor._lstChildren.Clear();

      NodeWrapper pNewChild;
      foreach (NodeWrapper pChild in lstNewChildren) {
        pNewChild = null;
        if (pAcceptor.CheckObject1000(pChild._usNodeID)) {        // Check 1000
          if (pChild is EmptyNode) {
            EmptyNode pEmNode = (EmptyNode)pChild;
            try {
              // new dcf was loaded but there is no new device on the network
              if (!sErrorTable.CheckEDS_cDCF_Consistency(pChild._usNodeID)) {
                pEmNode._eState = EmptyNode.ErrorState.Inconsistent;
                pNewChild = pEmNode;
                m_bAnyEmptyNode = true;
                m_pErrors.Add(new ConciseDCFMismatch((EmptyNode)pNewChild));
              } else {
                // m_RealNodeWrapper must be set before Accept, since Visit(EmptyNode) reads it; if
                // Accept reports a mismatch this new node is dropped and the placeholder stays.
                pNewChild = new NodeWrapper(pAcceptor, pChild._usNodeID, true);
                m_RealNodeWrapper = pNewChild;
                if (pEmNode.Accept(this)) {
                  pEmNode._eState = EmptyNode.ErrorState.Inconsistent;
                  pNewChild = pEmNode;
                  m_bAnyEmptyNode = true;
                  m_pErrors.Add(new ConciseDCFMismatch((EmptyNode)pNewChild));
                }
              }
            }
            catch (System.Runtime.InteropServices.COMException e) {
              pEmNode._eState = EmptyNode.ErrorState.LoadError;
              pEmNode._pException = e;
              pNewChild = pEmNode;
              m_pErrors.Add(new LoadErrorDevice(pEmNode, e));
              m_bAnyEmptyNode = true;
            }
          } else {
            // A real node present before and after the reload is recreated, and its IO tree
            // children are reloaded later through the queued update.
            pNewChild = new NodeWrapper(pAcceptor, pChild._usNodeID, true);
            m_lstEmptyNodeToBeUpdated.Add(
                new EmptyNodeUpdate(
                  pAcceptor,
                  pAcceptor._pRootNode.FindChild(pChild._pIODNodeData.ID),
                  pNewChild));
          }
        } else {            // missing device
          if (pChild is EmptyNode) {        // There already is an empty node where a new device is now missing
            ((EmptyNode)pChild)._eState = EmptyNode.ErrorState.Missing;
            pNewChild = pChild;
          } else {
            // A real node whose device is gone becomes a Missing placeholder; an existing
            // placeholder only has its state changed and is not queued again.
            pNewChild = new EmptyNode(pAcceptor, pChild._usNodeID, EmptyNode.ErrorState.Missing);
            m_lstEmptyNodeToBeUpdated.Add(
                  new EmptyNodeUpdate(
                    pAcceptor,
                    pAcceptor._pRootNode.FindChild(pChild._pIODNodeData.ID),
                    pNewChild));
          }
          m_pErrors.Add(new MissingDevice((EmptyNode)pNewChild));
          sErrorTable.SetMissingSlave(pChild._usNodeID);
          m_bAnyEmptyNode = true;
        }

        pAcceptor._lstChildren.Add(pNewChild);
        // Every kept child, real or empty, takes its node ID off the free list.
        pAcceptor._lstFreeNodeIDs.Remove(pNewChild._usNodeID);
      }

      // Errors from the reload's error table, including the slaves marked missing above, are
      // appended after the per-node errors.
      foreach (IErrorItem pError in sErrorTable) {
        m_pErrors.Add(pError);
      }
      return m_bAnyEmptyNode;
    }

    public bool Visit(EmptyNode pAcceptor)
    {
      // A copy of the real node's children tracks which real PDOs stay unmatched; those left at
      // the end are reported as orphaned CAN nodes.
      ArrayList lstChildrenOriginal = new ArrayList(m_RealNodeWrapper._lstChildren);
      bool bResult = false;

      IODSlave pRealIOD = pAcceptor._pIODNodeData as IODSlave;
      if (pRealIOD != null) {
        m_RealNodeWrapper._strAliasName = pRealIOD._strAlias;
        pRealIOD.InitByConfigToolNode(m_RealNodeWrapper);
      }

      foreach (EmptyPDO pEmpty in pAcceptor._lstChildren) {
        // BinarySearch needs _lstAllPDOs sorted in the order its comparer uses for an EmptyPDO; an
        // empty PDO with no real counterpart is skipped without an error.
        int index = m_RealNodeWrapper._lstAllPDOs.BinarySearch(pEmpty);
        if (index >= 0) {
          PDOWrapper pPDOwrapper = m_RealNodeWrapper._lstAllPDOs[index];
          // Each real PDO can be matched once: it is removed from the copy, so a second
          // placeholder finding the same PDO is reported as an orphaned IO tree node.
          if (lstChildrenOriginal.Contains(pPDOwrapper)) {
            lstChildrenOriginal.Remove(pPDOwrapper);
            m_RealPdoWrapper = pPDOwrapper;
            if (pEmpty.Accept(this))
              bResult = true;
          } else {
            m_pErrors.Add(new OrphanedIOTreeNode(pEmpty));
            bResult = true;
          }
        }
      }

      foreach (PDOWrapper pWrapper in lstChildrenOriginal) {
        m_pErrors.Add(new OrphanedCanNode(pWrapper));     // tell void node was removed
        bResult = true;
      }

      return bResult;
    }

    public bool Visit(EmptyPDO pAcceptor)
    {
      PDOWrapper pRealWrapper = m_RealPdoWrapper;
      List<MappedObjectWrapper> lstOriginalNodes = new List<MappedObjectWrapper>(pRealWrapper._lstMappedObjects);

      bool bResult = false;

      // A disabled real PDO takes over nothing, so the whole placeholder PDO is reported as
      // orphaned.
      if (pRealWrapper._bEnabled) {
        if (pAcceptor._pIODNodeData != null) {
          pAcceptor._pIODNodeData.InitByConfigToolNode(pRealWrapper);
        }

        foreach (EmptyMappedObject pEmpty in pAcceptor._lstMappedObjects) {
          MappedObjectWrapper pNextWrapper = null;
          // The placeholder's _usNodeID is used as its position in the real PDO's mapped objects;
          // a position past the end orphans it.
          if (pRealWrapper._lstMappedObjects.Count > pEmpty._usNodeID) {
            pNextWrapper = pRealWrapper._lstMappedObjects[pEmpty._usNodeID];
            lstOriginalNodes.Remove(pNextWrapper);
            m_RealMappedObjectWrapper = pNextWrapper;
            if (pEmpty.Accept(this)) {
              bResult = true;
            } else {
              // On a match the terminals just created under the mapped object are also added to
              // the PDO's children.
              pRealWrapper._lstChildren.AddRange(m_RealMappedObjectWrapper._lstChildren);
            }
          } else {
            m_pErrors.Add(new OrphanedIOTreeNode(pEmpty));
            bResult = true;
          }
        }

        foreach (MappedObjectWrapper pWrapper in lstOriginalNodes) {
          // Unmatched real mapped objects are reported only when active; inactive ones are dropped
          // without an error.
          if (pWrapper._bIsActive) {
            m_pErrors.Add(new OrphanedCanNode(pWrapper));     // tell void node was removed
            bResult = true;
          }
        }
      } else {
        m_pErrors.Add(new OrphanedIOTreeNode(pAcceptor));         // tell void node was removed
        bResult = true;
      }

      return bResult;
    }

    public bool Visit(EmptyMappedObject pAcceptor)
    {
      MappedObjectWrapper pWrapper = m_RealMappedObjectWrapper;
      // The take-over succeeds only when both sides have the same EDS byte length; false means
      // success, as in the other overloads.
      if (pAcceptor._sByteLengthFromEDS == pWrapper._sByteLengthFromEDS) {
        pWrapper.TakeOverPresentation(pAcceptor);
        foreach (EmptyTerminal pTerm in pAcceptor._lstChildren) {
          pWrapper._lstChildren.Add(pTerm.CreateCanTerminal(pWrapper, pTerm._usTerminalNoInNode));
        }
        return false;
      } else {
        // On a length mismatch the error names the IOD data of the placeholder's first terminal
        // and the real mapped object.
        m_pErrors.Add(new DataTypeMismatch(((EmptyTerminal)pAcceptor._lstChildren[0])._pIODNodeData as IODTerminal, pWrapper));
        return true;
      }
    }
    #endregion

    /// <summary>
    /// Deferred reload of one node's children from its IO tree node, built by Visit(ProjectWrapper)
    /// and run later through Execute.
    /// </summary>
    public class EmptyNodeUpdate
    {
      private IOTreeNode m_pTreeNode;
      private NodeWrapper m_pNode;
      private ProjectWrapper m_pProject;

      public EmptyNodeUpdate(ProjectWrapper pProject, IOTreeNode pTreeNode, NodeWrapper pNode)
      {
        m_pTreeNode = pTreeNode;
        m_pProject = pProject;
        m_pNode = pNode;
      }
      public List<IErrorItem> Execute()
      {
        ReloadChildrenVisitor pVisitor = new ReloadChildrenVisitor(m_pTreeNode);
        // A true result means the reload failed: the node is swapped for an Inconsistent
        // EmptyNode, which is reloaded from the same tree node and appended to the end of the
        // project's children, and its mismatch error comes first in the returned list.
        if (m_pNode.Accept(pVisitor)) { 
          List<IErrorItem> lstErrors = new List<IErrorItem>();
          m_pProject._lstChildren.Remove(m_pNode);
          
          m_pNode = new EmptyNode(m_pNode._pParent as ProjectWrapper, m_pNode._usNodeID, EmptyNode.ErrorState.Inconsistent);
          lstErrors.Add(new ConciseDCFMismatch((EmptyNode)m_pNode));
          ReloadChildrenVisitor pVisitor2 = new ReloadChildrenVisitor(m_pTreeNode);
          m_pNode.Accept(pVisitor2);
          m_pProject._lstChildren.Add(m_pNode);
          
          lstErrors.AddRange(pVisitor2._lstLoadErrors);
          return lstErrors;
        }
        // On success only the load errors collected by the first visitor are returned.
        return pVisitor._lstLoadErrors;
      }

    }
  }
}
