/*
 * Converts between a binary configuration buffer and its parts. ExtractDCF reads a buffer in a
 * fixed order: a key/node text section, which DecodeCFG turns into m_KeyNodeIDs with the master
 * first; then heartbeat and sync times into stCommPar; then the concise DCF and the COBR XML,
 * handed to LGIOCFG_DATA, with a COBR generated when the buffer carries none. MakeConfigData
 * writes the same layout back from a child node list, using EncodeKeyAndNodeID, and stores the
 * result in m_CfgData unless it exceeds the size limit. The timestamp flag is read only by
 * ExtractDCF, so calling it first carries that flag into MakeConfigData; on a fresh instance the
 * flag is false.
 */
using System;
using System.Collections;						//　Hashtable class.
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Belrilor.BrickInterop.CanOpen;		//　CanOpenNet

using norlatia.Misc;

namespace norlatia.IOWindowItems
{
	/// <summary>
	/// Class to load LGIOCFG configuration from stream, and convert it into an array of structures.
	/// </summary>
    public class LGIOCFG
    {
        /// <summary>
        /// MakeConfigData returns either OK or DCF_TOOLARGE from this set.
        /// </summary>
        public enum Result
        {
            OK,                         //!<　正常終了
            NO_DCF,                     //!<　DCFがない
            DCF_TOOLARGE,               //!<　DCFの総数が制限を超える 
            READERROR                   //!<　読み込んだデータが不正
        }

		/// <summary>
		/// VxD configuration data.
		/// </summary>
        private byte[] m_CfgData;

        /// <summary>
        /// 収集したノードのリスト
        /// </summary>
        private CatalogKeyToNodeId[] m_KeyNodeIDs;

        /// <summary>
        /// タイムスタンプオブジェクト
        /// </summary>
        private bool m_bTimeStamp;

        /// <summary>
        /// サイズが大きすぎるとき<c>true</c>
        /// </summary>
        private bool m_bSizeWarning;

        /// <summary>
        /// 一番最後にサイズの大きいと分かったDCFのサイズ
        /// </summary>
        private long m_lLastDCFSize;

        /// <summary>
        /// 一番最後にサイズの大きいと分かったDCFのサイズ
        /// </summary>
        public long _lLastDCFSize
        {
            get
            {
                // MakeConfigData sets this before its limit check, so after a DCF_TOOLARGE result
                // it still holds the rejected total length.
                return m_lLastDCFSize;
            }
        }

        /// <summary>
        /// サイズが大きすぎるとき<c>true</c>
        /// </summary>
        public bool _bSizeWarning
        {
            get
            {
                return m_bSizeWarning;
            }
            // ExtractDCF only ever sets the flag to true, and nothing in this class clears it, so
            // a caller resets it through this setter.
            set
            {
                m_bSizeWarning = value;
            }
        }

        /// <summary>
        /// 収集したノードのリスト
        /// </summary>
        public CatalogKeyToNodeId[] _aryKeyNodeIDs
        {
            // Null until DecodeCFG succeeds; after that, element 0 is always the master entry and
            // the decoded nodes follow in text order.
            get
            {
                return m_KeyNodeIDs;
            }
        }

        /// <summary>VxD configuration data（マルチチップだと2つ）.が設定される</summary>
        public byte[] p_CfgData
        {
            // After ExtractDCF this is the very array passed in; after a MakeConfigData call that
            // returns OK it is the newly built buffer.
            get
            {
                return m_CfgData;
            }//get
        }//p_CfgData

        /// <summary>
        /// IOrangerを表すオブジェクト
        /// </summary>
        public LGIOCFG()
        {
        }//LGIOCFG


