/*
 * Shows one node's PDOs and their mapped objects as a four-level tree (node, Input/Output group,
 * PDO, mapped object) and lets the user map or unmap objects picked in the object list. Initialize
 * must be called first: it stores the owner and its PDO list, builds the tree from
 * designer-defined template nodes, and selects the root. Selecting a tree node switches the
 * settings tab by the node's depth, hands the node to the matching setting panel and recomputes
 * which mapping buttons are enabled. Add and Remove change the PDO through its wrapper, set the
 * device's manual-mapping flag on success and refresh the labels through the InitTreeNode
 * overloads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using norlatia.CoBrickWrappers.CoBrickNode;
using System.Runtime.InteropServices;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Misc;
using norlatia.CatalogManager;



namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI {
  public partial class ParametersPanel : UserControl, INodeConfigPanel, ConfigTreeView {

    /// <summary>
    /// Add compares both values with the low 12 bits of a failed mapping's COM error code; either
    /// match shows the length-exceeded message instead of the translated error.
    /// </summary>
    private const int PDO_LENGTH_EX = 306;
    private const int PDO_OBJ_IDX = 1;

    /// <summary>
    /// Tag values for the two group nodes; they let a group node be told apart from nodes tagged
    /// with wrapper objects.
    /// </summary>
    public const string NODE_INPUT = "NODE_INPUT";
    public const string NODE_OUTPUT = "NODE_OUTPUT";

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ParametersPanel () {
      // Runs first so that the panels listed below already exist.
      InitializeComponent ();

      // The order matches both the tab page order and TreeNode.Level, so ToggleSettingPanel uses
      // the level directly as an index: 0 node, 1 group, 2 PDO, 3 mapped object.
      m_arySettingPanels = new ISettingPanel[] {
                m_pnlNodeSetting, m_pnlNoSetting, m_pnlPdoSetting, m_pnlMappedObj
            };
      
      // Gives the PDO and mapped-object panels a back-reference to this control.
      m_pnlPdoSetting._ctrlParametersPanel = this;
      m_pnlMappedObj._vwConfigTree = this;
    }


    /// <summary>
    /// Forwards to the embedded object list, which owns the default button.
    /// </summary>
    public System.Windows.Forms.IButtonControl _DefaultButton {
      get { return this.ctrlObjectList.DefaultButton; }
      set { this.ctrlObjectList.DefaultButton = value; }
    }

    #region Pane and Node object Vars
    private ISettingPanel[] m_arySettingPanels;
    private List<PDOWrapper> m_Pdos;
    private NodeWrapper m_Owner;
    /// <summary>
    /// Designer-defined nodes used only as clone sources: [0] node, [1] group, [2] PDO, [3] mapped
    /// object.
    /// </summary>
    private TreeNode[] m_pTemplateNodes;
    /// <summary>
    /// Object currently selected in the object list, or null when none; Add maps this object.
    /// </summary>
    private IObjectData m_pCANobject;
    #endregion //Pane and ...

    private void InitConfigurationTree () {

      // GetNodeCount(true) sizes the array for every node, but CopyTo fills only the top-level
      // ones; the designer nodes are then removed so only clones are shown.
      m_pTemplateNodes = new TreeNode[m_PIView.GetNodeCount ( true )];
      m_PIView.Nodes.CopyTo ( m_pTemplateNodes, 0 );
      m_PIView.Nodes.Clear ();

      TreeNode pNodeNode = (TreeNode)m_pTemplateNodes[0].Clone ();
      pNodeNode.Name = m_Owner._strNodeName;
      pNodeNode.Tag = m_Owner;

      // The same group template is cloned twice, once for Output and once for Input.
      TreeNode pNodeOutput = (TreeNode)m_pTemplateNodes[1].Clone ();
      pNodeOutput.Text = pNodeOutput.Name = StringTbl.SL_DLG_Output;

      TreeNode pNodeInput = (TreeNode)m_pTemplateNodes[1].Clone ();
      pNodeInput.Text = pNodeInput.Name = StringTbl.SL_DLG_Input;

      pNodeOutput.Tag =NODE_OUTPUT;
      pNodeInput.Tag = NODE_INPUT;
      pNodeNode.Tag = m_Owner;
      // Clears any children the clones inherited from the template.
      pNodeOutput.Nodes.Clear ();
      pNodeInput.Nodes.Clear ();

      // Each PDO becomes a clone of template [2] holding one clone of template [3] per mapped
      // object. The children are attached before the PDO's own InitTreeNode runs. PDOs with
      // bIsInNotOut set go under the Output group, the others under Input.
      foreach ( PDOWrapper stPDO in m_Owner._lstAllPDOs ) {
        TreeNode subNode = (TreeNode)m_pTemplateNodes[2].Clone ();

        foreach ( MappedObjectWrapper anObj in stPDO._lstMappedObjects ) {
          anObj._pTreeNode = (TreeNode)m_pTemplateNodes[3].Clone ();
          anObj.InitTreeNode ( this );

          subNode.Nodes.Add ( anObj._pTreeNode );
        }

        stPDO._pTreeNode = subNode;
        stPDO.InitTreeNode ( this );

        ( stPDO._stPDOInfo.bIsInNotOut ? pNodeOutput : pNodeInput ).Nodes.Add ( subNode );
      }

      m_Owner._pTreeNode = pNodeNode;
      m_Owner.InitTreeNode ( this );
      // Input is added before Output, so it is listed first under the node.
      pNodeNode.Nodes.Add ( pNodeInput );
      pNodeNode.Nodes.Add ( pNodeOutput );
      m_PIView.Nodes.Add ( pNodeNode );
    }

    /// <summary>
    /// Labels a mapped object's tree node as "name   (size)", tags it with the object and greys it
    /// out when the object is inactive.
    /// </summary>
    public void InitTreeNode ( MappedObjectWrapper pMappedObject ) {

      string strPresentation = String.Empty;
      // This holds the EDS length in bytes. Each case below converts it to a
      // count of units, rounding up.
      short sByteLength = pMappedObject._sByteLengthFromEDS;

      TreeNode pTree = pMappedObject._pTreeNode;
      pMappedObject._pTreeNode = pTree;

      // Objects that do not exist skip the switch, so their presentation never reaches the
      // throwing default.
      if ( pMappedObject._bExists == false ) {
        strPresentation = Resource.NON_EXISTENT;
      }
      else {
        switch ( pMappedObject._ePresentation ) {

          case ObjectPresentation.eULONG:
            // For example 6 bytes gives 6/8 = 0 plus 1 for the remainder, shown as 1.
            strPresentation = String.Format ( StringTbl.OBJ_ULONG, sByteLength / 8 + ( sByteLength % 8 == 0 ? 0 : 1 ) );
            break;

          case ObjectPresentation.eDWord:
            // For example 6 bytes gives 6/4 = 1 plus 1, shown as 2.
            strPresentation = String.Format ( StringTbl.OBJ_DWORD, sByteLength / 4 + ( sByteLength % 4 == 0 ? 0 : 1 ) );
            break;

          case ObjectPresentation.eWord:
            // For example 3 bytes gives 3/2 = 1 plus 1, shown as 2.
            strPresentation = String.Format ( StringTbl.OBJ_WORD, sByteLength / 2 + ( sByteLength % 2 == 0 ? 0 : 1 ) );
            break;

          case ObjectPresentation.eByte:
            strPresentation = String.Format ( StringTbl.OBJ_BYTE, sByteLength );
            break;

          case ObjectPresentation.eBit:
            // Bits are shown as bytes times 8, for example 2 bytes as 16.
            strPresentation = String.Format ( StringTbl.OBJ_BIT, sByteLength * 8 );
            break;

          case ObjectPresentation.eUnAssigned:
            strPresentation = String.Empty;
            break;

          default:
            // Any presentation value not listed above throws.
            throw ( new ArgumentException () );
        }
      }

      pTree.Text = String.Format ( "{0}   ({1})", pMappedObject._strNodeName, strPresentation );

      pTree.Tag = pMappedObject;
      pTree.ForeColor =
          pMappedObject._bIsActive ?
              SystemColors.ControlText :
              SystemColors.GrayText;
    }

    public void InitTreeNode ( NodeWrapper pNode ) {

      TreeNode pTree = pNode._pTreeNode;

      pTree.Text = pNode._strNodeName;
      pTree.Tag = pNode;
      pNode._pTreeNode = pTree;
    }

    /// <summary>
    /// Relabels a PDO node, greys it when the PDO is disabled and reinitializes each child. Every
    /// child is expected to carry a MappedObjectWrapper tag; any other tag yields null at the cast.
    /// </summary>
    virtual public void InitTreeNode ( PDOWrapper pPDO ) {
      TreeNode pTree = pPDO._pTreeNode;

      pTree.Text = pPDO._strNodeName;
      pTree.ForeColor =
          pPDO._stPDOInfo.bIsEnabled ?
              SystemColors.ControlText :
              SystemColors.GrayText;

      pTree.Tag = pPDO;
      pPDO._pTreeNode = pTree;
      pTree.Nodes.GetEnumerator ();

      foreach ( TreeNode pSubTree in pTree.Nodes ) {
        MappedObjectWrapper pMappedObject = pSubTree.Tag as MappedObjectWrapper;
        pMappedObject.InitTreeNode ( this );
      }
    }

    public void Initialize ( NodeWrapper pOwner ) {
      m_Pdos = pOwner._lstAllPDOs;

      m_Owner = pOwner;
      InitConfigurationTree ();
      // Nodes[0] is the node root built just above.
      m_PIView.Nodes [0].ExpandAll ();

      ctrlObjectList.Initialize ( m_Owner );

      // The panel is switched explicitly as well as by selecting the root.
      m_PIView.SelectedNode = m_PIView.Nodes [0];
      ToggleSettingPanel ( m_PIView.SelectedNode );

      // Starts cleared; only a successful Add or Remove sets it.
      this.m_Owner._pNodeDevice._bManualObjectMapping = false;
    }

    public bool UpdatePanel () {
      return this.ctrlObjectList.UpdatePanel ();
    }



    /// <summary>
    /// Maps the current list object into the selected PDO, or into the parent PDO of a selected
    /// mapped object. It returns silently when there is no such PDO, no current object, or the PDO
    /// has static mapping.
    /// </summary>
    public void Add () {

      PDOWrapper stPDO = null;
      TreeNode pTree = null;

      TreeNode pSelected = m_PIView.SelectedNode;
      if ( pSelected != null ) {
        if ( pSelected.Tag is MappedObjectWrapper )
          pTree = pSelected.Parent;

        if ( pSelected.Tag is PDOWrapper )
          pTree = pSelected;
      }
      if ( pTree == null || m_pCANobject == null )
        return;

      stPDO = pTree.Tag as PDOWrapper;

      if ( stPDO._stPDOInfo.bHasStaticMapping )
        return;

      Belrilor.BrickInterop.CanOpen.ObjectInfoEDS objEDS = m_pCANobject._pEDSObject._stOBJEDS;
      MappedObjectWrapper anObject =
          new MappedObjectWrapper ( m_pCANobject, stPDO );

      // An object already mapped anywhere on the node is refused.
      if ( m_Owner.IfObjectAlreadyMapped ( anObject ) ) { // <-- Object Mapping Prohibited.
        Utility.ShowErrorMessage ( this, Messages.ERMSG_SL_DLG_OBJECT_IS_MAPPED );
        return;
      }

      try {
        stPDO.AddObjectManually ( anObject );
        this.m_Owner._pNodeDevice._bManualObjectMapping = true;

      }
      catch ( COMException ce ) {
        if ( ( ce.ErrorCode & 0x0FFF ) == PDO_LENGTH_EX | ( ce.ErrorCode & 0x0FFF ) == PDO_OBJ_IDX ) {
          Utility.ShowErrorMessage ( this, Messages.ERMSG_OBJMAP_LEN_EXCEED );
          return;
        }
        else {
          string strMessage =
              ErrorTranslator.ObjectMappingErrorTranslate ( ce );
          Utility.ShowErrorMessage ( this, strMessage );
          return;
        }
      }

      // After success the new object gets its own node cloned from template [3], the PDO label is
      // refreshed, the new node is selected, and the list moves to its next row so repeated
      // presses map consecutive objects.
      anObject._pTreeNode = (TreeNode)m_pTemplateNodes[3].Clone (); // <-- Object has clone himself from template.
      anObject.InitTreeNode ( this );
      stPDO.InitTreeNode ( this );
      pTree.Nodes.Add ( anObject._pTreeNode );

      m_PIView.SelectedNode = anObject._pTreeNode;
      ctrlObjectList.MoveNext ();
    }

    /// <summary>
    /// Scans m_Pdos circularly, starting at pStartPDO, for a non-static PDO that accepts the
    /// object's direction and still has room. With [A, B, C] and start B the order is B, C, A, and
    /// meeting B a second time ends the scan with null.
    /// </summary>
    public PDOWrapper GetTargetPDO ( IObjectData pObject, PDOWrapper pStartPDO ) {

      bool bStarted = false;
      bool rewindTerminous = false; // <-- When the raid seeker traveled whole round, the value to be 'true'.

      do {
        foreach ( PDOWrapper anPDO in m_Pdos ) {
          if ( anPDO == pStartPDO ) {
            if ( bStarted ) {     // <-- In the state that "anPDO == pStartPDO" was overpassed only one time, 
              rewindTerminous = true;
              break;
            }
            bStarted = true;
          }

          if ( !bStarted || anPDO._stPDOInfo.bHasStaticMapping )
            continue;

          if ( anPDO._bIsInNotOut
              ? !pObject._pEDSObject._stOBJEDS.bRxMappable
              : !pObject._pEDSObject._stOBJEDS.bTxMappable )
            continue;

          // The object must fit in the 8 bytes less the current map length: a 16-bit object needs
          // 2 bytes, so it fits when _iMapLength is 6 or less.
          int bitsLength = CANObjectWrapper.BitSize ( pObject._pEDSObject._stOBJEDS.dwDataType );

          if ( bitsLength / 8 <= ( 8 - anPDO._iMapLength ) )
            return anPDO;
        }
      } while ( !rewindTerminous );

      return null;
    }

    /// <summary>
    /// Unmaps the selected mapped object. Nodes of other kinds, disabled PDOs and statically mapped
    /// PDOs are ignored, and an object with an assigned variable needs the user's confirmation.
    /// </summary>
    public void Remove () {
      TreeNode pSelected = m_PIView.SelectedNode;
      if ( pSelected == null )
        return;

      if ( !( pSelected.Tag is MappedObjectWrapper ) )
        return;

      MappedObjectWrapper pTargetObject = pSelected.Tag as MappedObjectWrapper;

      TreeNode pTree = pSelected.Parent;
      PDOWrapper stPDO = pTree.Tag as PDOWrapper;

      if ( stPDO._stPDOInfo.bIsEnabled == false )
        return;

      if ( stPDO._stPDOInfo.bHasStaticMapping )
        return;

      if ( pTargetObject._bIsVarAssigned &&
          DialogResult.No == Utility.ShowQueryContinueMessage ( this, Messages.ERMSG_MSG_REMOVE_TERMINAL_WITH_VAR ) )
        return;

      try {
        stPDO.RemoveObjectManually ( pTargetObject );
        this.m_Owner._pNodeDevice._bManualObjectMapping = true;
      }
      catch ( COMException ce ) {
        string strMessage =
            ErrorTranslator.ObjectMappingErrorTranslate ( ce );
        Utility.ShowErrorMessage ( this, strMessage );
        return;
      }

      // The replacement selection is taken before the node is removed: next sibling, else previous
      // sibling, else the PDO node itself.
      TreeNode paramNewlySelectThis = pSelected.NextNode;
      if ( paramNewlySelectThis == null ) // <-- Try to re-detect 
        paramNewlySelectThis = pSelected.PrevNode; // <-- Assertion : Disabled node(PDO) cannot be have child.'

      pSelected.Remove ();

      stPDO.InitTreeNode ( this );

      if ( paramNewlySelectThis == null ) {
        m_PIView.SelectedNode = pTree;
      }
      else {
        m_PIView.SelectedNode = paramNewlySelectThis;
      }
      m_PIView.Invalidate ();
    }

    /// <summary>
    /// Picks a node to select after removal: next sibling, then previous sibling, then the first
    /// child of the nearest following sibling of the parent that has children, then of the nearest
    /// preceding one, and finally the parent.
    /// </summary>
    private TreeNode CalculateNextSelectedNode ( TreeNode pPreviouslySelected ) {
      TreeNode pNextSelected = pPreviouslySelected.NextNode;

      if ( pNextSelected == null ) {
        pNextSelected = pPreviouslySelected.PrevNode;
        if ( pNextSelected == null ) {

          TreeNode pNodToCheck = pPreviouslySelected.Parent;
          do {
            pNodToCheck = pNodToCheck.NextNode;
          } while ( ( pNodToCheck != null ) && ( pNodToCheck.GetNodeCount ( false ) == 0 ) );

          if ( pNodToCheck != null ) {
            pNextSelected = pNodToCheck.FirstNode;
          }
          else {
            pNodToCheck = pPreviouslySelected.Parent;
            do {
              pNodToCheck = pNodToCheck.PrevNode;
            } while ( ( pNodToCheck != null ) && ( pNodToCheck.GetNodeCount ( false ) == 0 ) );

            if ( pNodToCheck != null ) {
              pNextSelected = pNodToCheck.FirstNode;
            }
            else {
              pNextSelected = pPreviouslySelected.Parent;
            }
          }
        }
      }

      return pNextSelected;
    }

    // event handlers

    private void m_AddObjectButton_Click ( object sender, EventArgs e ) {
      Add ();
    }

    private void m_RemoveObjectButton_Click ( object sender, EventArgs e ) {
      Remove ();
    }

    private void ToggleSettingPanel ( TreeNode trSelectedNode ) {

      // Depths 0 to 3 map straight to tab indexes; deeper nodes throw.
      switch ( trSelectedNode.Level ) {
        case 0: tbSettingPages.SelectedIndex = 0; break;
        case 1: tbSettingPages.SelectedIndex = 1; break;
        case 2: tbSettingPages.SelectedIndex = 2; break;
        case 3: tbSettingPages.SelectedIndex = 3; break;
        default: throw new ArgumentException ();
      }

      var settingPanel = m_arySettingPanels [trSelectedNode.Level];
      settingPanel._trTreeNode = trSelectedNode;
      settingPanel.UpdateData ();
    }

    /// <summary>
    /// Add requires a mappable PDO with fewer than 8 objects, a selected list row and a current
    /// object. Remove requires a selected mapped object in an enabled, non-empty PDO.
    /// </summary>
    public void ToggleObjectMappingButtonAvailability ( TreeNode pSelectedNode ) {
      bool bCanMap = false;
      PDOWrapper stPDO = null;

      bool bMappedObjectSelected = false;
      if ( pSelectedNode.Tag is MappedObjectWrapper ) {
        bMappedObjectSelected = true;
        pSelectedNode = pSelectedNode.Parent;
        stPDO = pSelectedNode.Tag as PDOWrapper;
      }
      else if ( pSelectedNode.Tag is PDOWrapper ) {
        stPDO = pSelectedNode.Tag as PDOWrapper;
      }

      if ( stPDO == null ) {//Node event
        foreach ( PDOWrapper it in m_Owner._lstAllPDOs ) {
          if ( !it._bIsStatic && !it._bIsSemiStatic ) {
            bCanMap = true;
            break;
          }
        }
      }
      else {
        bCanMap = !stPDO._bIsStatic && !stPDO._bIsSemiStatic;
      }

      // Both buttons need a PDO, so they are disabled whenever the node root or a group is
      // selected.
      if ( bCanMap && stPDO != null ) {
        m_AddObjectButton.Enabled =
            stPDO._lstMappedObjects.Count < 8 &&
            ctrlObjectList.SelectedRows.Count != 0 &&
            m_pCANobject != null;

        m_RemoveObjectButton.Enabled =
            bMappedObjectSelected &&
            stPDO._bEnabled &&
            ( stPDO._lstMappedObjects.Count > 0 );
      }
      else {
        m_AddObjectButton.Enabled = false;
        m_RemoveObjectButton.Enabled = false;
      }
    }

    private void m_PIView_AfterSelect ( object sender, TreeViewEventArgs e ) {

      TreeNode trSelectedNode = e.Node;

      ToggleSettingPanel ( trSelectedNode );
      ToggleObjectMappingButtonAvailability ( trSelectedNode );
    }

    public bool ConfirmChange () {
      this.m_Owner.SetIdentificationBehavior ();
      return true;
    }

    private void cANObjectWrapperDataGridView_KeyDown ( object sender, KeyEventArgs e ) {
      // KeyData includes modifiers, so only an unmodified keypad plus or minus triggers Add or
      // Remove.
      switch ( e.KeyData ) {
        case Keys.Add: //[+]
          Add ();
          return;

        case Keys.Subtract: //[-]
          Remove ();
          return;

        default:
          return;
      }
    }

    /// <summary>
    /// Handles changes both in the object-kind list and in the object list's current object. Button
    /// availability is refreshed only when the current object changes between none and some object;
    /// a change from one object to another only updates m_pCANobject.
    /// </summary>
    private void m_ObjKindList_SelectedIndexChanged ( object sender, EventArgs e ) {
      IObjectData pCur = ctrlObjectList.CurrentObject;

      if ( m_pCANobject == null ) { // Object is not selected yet.
        if ( pCur != null ) { //<-- New object.
          m_pCANobject = pCur;
          ToggleObjectMappingButtonAvailability ( m_PIView.SelectedNode );
        }
      }
      else {  // Object has selected.
        if ( pCur == null ) {
          m_pCANobject = pCur;
          ToggleObjectMappingButtonAvailability ( m_PIView.SelectedNode );
        }
      }

      m_pCANobject = pCur;
    }
  }// class
}// namespace
