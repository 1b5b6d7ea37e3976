/*
 * Shows a node's object entries in a data grid bound through a BindingSource to the
 * ObjectConfigTable of a typed dataset, lets the user filter, sort, search, collapse and expand
 * them, and writes edited values back to the object data. A Loader fills the table with one
 * element row per object and a pair of header rows per record object, and maps each element row's
 * iNumber back to its IObjectData. Every view change is made by rebuilding the BindingSource
 * Filter in AssembleFilterString from shared state: three filter fragments set from externally
 * supplied checked lists, the set of expanded main indices and the current sort. Edits reach the
 * object data through the table's ColumnChanged event, where each change is validated and then
 * either committed with AcceptChanges or undone with RejectChanges. A loader must be set with
 * Initialize or SetLoader and the table filled by UpdatePanel before rows can be worked with, and
 * the Load event applies the first filter.
 */
namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Windows.Forms;
  using norlatia.CatalogManager;
  using norlatia.CoBrickWrappers.CoBrickNode;
  using norlatia.CoBrickWrappers.Misc;
  using norlatia.Misc;
  using Belrilor.BrickInterop.CanOpen;
  using ObjectConfigTableRow = norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI.MappableObjects.ObjectConfigTableRow;
  using ObjectConfigTableDataTable = norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI.MappableObjects.ObjectConfigTableDataTable;
  using Constraint = norlatia.CoBrickWrappers.Misc.Constraint;
  using ErrorTranslator = norlatia.CoBrickWrappers.Misc.ErrorTranslator;

  public class ObjectListPanel : UserControl, INodeConfigPanel
  {
    #region Present Item

    #region Class to store selected values in "Filter" area

    #region "Caption" class
    /// <summary>
    /// Base for the items put into the filter checked lists; ToString returns the caption, so the
    /// list shows the text while the item keeps its kind.
    /// </summary>
    public class Caption
    {
      protected string m_Caption;

      public override string ToString()
      {
        return this.m_Caption;
      }
    }
    #endregion

    #region "ObjectKindStr" class
    /// <summary>
    /// Item of the object-kind list; GenerateObjectIndexFilter turns its m_Kind into a main-index
    /// range.
    /// </summary>
    public class ObjectKindStr : Caption
    {
      public ObjectKind m_Kind;

      public ObjectKindStr(string pCaption, ObjectKind pKind)
      {
        this.m_Caption = pCaption;
        this.m_Kind = pKind;
      }
    }
    #endregion

    #region "AttribKindStr" class
    /// <summary>
    /// Item of both the access list and the mappable list; m_Kind decides which filter generator
    /// can take it, and a kind a generator does not handle makes it throw ArgumentException.
    /// </summary>
    public class AttribKindStr : Caption
    {

      public AttributeKind m_Kind;

      public AttribKindStr(string pCaption, AttributeKind pKind)
      {
        this.m_Caption = pCaption;
        this.m_Kind = pKind;
      }
    }
    #endregion
    #endregion

    #region "DownloadOptions" class
    /// <summary>
    /// Values 0 and 1 match ucForceMode, which stores 0 for Default and 1 otherwise.
    /// </summary>
    public class DownloadOptions
    {
      private string m_strName;
      private int m_iValue;

      /// <summary>
      /// Bound as DisplayMember of the ucForceMode combo column, and read by the CellFormatting
      /// handler to show an option's name.
      /// </summary>
      public string _strName
      {
        get
        {
          return this.m_strName;
        }
      }

      /// <summary>
      /// Bound as ValueMember of the ucForceMode combo column, so choosing an option writes this
      /// number into the row.
      /// </summary>
      public int _iValue
      {
        get
        {
          return this.m_iValue;
        }
      }

      public DownloadOptions(int iValue, string strName)
      {
        this.m_iValue = iValue;
        this.m_strName = strName;
      }
    }
    #endregion

    /// <summary>
    /// Set by GenerateObjectFilterString when any filter list has no item checked;
    /// AssembleFilterString then puts False into the header-row clause so no Main or DeScMain
    /// header row stays visible.
    /// </summary>
    private bool m_bDeselected = false;

    #region Data source and handler
    #region Type and delegate to describe the "change" event when the ObjectListPanel is created

    /// <summary>
    /// Progress callback the loaders raise once per object they add, passing the same event
    /// argument after stepping it.
    /// </summary>
    public delegate void ObjectListProcEvent(object sender, ObjectListEventArg e);

    public class ObjectListEventArg : EventArgs
    {
      public State m_eState;
      public int m_iPercent;
      public int m_iMax;
      public int m_iCurrent;

      public enum State
      {
        Create = 0, Update
      };

      /// <summary>
      /// m_iCurrent starts at 0 and is raised only by Step; m_iMax is the count the loader expects
      /// to process.
      /// </summary>
      public ObjectListEventArg(State eState, int iMax)
      {
        this.m_eState = eState;
        this.m_iMax = iMax;
      }

      /// <summary>
      /// Counts one step and lets the message loop run through Application.DoEvents, so the form
      /// keeps repainting during a long load and other event handlers of the form may run before
      /// the loader continues. Returns itself so a loader can write pEvent(this, cEvent.Step()).
      /// </summary>
      public ObjectListEventArg Step()
      {
        ++this.m_iCurrent;
        Application.DoEvents();

        return this;
      }
    }

    /// <summary>
    /// Single invocation list behind both the private and the public event below; the constructor
    /// puts DummyEvent into it, so UpdatePanel can hand it to a loader that invokes it without a
    /// null check.
    /// </summary>
    private ObjectListProcEvent m_ObjectListProcHandlers = null;

    private event ObjectListProcEvent m_evtObjectListProcEvent
    {
      add
      {
        this.m_ObjectListProcHandlers = (ObjectListProcEvent)Delegate.Combine(this.m_ObjectListProcHandlers,
          value);
      }

      remove
      {
        this.m_ObjectListProcHandlers = (ObjectListProcEvent)Delegate.Remove(this.m_ObjectListProcHandlers,
          value);
      }
    }

    /// <summary>
    /// Public way to follow load progress; handlers join the same list that UpdatePanel hands to
    /// the loader.
    /// </summary>
    public event ObjectListProcEvent _evtObjectListProcEvent
    {
      add
      {
        this.m_ObjectListProcHandlers = (ObjectListProcEvent)Delegate.Combine(this.m_ObjectListProcHandlers,
          value);
      }
      remove
      {
        this.m_ObjectListProcHandlers = (ObjectListProcEvent)Delegate.Remove(this.m_ObjectListProcHandlers,
          value);
      }
    }

    #endregion
    /// <summary>
    /// Same table object as dstObjectDictionary.ObjectConfigTable, assigned in
    /// AfterInitializeComponent; UpdatePanel needs it to be set.
    /// </summary>
    private ObjectConfigTableDataTable m_CurrentTable = null;
    #region Bindable data source from Dataset, etc.
    /// <summary>
    /// Kept as one delegate instance so UpdatePanel can detach and reattach exactly the handler
    /// that AfterInitializeComponent attached.
    /// </summary>
    private DataColumnChangeEventHandler m_ObjValue_Changed;
    #endregion
    #endregion
    #endregion

    #region Present State

    #region  Focused Control for default button
    /// <summary>
    /// AcceptButton of the parent form to restore whenever the keyword box is empty; while it is
    /// null the search button never becomes the AcceptButton.
    /// </summary>
    private IButtonControl m_DefaultButton = null;
    #endregion

    #region Being Initialized

    /// <summary>
    /// While true, ForceModeChanged and ObjectValueChanged ignore column changes and
    /// ToggleResetButton does nothing; ObjectValueChanged raises it around its own writes to row
    /// columns so those writes are not validated a second time.
    /// </summary>
    private bool m_Initializing = false;
    #endregion

    #region Currently focused cell index
    /// <summary>
    /// Subscribers are passed straight to the binding source, so they hear of every change of the
    /// current row, including those caused by filtering, sorting and searching.
    /// </summary>
    public event EventHandler CurrentChanged
    {
      add
      {
        this.dstObjectDictionarySource.CurrentChanged += value;
      }
      remove
      {
        this.dstObjectDictionarySource.CurrentChanged -= value;
      }
    }
    #endregion

    #region Search keyword
    /// <summary>
    /// Rows whose index text or parameter name matched the last keyword, in the grid's sort order
    /// at query time; rebuilt only when m_SearchKeyChanged is set.
    /// </summary>
    private ObjectConfigTableRow[] m_aryHitRows = null;
    /// <summary>
    /// Set by a keyword edit or a column-header click, both of which can make m_aryHitRows stale;
    /// the next search click then runs the query again.
    /// </summary>
    private bool m_SearchKeyChanged = false;
    /// <summary>
    /// Index into m_aryHitRows of the next hit to try; kept between search clicks so repeated
    /// clicks step through the hits.
    /// </summary>
    private int m_CurrentSearchRowIndex = 0;
    /// <summary>
    /// Set when a search moves the current row; ToggleResetButton restarts the hit index only while
    /// it is false.
    /// </summary>
    private bool m_CurrentCellSetBySearch = false;
    #endregion
    #endregion
    #region Current values

    /// <summary>
    /// Row at the binding source's current position, updated in
    /// dstObjectDictionarySource_CurrentChanged; AfterSort can also set it without moving the
    /// position.
    /// </summary>
    private ObjectConfigTableRow m_CurrentRow = null;

    #region Non-displayed rows
    /// <summary>
    /// Row that was current before the latest change of position; filter and sort changes pass it
    /// to AfterSort to select that row again.
    /// </summary>
    private ObjectConfigTableRow m_PrevRow = null;
    #endregion

    /// <summary>
    /// Only element rows map to an entry of the loader; header rows (Main and DeScMain) and an
    /// empty selection give null. An element row's iNumber works as the loader index because each
    /// loader numbers element rows from 0 in the order it stores their objects.
    /// </summary>
    public IObjectData CurrentObject
    {
      get
      {
        if (this.m_CurrentRow != null)
        {
          if (this.m_CurrentRow.ucElementType == (byte)eRowType.Element)
          {
            return this.m_iLoader[this.m_CurrentRow.iNumber];
          }
          else
          {
            return null;
          }
        }
        else
        {
          return null;
        }
      }
    }

    public ObjectConfigTableRow CurrentRow
    {
      get
      {
        return this.m_CurrentRow;
      }
    }

    /// <summary>
    /// Source of the rows and of the lookup from a row's iNumber to its object data; replaced by
    /// Initialize or SetLoader.
    /// </summary>
    private Loader m_iLoader;
    /// <summary>
    /// Mapping mode: restricts rows to mappable objects and a fixed set of data types, hides the
    /// value columns and turns off multi-select.
    /// </summary>
    private bool m_bForObjectMapping;
    #endregion

    #region Designer Controls

    #region UI Panel in right-side
    private CheckedListBox m_AccessKindList;

    private CheckedListBox m_ObjKindList;

    private CheckedListBox m_AttribKindList;

    private Button m_Reset;

    private Button m_SearchBtn;
    #endregion
    #endregion

    #region Incremental event processing

    /// <summary>
    /// Steps to the next row only when it belongs to the same object (same usMain) as the current
    /// one; at the last row or at the border between two objects the position stays. For example,
    /// from 0x1800 sub 1 it moves to 0x1800 sub 2, but from there not on to 0x1801.
    /// </summary>
    public void MoveNext()
    {
      object cObj = this.dstObjectDictionarySource.Current;
      if (cObj != null)
      {
        ushort usMain = ((ObjectConfigTableRow)((DataRowView)cObj).Row).usMain;

        if (this.dstObjectDictionarySource.Position + 1 <
          this.dstObjectDictionarySource.Count)
        {
          object cNextObj =
            this.dstObjectDictionarySource[this.dstObjectDictionarySource.Position +
            1];

          if (cNextObj != null)
          {
            ushort usNextMain =
              ((ObjectConfigTableRow)((DataRowView)cNextObj).Row).usMain;

            if (usNextMain == usMain)
            {
              this.dstObjectDictionarySource.MoveNext();
            }
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Swaps in another loader and reloads the table from it at once; the result is UpdatePanel's.
    /// </summary>
    public bool SetLoader(Loader pLoader)
    {
      this.m_iLoader = pLoader;
      return this.UpdatePanel();
    }

    /// <summary>
    /// Builds a NonModularLoader over the node's device information but leaves the table as it is;
    /// UpdatePanel must run afterwards to fill it.
    /// </summary>
    public void Initialize(NodeWrapper pOwner)
    {
      this.m_iLoader = new NonModularLoader(pOwner._pNodeDevice._pDeviceInformation);
    }

    /// <summary>
    /// Reloads every row from the current loader. ColumnChanged is detached for the whole load, so
    /// emptying and filling the table never reaches ObjectValueChanged or ForceModeChanged and
    /// raises no message boxes; it is attached again at the end.
    /// </summary>
    public bool UpdatePanel()
    {
      // Switched to running mode
      this.m_CurrentTable.ColumnChanged -= this.m_ObjValue_Changed;
      this.m_CurrentTable.Clear();
      this.m_CurrentTable.AcceptChanges();

      // Turn off the row event to reset the data source
      // = Begin Data Load
      this.m_CurrentTable.BeginLoadData();
      // The loader appends element and header rows and calls the progress handlers; rows added
      // here stay in the Added state until the AcceptChanges below.
      this.m_iLoader.AddObjects(this.dstObjectDictionary.ObjectConfigTable,
        this.m_ObjectListProcHandlers);

      // A new table makes earlier search positions meaningless, so the hit index restarts.
      this.m_CurrentSearchRowIndex = 0;
      // Makes every loaded row Unchanged. ObjectValueChanged undoes rejected edits with
      // RejectChanges, which restores the loaded value of an Unchanged row but would remove an
      // Added row from the table.
      this.m_CurrentTable.AcceptChanges();

      // = End Data Load
      this.m_CurrentTable.EndLoadData();

      this.m_CurrentTable.ColumnChanged += this.m_ObjValue_Changed;

      return true;
    }

    /// <summary>
    /// Fills the supplied list with the three access items, all checked, and wires its handlers.
    /// The items are checked before ItemCheck is hooked, so setting the list does not rebuild the
    /// filter; the Load event does that. The three SetItemChecked calls must match the length of
    /// m_AccessKinds.
    /// </summary>
    public CheckedListBox AccessKindList
    {
      get
      {
        return this.m_AccessKindList;
      }
      set
      {
        if (null == value)
        {
          this.m_AccessKindList = null;
        }
        else
        {
          this.m_AccessKindList = value;

          // AttribKind object are registered to "items"
          this.m_AccessKindList.Items.Clear();

          // Register the items to the control
          this.m_AccessKindList.Items.AddRange(this.m_AccessKinds);

          // Default: all items checked
          this.m_AccessKindList.SetItemChecked(0, true);
          this.m_AccessKindList.SetItemChecked(1, true);
          this.m_AccessKindList.SetItemChecked(2, true);
          this.m_AccessKindList.CheckOnClick = true;

          // Handle selected index changed event
          this.m_AccessKindList.ItemCheck +=
            new ItemCheckEventHandler(this.ObjectFilterChanged);
          this.m_AccessKindList.MouseClick +=
            new MouseEventHandler(this.m_ListBox_MouseClick);
        }
      }
    }

    /// <summary>
    /// Same steps as AccessKindList, with the three object-kind items.
    /// </summary>
    public CheckedListBox ObjKindList
    {
      get
      {
        return this.m_ObjKindList;
      }
      set
      {
        if (null == value)
        {
          this.m_ObjKindList = null;
        }
        else
        {
          this.m_ObjKindList = value;

          // AttribKind object are registered to "items"
          this.m_ObjKindList.Items.Clear();

          // Register the items to the control
          this.m_ObjKindList.Items.AddRange(this.m_ObjectKinds);

          // Default: all items checked
          this.m_ObjKindList.SetItemChecked(0, true);
          this.m_ObjKindList.SetItemChecked(1, true);
          this.m_ObjKindList.SetItemChecked(2, true);
          this.m_ObjKindList.CheckOnClick = true;

          // Handle selected index changed event
          this.m_ObjKindList.ItemCheck +=
            new ItemCheckEventHandler(this.ObjectFilterChanged);
          this.m_ObjKindList.MouseClick +=
            new MouseEventHandler(this.m_ListBox_MouseClick);
        }
      }
    }

    /// <summary>
    /// Same steps with the two mappable items, so only indices 0 and 1 are checked.
    /// </summary>
    public CheckedListBox AttribKindList
    {
      get
      {
        return this.m_AttribKindList;
      }
      set
      {
        if (null == value)
        {
          this.m_AttribKindList = null;
        }
        else
        {
          this.m_AttribKindList = value;

          // AttribKind object are registered to "items"
          this.m_AttribKindList.Items.Clear();

          // Register the items to the control
          this.m_AttribKindList.Items.AddRange(this.m_AttribKinds);

          // Default: all checked
          this.m_AttribKindList.SetItemChecked(0, true);
          this.m_AttribKindList.SetItemChecked(1, true);
          this.m_AttribKindList.CheckOnClick = true;

          // Handle selected index changed event
          this.m_AttribKindList.ItemCheck +=
            new ItemCheckEventHandler(this.ObjectFilterChanged);
          this.m_AttribKindList.MouseClick +=
            new MouseEventHandler(this.m_ListBox_MouseClick);
        }
      }
    }

    /// <summary>
    /// The supplied button runs the keyword search; m_Keyword_TextChanged enables it only while the
    /// keyword box holds text, and uses it directly, so it must be supplied before the keyword can
    /// change.
    /// </summary>
    public Button SearchButton
    {
      get
      {
        return this.m_SearchBtn;
      }
      set
      {
        if (null == value)
        {
          this.m_SearchBtn = null;
        }
        else
        {
          this.m_SearchBtn = value;
          this.m_SearchBtn.Click += new EventHandler(this.m_SearchBtn_Click);
        }
      }
    }
    public IButtonControl DefaultButton
    {
      set
      {
        this.m_DefaultButton = value;
      }
      get
      {
        return this.m_DefaultButton;
      }
    }

    /// <summary>
    /// The supplied button resets the selected rows to their defaults; ToggleResetButton enables it
    /// only for an editable row that holds a configured value.
    /// </summary>
    public Button ResetButton
    {
      get
      {
        return this.m_Reset;
      }
      set
      {
        if (null == value)
        {
          this.m_Reset = null;
        }
        else
        {
          this.m_Reset = value;
          this.m_Reset.Click += new EventHandler(this.m_Reset_Click);
        }
      }
    }

    private TextBox m_Keyword;
    /// <summary>
    /// Each text change marks the hit list stale and switches the form's AcceptButton; that handler
    /// uses the search button, so SearchButton must be set as well.
    /// </summary>
    public TextBox KeywordTextBox
    {
      get
      {
        return this.m_Keyword;
      }
      set
      {
        if (null == value)
        {
          this.m_Keyword = null;
        }
        else
        {
          this.m_Keyword = value;

          // Register delegate to start search
          this.m_Keyword.TextChanged +=
            new EventHandler(this.m_Keyword_TextChanged);
        }
      }
    }

    /// <summary>
    /// Read at Load and by the filter builders each time the filter is rebuilt, so it must be set
    /// before the control is loaded for the columns to follow it.
    /// </summary>
    public bool OnlyMappedObjects
    {
      get
      {
        return this.m_bForObjectMapping;
      }
      set
      {
        this.m_bForObjectMapping = value;
      }
    }

    private bool m_bMasterConfig;
    /// <summary>
    /// Hides the ucForceMode column at Load when true; it has no other effect in this class.
    /// </summary>
    public bool ForMasterConfiguration
    {
      get
      {
        return this.m_bMasterConfig;
      }
      set
      {
        this.m_bMasterConfig = value;
      }
    }

    #region variables to store the filter conditions
    /// <summary>
    /// Filter fragments in DataView expression syntax, rebuilt by GenerateObjectFilterString; the
    /// literals True and False stand for a clause that lets every row or no row through.
    /// </summary>
    private string m_strAccessTypeFilter;
    private string m_strMappableFilter;
    private string m_strObjectKindFilter;
    #endregion

    #region List of Attribute/Kind that is "checked"
    /// <summary>
    /// Item order fixes the list indices that the list setters check by number.
    /// </summary>
    private readonly AttribKindStr[] m_AttribKinds =
    {
      new AttribKindStr(StringTbl.OBJLIST_MAP, AttributeKind.akMappable),
      new AttribKindStr(StringTbl.OBJLIST_NMAP,
      AttributeKind.akNotMappable),
    };

    private readonly AttribKindStr[] m_AccessKinds =
    {
      new AttribKindStr(StringTbl.OBJLIST_RO, AttributeKind.akReadOnly),
      new AttribKindStr(StringTbl.OBJLIST_RW, AttributeKind.akReadWrite),
      new AttribKindStr(StringTbl.OBJLIST_WO, AttributeKind.akWriteOnly)
    };

    private readonly ObjectKindStr[] m_ObjectKinds =
    {
      new ObjectKindStr(StringTbl.OBJLIST_COMM, ObjectKind.okCommunicationArea),
      new ObjectKindStr(StringTbl.OBJLIST_MANU, ObjectKind.okManufacturerArea),
      new ObjectKindStr(StringTbl.OBJLIST_PRO, ObjectKind.okProfileArea)
    };
    #endregion

    #region Find selection start index

    /// <summary>
    /// Main indices of the objects shown expanded, each stored with itself as key and value; empty
    /// means every object is collapsed. AssembleFilterString lists the values in a usMain IN (...)
    /// clause.
    /// </summary>
    private Hashtable m_SelectedMainIndices = new Hashtable();
    #endregion

    /// <summary>
    /// InitializeComponent creates the grid, binding sources and dataset; AfterInitializeComponent
    /// then fills the lookup tables and attaches the value handler, but only outside design mode.
    /// </summary>
    public ObjectListPanel(): base()
    {
      // The placeholder subscriber means m_ObjectListProcHandlers is never null when the loaders raise it.
      this.m_ObjectListProcHandlers += new ObjectListProcEvent(this.DummyEvent);
      this.InitializeComponent();
      if (!this.DesignMode)
      {
        this.AfterInitializeComponent();
      }
    }

    #region Initialize Data Source with event handler

    /// <summary>
    /// Fills the AccessType and DataType tables with one row per enum value, holding the value cast
    /// to byte and its display name from CANObjectWrapper, attaches the value handler and binds the
    /// two download options to the force-mode column. It runs inside the constructor, before
    /// OnlyMappedObjects can be set, so the column visibility set here is set again at Load.
    /// </summary>
    private void AfterInitializeComponent()
    {
      this.m_CurrentTable = this.dstObjectDictionary.ObjectConfigTable;

      #region Register data for other columns

      DataTable pAccessTypes = this.dstObjectDictionary.AccessType;
      foreach (eACCESSTYPE eAcceType in Enum.GetValues(typeof(eACCESSTYPE)))
      {
        pAccessTypes.Rows.Add(new object[] { (byte)eAcceType,
          CANObjectWrapper.GetAccTypeName((uint)eAcceType) });
      }//For

      DataTable pDataTypes = this.dstObjectDictionary.DataType;
      foreach (eDATATYPE eDataType in Enum.GetValues(typeof(eDATATYPE)))
      {
        pDataTypes.Rows.Add(new object[] { (byte)eDataType,
          CANObjectWrapper.TranslateDataType((uint)eDataType) });
      }//For
      #endregion

      #region Register Data Sources

      this.m_ObjValue_Changed = new DataColumnChangeEventHandler(
        this.ObjValue_Changed);

      this.m_CurrentTable.ColumnChanged += this.m_ObjValue_Changed;

      #endregion

      this.strConfiguredValue.Visible = !this.m_bForObjectMapping;
      this.strDefaultValue.Visible = !this.m_bForObjectMapping;

      {
        DownloadOptions[] dArray = { new DownloadOptions(0, StringTbl.OBJLIST_NO), new DownloadOptions(1, StringTbl.OBJLIST_YES) };
        downloadOptionsBindingSource.DataSource = dArray;
      }
    }
    #endregion

    /// <summary>
    /// Empty handler that keeps the progress list non-null.
    /// </summary>
    private void DummyEvent(object sender, ObjectListEventArg e)
    {
    }

    #region 2 check box for ListView

    #region Refresh and filter ListView

    /// <summary>
    /// Runs on ItemCheck of any filter list, and once from Load with both arguments null to build
    /// every fragment. The current row's on-screen offset is taken before the new filter moves row
    /// positions, so AfterSort can keep that row at the same height.
    /// </summary>
    private void ObjectFilterChanged(object sender, ItemCheckEventArgs e)
    {
      // sender must be one from "CheckedListBoxes"
      // Current value of both checkedListBoxes

      #region Process replacement if some CheckedListBox collection is modified
      if (!this.GenerateObjectFilterString(sender, e))
      {
        return;
      }
      #endregion

      System.Nullable<int> iDisplayedPos = this.GetDisplayedPosOfCurrentItem();

      // To be attached to the binding source
      this.dstObjectDictionarySource.Filter = this.AssembleFilterString();

      // Rebuild the data source and move to the first element
      this.AfterSort(this.m_PrevRow, iDisplayedPos);
    }

    /// <summary>
    /// Called only when some but not all of the two mappable items are checked, so exactly one item
    /// arrives and the first loop pass returns. Mappable means Rx or Tx mappable; with only the
    /// not-mappable item checked the result is (NOT (bRxMappable = True OR bTxMappable = True)). An
    /// empty list gives False.
    /// </summary>
    private string GenerateAttribFilter(List<object> lstCheckedItems)
    {
      if (lstCheckedItems.Count == 0)
      {
        return System.Boolean.FalseString;
      }

      string strExp =
        string.Format("(bRxMappable = {0} OR bTxMappable = {0})",
        System.Boolean.TrueString);

      foreach (object obj in lstCheckedItems)
      {
        AttribKindStr attribKind = (AttribKindStr)obj;
        switch (attribKind.m_Kind)
        {
          case AttributeKind.akMappable:
            return strExp;
          case AttributeKind.akNotMappable:
            return string.Format("(NOT {0})", strExp);
          default:
            throw new System.ArgumentException();
        }//switch
      }//foreach

      throw new System.ArgumentException();
    }

    /// <summary>
    /// Joins the access codes of each checked item into one IN clause: read-only adds 0 and 1,
    /// write-only 2, read-write 3, 4 and 5. For example, read-only plus write-only gives cAccess IN
    /// (0,1,2); an empty list gives False.
    /// </summary>
    private string GenerateAccessFilter(List<object> lstCheckedItems)
    {
      System.Text.StringBuilder strAccType = new System.Text.StringBuilder();

      if (lstCheckedItems.Count == 0)
      {
        return System.Boolean.FalseString;
      }

      foreach (object obj in lstCheckedItems)
      {
        AttribKindStr attribKind = (AttribKindStr)obj;

        if (strAccType.Length != 0)
        {
          strAccType.Append(",");
        }

        switch (attribKind.m_Kind)
        {
          case AttributeKind.akReadOnly:
            strAccType.Append("0,1");
            break;
          case AttributeKind.akWriteOnly:
            strAccType.Append("2");
            break;
          case AttributeKind.akReadWrite:
            strAccType.Append("3,4,5");
            break;
          default:
            throw new System.ArgumentException();
        }//switch
      }//foreach

      return string.Format("cAccess IN ({0})", strAccType.ToString());
    }

    /// <summary>
    /// Joins one main-index range per checked kind with OR: communication 0x1000 to 0x1FFF,
    /// manufacturer 0x2000 to 0x5FFF, profile 0x6000 to 0xBFFF. The bounds are written in decimal,
    /// so communication plus profile gives (usMain &gt;= 4096 AND usMain &lt;= 8191) OR (usMain
    /// &gt;= 24576 AND usMain &lt;= 49151). Indices outside the three ranges pass only when every
    /// kind is checked and the fragment is True.
    /// </summary>
    private string GenerateObjectIndexFilter(List<object> lstCheckedItems)
    {
      StringBuilder strMainIdxRange = new StringBuilder();

      if (lstCheckedItems.Count == 0)
      {
        return System.Boolean.FalseString;
      }

      foreach (object obj in lstCheckedItems)
      {
        ObjectKindStr objectKind = (ObjectKindStr)obj;

        if (strMainIdxRange.Length != 0)
        {
          strMainIdxRange.Append(" OR ");
        }

        switch (objectKind.m_Kind)
        {
          case ObjectKind.okCommunicationArea:
            strMainIdxRange.AppendFormat("(usMain >= {0} AND usMain <= {1})",
              0x1000.ToString(),
              0x1FFF.ToString());
            break;
          case ObjectKind.okManufacturerArea:
            strMainIdxRange.AppendFormat("(usMain >= {0} AND usMain <= {1})",
              0x2000.ToString(), 0x5FFF.ToString());
            break;
          case ObjectKind.okProfileArea:
            strMainIdxRange.AppendFormat("(usMain >= {0} AND usMain <= {1})",
              0x6000.ToString(),
              0xBFFF.ToString());
            break;
          default:
            throw new System.ArgumentException();
        }//switch
      }//foreach

      return strMainIdxRange.ToString();
    }

    /// <summary>
    /// Builds the whole Filter expression from the three fragments, the expanded set and the first
    /// sort key. It reads SortDescriptions[0] without a count check, so the binding source must
    /// always hold a sort. In mapping mode header rows need bAnyElementMappable and logical-object
    /// rows one of the listed data types; otherwise both clauses are True.
    /// </summary>
    private string AssembleFilterString()
    {
      string strMappableFilter;
      string strMapped;

      if (m_bForObjectMapping)
      {
        strMappableFilter = "bAnyElementMappable = " + System.Boolean.TrueString;
        strMapped = "cDataType IN (2,3,4,5,6,7,8,16,17,18,19,20,21,22,24,25)";
      }
      else
      {
        strMappableFilter = System.Boolean.TrueString;
        strMapped = System.Boolean.TrueString;
      }

      System.Text.StringBuilder sbMainIndeces = new StringBuilder();
      // With nothing expanded under the index sort, only collapsed entries show: one DeScMain
      // header row per record that passes the mappable and kind filters, plus rows flagged
      // bLogicalObject that pass every filter. The toggle header then shows "+", as a click on it
      // expands all.
      if (this.m_SelectedMainIndices.Count == 0 &&
        this.dstObjectDictionarySource.SortDescriptions[0].PropertyDescriptor.Name == "usMain")
      {
        this.btnToggle.HeaderText = "+";

        string strStarterLine = string.Format(
          "(ucElementType = {0} AND ({1}) AND {2} AND ({3}))",
          (byte)eRowType.DeScMain, strMappableFilter,
          this.m_bDeselected ? bool.FalseString : bool.TrueString,
          this.m_strObjectKindFilter);

        string strMappingCandidates = string.Format(
          "(bLogicalObject = {0} AND ({1}))", bool.TrueString, strMapped);

        // First element in "MainIndex" list
        return string.Format("{0} OR ({1} AND {2} AND {3} AND ({4}))",
          strStarterLine,
          strMappingCandidates,
          this.m_strAccessTypeFilter, this.m_strMappableFilter,
          this.m_strObjectKindFilter);
      }

      // Reached with at least one object expanded, or with the sort on another column; the toggle
      // header shows "-".
      this.btnToggle.HeaderText = "-";
      // Values are ushorts written in decimal; for example, the set {0x1800, 0x1A00} gives 6144,
      // 6656.
      foreach (ushort usMainIndex in this.m_SelectedMainIndices.Values)
      {
        if (sbMainIndeces.Length != 0)
        {
          sbMainIndeces.Append(", ");
        }

        sbMainIndeces.Append(usMainIndex.ToString());
      }

      // Under the index sort a record appears as one header row plus, when expanded, its element
      // rows. AddRecordObject gives the Main row a sub value of -1 and the DeScMain row 255, in
      // the slot where element rows carry their sub-index, so the Main row heads its object in
      // ascending order and the DeScMain row in descending order; the other one is filtered out.
      if (this.dstObjectDictionarySource.SortDescriptions[0].PropertyDescriptor.Name == "usMain")
      {
        byte ucElementType;
        if (this.dstObjectDictionarySource.SortDescriptions[0].SortDirection == ListSortDirection.Ascending)
        {
          ucElementType = (byte)eRowType.Main;
        }
        else
        {
          ucElementType = (byte)eRowType.DeScMain;
        }

        string strStarterLineForLogicalObject =
          string.Format("(ucElementType = {0} AND ({1}) AND {2} AND ({3}))",
          ucElementType, strMappableFilter,
          this.m_bDeselected ? bool.FalseString : bool.TrueString,
          this.m_strObjectKindFilter);

        string strMappableCandidatesOfLogicalObject =
          string.Format(
          "(bLogicalObject = {0} AND ({1}))", bool.TrueString, strMapped);

        // Element rows are let through only for the expanded main indices.
        string strComponentElements =
          string.Format("(usMain IN ({0}) AND ucElementType = {1} AND ({2}))",
          sbMainIndeces.ToString(), (byte)eRowType.Element, strMapped);

        return string.Format("(({0} OR ({1} OR {2}) AND {3} AND {4}) AND ({5}))",
          strStarterLineForLogicalObject, strMappableCandidatesOfLogicalObject,
          strComponentElements, this.m_strAccessTypeFilter,
          this.m_strMappableFilter, this.m_strObjectKindFilter);
      }
      else
      {
        // Sorted by any other column, header rows would end up apart from their elements, so only
        // element rows show, filtered by every fragment.
        return string.Format("(ucElementType = {0} AND ({1})) AND ({2}) AND ({3}) AND ({4})",
          (byte)eRowType.Element, strMapped, this.m_strAccessTypeFilter,
          this.m_strMappableFilter, this.m_strObjectKindFilter);
      }
    }
    #endregion

    #region Generation of the data-filter text to be attached to BindingSource
    /// <summary>
    /// Rebuilds all three fragments from the present check states each time, not only the sender's.
    /// A list that was never supplied gets a neutral fragment, except that in mapping mode the
    /// mappable fragment still demands Rx or Tx mappability. For each list, no checked item gives
    /// False and sets m_bDeselected, all items give True, and anything between is built by the
    /// matching generator. Always returns true.
    /// </summary>
    private bool GenerateObjectFilterString(Object sender, ItemCheckEventArgs e)
    {
      CheckedListBox[] cArray = new CheckedListBox[] { this.m_AccessKindList,
        this.m_ObjKindList, this.m_AttribKindList };

      if (this.m_AccessKindList == null)
      {
        this.m_strAccessTypeFilter = bool.TrueString;
      }
      if (this.m_ObjKindList == null)
      {
        this.m_strObjectKindFilter = bool.TrueString;
      }
      if (this.m_AttribKindList == null)
      {
        if (this.m_bForObjectMapping)
        {
          this.m_strMappableFilter =
            string.Format("(bRxMappable = {0} OR bTxMappable = {0})",
            bool.TrueString);
        }
        else
        {
          this.m_strMappableFilter = bool.TrueString;
        }

      }

      // Cleared first so it reflects only the lists as they stand after this change.
      this.m_bDeselected = false;

      foreach (CheckedListBox aList in cArray)
      {
        List<object> lstCheckedItems = new List<object>();

        if (aList != null)
        {
          foreach (object obj in aList.CheckedItems)
          {
            lstCheckedItems.Add(obj);
          }

          #region Event waiting...
          // Only the list that raised ItemCheck has a pending change; from Load the sender is null
          // and every snapshot is used as it is.
          if (aList == sender && e != null)
          {
            // ItemCheck fires before the checked state changes, so the pending change is applied
            // to the snapshot by hand.
            if ((CheckState.Unchecked == e.NewValue) && (CheckState.Checked == e.CurrentValue))
            {
              // The snapshot holds the same item objects as the list, so removal by reference
              // finds the item.
              lstCheckedItems.Remove(aList.Items[e.Index]);
            }
            else if ((CheckState.Checked == e.NewValue) && (CheckState.Unchecked == e.CurrentValue))
            {
              lstCheckedItems.Add(aList.Items[e.Index]);
            }
          }
          #endregion

          if (this.m_AccessKindList == aList)
          {
            if (lstCheckedItems.Count == 0)
            {
              this.m_strAccessTypeFilter = bool.FalseString;
              m_bDeselected = true;
            }
            else if (lstCheckedItems.Count == aList.Items.Count)
            {
              this.m_strAccessTypeFilter = bool.TrueString;
            }
            else
            {
              this.m_strAccessTypeFilter = this.GenerateAccessFilter
                (lstCheckedItems);
            }
          }
          else if (this.m_ObjKindList == aList)
          {
            if (lstCheckedItems.Count == 0)
            {
              this.m_strObjectKindFilter = bool.FalseString;
              m_bDeselected = true;
            }
            else if (lstCheckedItems.Count == aList.Items.Count)
            {
              this.m_strObjectKindFilter = bool.TrueString;
            }
            else
            {
              this.m_strObjectKindFilter =
                this.GenerateObjectIndexFilter(lstCheckedItems);
            }
          }
          else
          {
            if (lstCheckedItems.Count == 0)
            {
              this.m_strMappableFilter = System.Boolean.FalseString;
              m_bDeselected = true;
            }
            else if (lstCheckedItems.Count == aList.Items.Count)
            {
              this.m_strMappableFilter = System.Boolean.TrueString;
            }
            else
            {
              this.m_strMappableFilter = this.GenerateAttribFilter
                (lstCheckedItems);
            }
          }
        } // if (aList != null)
      } //foreach (CheckedListBox aList in cArray)

      return true;
    }
    #endregion

    /// <summary>
    /// Stores the chosen download option as the object's include mode and commits the row, so the
    /// row does not stay Modified, which would make ObjValue_Changed skip its later edits.
    /// </summary>
    private void ForceModeChanged(ObjectConfigTableRow aRow, object aObj)
    {
      if (!this.m_Initializing)
      {
        IObjectData pObjData = this.m_iLoader[aRow.iNumber];
        pObjData._eIncludeMode = (DCFIncludeMode)aObj;
        aRow.AcceptChanges();
      }
    }

    /// <summary>
    /// Validates a new configured value against the object's constraint and either writes it to the
    /// object data and commits the row, or shows a message and restores the row's old values with
    /// RejectChanges. Objects in the communication area (0x1000 to 0x1FFF) ask for confirmation
    /// first, and answering No undoes the edit. A value that is not a string is undone without a
    /// message.
    /// </summary>
    private void ObjectValueChanged(ObjectConfigTableRow aRow, object aObj)
    {
      if (!this.m_Initializing)
      {
        IObjectData pObjData = this.m_iLoader[aRow.iNumber];

        if (0x1000 <= aRow.usMain &&
          aRow.usMain <= 0x1FFF)
        {
          if ((DialogResult.No == Utility.ShowQueryContinueMessage(this,
            Messages.ERMSG_MSG_COMM_OBJ_EDIT_WARNING)))
          {
            aRow.RejectChanges();
            return;
          }
        }

        if (aObj is string)
        {
          string strPropValue = (string)aObj;

          // A COMException raised anywhere in this block by the object data is shown as translated
          // text and the edit undone.
          try
          {
            decimal? dRounded;
            Constraint constraint = pObjData.GetConstraint();

            switch (constraint.IsAcceptable(strPropValue, out dRounded))
            {
              case Constraint.Result.OK:
                // After the value is stored, the row's configured flag and download option are
                // refreshed from the object's configured flag and include mode.
                pObjData.SetObjectValue(strPropValue);
                // Acceptable value
                aRow.bConfigured = pObjData._bIsConfigured;

                // No need to show the message
                this.m_Initializing = true;

                // m_Initializing is raised so this write does not reach ForceModeChanged and send
                // the mode back to the object.
                aRow.ucForceMode = (pObjData._eIncludeMode ==
                  DCFIncludeMode.Default) ? 0 : 1;
                this.m_Initializing = false;

                aRow.AcceptChanges();
                break;
              case Constraint.Result.FloatRounded:
                // The constraint's rounded number replaces the typed text both in the object and
                // in the row, and a warning tells the user.
                pObjData.SetObjectValue(dRounded.Value.ToString());
                // Acceptable value
                aRow.bConfigured = pObjData._bIsConfigured;

                // No need to show the message
                this.m_Initializing = true;
                aRow.strConfiguredValue = dRounded.Value.ToString();
                aRow.ucForceMode = (pObjData._eIncludeMode ==
                  DCFIncludeMode.Default) ? 0 : 1;
                this.m_Initializing = false;


                Utility.ShowWarningMessage(this,
                  Messages.ADV_VALUE_ROUNDED);
                aRow.AcceptChanges();
                break;
              case Constraint.Result.FormatError:
                // Incompatible, restoring the original value
                Utility.ShowErrorMessage(this,
                  Messages.ERMSG_OBJLIST_ERR_FORMAT);
                aRow.RejectChanges();
                break;
              // The range and sync messages get the constraint's MinValue and MaxValue filled in;
              // each error case undoes the edit.
              case Constraint.Result.RangeError:
                // Incompatible, restoring the original value
                Utility.ShowErrorMessage(this,
                  string.Format(Messages.ERMSG_MSG_BOX_OUT_RANGE,
                    constraint.MinValue, constraint.MaxValue));
                aRow.RejectChanges();
                break;
              case Constraint.Result.SyncPeriodMulti1000:
                // Incompatible, restoring the original value
                Utility.ShowErrorMessage(this,
                  string.Format(Messages.ERMSG_MSG_BOX_1000_MULTI,
                    constraint.MinValue, constraint.MaxValue));
                aRow.RejectChanges();
                break;
              case Constraint.Result.SyncGlobalOff:
                // Incompatible, restoring the original value
                Utility.ShowErrorMessage(this,
                  string.Format(Messages.ERMSG_OBLIST_SLAVE_G_SYNC_OFF,
                    constraint.MinValue, constraint.MaxValue));
                aRow.RejectChanges();
                break;
              case Constraint.Result.SyncPeriodTooSmall:
                // Incompatible, restoring the original value
                Utility.ShowErrorMessage(this,
                  string.Format(Messages.ERMSG_OBLIST_SLAVE_SYNC_TOO_SMALL,
                    constraint.MinValue, constraint.MaxValue));
                aRow.RejectChanges();
                break;
              case Constraint.Result.FloatLimitation:
                // Incompatible, restoring the original value
                Utility.ShowErrorMessage(this,
                  Messages.ADV_FLOAT_LIMITATION);
                aRow.RejectChanges();
                break;
              default:
                // A result not handled above throws.
                throw new ArgumentException();
            } //switch
          }
          catch (COMException ce)
          {
            // Incompatible, restoring the original value
            Utility.ShowErrorMessage(this,
              ErrorTranslator.Translate(ce));
            aRow.RejectChanges();
          }
        }
        else
        {
          // No mapping object
          aRow.RejectChanges();
        }
      } // if (!this.m_Initializing)
    }

    /// <summary>
    /// Routes column changes of the table: configured-value changes go to ObjectValueChanged and
    /// force-mode changes to ForceModeChanged, other columns are ignored. Rows not in a table
    /// (Detached) and rows already holding an uncommitted change (Modified) are left alone.
    /// </summary>
    private void ObjValue_Changed(Object sender,
      DataColumnChangeEventArgs e)
    {
      // To shortly return this function
      if (e.Row.RowState == DataRowState.Detached)
      {
        return;
      }

      if (e.Row.RowState == DataRowState.Modified)
      {
        return;
      }

      if (e.Column == this.dstObjectDictionary.ObjectConfigTable.strConfiguredValueColumn)
      {
        this.ObjectValueChanged((ObjectConfigTableRow)e.Row, e.ProposedValue);
      }
      else if (e.Column == this.dstObjectDictionary.ObjectConfigTable.ucForceModeColumn)
      {
        this.ForceModeChanged((ObjectConfigTableRow)e.Row, e.ProposedValue);
      }

    }
    #endregion

    #region DataView handler
    /// <summary>
    /// Moves the current row to the next search hit the grid can show. It steps one row ahead
    /// first, wrapping to the top at the end, so a repeated click does not find the row it is on.
    /// Hits are tried from m_CurrentSearchRowIndex in a forward pass that takes a hit at or after
    /// the position, then in a second pass from hit 0 that also takes one before it; if that pass
    /// ends too, the position stays where the step put it.
    /// </summary>
    private void SelectDataViewRow()
    {
      bool lFinishIteration = true;

      bool lBackward = false;

      // One repetition per hit in the list.
      int iRepeatCount = this.m_aryHitRows.GetLength(0);

      // Finds the next hit
      if (this.dstObjectDictionarySource.Position ==
        (this.dstObjectDictionarySource.Count - 1))
      {
        this.dstObjectDictionarySource.MoveFirst();
      }
      else
      {
        this.dstObjectDictionarySource.MoveNext();
      }

      // Example: hits at rows 3 and 10, current row 5, hit index 0. The step moves to 6; hit 3
      // lies before it, hit 10 does not, so row 10 is selected and the index becomes 2, which
      // wraps it to 0. The next click steps to 11, finds no hit at or after it, switches to the
      // second pass and selects row 3.
      do
      {
        // Search target can be hidden by collapsing the parent OBJECT
        if (this.dstObjectDictionarySource.SortDescriptions.Count != 0 &&
          this.dstObjectDictionarySource.SortDescriptions[0].PropertyDescriptor.Name == this.dstObjectDictionary.ObjectConfigTable.usMainColumn.ColumnName)
        {
          // Under the index sort a hit inside a collapsed object would be filtered out, so its
          // object is expanded and the filter rebuilt before the lookup; this happens for each hit
          // tried, even one then passed over.
          ushort usMain = this.m_aryHitRows[this.m_CurrentSearchRowIndex].usMain;
          if (!this.m_SelectedMainIndices.ContainsKey(usMain))
          {
            this.m_SelectedMainIndices.Add(usMain, usMain);
            this.dstObjectDictionarySource.Filter =
              this.AssembleFilterString();
          }
        }

        // Find returns -1 for a hit the filter still hides, for example one excluded by the
        // checked lists; such a hit is skipped.
        int iPos = this.dstObjectDictionarySource.Find("iNumber",
          this.m_aryHitRows[this.m_CurrentSearchRowIndex].iNumber);

        // Found
        if (iPos >= 0)
        {
          // For backward search
          if (lBackward && (iPos < this.dstObjectDictionarySource.Position))
          {
            this.m_CurrentCellSetBySearch = true;
            this.dstObjectDictionarySource.Position = iPos;
            lFinishIteration = false;
          }
          else if (iPos >= this.dstObjectDictionarySource.Position)
          {
            this.m_CurrentCellSetBySearch = true;
            this.dstObjectDictionarySource.Position = iPos;
            lFinishIteration = false;
          }
        }
        this.m_CurrentSearchRowIndex++;

        if (iRepeatCount <= this.m_CurrentSearchRowIndex)
        {
          this.m_CurrentSearchRowIndex = 0;
          if (lBackward)
          {
            // No luck
            return;
          }
          else
          {
            lBackward = true;
          }
        }

      } while (lFinishIteration);
    }
    #endregion

    #region Event Handler

    #region Seach event handler

    /// <summary>
    /// Runs the keyword search. The keyword is escaped for a LIKE pattern: [ and ] are wrapped in
    /// brackets first, so the brackets added afterwards around * and % are not escaped again, and a
    /// single quote is doubled for the string literal. For example, a[1]* becomes a[[]1[]][*].
    /// </summary>
    private void m_SearchBtn_Click(object sender, EventArgs e)
    {
      if (this.m_Keyword.Text.Length != 0)
      {
        StringBuilder strEscapedKeyword = new StringBuilder();
        foreach (char cData in this.m_Keyword.Text)
        {
          if ((cData == ']') || (cData == '['))
          {
            strEscapedKeyword.Append(string.Format("[{0}]", cData));
          }
          else
          {
            strEscapedKeyword.Append(cData);
          }
        }

        strEscapedKeyword.Replace("'", "''");        //Replace single quote
        strEscapedKeyword.Replace("*", "[*]");        //Replace asterisk
        strEscapedKeyword.Replace("%", "[%]");        //Replace percent

        #region Move to be in the outer loop
        // The query runs only after the keyword or the sort changed; otherwise the earlier hit
        // list and index are reused so clicks continue through the hits.
        if (this.m_SearchKeyChanged)
        {
          string strSortOrder;
          // Hits are ordered like the grid: by the binding source's own sort under the index sort,
          // otherwise by the grid's sorted column and direction.
          if (this.dstObjectDictionarySource.SortDescriptions.Count != 0 &&
            this.dstObjectDictionarySource.SortDescriptions[0].PropertyDescriptor.Name == "usMain")
          {
            strSortOrder = this.dstObjectDictionarySource.Sort;
          }
          else
          {
            strSortOrder =
              string.Format("{0} {1}",
              this.m_grdObjectList.SortedColumn.DataPropertyName,
              (this.m_grdObjectList.SortOrder == SortOrder.Ascending) ? "ASC" :
               "DESC");
          }

          // Select searches the whole table, so hits can include rows the filter hides;
          // SelectDataViewRow skips those it cannot find.
          this.m_aryHitRows = (ObjectConfigTableRow[])
            this.m_CurrentTable.Select(
            string.Format("{1} LIKE '*{0}*' OR {2} LIKE '*{0}*'",
            strEscapedKeyword,
            dstObjectDictionary.ObjectConfigTable.strObjIdxColumn.ColumnName,
            dstObjectDictionary.ObjectConfigTable.strParameterColumn.ColumnName),
            strSortOrder);

          this.m_CurrentSearchRowIndex = 0;
          this.m_SearchKeyChanged = false;
        }
        #endregion

        if (this.m_aryHitRows.Length != 0)
        {
          this.SelectDataViewRow();
        }
        else
        {
          Utility.ShowErrorMessage(this, Messages.ERMSG_OBJLST_NO_HIT);
        }
      }
    }

    /// <summary>
    /// Marks the hit list stale and restarts the hit index. While the box holds text and a default
    /// button was supplied, the search button becomes the form's AcceptButton so Enter runs the
    /// search; otherwise the supplied default button is restored.
    /// </summary>
    private void m_Keyword_TextChanged(Object sender, EventArgs e)
    {
      this.m_SearchKeyChanged = true;

      // Before restart searching
      this.m_CurrentSearchRowIndex = 0;

      // Enable the button only when one letter or more are in the search key
      // box
      this.m_SearchBtn.Enabled = !(0 == this.m_Keyword.Text.Length);

      if (m_SearchBtn.Enabled && (this.m_DefaultButton != null))
      {
        this.FindForm().AcceptButton =
          (System.Windows.Forms.IButtonControl)this.m_SearchBtn;
      }
      else
      {
        this.FindForm().AcceptButton = this.m_DefaultButton;
      }
    }
    #endregion

    /// <summary>
    /// Resets each selected editable row: SetDefault's result is written to strConfiguredValue,
    /// which passes through ObjValue_Changed and validation like a user edit. Header rows are added
    /// with the editable flag false, so they are skipped. The button turns off after a reset until
    /// ToggleResetButton turns it on for another current row.
    /// </summary>
    private void m_Reset_Click(Object sender, EventArgs e)
    {
      ObjectConfigTableRow pRow;

      foreach (DataGridViewRow r in this.m_grdObjectList.SelectedRows)
      {
        pRow = this.GetObjectConfigTableRow(r);
        if (pRow.bEdittable)
        {
          // Reset configuration value
          pRow.strConfiguredValue = this.m_iLoader[pRow.iNumber].SetDefault();
          this.m_Reset.Enabled = false;
        }
      }
    }

    /// <summary>
    /// Each grid row is bound to a DataRowView over a typed table row.
    /// </summary>
    private ObjectConfigTableRow GetObjectConfigTableRow(DataGridViewRow pRow)
    {
      return (ObjectConfigTableRow)((DataRowView)pRow.DataBoundItem).Row;
    }

    #region "ObjectList" event handler

    private void
      m_ObjectList_CellFormatting(
      object sender, DataGridViewCellFormattingEventArgs e)
    {
      if (this.dstObjectDictionarySource.Count <= e.RowIndex)
      {
        // Message lost during erasing the event....maybe...
        return;
      }

      ObjectConfigTableRow pRow =
        GetObjectConfigTableRow(m_grdObjectList.Rows[e.RowIndex]);

      // In the toggle column a header row shows "-" when its object is expanded and "+" when
      // collapsed, gets a background 16 steps darker per colour channel than the control colour
      // and becomes read-only. Element rows that are not logical objects show "-".
      if (e.ColumnIndex == this.btnToggle.Index)
      {
        if ((eRowType.Main == (eRowType)pRow.ucElementType) ||
          (eRowType.DeScMain == (eRowType)pRow.ucElementType))
        {
          this.m_grdObjectList.Rows[e.RowIndex].DefaultCellStyle.BackColor =
            Color.FromArgb(System.Drawing.SystemColors.Control.R - 16,
            System.Drawing.SystemColors.Control.G - 16,
            System.Drawing.SystemColors.Control.B - 16);
          this.m_grdObjectList.Rows[e.RowIndex].ReadOnly = true;

          if (this.m_SelectedMainIndices.ContainsKey(pRow.usMain))
          {
            e.Value = "-";
          }
          else
          {
            e.Value = "+";
          }
        }
        else
        {
          this.m_grdObjectList.Rows[e.RowIndex].DefaultCellStyle.BackColor =
            System.Drawing.SystemColors.Control;

          if (!pRow.bLogicalObject)
          {
            e.Value = "-";
          }
        }
      }//if (e.ColumnIndex == btnToggle.Index)

      // The configured value can be edited only in element rows marked editable; read-only cells
      // take the control colour.
      if ((e.ColumnIndex == this.strConfiguredValue.Index) &&
        (eRowType.Element == (eRowType)pRow.ucElementType))
      {
        // Element, focus is then set
        DataGridViewCell pCell =
          this.m_grdObjectList.Rows[e.RowIndex].Cells[e.ColumnIndex];

        if (!pRow.bEdittable)
        {
          // Read-Only
          pCell.ReadOnly = true;
          pCell.Style.BackColor = System.Drawing.SystemColors.Control;
        }
        else
        {
          pCell.ReadOnly = false;
          pCell.Style.BackColor = System.Drawing.SystemColors.Window;
        }
      }

      // Read-only objects show the fixed text and cannot be changed, configured rows keep their
      // option, others are open. An int value is shown by using it as an index into the
      // DownloadOptions array, which relies on each option's value being its index, 0 and 1.
      if (e.ColumnIndex == this.ucForceMode.Index)
      {
        // Element, focus is then set
        DataGridViewComboBoxCell pCell = (DataGridViewComboBoxCell)
          this.m_grdObjectList.Rows[e.RowIndex].Cells[e.ColumnIndex];

        if (pRow.bReadOnly)
        {
          // Read-Only
          e.Value = StringTbl.OBJLIST_FIXED;
          pCell.ReadOnly = true;
          pCell.Style.BackColor = System.Drawing.SystemColors.Control;
          return;
        }
        else if (pRow.bConfigured)
        {
          pCell.ReadOnly = true;
        }
        else
        {
          pCell.ReadOnly = false;
        }
        pCell.Style.BackColor = System.Drawing.SystemColors.Window;

        // The cell shows the name of its download option; Mono's combo box cell would show the
        // number itself.
        if (e.Value is int)
          e.Value = ((DownloadOptions[])this.downloadOptionsBindingSource.DataSource)[(int)e.Value]._strName;
      }
    }

    /// <summary>
    /// Dummy data error event handler
    /// </summary>
    private void m_ObjectList_DataError(
      object sender, DataGridViewDataErrorEventArgs e)
    {
      // Mono's combo box cell hands on the name of the chosen download option, which is no
      // value of the column: the row takes the option's value instead.
      DataGridViewComboBoxEditingControl pCombo = this.m_grdObjectList.EditingControl as DataGridViewComboBoxEditingControl;
      // When the combo reports a chosen option, its number is written into the row directly and
      // the edit ended, which raises ColumnChanged and so ForceModeChanged. Every other data error
      // cancels the grid edit and is swallowed, so the cell keeps its old value.
      if ((e.ColumnIndex == this.ucForceMode.Index) && (pCombo != null) && (pCombo.SelectedItem is DownloadOptions))
      {
        int iValue = ((DownloadOptions)pCombo.SelectedItem)._iValue;
        this.m_grdObjectList.CancelEdit();
        DataRowView pRowView = (DataRowView)this.m_grdObjectList.Rows[e.RowIndex].DataBoundItem;
        pRowView["ucForceMode"] = iValue;
        pRowView.EndEdit();
        e.ThrowException = false;
        return;
      }

      // For some unspecified reasons, data-binding process does not
      // figure out the focus could be shifted...
      this.m_grdObjectList.CancelEdit();

      e.Cancel = true;
      e.ThrowException = false;
    }

    /// <summary>
    /// Encapsulation of decision process whether to "allow" such an event.
    /// </summary>
    /// <returns>Always true</returns>
    public bool ConfirmChange()
    {
      // always OK, because this is an internal panel.
      return true;
    }
    #endregion

    private void m_Keyword_Enter(Object sender, EventArgs e)
    {
      m_SearchBtn.Select();
    }

    /// <summary>
    /// IndexFromPoint gives a negative index for a click below the last item, and then the
    /// selection highlight is cleared; check states are not touched.
    /// </summary>
    private void m_ListBox_MouseClick(System.Object sender,
      System.Windows.Forms.MouseEventArgs e)
    {
      ListBox pListBox = (ListBox)sender;
      if (pListBox.IndexFromPoint(e.X, e.Y) < 0)
      {
        pListBox.ClearSelected();
      }
    }

    #region Missing operation: Expand/collapse objetcs
    /// <summary>
    /// Returns how many rows the current row lies below the first displayed row, or null when no
    /// cell is displayed. For example, position 25 with row 20 at the top gives 5; if the current
    /// row is at 40 after refiltering, the callers scroll row 35 to the top to keep it 5 rows down.
    /// </summary>
    private System.Nullable<int> GetDisplayedPosOfCurrentItem()
    {
      if (this.m_grdObjectList.FirstDisplayedCell != null)
      {
        int iOffsetRow = this.m_grdObjectList.FirstDisplayedCell.RowIndex;

        // Might be able to keep, but not in this scheme
        int iPos = this.dstObjectDictionarySource.Position;

        return iPos - iOffsetRow;
      }
      return null;
    }

    /// <summary>
    /// Toggles a row's object between expanded and collapsed, rebuilds the filter and selects the
    /// clicked row again, or else the first row with the same main index, or else the top row.
    /// Clicks on element rows flagged as logical objects are ignored.
    /// </summary>
    private void CollapseExpandAnObject(
      ObjectConfigTableRow pRow)
    {
      if ((eRowType.Element != (eRowType)pRow.ucElementType) ||
        !pRow.bLogicalObject)
      {
        ushort usMain = pRow.usMain;
        if (this.m_SelectedMainIndices.ContainsKey(usMain))
        {
          this.m_SelectedMainIndices.Remove(usMain);
        }
        else
        {
          this.m_SelectedMainIndices.Add(usMain, usMain);
        }

        System.Nullable<int> iDisplayedPos = this.GetDisplayedPosOfCurrentItem();

        // To be attached to the binding source
        this.dstObjectDictionarySource.Filter = this.AssembleFilterString();
        int iNewPosition =
          this.dstObjectDictionarySource.Find("iNumber",
          pRow.iNumber);

        if (iNewPosition >= 0)
        {
          this.dstObjectDictionarySource.Position = iNewPosition;
        }
        else
        {
          iNewPosition =
            this.dstObjectDictionarySource.Find("usMain", pRow.usMain);
          if (iNewPosition >= 0)
          {
            this.dstObjectDictionarySource.Position = iNewPosition;
          }
          else
          {
            // No corresponding data is found...so move to the first position
            this.dstObjectDictionarySource.MoveFirst();
            if (this.m_grdObjectList.Rows.Count != 0)
            {
              this.m_grdObjectList.FirstDisplayedScrollingRowIndex = 0;
            }
            return;
          }
        }

        // The scroll offset is restored only when the resulting top row lies within the grid.
        if (iDisplayedPos != null)
        {
          if (((iNewPosition - iDisplayedPos) >= 0) &&
            ((iNewPosition - iDisplayedPos) < this.m_grdObjectList.Rows.Count))
          {
            this.m_grdObjectList.FirstDisplayedScrollingRowIndex =
              iNewPosition - iDisplayedPos.Value;
          }
        }
      }
    }
    #endregion

    /// <summary>
    ///  Open combobox when "current cell" is changed,
    ///  fixing bug in Microsoft stuff
    /// </summary>
    public static void DropDownComboBox(DataGridView pView)
    {
      // Only an editable cell is opened; the cast treats the current cell as a combo cell, which
      // holds for the call from CellClick on the force-mode column.
      if (!pView.CurrentCell.ReadOnly)
      {
        // Restarts......editting
        // Mono reports a cell of a read-only row (a record's header row) as not read-only when
        // the cell itself was set so; editing such a cell does not begin.
        if (!pView.BeginEdit(true))
          return;

        // Opens the combobox list
        DataGridViewComboBoxEditingControl pComboBox =
          (DataGridViewComboBoxEditingControl)pView.EditingControl;
        pComboBox.DroppedDown = true;
      }
    }

    /// <summary>
    /// One click opens the force-mode list; row -1 is the column header.
    /// </summary>
    private void m_grdObjectList_CellClick(
      object sender, DataGridViewCellEventArgs e)
    {
      if ((this.m_grdObjectList.Columns[e.ColumnIndex] == this.ucForceMode) &&
        (e.RowIndex >= 0))
      {
        DropDownComboBox(this.m_grdObjectList);
      }
    }

    /// <summary>
    /// A click on a toggle button cell toggles that row's object; a click on the toggle header is
    /// handled in ColumnHeaderMouseClick.
    /// </summary>
    private void m_grdObjectList_CellContentClick(
      object sender, DataGridViewCellEventArgs e)
    {
      if ((this.m_grdObjectList.Columns[e.ColumnIndex] == this.btnToggle) &&
        (e.RowIndex >= 0))
      {
        CollapseExpandAnObject(GetObjectConfigTableRow(this.m_grdObjectList.Rows[e.RowIndex]));
      }
    }

    /// <summary>
    /// Reapplies the filter for the present sort and expanded set, then selects pRowToBeSelected
    /// again by iNumber, else the first row with its main index, else the top row, and restores its
    /// on-screen offset, or scrolls to the top when that is out of range. Without a row to select
    /// it only records the first grid row as m_CurrentRow and keeps the position. With an empty
    /// grid only the filter is set.
    /// </summary>
    private void AfterSort(ObjectConfigTableRow pRowToBeSelected, int? iDisplayedPos)
    {
      this.dstObjectDictionarySource.Filter = AssembleFilterString();

      if (this.m_grdObjectList.Rows.Count > 0)
      {
        if (null == pRowToBeSelected)
        {
          if (this.dstObjectDictionary.ObjectConfigTable.Rows.Count != 0)
            this.m_CurrentRow = GetObjectConfigTableRow(this.m_grdObjectList.Rows[0]);
          return;
        }

        int iNewPosition =
          this.dstObjectDictionarySource.Find("iNumber",
          pRowToBeSelected.iNumber);

        if (iNewPosition >= 0)
        {
          this.dstObjectDictionarySource.Position = iNewPosition;
        }
        else
        {
          iNewPosition =
            this.dstObjectDictionarySource.Find("usMain", pRowToBeSelected.usMain);
          if (iNewPosition >= 0)
          {
            this.dstObjectDictionarySource.Position = iNewPosition;
          }
          else
          {
            // No corresponding data is found...so move to the first position
            this.dstObjectDictionarySource.MoveFirst();
            if (this.m_grdObjectList.Rows.Count != 0)
            {
              this.m_grdObjectList.FirstDisplayedScrollingRowIndex = 0;
            }
          }
        }

        // To reduce flickering ...
        if (iDisplayedPos != null)
        {
          if (((iNewPosition - iDisplayedPos) >= 0) &&
            ((iNewPosition - iDisplayedPos) <
            this.m_grdObjectList.Rows.Count))
          {
            this.m_grdObjectList.FirstDisplayedScrollingRowIndex =
              iNewPosition - iDisplayedPos.Value;
          }
          else
          {
            this.m_grdObjectList.FirstDisplayedScrollingRowIndex = 0;
          }
        }
      }
    }

    /// <summary>
    /// Sorts by main then sub index in the same direction. A repeated click on the index column
    /// flips the direction; coming from any other sort it starts ascending. The sort glyph is set
    /// here because strObjIdx uses programmatic sorting.
    /// </summary>
    private void SortByIndex()
    {
      ListSortDirection eDescendant;

      if (this.dstObjectDictionarySource.SortDescriptions[0].PropertyDescriptor.Name == "usMain")
      {
        switch (this.dstObjectDictionarySource.SortDescriptions[0].SortDirection)
        {
          case ListSortDirection.Ascending:
            eDescendant = ListSortDirection.Descending;
            break;
          case ListSortDirection.Descending:
            eDescendant = ListSortDirection.Ascending;
            break;
          default:
            throw new System.ArgumentException();
        }
      }
      else
      {
        eDescendant = ListSortDirection.Ascending;
      }

      this.dstObjectDictionarySource.Sort =
        string.Format("{0} {2}, {1} {2}",
        "usMain",
        "ucSub",
        ((eDescendant == ListSortDirection.Ascending) ? "ASC" : "DESC"));

      if (eDescendant == ListSortDirection.Ascending)
      {
        this.strObjIdx.HeaderCell.SortGlyphDirection = SortOrder.Ascending;
      }
      else
      {
        this.strObjIdx.HeaderCell.SortGlyphDirection = SortOrder.Descending;
      }
    }

    /// <summary>
    /// Any header click can change the row order, so the hit list is marked stale. The toggle
    /// header expands or collapses all, the index header sorts by index while keeping the current
    /// row's screen offset, and other columns are sorted by the grid itself, with the Sorted event
    /// doing the refiltering.
    /// </summary>
    private void m_grdObjectList_ColumnHeaderMouseClick(
      object sender, DataGridViewCellMouseEventArgs e)
    {
      this.m_SearchKeyChanged = true;

      if (this.m_grdObjectList.Columns[e.ColumnIndex] == this.btnToggle)
      {
        this.CollapseExpandAllObjects();
        this.AfterSort(this.m_CurrentRow, this.GetDisplayedPosOfCurrentItem());
      }
      else if (this.m_grdObjectList.Columns[e.ColumnIndex] == this.strObjIdx)
      {
        // Keep it before sorting...
        System.Nullable<int> iDisplayedPos = this.GetDisplayedPosOfCurrentItem();

        this.SortByIndex();
        this.AfterSort(this.m_PrevRow, iDisplayedPos);
      }
      else
      {
        // Must be hidden...desired behavior is not obtained...
        this.strObjIdx.HeaderCell.SortGlyphDirection = SortOrder.None;
      }
    }

    /// <summary>
    /// Refilters after a sort made by the grid; with the sort on another column
    /// AssembleFilterString shows element rows only.
    /// </summary>
    private void m_grdObjectList_Sorted(object sender, System.EventArgs e)
    {
      this.AfterSort(this.m_PrevRow, this.GetDisplayedPosOfCurrentItem());
    }

    /// <summary>
    /// Acts only under the index sort. With any object expanded all are collapsed; otherwise every
    /// main index of the table is added, which expands every record at once.
    /// </summary>
    private void CollapseExpandAllObjects()
    {
      if (this.dstObjectDictionarySource.SortDescriptions[0].PropertyDescriptor.Name == "usMain")
      {
        if (this.m_SelectedMainIndices.Count != 0)
        {
          // Collapse all objects
          this.m_SelectedMainIndices.Clear();
        }
        else
        {
          // Expand all objects
          foreach (ObjectConfigTableRow pItem in
            this.dstObjectDictionary.ObjectConfigTable.Rows)
          {
            if (!m_SelectedMainIndices.ContainsKey(pItem.usMain))
            {
              this.m_SelectedMainIndices.Add(pItem.usMain, pItem.usMain);
            }
          }
        }
      }
    }
    #endregion

    #region Missing events
    public norlatia.CatalogManager.IObjectData _iAbortedObject
    {
      get
      {
        return this.m_iLoader._pAbortedObject;
      }
    }
    #endregion

    #region "Reset" button enabling
    /// <summary>
    /// Enables Reset only for a current row that is editable and already configured.
    /// </summary>
    private void ToggleResetButton()
    {
      if (!this.m_Initializing)
      {
        if (null == this.m_CurrentRow)
        {
          if (this.m_Reset != null)
          {
            this.m_Reset.Enabled = false;
          }
        }
        else
        {
          // Not "Node Address" and "does have a physical entity behind"
          if (this.m_Reset != null)
          {
            this.m_Reset.Enabled = this.m_CurrentRow.bEdittable &&
              this.m_CurrentRow.bConfigured;
          }
        }

        // m_CurrentCellSetBySearch is turned on during the search to handle
        // effects of *dstObjectDictionarySource.CurrentChanged* for
        // the number assigned to the cell
        if (this.m_CurrentCellSetBySearch == false)
        {
          this.m_CurrentSearchRowIndex = 0;
          this.m_CurrentCellSetBySearch = false;
        }
      }
    }

    /// <summary>
    /// Keeps the outgoing row in m_PrevRow before taking the new one; when there is no current row
    /// the Reset button is left as it is.
    /// </summary>
    private void
      dstObjectDictionarySource_CurrentChanged(object sender, EventArgs e)
    {
      this.m_PrevRow = this.m_CurrentRow;

      if (this.dstObjectDictionarySource.Current == null)
      {
        this.m_CurrentRow = null;
      }
      else
      {
        this.m_CurrentRow =
          (ObjectConfigTableRow)((DataRowView)this.dstObjectDictionarySource.Current).Row;
        this.ToggleResetButton();
      }
    }
    #endregion

    /// <summary>
    /// Sets each column's auto-size mode to NotSet, applies the mapping and master-configuration
    /// options to selection and column visibility, and builds the first filter. ObjectFilterChanged
    /// must run here: until then the fragments are null and no filter is set.
    /// </summary>
    private void ObjectListPanel_Load(object sender, EventArgs e)
    {
      // Realize "current" along with the current layout
      if (!this.DesignMode)
      {
        foreach (DataGridViewColumn c in this.m_grdObjectList.Columns)
        {
          c.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
        }

        // Select Only for Mapping 
        this.m_grdObjectList.MultiSelect = !this.m_bForObjectMapping;
        this.strConfiguredValue.Visible = !this.m_bForObjectMapping;
        this.strDefaultValue.Visible = !this.m_bForObjectMapping;
        this.ucForceMode.Visible = !this.m_bForObjectMapping && !this.m_bMasterConfig;
        this.ObjectFilterChanged(null, null);
      }
    }

    /// <summary>
    /// Columns are sized to their content each time the grid finishes binding, for example after a
    /// refilter.
    /// </summary>
    private void m_grdObjectList_DataBindingComplete(object sender,
      DataGridViewBindingCompleteEventArgs e)
    {
      m_grdObjectList.AutoResizeColumns();
    }

    #region Control initialization
    /// <summary>
    /// Disposes temporading registered resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support 
    /// </summary> 
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectListPanel));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      this.m_grdObjectList = new System.Windows.Forms.DataGridView();
      this.btnToggle = new System.Windows.Forms.DataGridViewButtonColumn();
      this.bConfigured = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.ucForceMode = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.downloadOptionsBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.strObjIdx = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.strParameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.strConfiguredValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.strDefaultValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.strDataTypeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.strAccessTypeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.dstObjectDictionarySource = new System.Windows.Forms.BindingSource(this.components);
      this.dstObjectDictionary = new norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI.MappableObjects();
      ((System.ComponentModel.ISupportInitialize)(this.m_grdObjectList)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.downloadOptionsBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dstObjectDictionarySource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dstObjectDictionary)).BeginInit();
      this.SuspendLayout();
      // 
      // m_grdObjectList
      // 
      this.m_grdObjectList.AllowUserToAddRows = false;
      this.m_grdObjectList.AllowUserToDeleteRows = false;
      this.m_grdObjectList.AllowUserToOrderColumns = true;
      this.m_grdObjectList.AllowUserToResizeRows = false;
      this.m_grdObjectList.AutoGenerateColumns = false;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.m_grdObjectList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.m_grdObjectList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.m_grdObjectList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.btnToggle,
            this.bConfigured,
            this.ucForceMode,
            this.strObjIdx,
            this.strParameter,
            this.strConfiguredValue,
            this.strDefaultValue,
            this.strDataTypeName,
            this.strAccessTypeName});
      this.m_grdObjectList.DataSource = this.dstObjectDictionarySource;
      resources.ApplyResources(this.m_grdObjectList, "m_grdObjectList");
      this.m_grdObjectList.MultiSelect = false;
      this.m_grdObjectList.Name = "m_grdObjectList";
      this.m_grdObjectList.RowHeadersVisible = false;
      this.m_grdObjectList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.m_grdObjectList.Sorted += new System.EventHandler(this.m_grdObjectList_Sorted);
      this.m_grdObjectList.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.m_grdObjectList_ColumnHeaderMouseClick);
      this.m_grdObjectList.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.m_ObjectList_CellFormatting);
      this.m_grdObjectList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_grdObjectList_CellClick);
      this.m_grdObjectList.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.m_ObjectList_DataError);
      this.m_grdObjectList.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.m_grdObjectList_DataBindingComplete);
      this.m_grdObjectList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_grdObjectList_CellContentClick);
      // 
      // btnToggle
      // 
      resources.ApplyResources(this.btnToggle, "btnToggle");
      this.btnToggle.Name = "btnToggle";
      this.btnToggle.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      // 
      // bConfigured
      // 
      this.bConfigured.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.bConfigured.DataPropertyName = "bConfigured";
      resources.ApplyResources(this.bConfigured, "bConfigured");
      this.bConfigured.Name = "bConfigured";
      this.bConfigured.ReadOnly = true;
      this.bConfigured.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.bConfigured.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      // 
      // ucForceMode
      // 
      this.ucForceMode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.ucForceMode.DataPropertyName = "ucForceMode";
      this.ucForceMode.DataSource = this.downloadOptionsBindingSource;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle2.NullValue = "----";
      this.ucForceMode.DefaultCellStyle = dataGridViewCellStyle2;
      this.ucForceMode.DisplayMember = "_strName";
      resources.ApplyResources(this.ucForceMode, "ucForceMode");
      this.ucForceMode.MaxDropDownItems = 2;
      this.ucForceMode.Name = "ucForceMode";
      this.ucForceMode.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.ucForceMode.ValueMember = "_iValue";
      // 
      // downloadOptionsBindingSource
      // 
      this.downloadOptionsBindingSource.DataSource = typeof(norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.ObjectListPanel.DownloadOptions);
      // 
      // strObjIdx
      // 
      this.strObjIdx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.strObjIdx.DataPropertyName = "strObjIdx";
      resources.ApplyResources(this.strObjIdx, "strObjIdx");
      this.strObjIdx.Name = "strObjIdx";
      this.strObjIdx.ReadOnly = true;
      this.strObjIdx.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
      // 
      // strParameter
      // 
      this.strParameter.DataPropertyName = "strParameter";
      resources.ApplyResources(this.strParameter, "strParameter");
      this.strParameter.Name = "strParameter";
      this.strParameter.ReadOnly = true;
      // 
      // strConfiguredValue
      // 
      this.strConfiguredValue.DataPropertyName = "strConfiguredValue";
      resources.ApplyResources(this.strConfiguredValue, "strConfiguredValue");
      this.strConfiguredValue.Name = "strConfiguredValue";
      this.strConfiguredValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // strDefaultValue
      // 
      this.strDefaultValue.DataPropertyName = "strDefaultValue";
      resources.ApplyResources(this.strDefaultValue, "strDefaultValue");
      this.strDefaultValue.Name = "strDefaultValue";
      this.strDefaultValue.ReadOnly = true;
      this.strDefaultValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // strDataTypeName
      // 
      this.strDataTypeName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.strDataTypeName.DataPropertyName = "strDataTypeName";
      resources.ApplyResources(this.strDataTypeName, "strDataTypeName");
      this.strDataTypeName.Name = "strDataTypeName";
      this.strDataTypeName.ReadOnly = true;
      // 
      // strAccessTypeName
      // 
      this.strAccessTypeName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.strAccessTypeName.DataPropertyName = "strAccessTypeName";
      resources.ApplyResources(this.strAccessTypeName, "strAccessTypeName");
      this.strAccessTypeName.Name = "strAccessTypeName";
      this.strAccessTypeName.ReadOnly = true;
      // 
      // dstObjectDictionarySource
      // 
      this.dstObjectDictionarySource.AllowNew = false;
      this.dstObjectDictionarySource.DataMember = "ObjectConfigTable";
      this.dstObjectDictionarySource.DataSource = this.dstObjectDictionary;
      this.dstObjectDictionarySource.CurrentChanged += new System.EventHandler(this.dstObjectDictionarySource_CurrentChanged);
      // 
      // dstObjectDictionary
      // 
      this.dstObjectDictionary.DataSetName = "MappableObjects";
      this.dstObjectDictionary.Locale = System.Globalization.CultureInfo.InvariantCulture;
      this.dstObjectDictionary.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
      // 
      // ObjectListPanel
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.m_grdObjectList);
      this.Name = "ObjectListPanel";
      this.Load += new System.EventHandler(this.ObjectListPanel_Load);
      ((System.ComponentModel.ISupportInitialize)(this.m_grdObjectList)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.downloadOptionsBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dstObjectDictionarySource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dstObjectDictionary)).EndInit();
      // Mono refuses a sort order before the binding source has its list, so it is set last.
      this.dstObjectDictionarySource.Sort = "usMain ASC, ucSub ASC";
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.DataGridView m_grdObjectList;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Its Filter and Sort carry all view state, and its Position is the grid's current row.
    /// </summary>
    private System.Windows.Forms.BindingSource dstObjectDictionarySource;
    /// <summary>
    /// Typed dataset with ObjectConfigTable and the AccessType and DataType tables filled in
    /// AfterInitializeComponent.
    /// </summary>
    private norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI.MappableObjects dstObjectDictionary;
    /// <summary>
    /// Its list is replaced by the two DownloadOptions in AfterInitializeComponent.
    /// </summary>
    private System.Windows.Forms.BindingSource downloadOptionsBindingSource;
    /// <summary>
    /// Button column showing + or - per object; its header shows whether a click expands or
    /// collapses all.
    /// </summary>
    private System.Windows.Forms.DataGridViewButtonColumn btnToggle;
    private System.Windows.Forms.DataGridViewCheckBoxColumn bConfigured;
    private System.Windows.Forms.DataGridViewComboBoxColumn ucForceMode;
    private System.Windows.Forms.DataGridViewTextBoxColumn strObjIdx;
    private System.Windows.Forms.DataGridViewTextBoxColumn strParameter;
    private System.Windows.Forms.DataGridViewTextBoxColumn strConfiguredValue;
    private System.Windows.Forms.DataGridViewTextBoxColumn strDefaultValue;
    private System.Windows.Forms.DataGridViewTextBoxColumn strDataTypeName;
    private System.Windows.Forms.DataGridViewTextBoxColumn strAccessTypeName;
    #endregion
    #endregion

    #region IConfigPanel Members
    /// <summary>
    /// Grid's selected rows, each bound to a DataRowView as read by GetObjectConfigTableRow.
    /// </summary>
    public DataGridViewSelectedRowCollection SelectedRows
    {
      get { return this.m_grdObjectList.SelectedRows; }
    }
    #endregion

    #region "Loader" abstruction
    /// <summary>
    /// Base of the loaders: fills the table and maps a row's iNumber back to its object data
    /// through the indexer. iNumber is passed by ref, so element and header rows share one running
    /// sequence of numbers.
    /// </summary>
    public abstract class Loader
    {
      protected IObjectData m_pAbortedObject;
      public abstract IObjectData
        this[int index]
      {
        get;
      }

      public IObjectData _pAbortedObject
      {
        get
        {
          return m_pAbortedObject;
        }
      }

      /// <summary>
      /// Adds one element row. Values go by position, so the array must follow the column order of
      /// ObjectConfigTable; null entries stay empty. The current iNumber is stored and the counter
      /// advanced, and the row is returned so the caller can read its number.
      /// </summary>
      public ObjectConfigTableRow AddObject(
        IObjectData pCANobj, ObjectConfigTableDataTable pTable,
        ref int iNumber)
      {
        object[] aryRowData ={
                                   pCANobj._pEDSObject._strObjIndexTwoDigitsSubIdx,
                                   pCANobj._strParameterName,
                                   pCANobj._strObjValue,
                                   pCANobj._pEDSObject._stOBJEDS.bstrDefaultValue,
                                   pCANobj._pEDSObject._stOBJEDS.dwDataType,
                                   pCANobj._pEDSObject._stOBJEDS.dwAccessType,
                                   pCANobj._pEDSObject._stOBJEDS.bTxMappable,
                                   pCANobj._pEDSObject._stOBJEDS.bRxMappable,
                                   pCANobj._pEDSObject._stOBJEDS.dwMainIndex,
                                   pCANobj._pEDSObject._stOBJEDS.dwSubIndex,
                                   pCANobj._bIsConfigured,
                                   pCANobj._bIsEdittable,
                                   pCANobj._pEDSObject._bNoArray, /*bool*/
                                   null,
                                   null,
                                   null,
                                   null,
                                   (byte)eRowType.Element,
                                   (pCANobj._eIncludeMode == DCFIncludeMode.Default) ? 0 : 1,
                                   null,
                                   null,
                                   iNumber++
                                   };

        // Makes the object in "readonly" domain
        return (ObjectConfigTableRow)pTable.Rows.Add(aryRowData);
      }

      /// <summary>
      /// Adds a record's two header rows, Main then DeScMain, each taking its own iNumber. Neither
      /// is editable and both carry the record's mappability for Rx and Tx; their numbers have no
      /// loader entry, which CurrentObject respects by returning null for non-element rows.
      /// </summary>
      public void AddRecordObject(RecordObject pCANobj, ObjectConfigTableDataTable pTable, ref int iNumber)
      {
        DataRowCollection cCollection = pTable.Rows;

        object[] aryRowData ={
                                   pCANobj._strObjIndexTwoDigitsSubIdx,
                                   pCANobj._strParameterName,
                                   null,
                                   null,
                                   null,
                                   null,
                                   pCANobj.IsMappable(),
                                   pCANobj.IsMappable(),
                                   pCANobj._stOBJEDS.dwMainIndex,
                                   -1,
                                   null,
                                   false /*bool*/,
                                   false /*bool : Array*/,
                                   null,
                                   null,
                                   null,
                                   null,
                                   (byte)eRowType.Main,
                                   (pCANobj._eIncludeMode == DCFIncludeMode.Default) ? 0 : 1,
                                   null,
                                   pCANobj._bAnyMappableObject,
                                   iNumber++
                                   };

        cCollection.Add(aryRowData);

        cCollection = pTable.Rows;

        cCollection.Add(new object[]
                          {
                                   pCANobj._strObjIndexTwoDigitsSubIdx,
                                   pCANobj._strParameterName,
                                   null,
                                   null,
                                   null,
                                   null,
                                   pCANobj.IsMappable(),
                                   pCANobj.IsMappable(),
                                   pCANobj._stOBJEDS.dwMainIndex,
                                   255,
                                   null,
                                   false /*bool*/,
                                   false /*bool : Array*/,
                                   null,
                                   null,
                                   null,
                                   null,
                                   (byte)eRowType.DeScMain,
                                   (pCANobj._eIncludeMode == DCFIncludeMode.Default) ? 0 : 1,
                                   null,
                                   pCANobj._bAnyMappableObject,
                                   iNumber++
                          });
      }

      public abstract void
        AddObjects(ObjectConfigTableDataTable pTable, ObjectListPanel.ObjectListProcEvent pEvent);
    }
    #endregion

    #region "NonModularLoader"
    /// <summary>
    /// Loads from the device information of a non-modular node; the lookup is an array sized to the
    /// valid element objects.
    /// </summary>
    public class NonModularLoader : Loader
    {
      private CANObjectWrapper[] m_aryObjectLookUpTable;
      private DeviceInformation m_pDevInformation;

      public NonModularLoader(DeviceInformation pDevInformation)
      {
        this.m_pDevInformation = pDevInformation;
      }

      public override IObjectData this[int index]
      {
        get
        {
          return this.m_aryObjectLookUpTable[index];
        }
      }

      /// <summary>
      /// Refreshes the device's object list, reads the value of each valid non-domain object and
      /// collects it, then adds element rows numbered from 0 so each array index equals its row's
      /// iNumber, and finally header rows for every record. For example, three objects and one
      /// record give element rows 0, 1, 2 and header rows 3 and 4. A progress step is raised per
      /// collected object and per record.
      /// </summary>
      public override void AddObjects(
        ObjectConfigTableDataTable pTable, ObjectListPanel.ObjectListProcEvent pEvent)
      {
        this.m_pDevInformation.UpdateObjectList();

        // Operation: Send
        ObjectListPanel.ObjectListEventArg cEvent =
          new ObjectListPanel.ObjectListEventArg(ObjectListPanel.ObjectListEventArg.State.Create,
          m_pDevInformation._dicAllObjects.Count + m_pDevInformation._dicRecordObjects.Count);

        List<CANObjectWrapper> cArray =
          new List<CANObjectWrapper>();

        foreach (CANObjectWrapper pCANobj in
          m_pDevInformation._dicAllObjects.Values)
        {
          if ((pCANobj._pEDSObject._stOBJEDS.dwDataType !=
            (uint)eDATATYPE.DT_DOMAIN) && pCANobj._bIsValid)
          {
            pCANobj.GetObjectValue();
            cArray.Add(pCANobj);
            // Handle event
            pEvent(this, cEvent.Step());
          }//if
        }//for

        this.m_aryObjectLookUpTable =
          new CANObjectWrapper[cArray.Count];

        ObjectConfigTableRow cRow;

        {
          int iNumber = 0;
          foreach (CANObjectWrapper pVariable in cArray)
          {
            cRow = this.AddObject(pVariable, pTable, ref iNumber);
            this.m_aryObjectLookUpTable[cRow.iNumber] = pVariable;
          }//foreach

          foreach (RecordObject pVariable in this.m_pDevInformation._dicRecordObjects.Values)
          {
            this.AddRecordObject(pVariable, pTable, ref iNumber);
            // Handle event
            pEvent(this, cEvent.Step());
          }//foreach
        }
      }
    }
    #endregion

    #region "ModularLoader"
    /// <summary>
    /// Loads from a configuration's object list; the lookup list grows in the same order as the
    /// element rows, so list index and iNumber stay equal.
    /// </summary>
    public class ModularLoader : Loader
    {
      private ConfigurationData m_pConfData;

      private System.Collections.Generic.List<IObjectData>
        m_aryObjectLookUpTable =
        new System.Collections.Generic.List<IObjectData>();

      public ModularLoader(ConfigurationData pConfigData)
      {
        this.m_pConfData = pConfigData;
      }

      public override IObjectData this[int index]
      {
        get
        {
          return this.m_aryObjectLookUpTable[index];
        }
      }

      /// <summary>
      /// Adds an element row for every valid non-domain object, noting each distinct main index in
      /// order of first appearance, then a header pair only for those main indices the
      /// configuration lists as records. Progress steps are counted for element rows only.
      /// </summary>
      public override void AddObjects(
        ObjectConfigTableDataTable pTable, ObjectListPanel.ObjectListProcEvent pEvent)
      {
        // Operation: Send
        ObjectListPanel.ObjectListEventArg cEvent =
          new ObjectListPanel.ObjectListEventArg(ObjectListPanel.ObjectListEventArg.State.Create,
          this.m_pConfData.lstAllObjects.Count);

        List<ushort> iLogicalMain =
          new List<ushort>();

        int iNumber = 0;
        ObjectConfigTableRow cRow;
        foreach (IObjectData pVariable in this.m_pConfData.lstAllObjects)
        {
          if ((pVariable._pEDSObject._stOBJEDS.dwDataType !=
            (uint)eDATATYPE.DT_DOMAIN) && pVariable._bIsValid)
          {
            cRow =
              this.AddObject(pVariable, pTable, ref iNumber);
            this.m_aryObjectLookUpTable.Add(pVariable);

            if (!iLogicalMain.Contains(cRow.usMain))
            {
              iLogicalMain.Add(cRow.usMain);
            }

            // Handle event
            pEvent(this, cEvent.Step());
          }//if
        }

        RecordObject cRecord;
        foreach (ushort iMain in iLogicalMain)
        {
          if (this.m_pConfData._dicRecordObjects.ContainsKey(iMain))
          {
            cRecord = this.m_pConfData._dicRecordObjects[iMain];
            this.AddRecordObject(cRecord, pTable, ref iNumber);
          }
        }
      }
    }
    #endregion
  }
}
