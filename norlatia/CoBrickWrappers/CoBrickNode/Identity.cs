/*
 * Holds a node's four identity values (device type, vendor, product code, revision) in parallel
 * arrays indexed by Type: a default read from the node's own objects, a current value, whether the
 * node has the value and whether it is checked. Init fills all four slots from object 0x1000 and
 * sub-indices 1 to 3 of 0x1018. AfterUpload then replaces current values and check flags with what
 * the master holds for this node. SetDeviceStructure and SetIdentificationSettings write the
 * results into the node's boot-up directive, so they give meaningful values only after Init.
 */
using System;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CoBrickWrappers.CoBrickNode {
  [Serializable]
  public class Identity {
    /// <summary>
    /// Indices of the identity arrays below; eNUM_IDENTITIES is their length.
    /// </summary>
    public enum Type { eDEV_TYPE, eVENDOR_ID, ePRODUCT_CODE, eREVISION_NUMBER, eNUM_IDENTITIES }

    public bool[] m_aryCheckIdentity = new bool[4]; 
    public bool[] m_aryHasIdentity = new bool[4];
    public uint[] m_aryDefaultIdentity = new uint[4];
    public uint[] m_aryCurrentIdentity = new uint[4];
    private NodeWrapper m_pNode;

    public Identity(NodeWrapper pNode) {
      m_pNode = pNode;
    }

    public void Init() {
      var can = m_pNode.GetCANObject(0x1000, 0);
      if (can._bIsValid) {
        m_aryDefaultIdentity[0] = (uint)can._ulDefaultObjValueDecimal.Value;
        // The raw default of 0x1000 is passed through the object dictionary's GetDeviceType before
        // being stored as default and current value.
        m_aryDefaultIdentity[0] = m_pNode._pObjectDictionary.GetDeviceType(m_aryDefaultIdentity[0]);
        m_aryCurrentIdentity[0] = m_aryDefaultIdentity[0];
        // A value counts as present and is checked only when nonzero; a zero default leaves both
        // flags false, so that slot is skipped later.
        m_aryCheckIdentity[0] = m_aryHasIdentity[0] = m_aryDefaultIdentity[0] != 0;
      }

      for (byte i = 1; i < 4; i++) {
        can = m_pNode.GetCANObject(0x1018, i);
        if (can._bIsValid) {
          m_aryCurrentIdentity[(int)i] = m_aryDefaultIdentity[(int)i] = (uint)can._ulDefaultObjValueDecimal.Value;
          m_aryCheckIdentity[(int)i] = m_aryHasIdentity[(int)i] = m_aryDefaultIdentity[(int)i] != 0;
        }
      }
    }

    private ObjectIndex GetIndex(int iMainIdxOffset, int iNodeID) {
      ObjectIndex idx;
      // Indices 0x1F84 to 0x1F87 on the master are read with the node ID as the
      // sub-index.
      idx.dwMainIndex = (ushort)(Defines.DEVICE_IDENT_MASTER_INDEX + iMainIdxOffset);
      idx.dwSubIndex = (byte)iNodeID;
      return idx;
    }

    public void AfterUpload(MasterNodeWrapper pMaster) {
      // Only current values and check flags change here; m_aryHasIdentity keeps what Init found,
      // an uploaded 0 switches checking off for that slot, and an invalid master object leaves the
      // slot untouched.
      for (byte i = 0; i <= 3; i++) {
        CANObjectWrapper pObject = pMaster.GetCANObject((ushort)(Defines.DEVICE_IDENT_MASTER_INDEX + i), (byte)m_pNode._usNodeID);
        if (pObject._bIsValid) {
          m_aryCurrentIdentity[i] = (uint)pObject._ulObjValui;
          m_aryCheckIdentity[i] = m_aryCurrentIdentity[i] != 0;
        }
      }
    }

    public void SetDeviceStructure() {
      // The directive is copied into a local, edited and then stored back through the property in
      // one assignment at the end.
      var tmp = m_pNode._stDeviceInfoBootupDirective;
      tmp.bstrDeviceCatalogKey = m_pNode._str_EDS_Key;
      if (m_aryHasIdentity[0]) {
        m_aryDefaultIdentity[0] = m_pNode._pObjectDictionary.GetDeviceType(m_aryDefaultIdentity[0]);
        m_aryCurrentIdentity[0] = m_pNode._pObjectDictionary.GetDeviceType(m_aryCurrentIdentity[0]);
        tmp.dwExpectedDevicetype = m_aryCurrentIdentity[0];
      }
      m_pNode._stDeviceInfoBootupDirective = tmp;
    }

    public void SetIdentificationSettings() {
      var stDeviceInfoBootupDirective = m_pNode._stDeviceInfoBootupDirective;

      // The expected device type is written only when the node has one and it is checked;
      // otherwise 0 is stored.
      if (m_aryHasIdentity[0] && m_aryCheckIdentity[0]) {
        stDeviceInfoBootupDirective.dwExpectedDevicetype = m_aryCurrentIdentity[0];
      } else {
        stDeviceInfoBootupDirective.dwExpectedDevicetype = 0;
      }

      // loop at all points that may have the identity
      for (byte i = 1; i <= 3; i++) {
        if (m_aryHasIdentity[i]) {                                      // we have identities there
          switch (i) {                                                  // Deviceinfo has only 1-3 (no h/w revision)
            case 1:
              // Vendor, product and revision are taken from the current values, like the device
              // type above; a current 0 (unchecked when saved) gives the default again.
              stDeviceInfoBootupDirective.dwExpectedVendor = (uint)(m_aryCheckIdentity[i] ? (m_aryCurrentIdentity[i] != 0 ? m_aryCurrentIdentity[i] : m_aryDefaultIdentity[i]) : 0);
              break;
            case 2:
              stDeviceInfoBootupDirective.dwExpectedProduct = (uint)(m_aryCheckIdentity[i] ? (m_aryCurrentIdentity[i] != 0 ? m_aryCurrentIdentity[i] : m_aryDefaultIdentity[i]) : 0);
              break;
            case 3:
              stDeviceInfoBootupDirective.dwExpectedRevision = (uint)(m_aryCheckIdentity[i] ? (m_aryCurrentIdentity[i] != 0 ? m_aryCurrentIdentity[i] : m_aryDefaultIdentity[i]) : 0);
              break;
            default: 
              throw new ArgumentException();
          }
        }
      }
      // Slots without an identity leave their directive field as it was read.
      m_pNode._stDeviceInfoBootupDirective = stDeviceInfoBootupDirective;
    }
  }
}