        /// <summary>
        /// IORangerの　DCFを取り出す
        /// LGIOCFGから通常DCF部分を取り出す。
        /// </summary>
        public bool ExtractDCF(byte[] pCFG, LGIOCFG_DATA pLGIOCFG_DATA, ref ProjectInfoCommPar stCommPar)
        {
            //　LGCFGからDCFを作る
            MemoryStream ms = new MemoryStream(pCFG);	//　construct a memory stream.

            BinaryReader pReader = new BinaryReader(ms);	//
            // Assigned before parsing, so it holds pCFG even when decoding later returns false or
            // throws.
            m_CfgData = pCFG;

            // Read errors such as running past the end or unparsable numbers throw and leave the
            // method; the finally only closes the reader.
            try
            {
                List<uint> lstHTBs = null;						//HTBのノードIDリスト
                UInt32 dwSize;
                Boolean bJFF_Type = false;
                // For a buffer laid out as MakeConfigData writes it, this UInt32 takes the four
                // leading marker bytes, the Int16 the inner section length, and the next UInt32
                // the marker bytes before the key section.
                dwSize = pReader.ReadUInt32();												//　data size must be the size of LGCFG.
                Int16 signature = pReader.ReadInt16();												//　Read 2 bytes of signature
                UInt32 dw_cfglength = pReader.ReadUInt32();												//　Read length of the configuration. 

                //　キーノードIDリストの取出し
                //  先に前に持ってこないとノードファイルが作れない
                UInt16 wLength = pReader.ReadUInt16();
                // The key/node section has a 16-bit length prefix. It is parsed first because the
                // LORMENEX node list it yields is needed for the dummy COBR below.
                byte[] KeyandNodeIDBytes = pReader.ReadBytes(wLength);
                // On failure nothing has yet been written to pLGIOCFG_DATA or stCommPar.
                if (!DecodeCFG(KeyandNodeIDBytes, out lstHTBs))
                {
                    return false;
                }

                //BIAS JFF フォーマット（リリース６の３種類まで）
                dwSize = pReader.ReadUInt32();												//　data size which is following.
                long lCurrentPos = pReader.BaseStream.Position;

                // MakeConfigData writes 10 here, which is the byte count of the heartbeat (4),
                // sync (4) and flag (2) fields after it, so such a buffer takes the branch below
                // 14; a larger value means an Int32 COBR length and the COBR bytes are also
                // embedded in this block.
                UInt16 wNOINFO = pReader.ReadUInt16();
                //HeartBeat時間（受信設定は自動で行う）
                stCommPar.dwHeartbeatInterval = pReader.ReadUInt32();

                //Sync時間（受信設定は自動で行う）
                stCommPar.dwSyncPeriod = pReader.ReadUInt32();

                //dummy：バイトアライメント
                if(wNOINFO < 14)
                {
                    // Any nonzero value turns the flag on; MakeConfigData later writes it back as
                    // 1 or 0.
                    m_bTimeStamp = (pReader.ReadUInt16() == 0) ? false : true;
                }
                else
                {
                    //XMLコンフィグレーション（オプション）
                    bJFF_Type = true;
                    // In this layout the COBR length comes before the timestamp flag and the COBR
                    // bytes after it, unlike the trailing COBR section used otherwise.
                    Int32 COBR_LEN = pReader.ReadInt32();
                    m_bTimeStamp = (pReader.ReadUInt16() == 0) ? false : true;   //DCFに入っていないが、タイムスタンプ
                    pLGIOCFG_DATA.SetCobrXML(pReader.ReadBytes(COBR_LEN));
                }
                //CDCF部分
                UInt32 dwDCFLength = pReader.ReadUInt32();
                // The preceding UInt32 occupies the CDCF marker bytes in MakeConfigData's layout;
                // this Int32 is the number of CDCF bytes that follow.
                Int32 iCDCF_LenSize = pReader.ReadInt32();
                // BinaryReader.ReadBytes returns a shorter array rather than throwing when fewer
                // bytes remain than requested.
                pLGIOCFG_DATA.SetConciseDCF(pReader.ReadBytes(iCDCF_LenSize));


                //COBR部分
                if ((!bJFF_Type) && pReader.BaseStream.Position != pReader.BaseStream.Length)
                {
                    // Bytes left after the CDCF mean a trailing COBR section with an Int32 length,
                    // as MakeConfigData appends it.
                    Int32 COBR_LEN = pReader.ReadInt32();
                    pLGIOCFG_DATA.SetCobrXML(pReader.ReadBytes(COBR_LEN));
                }
                else if (!bJFF_Type)
                {
                    //見えているのはCDCFだけなので、警告をセット
                    if (ms.Length > 60000)
                        m_bSizeWarning = true;

                    //キーノードIDリストの出力
                    if (lstHTBs.Count != 0)
                    {
                        // Reached when the buffer ends right after the CDCF: a buffer over 60000
                        // bytes has already set the size warning, and if DecodeCFG found any
                        // PFHTB_001E nodes a COBR document is built from their node IDs, otherwise
                        // the data is marked as having no COBR.
                        MemoryStream memCobr = new MemoryStream();
                        // Disposing the writer at the end of the using block flushes the XML into
                        // memCobr before it is handed over.
                        using (System.Xml.XmlTextWriter xw = new System.Xml.XmlTextWriter(memCobr, System.Text.Encoding.UTF8))
                        {
                            System.Xml.XmlDocument doc = LORMENEX_COBR.CreateXML(lstHTBs);
                            doc.WriteTo(xw);
                        }
                        pLGIOCFG_DATA.SetDummyCobrXML(memCobr);
                    }
                    else
                        pLGIOCFG_DATA.SetNoCobrXML();
                }
            }//try
            finally
            {
                // Closing the reader also closes the memory stream, and this runs on the early
                // false return too.
                pReader.Close();
            }//finally

            // Also returned when the buffer holds no COBR, in which case the generated or empty
            // COBR above is used.
            return true;
        }//ExtractDCF


