using System;
using System.ComponentModel;
using System.Windows.Forms;

using norlatia.CoBrickWrappers.CoBrickNode;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
  public partial class HeartBeatPanel : UserControl, ErrorControlsPanel.ErrorControlPanel
  {
    ProjectWrapper m_Project;
    NodeWrapper m_Owner;

    Belrilor.BrickInterop.CanOpen.DeviceInfoHeartbeat254 m_HeartbeatInfo;

    bool m_Changed;

    uint m_ProjectHeartBeatValue;

    public bool _bChanged
    {
      get
      {
        // This compares against the project interval, not m_Changed.
        if (m_ProdHeartBeatTime.Value == m_ProjectHeartBeatValue)
          return false;
        else
          return true;
      }
    }

    public void FlipFromNGtoHB()
    {
      m_HeartbeatInfo.dwProducerTime = m_ProjectHeartBeatValue;

      // Every consumer time is reset to 0, with one slot per node ID.
      m_HeartbeatInfo.adwConsumerTime = new uint[254];
      m_HeartbeatInfo.bstrDeviceCatalogKey = m_Owner._str_EDS_Key;

      try
      {
        m_Owner.SetDefaultHBSetting();

        m_Owner._stHeartBeatInfo = m_HeartbeatInfo;

        m_Project.CalculateErrCtrl();
      }
      catch (System.Runtime.InteropServices.COMException) { }

      UpdatePanel();

      try { ConfirmChange();}
      catch (System.Runtime.InteropServices.COMException) { }
    }

    public HeartBeatPanel()
    {
      InitializeComponent();
    }

    public bool ReadOnly
    {
      set
      {
        m_ErrCtrlTbl.ReadOnly
          = m_ProdHeartBeatTime.ReadOnly = value;
      }
    }

    public void Initialize(NodeWrapper pOwner)
    {
      m_Project = pOwner._pParent as ProjectWrapper;
      m_Owner = pOwner;

      if (!m_Owner._bHasHeartBeat)
      {
        this.Enabled = false;
        return;
      }

      this.Enabled = true;

      m_ErrCtrlTbl.Enabled = (m_Owner._iNumOfHBEntry != 0);
      // Starts as changed, so the first ConfirmChange writes even without user edits.
      m_Changed = true;

      // Get and set the producer time

      Misc.CANObjectWrapper heartBeatObj = m_Owner.GetCANObject(Defines.PRODUCER_HB_INDEX, 0);

      // Without a valid object, the designer range of 50 to 21844 stays in effect.
      if (heartBeatObj._bIsValid)
        heartBeatObj.SetNumericUpDownMinMax(m_ProdHeartBeatTime);

      try { m_ProjectHeartBeatValue = m_Project._stCommPar.dwHeartbeatInterval; }
      catch (System.Runtime.InteropServices.COMException)
      {
        m_ProjectHeartBeatValue = 0;
      }
    }

    void AddRowToConsHBList(NodeWrapper aNode,
      Resources.HBDataSet.HeartBeatTableDataTable pTable)
    {
      Resources.HBDataSet.HeartBeatTableRow aRow = pTable .NewHeartBeatTableRow();

      aRow.NodeID = aNode._usNodeID;
      aRow.NodeName = aNode._strNodeName;
      aRow.Alias = aNode._strAliasName;

      // Node IDs 1 to 254 map to array slots 0 to 253. Blank or zero rows are saved as
      // uint.MaxValue, which is read back here as 0.
      uint iVal = m_HeartbeatInfo.adwConsumerTime[aNode._usNodeID - 1];

      // NOTE NOTE NOTE -- We have to do complement
      // because in heart beat case, the inhibit time =/= 0xFFFF.
      // This is different from the ERR_CTL
      if (~iVal == 0)
        aRow.ConsHeartBeat = 0;
      else
        aRow.ConsHeartBeat = (ushort)iVal;

      pTable.Rows.Add(aRow);
    }

    public bool UpdatePanel()
    {
      if (!m_Owner._bHasHeartBeat)
        return true;

      m_HeartbeatInfo = m_Owner._stHeartBeatInfo;

      // The spin box minimum is 50, so a stored producer time of 0 would throw on assignment; it
      // is shown as 50 instead.
      if (m_HeartbeatInfo.dwProducerTime == 0)
        m_HeartbeatInfo.dwProducerTime = 50;

      // Values outside the spin box range throw. The table is then left untouched and false is
      // returned.
      try { m_ProdHeartBeatTime.Value = m_HeartbeatInfo.dwProducerTime; }
      catch (ArgumentOutOfRangeException ex) 
      {
        norlatia.Misc.Utility.ArugumentOutOfRangeError(ex, label2, this);
        return false;
      }

      Resources.HBDataSet.HeartBeatTableDataTable aTable = 
        m_ConfObjectsTable.HeartBeatTable;

      aTable.Rows.Clear();

      // 1 to 254
      System.Collections.ArrayList aList = 
          new System.Collections.ArrayList(m_Project._lstChildren);

      // A capacity of 0 lists no nodes, 1 lists only the master, and more lists the master plus
      // every other project node.
      if (m_HeartbeatInfo.wCapConsumerTime != 0)
      {
        AddRowToConsHBList(m_Project._pMaster, aTable);

        if (m_HeartbeatInfo.wCapConsumerTime > 1)
        {
          // 1 to 254
          foreach (NodeWrapper aNode in aList)
          {
            if (aNode == m_Owner)
              continue;

            AddRowToConsHBList(aNode, aTable);
          }
        }
      }

      // We should ACCEPT CHANGE here. Too much trouble to handle hyptheticaly
      aTable.AcceptChanges();

      return true;

    }

    public void ConfirmChange()
    {
      if (!m_Owner._bHasHeartBeat)
        return;

      if (!m_Changed)
        return;

      Resources.HBDataSet.HeartBeatTableDataTable aTable =
          m_ConfObjectsTable.HeartBeatTable;

      m_HeartbeatInfo.dwProducerTime =
        decimal.ToUInt32(m_ProdHeartBeatTime.Value);


      // Get rid of the cases that we have C/N/T from the start
      // No matter value = 0 or non-zero
      // we will assume the user wn't want to turn heartbeat on.
      // Will not give chance to store heartbeat.
      foreach (Resources.HBDataSet.HeartBeatTableRow aRow in aTable.Rows)
      {
        ushort iVal = (aRow.IsConsHeartBeatNull()) ? (ushort)0 : aRow.ConsHeartBeat;

        // This pass stores 0 for blank or zero rows and writes it to the owner. The next pass then
        // replaces those same slots with uint.MaxValue.
        if (iVal == 0 &&
            m_HeartbeatInfo.adwConsumerTime[aRow.NodeID - 1] != 0)
          m_HeartbeatInfo.adwConsumerTime[aRow.NodeID - 1] = 0;
      }

      // Have to write to object for update
      m_Owner._stHeartBeatInfo = m_HeartbeatInfo;

      // For all actually we do and actually flip over

      foreach (Resources.HBDataSet.HeartBeatTableRow aRow in aTable.Rows)
      {
        uint iVal;

        if (aRow.IsConsHeartBeatNull())
          // Let's assume C/NT
          iVal = uint.MaxValue;
        else if (aRow.ConsHeartBeat == 0)
          // NOTE NOTE NOTE -- there are two settings for OFF inhibit time
          iVal = uint.MaxValue;
        else
          // NOTE NOTE NOTE -- If the the inhibit time is not 0,
          // this value mean nothing. 
          iVal = aRow.ConsHeartBeat;

        m_HeartbeatInfo.adwConsumerTime[aRow.NodeID - 1] = iVal;
      }

      try
      {
        // Have to write to object for update
        m_Owner._stHeartBeatInfo = m_HeartbeatInfo;

        m_Project.CalculateErrCtrl();
      }
      catch (System.Runtime.InteropServices.COMException)
      {
        // The panel is reloaded from the owner's stored settings before rethrowing. The finally
        // block still clears m_Changed, so a failed commit is not retried until the producer time
        // is validated again.
        UpdatePanel();
        throw;
      }
      finally { m_Changed = false; }
    }

    // This is called to suppress default error handling.
    //
    private void m_ErrCtrlTbl_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      // Bad cell input is dropped and the cell reverts, with no dialog shown.
      e.Cancel = true;
      e.ThrowException = false;

      m_ErrCtrlTbl.CancelEdit();
    }

    private void m_ProdHeartBeatTime_Validating(object sender, CancelEventArgs e)
    {
      m_Changed = true;
    }
  }
}
