using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Exceptions;
using ComSystem.IODriver.Library;
using norlatia.IOWindowItems;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
  /// <summary>
  /// Rebuilds the wrappers' children after a restore: the host has rebuilt its I/O tree from the
  /// saved node bytes, and every node data of that tree is attached again to the wrapper that
  /// the loaded CoBrick project gives for it. Visit returns true when the wrapper does not match
  /// its part of the tree; nodes that cannot be loaded become empty nodes and are reported in
  /// _lstLoadErrors.
  /// </summary>
  public class ReloadChildrenVisitor
  {
    #region Fields
    /// <summary>
    /// The tree node of the wrapper being visited; set for each nested Accept call.
    /// </summary>
    IOTreeNode m_pTreeNode;
    private List<IErrorItem> m_lstLoadErrors = new List<IErrorItem>();
    #endregion

    #region Properties
    public List<IErrorItem> _lstLoadErrors {
      get { return m_lstLoadErrors; }
    }
    #endregion

    public ReloadChildrenVisitor(IOTreeNode pTreeNode)
    {
      m_pTreeNode = pTreeNode;
    }

    #region public functions

    /// <summary>
    /// Loads the concise DCF that SetConfigData extracted into the project, then makes one child
    /// per slave of the host tree: a NodeWrapper when the device loads and matches the tree, an
    /// EmptyNode otherwise. Returns true when any slave is an EmptyNode.
    /// </summary>
    public bool Visit(ProjectWrapper pAcceptor)
    {
      ErrorInfoCoBricks sErrorTable;
      // Clear drops the catalog folders as well, so they are set again before the upload, as in
      // ReloadDCF.
      pAcceptor._pGuardedProject.Clear();
      pAcceptor.SetCatalogBasefolders();
      pAcceptor.UploadDCF(out sErrorTable);

      foreach (NodeWrapper pOldChild in pAcceptor._lstChildren) {
        pAcceptor._lstFreeNodeIDs.Add(pOldChild._usNodeID);
      }
      pAcceptor._lstChildren.Clear();

      foreach (IOTreeNode pNodeTree in m_pTreeNode.Children) {
        ushort usNodeID = (ushort)pNodeTree.Data.ID;
        NodeWrapper pNewChild = null;
        if (pAcceptor.CheckObject1000(usNodeID)) {
          if (!sErrorTable.CheckEDS_cDCF_Consistency(usNodeID)) {
            pNewChild = new EmptyNode(pAcceptor, usNodeID, EmptyNode.ErrorState.Inconsistent);
            m_lstLoadErrors.Add(new ConciseDCFMismatch((EmptyNode)pNewChild));
          } else {
            try {
              pNewChild = new NodeWrapper(pAcceptor, usNodeID, true);
              // The loaded node differs from what the host saved: the tree keeps its saved
              // entries under an inconsistent empty node.
              if (VisitChild(pNewChild, pNodeTree)) {
                pNewChild = new EmptyNode(pAcceptor, usNodeID, EmptyNode.ErrorState.Inconsistent);
                m_lstLoadErrors.Add(new ConciseDCFMismatch((EmptyNode)pNewChild));
              }
            }
            catch (COMException e) {
              pNewChild = new EmptyNode(pAcceptor, usNodeID, EmptyNode.ErrorState.LoadError);
              ((EmptyNode)pNewChild)._pException = e;
              m_lstLoadErrors.Add(new LoadErrorDevice((EmptyNode)pNewChild, e));
            }
            catch (EDSRelatedException e) {
              pNewChild = new EmptyNode(pAcceptor, usNodeID, EmptyNode.ErrorState.EDSParam);
              m_lstLoadErrors.Add(new EDSParam((EmptyNode)pNewChild, e));
            }
          }
        } else {            // missing device
          pNewChild = new EmptyNode(pAcceptor, usNodeID, EmptyNode.ErrorState.Missing);
          m_lstLoadErrors.Add(new MissingDevice((EmptyNode)pNewChild));
          sErrorTable.SetMissingSlave(usNodeID);
        }

        if (pNewChild is EmptyNode) {
          VisitChild(pNewChild, pNodeTree);
        }
        pAcceptor._lstChildren.Add(pNewChild);
        pAcceptor._lstFreeNodeIDs.Remove(usNodeID);
      }
      pAcceptor._lstChildren.Sort();
      pAcceptor._lstFreeNodeIDs.Sort();

      // Errors from the DCF upload are appended after the per-node errors.
      foreach (IErrorItem pError in sErrorTable) {
        m_lstLoadErrors.Add(pError);
      }
      return !pAcceptor._bAllSlaveLoaded;
    }

    /// <summary>
    /// Attaches the slave's node data and then each PDO of the tree to the enabled PDO with the
    /// same ID. True when a PDO of the tree is not enabled in the node, or the other way round.
    /// </summary>
    public bool Visit(NodeWrapper pAcceptor)
    {
      // Takes over the saved alias and object sort method.
      ((IODNodeBase)m_pTreeNode.Data).SetConfigToolNode(pAcceptor, m_pTreeNode);
      // Terminals are numbered per node in tree order, as Lookup does.
      pAcceptor.m_usTerminalCount = 0;

      bool bResult = false;
      pAcceptor._lstChildren.Sort();
      ArrayList lstUnmatched = new ArrayList(pAcceptor._lstChildren);
      foreach (IOTreeNode pPDOTree in m_pTreeNode.Children) {
        int index = pAcceptor._lstChildren.BinarySearch((ushort)pPDOTree.Data.ID);
        if (index < 0) {
          bResult = true;
          continue;
        }
        PDOWrapper pPDO = (PDOWrapper)pAcceptor._lstChildren[index];
        lstUnmatched.Remove(pPDO);
        if (VisitChild(pPDO, pPDOTree))
          bResult = true;
      }
      return bResult || lstUnmatched.Count > 0;
    }

    /// <summary>
    /// An empty node keeps the saved tree as it is: one EmptyPDO per PDO of the tree, which the
    /// TakeOverVisitor matches later against a real node.
    /// </summary>
    public bool Visit(EmptyNode pAcceptor)
    {
      ((IODNodeBase)m_pTreeNode.Data).SetConfigToolNode(pAcceptor, m_pTreeNode);
      pAcceptor.m_usTerminalCount = 0;

      pAcceptor._lstChildren.Clear();
      foreach (IOTreeNode pPDOTree in m_pTreeNode.Children) {
        EmptyPDO pEmptyPDO = new EmptyPDO(pAcceptor, pPDOTree.Data.ID);
        pAcceptor._lstChildren.Add(pEmptyPDO);
        VisitChild(pEmptyPDO, pPDOTree);
      }
      pAcceptor._lstChildren.Sort();
      return false;
    }

    /// <summary>
    /// Gives the active mapped objects their IDs as RefleshChildren does, then makes one terminal
    /// per terminal of the tree on the object its level info names, with the saved presentation
    /// and terminal data. True when a terminal has no active object, its data type or
    /// presentation differs, or an object's terminal count does not fit its presentation.
    /// </summary>
    public bool Visit(PDOWrapper pAcceptor)
    {
      ((IODNodeBase)m_pTreeNode.Data).SetConfigToolNode(pAcceptor, m_pTreeNode);
      NodeWrapper pNode = (NodeWrapper)pAcceptor._pParent;

      List<MappedObjectWrapper> lstActive = new List<MappedObjectWrapper>();
      pAcceptor._lstChildren.Clear();
      for (int i = 0; i < pAcceptor._lstMappedObjects.Count; i++) {
        MappedObjectWrapper pObject = pAcceptor._lstMappedObjects[i];
        pObject.Clear();
        if (i < pAcceptor._iCurrentNumObject && pObject._bIsActive) {
          // Registered before the saved presentation is set, because an I/O point resets it.
          pNode._pNodeDevice.RegisterMappedObject(pObject);
          pObject.ChangeID(lstActive.Count);
          lstActive.Add(pObject);
        }
      }

      bool bResult = false;
      foreach (IOTreeNode pTermTree in m_pTreeNode.Children) {
        IODTerminal pNV = (IODTerminal)pTermTree.Data;
        ushort usObject = pNV._stLvlInfo[2];
        if (usObject >= lstActive.Count) {
          bResult = true;
          continue;
        }
        MappedObjectWrapper pObject = lstActive[usObject];
        if (pObject._lstChildren.Count == 0) {
          pObject.SetUploadedPresentation(pNV._eTerminalType);
        }
        if (pNV._uiVarTypeInPI != (pObject._uiDataType & 0xFF) || pNV._eTerminalType != pObject._ePresentation) {
          bResult = true;
          continue;
        }
        pAcceptor._lstChildren.Add(pObject.AddTerminal(pTermTree, pNode.m_usTerminalCount++));
      }

      foreach (MappedObjectWrapper pObject in lstActive) {
        if (pObject._lstChildren.Count != GetTerminalCount(pObject))
          bResult = true;
      }
      pAcceptor._lstChildren.Sort();
      return bResult;
    }

    /// <summary>
    /// Keeps the saved terminals of the PDO: one EmptyMappedObject per object ID of the tree, with
    /// an EmptyTerminal per terminal, as the TakeOverVisitor expects them.
    /// </summary>
    public bool Visit(EmptyPDO pAcceptor)
    {
      ((IODNodeBase)m_pTreeNode.Data).SetConfigToolNode(pAcceptor, m_pTreeNode);
      NodeWrapper pNode = (NodeWrapper)pAcceptor._pParent;

      pAcceptor._lstChildren.Clear();
      pAcceptor._lstMappedObjects.Clear();
      foreach (IOTreeNode pTermTree in m_pTreeNode.Children) {
        IODTerminal pNV = (IODTerminal)pTermTree.Data;
        MappedObjectWrapper pObject = pAcceptor._lstMappedObjects.Find(p => p._usNodeID == pNV._stLvlInfo[2]);
        if (pObject == null) {
          pObject = new EmptyMappedObject(pNV, pAcceptor);
          pAcceptor._lstMappedObjects.Add(pObject);
        }
        EmptyTerminal pTerm = new EmptyTerminal(pAcceptor, (EmptyMappedObject)pObject, pNV, pNode.m_usTerminalCount++);
        pObject._lstChildren.Add(pTerm);
        pAcceptor._lstChildren.Add(pTerm);
        pNV.SetConfigToolNode(pTerm, pTermTree);
      }
      return false;
    }
    #endregion

    #region private functions
    /// <summary>
    /// Visits a child with its own tree node, and restores the current one afterwards.
    /// </summary>
    private bool VisitChild(CoBrickWrapperNode pChild, IOTreeNode pTreeNode)
    {
      IOTreeNode pParentTree = m_pTreeNode;
      m_pTreeNode = pTreeNode;
      try {
        return pChild.Accept(this);
      }
      finally {
        m_pTreeNode = pParentTree;
      }
    }

    /// <summary>
    /// The number of terminals MappedObjectWrapper.CreateTerminals makes for the object's
    /// presentation: none when unassigned, at least one otherwise.
    /// </summary>
    private static int GetTerminalCount(MappedObjectWrapper pObject)
    {
      if (pObject._ePresentation == ObjectPresentation.eUnAssigned)
        return 0;
      int iBitLength = pObject._sByteLengthFromEDS * 8;
      int iCount;
      switch (pObject._ePresentation) {
        case ObjectPresentation.eULONG:
          iCount = iBitLength / 64;
          break;
        case ObjectPresentation.eDWord:
          iCount = iBitLength / 32;
          break;
        case ObjectPresentation.eWord:
          iCount = iBitLength / 16;
          break;
        case ObjectPresentation.eByte:
          iCount = iBitLength / 8;
          break;
        default:
          iCount = iBitLength;
          break;
      }
      return Math.Max(iCount, 1);
    }
    #endregion
  }
}