        /// <summary>
        /// LGIOCFGをデコードして、KeyandNodeID divをデコードして、バスに接続されたデバイスの情報作る
        /// </summary>
        private bool DecodeCFG(byte[] pCfgHeader, out List<uint> lstHTBs)
        {
            // Expects text lines "NUM:<key count>" and then one "<key>:<n>:<id1>:...:<idn>" line
            // per key, the format EncodeKeyAndNodeID writes.
            MemoryStream ms = new MemoryStream(pCfgHeader);
            StreamReader sr = new StreamReader(ms);
            ArrayList vList = new ArrayList();
            // Created before the try so the out list exists even when the method returns false.
            lstHTBs = new List<uint>();

            try
            {
                int iNodeCount;
                UInt32 dwNodeID;

                // Example: "NUM:2" splits into "NUM" and "2", giving a key count of 2; empty text
                // makes ReadLine return null and the Split call throws.
                string[] str = sr.ReadLine().Split(':');
                int iKeyCount = int.Parse(str[1]);
                // Counts from 0 to 63 are accepted; 0 yields a list holding only the master entry.
                if (iKeyCount < 0 || iKeyCount > 63) { return false; }

                for (int i = 0; i < iKeyCount; i++)
                {
                    // Fewer key lines than the header announced makes decoding fail.
                    if (sr.EndOfStream) { return false; }
                    str = sr.ReadLine().Split(':');
                    if (str.GetLength(0) < 2) { return false; }
                    iNodeCount = int.Parse(str[1]);

                    if (iNodeCount < 0 || iNodeCount > 63) { return false; }
                    // Example: "KEYA:2:5:6" splits into 4 fields and 2 + 2 <= 4 passes, while
                    // "KEYA:3:5:6" fails because the line lacks a third ID.
                    if (iNodeCount + 2 > str.GetLength(0)) { return false; }
                    for (int ii = 0; ii < iNodeCount; ii++)
                    {
                        // uint.Parse throws on a negative or non-numeric ID instead of returning
                        // false.
                        dwNodeID = uint.Parse(str[ii + 2]);
                        CatalogKeyToNodeId keyNodeId = new CatalogKeyToNodeId();
                        keyNodeId.bstrDeviceCatalogKey = str[0];
                        keyNodeId.dwNodeID = dwNodeID;
                        vList.Add(keyNodeId);
                        //HTBは接続先がないため、ここで観測できる
                        if (keyNodeId.bstrDeviceCatalogKey == "PFHTB_001E")
                        {
                            // These IDs are what ExtractDCF uses to build the generated COBR when
                            // the buffer has none.
                            lstHTBs.Add(keyNodeId.dwNodeID);
                        }
                    }
                }
            }
            finally
            {
                // Also runs on the early false returns, which leave m_KeyNodeIDs as it was.
                sr.Close();
            }

            // Insert information of Master node.
            CatalogKeyToNodeId vart = new CatalogKeyToNodeId();
            // The master is not in the text; it is added here at index 0, matching
            // EncodeKeyAndNodeID, which leaves it out of the text.
            vart.bstrDeviceCatalogKey = NORLATIAConfig.p_MasterName;
            vart.dwNodeID = Defines.MASTER_NODE_ID;
            vList.Insert(0, vart);
            // Replaced only on success, so a failed decode keeps the previous node list.
            m_KeyNodeIDs = (CatalogKeyToNodeId[])vList.ToArray(typeof(CatalogKeyToNodeId));
            return true;
        }



