/*
 * Builds and keeps the per-node table of CANObjectWrapper entries for a CANopen device, copied
 * once from the owner's static EDS information and then kept in step with the device interface.
 * LoadFromStaticInfo fills m_dicAllObjects under batch mode and registers array and record headers
 * in m_dicRecordObjects. For nodes that are not MasterNodeWrapper, it also caches the default PDO
 * mappings that GetMappedObjectIndices later reads. UpdateObjectList re-syncs the subentries of
 * writable array and record objects with the device's object list, and GetUserObjectList and
 * SetUserObjectList move include modes to and from the device's generate-object lists. Long steps
 * report progress through DeviceInfoEventArg, which pumps the Windows message loop on each step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using norlatia.CoBrickWrappers.Misc;
using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.ThreadGuarding;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
	#region CANopenデバイス（使用時のもの）情報クラス

	/// <summary>
	/// CANopenデバイス（使用時のもの）情報クラス
	/// </summary>
	[Serializable()]
	public class DeviceInformation
	{
		/// <summary>
		/// 所有ノード
		/// </summary>
		protected NodeWrapper m_pOwner;

		/// <summary>
		/// EDSオブジェクトスウラッパの辞書型（all）
		/// </summary>
		protected SortedDictionary<ObjectIndexEx, CANObjectWrapper> m_dicAllObjects = new SortedDictionary<ObjectIndexEx, CANObjectWrapper>();

		/// <summary>
		/// EDSオブジェクトスウラッパの辞書型（all）
		/// </summary>
		public SortedDictionary<ObjectIndexEx, CANObjectWrapper> _dicAllObjects
		{
			// Returns the field itself, so callers that add or remove entries change what every
			// lookup in this class sees.
			get { return m_dicAllObjects; }
		}

		/// <summary>
		/// EDSからのデバイス情報に対するポインタ
		/// </summary>
		protected StaticDeviceInformation _pStaticDeviceInfo
		{
			// Resolved through the owner's catalog device on every access. GetEDSObjectWrapper,
			// CheckObjectExistense before loading, and LoadFromStaticInfo all read through it.
			get { return m_pOwner._pCatalogDevice._pStaticInformation; }
		}

		/// <summary>
		/// Array（サイズ＝２５５）に対するインデックス辞書型
		/// </summary>
		protected List<ushort> m_lstVariableLengthRecords = new List<ushort>();

		public delegate void DeviceInfoEventHandler(object sender, DeviceInfoEventArg e);
		/// <summary>
		/// Progress argument passed to the handler on each step; m_iCurrent counts steps against
		/// m_iMax. The handler is the delegate captured when the argument was built, so handlers
		/// subscribed later are not reached through Step.
		/// </summary>
		public class DeviceInfoEventArg : System.EventArgs
		{
			public enum State
			{
				LoadObjectData,
				ScanPDO,
				CollectMappedObjects
			}
			public State m_eState;

			public int m_iPercent;
			public int m_iMax;
			public int m_iCurrent;

			private event DeviceInfoEventHandler m_delEventHandler;
			public DeviceInfoEventArg(State eState, int iMax, DeviceInfoEventHandler pEvent)
			{
				m_eState = eState;
				m_iMax = iMax;
				m_delEventHandler = pEvent;
			}
			protected DeviceInfoEventArg()
			{
			}
			/// <summary>
			/// Advances the counter and lets the Windows Forms message loop process queued
			/// messages. It then calls the captured handler and returns this, so callers can write
			/// handler(this, e.Step()).
			/// </summary>
			public virtual DeviceInfoEventArg Step()
			{
				m_iCurrent++;
				Application.DoEvents();
				m_delEventHandler(this, this);

				return this;
			}
		}

		/// <summary>
		/// No-op variant whose Step neither counts, pumps messages nor calls a handler. It is built
		/// through the protected parameterless constructor, so its handler field stays null and is
		/// never invoked.
		/// </summary>
		public class DummyInfoEventArg : DeviceInformation.DeviceInfoEventArg
		{
			public override DeviceInfoEventArg Step()
			{
				return this;
			}
		}
		protected event DeviceInfoEventHandler m_delEventHandler;

		private void DummyHandler(object sender, DeviceInfoEventArg e)
		{
		}

		/// <summary>
		/// Public face of m_delEventHandler. A subscriber added after a scan has built its
		/// DeviceInfoEventArg still receives the direct calls in that loop, but not the ones made
		/// inside Step.
		/// </summary>
		public event DeviceInfoEventHandler _evtProgressHandler
		{
			add { this.m_delEventHandler += value; }
			remove { this.m_delEventHandler -= value; }
		}

		/**コンストラクタ
		 * @brief コンストラクタ
		 * @param なし
		 */
		public DeviceInformation(NodeWrapper pNodeWrapper)
		{
			// DummyHandler keeps m_delEventHandler non-null, so the loops below and each
			// DeviceInfoEventArg can invoke it with no null check even when nobody has subscribed.
			this.m_delEventHandler += new DeviceInfoEventHandler(this.DummyHandler);
			this.m_pOwner = pNodeWrapper;
		}

		/// <summary>
		/// ＣＡＮオブジェクトラッパーを取得
		/// </summary>
		/// <param name="stIndex"></param>
		/// <returns></returns>
		public virtual CANObjectWrapper GetCANObjectWrapper(ObjectIndex stIndex)
		{
			return GetCANObjectWrapper(stIndex.dwMainIndex, stIndex.dwSubIndex);
		}
		/// <summary>
		/// ＣＡＮオブジェクトラッパーを取得
		/// </summary>
		/// <param name="usMain"></param>
		/// <param name="ucSub"></param>
		/// <returns></returns>
		public virtual CANObjectWrapper GetCANObjectWrapper(ushort usMain, byte ucSub)
		{
			CANObjectWrapper oWrapper;
			// The subindex is widened to short for ObjectIndexEx. A missing entry, including one
			// asked for before LoadFromStaticInfo has filled the table, gives null rather than an
			// exception.
			ObjectIndexEx idx = new ObjectIndexEx(usMain, (short)ucSub);
			if (m_dicAllObjects.TryGetValue(idx, out oWrapper))
				return oWrapper;
			else
				return null;
		}

		/// <summary>
		/// ＥＤＳオブジェクトラッパーを取得
		/// </summary>
		/// <param name="usMain"></param>
		/// <param name="ucSub"></param>
		/// <returns></returns>
		public EDSObjectWrapper GetEDSObjectWrapper(ushort usMain, byte ucSub)
		{
			ObjectIndexEx idx = new ObjectIndexEx(usMain, (short)ucSub);
			EDSObjectWrapper oWrapper;
			// Looks in the static EDS table rather than the per-node one, so it answers before
			// LoadFromStaticInfo and ignores subentries that RefleshObjectList adds or removes.
			if (_pStaticDeviceInfo._dicAllObjects.TryGetValue(idx, out oWrapper))
				return oWrapper;
			else
				return null;
		}

		/// <summary>
		/// オブジェクトの存在形成を簡便に調査する
		/// </summary>
		/// <param name="stIndex">インデックスの指定</param>
		/// <returns>存在するならＴｒｕｅ、そうでなければＦａｌｓｅ</returns>
		public virtual bool CheckObjectExistense(ObjectIndex stIndex)
		{
			// Once loaded, the per-node table answers, since RefleshObjectList may have added or
			// removed subentries that the static table lacks. Before that, the static table
			// answers.
			if (m_bIsLoaded)
			{
				return m_dicAllObjects.ContainsKey(new ObjectIndexEx(stIndex));
			}
			else
			{
				return _pStaticDeviceInfo.CheckObjectExistense(stIndex);
			}
		}
		/// <summary>
		/// デバイスタイプの補正
		/// </summary>
		/// <param name="uiDeviceType"></param>
		/// <returns></returns>
		public virtual uint GetDeviceType(uint uiDeviceType)
		{
			// The base version returns the value unchanged; derived node types can override it to
			// adjust the device type.
			return uiDeviceType;
		}

		/// <summary>
		///  固定長(-1)、可変長(1-254,255)の指定
		/// </summary>
		protected SortedDictionary<ushort, RecordObject> m_dicRecordObjects = new SortedDictionary<ushort, RecordObject>();
		/// <summary>
		/// 全体設定情報
		/// </summary>
		public SortedDictionary<ushort, RecordObject> _dicRecordObjects
		{
			// Keyed by main index only. Entries are added by AddRecordObject for sub-0 wrappers
			// and removed by DeleteRecordObject.
			get { return m_dicRecordObjects; }
		}

		/// <summary>
		/// オブジェクトを一切含まないプロジェクトが選択されたときには、
		/// マップできるオブジェクトをすべてリストに登録する試み
		/// </summary>
		public void GetUserObjectList()
		{

			// Every object returned for gsEpilogue must already be in m_dicAllObjects, or the
			// indexer throws KeyNotFoundException.
			using (IEditDevice pCoBrickDevice = m_pOwner.GetCoBrickInterface())
			{
				object pList;
				object pListValues;

				// The casts below require a ValueType[] and a string[]. Each element of the first
				// is unboxed as an ObjectIndex.
				pCoBrickDevice.GetGenerateObjectList(GenerateObjectListKind.gsEpilogue, out pList, out pListValues);

				ValueType[] lsObjetct = (ValueType[])pList;
				string[] lsValues = (string[])pListValues;

				int iObj = lsObjetct.GetLength(0);
				if (iObj > 0)
				{
					for (int i = 0; i < iObj; i++)
					{
						ObjectIndexEx idx = new ObjectIndexEx((ObjectIndex)lsObjetct[i]);

						// Only listed objects are changed; all others keep whatever include mode
						// they already had, so an earlier After mark is not cleared here.
						m_dicAllObjects[idx]._eIncludeMode = DCFIncludeMode.After;
					}
				}
			}
		}
		/// <summary>
		/// mapped object lists to the device
		/// </summary>
		public void SetUserObjectList()
		{
			List<CANObjectWrapper> lstUnMapped = new List<CANObjectWrapper>();
			List<CANObjectWrapper> lstMapped = new List<CANObjectWrapper>();
			// Objects in Default mode are left out of both lists, and lstUnMapped stays empty, so
			// gsPrologue is always sent an empty list.
			foreach (CANObjectWrapper oWrapper in m_dicAllObjects.Values)
			{
				// Iteration follows SortedDictionary key order, so the arrays sent below come out
				// sorted by ObjectIndexEx.
				switch (oWrapper._eIncludeMode)
				{
					case DCFIncludeMode.After:
						lstMapped.Add(oWrapper);
						break;
					case DCFIncludeMode.Default:
						break;
				}
			}

			ObjectIndex[] lstIdx = new ObjectIndex[lstUnMapped.Count];
			string[] lstValueUnMapped = new string[lstUnMapped.Count];
			int i2;
			for (i2 = 0; i2 < lstUnMapped.Count; i2++)
			{
				lstIdx[i2] = lstUnMapped[i2]._stIndex;
				lstValueUnMapped[i2] = lstUnMapped[i2]._strObjValue;
			}

			// rgIndices and rgValues are parallel: position n holds the index and the current
			// value string of the same wrapper.
			ObjectIndex[] rgIndices = new ObjectIndex[lstMapped.Count];
			string[] rgValues = new string[lstMapped.Count];
			for (i2 = 0; i2 < lstMapped.Count; i2++)
			{
				rgIndices[i2] = lstMapped[i2]._stIndex;
				rgValues[i2] = lstMapped[i2]._strObjValue;
			}
			// The interface is disposed when this block ends, after both lists have been sent.
			using (IEditDevice pCoBrickDevice = m_pOwner.GetCoBrickInterface())
			{
				ErrorList pUnused;
				// gsPrologue is sent before gsEpilogue.
				pCoBrickDevice.SetGenerateObjectList(GenerateObjectListKind.gsPrologue, lstIdx, lstValueUnMapped, out pUnused);
				pCoBrickDevice.SetGenerateObjectList(GenerateObjectListKind.gsEpilogue, rgIndices, rgValues, out pUnused);
			}
		}

		/// <summary>
		/// Hook called by RefleshObjectList after each change: with the new wrapper when a subentry
		/// is added, and with null when one is removed. The base version does nothing.
		/// </summary>
		protected virtual void ChangeInTheList(CANObjectWrapper pObject, ushort usMainIdx, byte ucSub)
		{
		}
		/// <summary>
		/// 可変長配列の更新, 可変長配列に対する設定はRecordObjectに持ち込む
		/// </summary>
		/// <param name="pIndices"></param>
		protected virtual void RefleshObjectList(Array pIndices)
		{
			// First pass: for each registered main index, gather the distinct subindices the
			// device reports. A main index with no reported subentries still gets an empty list,
			// so the lookup in the second pass cannot fail.
			SortedDictionary<ushort, List<byte>> dicExistedObjects = new SortedDictionary<ushort, List<byte>>();
			foreach (ushort usMain in m_lstVariableLengthRecords)
			{
				List<byte> lSubList;
				if (!dicExistedObjects.TryGetValue(usMain, out lSubList))
				{
					lSubList = new List<byte>();
					dicExistedObjects.Add(usMain, lSubList);
				}

				foreach (ObjectIndex pIndex in pIndices)
				{
					if (pIndex.dwMainIndex == usMain)
					{
						if (!lSubList.Contains(pIndex.dwSubIndex))
							lSubList.Add(pIndex.dwSubIndex);
					}
				}

			}
			foreach (UInt16 usMain in m_lstVariableLengthRecords)
			{
				List<byte> lSub = dicExistedObjects[usMain];

				// Only subindices 1 to 254 are reconciled; 0 and 255 are never added or removed.
				// Example: if the device reports 0x2000 sub 1 and sub 2 while the table holds sub
				// 1 and sub 3, sub 2 is added with a new wrapper and sub 3 is removed.
				for (byte ucSub = 1; ucSub < 255; ucSub++)
				{
					ObjectIndexEx idx = new ObjectIndexEx(usMain, (short)ucSub);
					if (!m_dicAllObjects.ContainsKey(idx) && lSub.Contains(ucSub))
					{
						CANObjectWrapper oWrapper = new CANObjectWrapper(m_pOwner, idx._stIndex);
						m_dicAllObjects.Add(idx, oWrapper);
						ChangeInTheList(oWrapper, usMain, ucSub);
					}
					else if (m_dicAllObjects.ContainsKey(idx) && !lSub.Contains(ucSub))
					{
						m_dicAllObjects.Remove(idx);
						ChangeInTheList(null, usMain, ucSub);
					}

				}
			}

		}
		/// <summary>
		///  オブジェクト聿を更新する
		/// </summary>
		public void UpdateObjectList()
		{
			try
			{
				// Batch mode brackets both the device read and the table changes. The finally
				// block ends it even when GetObjectList or RefleshObjectList throws.
				m_pOwner.StartBatchMode();
				Object vObjectList;
				m_pOwner.GetObjectList(ObjectKind.okAll, AttributeKind.akAll, out vObjectList);
				RefleshObjectList((Array)vObjectList);
			}
			finally
			{
				m_pOwner.StopBatchMode();
			}
		}

		/// <summary>
		///  静的情報を用いてデバイス情報をロードする
		/// </summary>
		public virtual void LoadFromStaticInfo()
		{
			// The object table is copied only once per instance; later calls go straight to the
			// mapping scan below.
			if (!m_bIsLoaded)
			{
				StaticDeviceInformation pSearch = _pStaticDeviceInfo;

				DeviceInfoEventArg e = new DeviceInfoEventArg(DeviceInfoEventArg.State.LoadObjectData, 0, this.m_delEventHandler);
				// The static info is loaded first, reporting LoadObjectData progress with a
				// maximum of 0. Its table must be complete before the loop below copies it.
				pSearch.Load(e);

				try
				{
					m_pOwner.StartBatchMode();
					CANObjectWrapper oWrapper;
					foreach (KeyValuePair<ObjectIndexEx, EDSObjectWrapper> pairValue in pSearch._dicAllObjects)
					{
						// Each EDS wrapper gets its own CANObjectWrapper for this node.
						// AddRecordObject sets the mappable flag only for subentries visited after
						// their sub-0 entry.
						oWrapper = new CANObjectWrapper(m_pOwner, pairValue.Value);
						m_dicAllObjects.Add(pairValue.Key, oWrapper);
						AddRecordObject(oWrapper);

						m_delEventHandler(this, e.Step());
					}
				}
				finally
				{
					m_pOwner.StopBatchMode();
				}
				// Set only after the copy loop completes. From then on, CheckObjectExistense reads
				// the per-node table.
				m_bIsLoaded = true;
			}

			// Runs on every call for non-master nodes, even when the table was already loaded, so
			// m_dicMappingInEDS is rebuilt each time. For master nodes it is never set here.
			if (!(m_pOwner is MasterNodeWrapper))
			{
				m_dicMappingInEDS = LoadDefaultMappingParameters();
			}
		}
		/// <summary>
		/// remove the RO object from m_dicRecordObjects
		/// </summary>
		/// <param name="stIndex"></param>
		protected void DeleteRecordObject(ObjectIndex stIndex)
		{
			SortedDictionary<ushort, RecordObject> dicRecordObjects = this.m_dicRecordObjects;
			// Only a sub-0 index removes anything: the record entry and its variable-length
			// registration, so RefleshObjectList stops managing its subentries. Any other subindex
			// is ignored.
			if (stIndex.dwSubIndex == 0x00)
			{
				dicRecordObjects.Remove(stIndex.dwMainIndex);
				m_lstVariableLengthRecords.Remove(stIndex.dwMainIndex);
			}
		}

		/// <summary>
		/// RPDO、TPDOに対するMapping Objectをリストで返す
		/// </summary>
		/// <param name="bTPDO">＝TRUEの時はTPDO関係、 ＝FALSEの時はRPDO関係</param>
		/// <param name="iNo">０から始まるリストの番号</param>
		/// <returns></returns>		
		public List<ObjectIndexEx> GetMappedObjectIndices(bool bTPDO, int iNo)
		{
			List<ObjectIndexEx> list;
			// Example: TPDO number 2 gives 0x1A02 and RPDO number 0 gives 0x1600.
			// m_dicMappingInEDS must already be built by LoadFromStaticInfo; an index with no
			// cached mapping gives null.
			ushort us = (ushort)(iNo + (bTPDO ? 0x1A00 : 0x1600));
			if (m_dicMappingInEDS.TryGetValue(us, out list))
				return list;
			else
				return null;
		}
		/// <summary>
		/// 一度EDSデータをもとにしたデフォルトのマッピングを行い、
		/// それを「CANObjectWrapper.m_ulObjValuiDecimal」に保持する。
		/// マッピングオブジェクト情報を「m_dicMappingInEDS」にキャッシュする
		/// </summary>
		/// <returns>キャッシュした情報</returns>
		protected SortedDictionary<ushort, List<ObjectIndexEx>> LoadDefaultMappingParameters()
		{
			SortedDictionary<ushort, List<ObjectIndexEx>> dicMapping = new SortedDictionary<ushort, List<ObjectIndexEx>>();

			bool bIsTPDO = true;
			try
			{
				DeviceInfoEventArg e = new DeviceInfoEventArg(DeviceInfoEventArg.State.ScanPDO, 1024, this.m_delEventHandler);
				m_pOwner.StartBatchMode();

				/* Cache of the present setup value*/
				SortedDictionary<ushort, byte> dicCurrentPDOLength = new SortedDictionary<ushort, byte>();		//PDOマップの現在値
				// Both maps are keyed by the mapping object's main index and filled only for
				// writable mapping objects. The first keeps the original entry count to restore at
				// the end; the second keeps the temporary count used for scanning.
				SortedDictionary<ushort, byte> dicPDOLength = new SortedDictionary<ushort, byte>();		//PDOマップオブジェクトサブインデックス最大値を記憶
				ObjectIndexEx idx = new ObjectIndexEx();
				/*コアエウラが判定を歪さないように、元の値に戻す*/
				try
				{
					while (true)
					{
						// The outer loop runs twice, so each pass covers 0x200 indices and the whole
						// scan is 1024 steps, matching the progress maximum. With bIsTPDO set,
						// the first pass reads 0x1A00-0x1BFF (TPDO mapping) and the second
						// 0x1600-0x17FF (RPDO mapping).
						for (ushort i = 0; i < 0x200; i++)/* 512 * 2*/
						{
							CANObjectWrapper oWrapper;
							ushort usIdx = (ushort)(i + (bIsTPDO ? 0x1A00 : 0x1600));
							idx._usMain = usIdx;

							if (m_dicAllObjects.TryGetValue(idx, out oWrapper))
							{
								try
								{
									// The low byte of the sub-0 value is the number of mapping
									// entries currently in use.
									byte ucCurrentPDOLength = (byte)((ulong)oWrapper._ulObjValui & 0xFF);
									if (!oWrapper._bReadOnly)/*PDOFormatようのアレゲな構造に対するうめ草*/
									{
										// An explicit decimal-to-byte conversion throws
										// OverflowException above 255, so the constraint maximum
										// is capped at 0xFF first and then at 8. Example: a
										// maximum of 0x40 becomes 8, so sub 0 is temporarily
										// written to 8 and subentries 1 to 8 are examined later.
										byte ucMax = (byte)Math.Min(oWrapper.GetConstraint().MaxInDecimal, new decimal((long)(0xff)));/*BOUNDSを短絡するたーめ/*/
										if (ucMax > 0x08/* 標準仕様*/)/* ildf2.25.0future;ぎりぎりじゃねー*/
											ucMax = 0x08;
										oWrapper.SetObjectValueUint32(ucMax);
										dicCurrentPDOLength.Add(usIdx, ucCurrentPDOLength);
										dicPDOLength.Add(usIdx, ucMax);
									}
									else
									{
										// Read-only mapping objects are not written. Their current
										// entries are decoded directly from subentries 1 up to the
										// current count, and missing subentries are skipped.
										List<ObjectIndexEx> lstIndices = new List<ObjectIndexEx>();
										dicMapping.Add(usIdx, lstIndices);
										for (byte uc = 1; uc <= ucCurrentPDOLength; uc++)
										{
											idx._ucSub = uc;
											CANObjectWrapper oWrapper2;
											if (m_dicAllObjects.TryGetValue(idx, out oWrapper2))
											{
												ObjectIndexEx idxReal = new ObjectIndexEx((uint)oWrapper2._ulObjValui);
												// A decoded main index below 0x1C aborts the whole
												// scan with ZeroDummyMappingParameter for this
												// mapping object.
												if (idxReal._usMain < 0x1C)
													throw new Exceptions.ZeroDummyMappingParameter(usIdx);/*0x1c以下はグリッパー*/
												lstIndices.Add(idxReal);
											}
											// Resets the reused key to sub 0, so the next
											// main-index lookup finds the sub-0 entry.
											idx._ucSub = 0;
										}
									}
								}
								catch (System.Runtime.InteropServices.COMException ex)
								{
									// Any COM failure while reading or writing this mapping object
									// is rethrown as IllegalMappingParameter carrying its index.
									throw new Exceptions.IllegalMappingParameter(usIdx, ex);
								}
							}
							m_delEventHandler(this, e.Step());	// process the update

						}
						if (!bIsTPDO) break;
						bIsTPDO = false;
					}

					// Second phase: one progress step for each writable mapping object recorded
					// during the scan.
					e = new DeviceInfoEventArg(DeviceInfoEventArg.State.CollectMappedObjects, dicPDOLength.Count, this.m_delEventHandler);

					object pList;
					// The device's current object list decides which subentries exist. Fresh
					// wrappers are built for them, and their default values are decoded rather
					// than the temporarily written current ones.
					m_pOwner.GetObjectList(ObjectKind.okAll, AttributeKind.akAll, out pList);
					ObjectFinder finder = new ObjectFinder(pList);
					foreach (KeyValuePair<ushort, byte> pair in dicPDOLength)
					{
						List<ObjectIndexEx> lstIndices = new List<ObjectIndexEx>();
						ObjectIndex idxSearch;
						idxSearch.dwMainIndex = pair.Key;
						for (byte ucSub = 1; ucSub <= pair.Value; ucSub++)
						{
							idxSearch.dwSubIndex = ucSub;
							if (finder.Exists(idxSearch))
							{
								CANObjectWrapper oWrapper = new CANObjectWrapper(m_pOwner, idxSearch);

								ObjectIndexEx idxReal = new ObjectIndexEx((UInt32)oWrapper._ulDefaultObjValueDecimal.Value);/* decimal.ToUInt32は0x7f770000とかなると切る*/

								// An all-zero entry ends the list for this mapping object.
								if (idxReal._usMain == 0x00 && idxReal._ucSub == 0x00)
									break;

								// Entries below 0x1C are skipped on a writable subentry but end
								// the list on a read-only one. Entries from 0x1C up to 0xFFF abort
								// with IllegalMappingParameter.
								if (idxReal._usMain < 0x1C)/*0x1c以下はグリッパー*/
								{
									if (oWrapper._bReadOnly)
										break;
									continue;
								}
								else if (idxReal._usMain < 0x1000)
									throw new Exceptions.IllegalMappingParameter(idx._usMain, null);
								lstIndices.Add(idxReal);
							}
						}
						m_delEventHandler(this, e.Step());	// process the update

						// No key clash with the read-only path is possible, since each index went
						// into only one of the two maps.
						dicMapping.Add(pair.Key, lstIndices);
					}

				}
				finally
				{
					try
					{
						// Restores the sub-0 value of each writable mapping object to the count
						// saved before scanning, whether the scan succeeded or threw. Objects that
						// were never written are not touched.
						idx._ucSub = 0;
						foreach (KeyValuePair<ushort, byte> dic in dicCurrentPDOLength)
						{
							idx._usMain = dic.Key;
							m_dicAllObjects[idx].SetObjectValueUint32(dic.Value);
						}
					}
					catch (System.Runtime.InteropServices.COMException ex)
					{
						// A COM failure during restore is rethrown with the index being restored,
						// which replaces any exception already propagating from the try block.
						throw new Exceptions.IllegalMappingParameter(idx._usMain, ex);
					}
				}
			}
			finally
			{
				m_pOwner.StopBatchMode();
			}
			return dicMapping;
		}

		/// <summary>
		/// add the new RO object to m_dicRecordObjects
		/// </summary>
		/// <param name="pObject"></param>
		protected void AddRecordObject(CANObjectWrapper pObject)
		{
			SortedDictionary<ushort, RecordObject> dicRecordObjects = this.m_dicRecordObjects;
			// Only sub-0 wrappers can create a RecordObject. Other subentries only mark an already
			// registered header as having a mappable subentry.
			if (pObject._stIndex.dwSubIndex == 0x00)
			{
				if (!dicRecordObjects.ContainsKey(pObject._stIndex.dwMainIndex))
				{
					IImportedDeviceEx pCoBrickDevice = m_pOwner.GetCoBrickInterface();
					ObjectIndex idxSearch;
					idxSearch.dwMainIndex = pObject._stIndex.dwMainIndex;
					// The EDS info for this main index is requested with subindex 0xFF and wrapped
					// in a RecordObject.
					idxSearch.dwSubIndex = 0xff;
					Object oObjectInfo;
					pCoBrickDevice.GetObjectInfo(idxSearch, ObjectInfoKind.oiEDS, out oObjectInfo);
					RecordObject recordObject = new RecordObject((ObjectInfoEDS)oObjectInfo);

					// initiate 
					if (recordObject._stOBJEDS.dwObjectType == (uint)eOBJECT_TYPE.ARRAY ||
						recordObject._stOBJEDS.dwObjectType == (uint)eOBJECT_TYPE.RECORD ||
						recordObject._stOBJEDS.dwDataType == (uint)eDATATYPE.DT_UNKNOWN)
					{
						// Add RecordObject
						dicRecordObjects.Add(idxSearch.dwMainIndex, recordObject);
						// Only writable headers join m_lstVariableLengthRecords, so
						// RefleshObjectList never adds or removes subentries of read-only arrays
						// or records.
						if (!pObject._bReadOnly)
							m_lstVariableLengthRecords.Add(idxSearch.dwMainIndex);
					}
					else
					{/* 配列の最大値を事前にしらべておく、しかしVAR、（ARR(以下
						配列のサブインデックス登録は無効にしてしまう） */
						pObject._bNoArray = true;
					}

				}
			}
			else
			{	/* Mappableなオブジェクトの場合は、また、すでにでそれが登録されているとき
				はフラグを立てる */
				if (pObject.IsMappable())
					if (dicRecordObjects.ContainsKey(pObject._stIndex.dwMainIndex))
						dicRecordObjects[pObject._stIndex.dwMainIndex]._bAnyMappableObject = true;
			}
		}

		/// <summary>
		/// False until LoadFromStaticInfo has copied the static table. It selects the source used
		/// by CheckObjectExistense and prevents a second copy.
		/// </summary>
		protected bool m_bIsLoaded;

		/// <summary>
		/// default mapping(StaticObjectWrapperから読み込んだもの。
		/// m_dicAllObjectsのCANObjectWrapperにリンクしているので異変したらこっちも
		/// 直さないとだめかも
		/// </summary>
		protected SortedDictionary<ushort, List<ObjectIndexEx>> m_dicMappingInEDS;

		/// <summary>
		/// 摸玕デバイスの場合
		/// </summary>
		/// <returns></returns>
		public List<ObjectIndexEx> ScanObjects()
		{
			// dicChk serves only as a set of these main indices.
			ushort[] ausChk = new ushort[] { 0x1006, 0x100C, 0x100D, 0x1017, 0x1016 };
			SortedDictionary<ushort, ushort> dicChk = new SortedDictionary<ushort, ushort>();
			foreach (ushort us in ausChk)
				dicChk.Add(us, (ushort)0);

			List<ObjectIndexEx> lstInvalidObjects = new List<ObjectIndexEx>();
			foreach (KeyValuePair<ObjectIndexEx, CANObjectWrapper> pair in m_dicAllObjects)
			{
				// Checks the listed communication objects and every entry from 0x1400 to 0x1BFF.
				// Each key whose EDS data fails ObjectConsistencyCheck is returned in sorted
				// order, and an empty list means none failed.
				if (dicChk.ContainsKey(pair.Key._usMain) || (/* PDO communication / mapping parameters */ pair.Key._usMain >= 0x1400 && pair.Key._usMain <= 0x1BFF))
					if (CANObjectWrapper.ObjectConsistencyCheck(pair.Value._stOBJEDS)
					  != CANObjectWrapper.ObjectConsistency.OK)
						lstInvalidObjects.Add(pair.Key);
			}
			return lstInvalidObjects;
		}

	}
	#endregion

}
