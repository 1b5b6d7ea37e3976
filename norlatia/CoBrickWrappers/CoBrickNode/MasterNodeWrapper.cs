/*
 * Wraps the network master node. The constructor records the node ID and EDS key, looks up the
 * catalog device for that key, creates its MasterDevice and then turns heartbeat and node guarding
 * support off. Methods that edit the master's object dictionary get a CoBrick editing interface in
 * a using block around each access. Its PDO retrieval only clears the child list, so the master
 * holds no PDO children.
 */
using System;

using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    /// <summary>
    /// CoBrick wrapper class of master node.
    /// </summary>
    public class MasterNodeWrapper : NodeWrapper
    {
        /// <summary>
        /// Master node initialization.
        /// </summary>
        /// <param name="pOwner">
        /// Project wrapper this node belongs to. 
        /// </param>
        /// <param name="usNodeID">
        /// Node ID.
        /// </param>
        /// <param name="strKey">
        /// EDS key.
        /// </param>
        public MasterNodeWrapper(ProjectWrapper pOwner, 
                                    UInt16 usNodeID, 
                                    string strKey)
            : base(pOwner)
        {
            m_usNodeID = usNodeID;
            m_str_EDS_Key = strKey;

            // The lookup uses m_str_EDS_Key, so the key has to be assigned on the line before.
            m_pCatalogDevice = m_pParent._frmCatManMain.GetDevice(m_str_EDS_Key);
            m_pNodeDevice = new CatalogManager.MasterDevice(this,false);

            InitInfoObjects();
        }
        public ushort _usBaudrate
        {
            get
            {
                return (ushort)m_pParent._pBaudrate.Value;
            }
        }
        public void RestoreObjectsWhenDeletingSlave(ushort usSlaveID)
        {
            // Any exception stops the loop and is swallowed, so the entries after the failing one
            // keep their values.
            try
            {
                // For each of these five objects, the sub-index equal to the slave ID is reset;
                // deleting slave 5 resets sub-index 5 of each. The ID is cast to byte, so only its
                // low eight bits are used.
                UInt16[] aryIndizies = new UInt16[] {
                    0x1F84, 0x1F85, 0x1F86, 0x1F87, 0x1F8A
                };
                ObjectIndex stIndex;
                using (ThreadGuarding.IEditDevice pCoBrick = GetCoBrickInterface())
                {
                    foreach(UInt16 usIndex in aryIndizies)
                    {
                        stIndex.dwMainIndex = usIndex;
                        stIndex.dwSubIndex = (byte)usSlaveID;
                        pCoBrick.ResetObjectValue(stIndex);
                    }
                }
            }
            catch (Exception )
            {
            }
        }
        public void InitializeObject1F80()
        {
            ObjectIndex stIndex;
            stIndex.dwMainIndex = Defines.NMT_MASTER_INDEX;
            stIndex.dwSubIndex = 0;
            string strVal = null;
            // The using without braces covers only the read, so the interface is released before
            // the value is parsed.
            using(ThreadGuarding.IEditDevice pCoBrick = GetCoBrickInterface())
            pCoBrick.GetObjectValue(stIndex, out strVal);
            try
            {
                // The first two characters are skipped and the rest is parsed as hex. An empty
                // value becomes "0", which is shorter than two characters, so Substring throws and
                // the catch block runs.
                if (strVal.Length < 1)
                {
                    strVal = "0";
                }
                UInt32 ulVal = UInt32.Parse(strVal.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier);

                // Whatever was parsed, the value written is the NMT master initial value.
                ulVal = Defines.NMT_MASTER_INIT_VALUE;

                using (ThreadGuarding.IEditDevice pCoBrick = GetCoBrickInterface())
                    pCoBrick.SetObjectValui(stIndex, ulVal);
            }
            catch (Exception)
            {
                // A null, short or non-hex value, or a failed write in the try block, all end here
                // with the initial value written.
                using (ThreadGuarding.IEditDevice pCoBrick = GetCoBrickInterface())
                    pCoBrick.SetObjectValui(stIndex, Defines.NMT_MASTER_INIT_VALUE);
            }
        }

        /// <summary>
        /// PDOs are only inside slave (the flow direction pdo)
        /// </summary>
        protected override void RetirevePDOs()
        {
            // Clearing the children keeps the master without PDO entries.
            m_lstChildren.Clear();
        }

        protected override void InitInfoObjects()
        {
            m_bSupportHeartbeat = false;
            m_bSupportNodeGuard = false;
        }

        public override CoBrickWrappers.Misc.CANObjectWrapper GetCANObject(UInt16 usMainIndex, byte ucSubIndex)
        {
            ObjectIndex stIdx;
            stIdx = new ObjectIndex();
            stIdx.dwMainIndex = usMainIndex;
            stIdx.dwSubIndex = ucSubIndex;

            CoBrickWrappers.Misc.CANObjectWrapper pRetVal;
            pRetVal = new CoBrickWrappers.Misc.CANObjectWrapper(this, stIdx);

            // The value is read at once, so the returned wrapper already holds the current object
            // value.
            pRetVal.GetObjectValue();

            return pRetVal;
        }
    }
}