        /// <summary>
        /// ノードの情報をエンコードして、KeyandNodeID divを作る
        /// </summary>
        private byte[] EncodeKeyAndNodeID(ArrayList pChildren)
        {
            // Maps each catalog key to the list of node IDs that share it; Hashtable enumeration
            // order is unspecified, so the key lines may come out in any order, which DecodeCFG
            // does not rely on.
            Hashtable _table = new Hashtable();
            ArrayList vList = new ArrayList(pChildren);
            CatalogKeyToNodeId[] pData = new CatalogKeyToNodeId[vList.Count + 1];

            int iCounter = 1;
            {
                CatalogKeyToNodeId vart;
                vart.bstrDeviceCatalogKey = NORLATIAConfig.p_MasterName;
                vart.dwNodeID = Defines.MASTER_NODE_ID;
                pData[0] = vart;
            }

            // Each element is cast to NodeWrapper, so an element of any other type throws
            // InvalidCastException.
            foreach (norlatia.CoBrickWrappers.CoBrickNode.NodeWrapper pChild in vList)
            {
                pData[iCounter].bstrDeviceCatalogKey = pChild._stEDS.bstrDeviceCatalogKey;
                pData[iCounter].dwNodeID = pChild._usNodeID;
                iCounter++;

                // Children sharing a key collect into one entry, e.g. nodes 5 and 6 with key K
                // become the line "K:2:5:6".
                if (_table.ContainsKey(pChild._stEDS.bstrDeviceCatalogKey))
                {
                    ArrayList v = _table[pChild._stEDS.bstrDeviceCatalogKey] as ArrayList;
                    v.Add(pChild._usNodeID);
                }
                else
                {
                    ArrayList v = new ArrayList();
                    v.Add(pChild._usNodeID);
                    _table.Add(pChild._stEDS.bstrDeviceCatalogKey, v);
                }
            }

            MemoryStream ms = new MemoryStream();
            {
                StreamWriter pWriter = new StreamWriter(ms);
                try
                {
                    // Counts distinct keys, not nodes: children with keys A, A and B give "NUM:2".
                    pWriter.WriteLine("NUM:" + _table.Count);
                    IDictionaryEnumerator enu = _table.GetEnumerator();
                    System.Text.StringBuilder str = new System.Text.StringBuilder();
                    while (enu.MoveNext())
                    {
                        str.Append(enu.Key as string);
                        ArrayList v = enu.Value as ArrayList;
                        str.Append(":" + v.Count);
                        foreach (object dw in v)
                        {
                            // The boxed ID is written in decimal, which is the form uint.Parse
                            // reads back in DecodeCFG.
                            str.Append(":" + dw);
                        }
                        str.AppendLine();
                    }
                    // WriteLine adds one more line break after the last key line; DecodeCFG reads
                    // only as many lines as NUM announces, so the blank line is ignored.
                    pWriter.WriteLine(str);
                }
                finally
                {
                    // Closing flushes the writer into ms; MemoryStream.ToArray still works after
                    // the stream is closed.
                    pWriter.Close();
                }
                return ms.ToArray();
            }
        }//EncodeKeyAndNodeID

        /// <summary>
        /// DCFオブジェクトから、マスタに送られる設定情報を作成する。
        /// </summary>
        /// <param name="pLGIOCFG_DATA">CDCFとCOBRの情報</param>
        /// <param name="lstChildren">接続されているノードのリスト</param>
        /// <param name="stCommPar">HB間隔とSYNC間隔</param>
        /// <returns></returns>
        public Result MakeConfigData(LGIOCFG_DATA pLGIOCFG_DATA, ArrayList lstChildren, ProjectInfoCommPar stCommPar)
        {
            // base_ms collects the inner sections so their total length can prefix them in
            // resultstream, which holds the final buffer.
            MemoryStream base_ms = new MemoryStream();    //IOrangerのフォーマットにする前のもとの形式
            MemoryStream resultstream = new MemoryStream();
            BinaryWriter resultwriter = new BinaryWriter(resultstream);
            BinaryWriter bw = new BinaryWriter(base_ms);

            try
            {
                bw.Write((byte)(0x4b));
                bw.Write((byte)(0x45));
                bw.Write((byte)(0x59));
                bw.Write((byte)(0x73));
                byte[] dd = EncodeKeyAndNodeID(lstChildren);
                // The cast keeps only the low 16 bits, so the prefix matches the text only while
                // it is at most 65535 bytes; ExtractDCF reads it as a UInt16.
                bw.Write((UInt16)dd.Length);
                bw.Write(dd);

                //INSTANCE OBJECT
                bw.Write((byte)(0x49));
                bw.Write((byte)(0x4e));
                bw.Write((byte)(0x46));
                bw.Write((byte)(0x4f));
                // 10 is the byte count of the heartbeat (4), sync (4) and flag (2) fields below;
                // ExtractDCF sees it as under 14, so it reads the COBR from the trailing section
                // this method appends.
                bw.Write((UInt16)(0x0a));
                ProjectInfoCommPar t = stCommPar;
                bw.Write(t.dwHeartbeatInterval);
                bw.Write(t.dwSyncPeriod);
                // Carries the flag ExtractDCF last read; a fresh instance writes 0.
                bw.Write((UInt16)((m_bTimeStamp) ? 0x01 : 0x00));

                //CDCF　Object
                bw.Write((byte)(0x63));
                bw.Write((byte)(0x44));
                bw.Write((byte)(0x43));
                bw.Write((byte)(0x46));
                // Only the CDCF length goes into the inner block; the CDCF bytes follow that block
                // in the final buffer.
                bw.Write(pLGIOCFG_DATA._iCDCF_Length);

                //LGIO Header (JFF部分)
                resultwriter.Write((byte)(0x4C));
                resultwriter.Write((byte)(0x47));
                resultwriter.Write((byte)(0x49));
                resultwriter.Write((byte)(0x4F));
                // The inner length is truncated to 16 bits like the key section length; ExtractDCF
                // reads this field as an Int16.
                resultwriter.Write((UInt16)base_ms.Length);
                resultwriter.Write(base_ms.ToArray());

                //Object Data
                resultwriter.Write(pLGIOCFG_DATA._iCDCF_Data);

                //COBR
                resultwriter.Write((UInt32)(pLGIOCFG_DATA._iCOBR_Length));
                // ExtractDCF reads this UInt32 length back as an Int32 before the COBR bytes.
                resultwriter.Write(pLGIOCFG_DATA._iCOBR_Data);

                //サイズのチェック
                m_lLastDCFSize = resultwriter.BaseStream.Length;

                // The limit applies to the whole output; returning here still runs the finally,
                // and m_CfgData keeps its previous value.
                if (m_lLastDCFSize > Defines.LGIOCFG_MAX_SIZE)
                    return LGIOCFG.Result.DCF_TOOLARGE;
            }
            finally
            {
                // Closing the writer closes resultstream as well; the ToArray call below still
                // works on the closed stream.
                resultwriter.Close();
                bw.Close();
            }

            m_CfgData = resultstream.ToArray();
            return LGIOCFG.Result.OK;
        }//MakeConfigData
    }//LGIOCFG
}//namespace
