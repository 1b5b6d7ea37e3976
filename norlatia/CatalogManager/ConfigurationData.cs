/*
 * Holds the editable configuration values of one coupler or connected module and writes changes
 * back to its CANopen node. A SetModule overload first collects the unit's objects. Numeric
 * objects are indexed by main and sub-index for access by channel and by bit, and every valid
 * object, numeric or not, also goes into one flat list. Callers then read and change values by
 * channel number or by single digital bit, and the unit's offsets turn those numbers into
 * sub-indices. ReflectChangesToNode writes the changed values, sets the DCF include mode, remaps
 * the device and returns the failed objects and the IO points from MapAndRemove, which
 * ConfigurationErrorText formats and shows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using norlatia.CoBrickWrappers.Misc;
using norlatia.CoBrickWrappers.CoBrickNode;
using static norlatia.CatalogManager.Profile_401;
using System.Windows.Forms;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;
using norlatia.IOWindowItems;
using norlatia.GenericIO;

namespace norlatia.CatalogManager
{
    #region CLR_IOSettingsInfo

    /// <summary>
    /// A SetModule overload must run before any method that uses the unit, because the constructor
    /// leaves m_pUnit null.
    /// </summary>
    public class ConfigurationData
    {
        #region PRIVATE FIELDS

        private Image m_bmpBitmap;

        private IModularUnit m_pUnit;

        private NodeWrapper m_pOwnerNode;

        private ModularDevice m_pDevice;

        /// <summary>
        /// Holds numeric objects only, keyed by main index and then sub-index. Both levels are
        /// sorted, so ReflectChangesToNode visits them in ascending index order.
        /// </summary>
        private SortedDictionary<ushort, SortedDictionary<byte, ObjectData>> m_dicObjects = new SortedDictionary<ushort, SortedDictionary<byte, ObjectData>>();

        private string m_strModuleComments;

        /// <summary>
        /// Holds every valid object in the order it was added, including non-numeric ones that have
        /// no entry in m_dicObjects.
        /// </summary>
        private List<IObjectData> m_lstAllObjects = new List<IObjectData>();

        #endregion

        #region PUBLIC METHODS

        #region Version 1.2
        public IModularUnit _pUnit
        {
            get { return m_pUnit; }
        }

        public bool HasMainIndex(ushort usMainIdx)
        {
            return m_dicObjects.ContainsKey(usMainIdx);
        }



        public Image _bmpBitmap
        {
            get { return m_bmpBitmap; }
        }

        public string _strModuleComments
        {
            get
            {
                return m_strModuleComments;
            }
        }

        public List<IObjectData> lstAllObjects
        {
            get
            {
                return m_lstAllObjects;
            }
        }

        /// <summary>
        /// Looked up through the owner node's object dictionary on every access.
        /// </summary>
        public SortedDictionary<ushort, CoBrickWrappers.Misc.RecordObject> _dicRecordObjects
        {
            get
            {
                return this.m_pOwnerNode._pObjectDictionary._dicRecordObjects;
            }
        }

        #endregion
        #endregion


        /// <summary>
        /// Only stores the arguments; no objects exist and no unit is set until a SetModule
        /// overload runs.
        /// </summary>
        public ConfigurationData(Image bmpBitmap, string strComments, NodeWrapper pOwnerNode, ModularDevice pDevice)
        {
            m_strModuleComments = strComments;
            m_pOwnerNode = pOwnerNode;
            m_bmpBitmap = bmpBitmap;
            m_pDevice = pDevice;
        }

        /// <summary>
        /// Makes the coupler the unit and takes the valid objects that its device information
        /// lists, channel by channel.
        /// </summary>
        public void SetModule(BaseCoupler pCoupler)
        {
            m_pUnit = pCoupler;

            foreach (Dictionary<byte, CANObjectWrapper> dicChannels in pCoupler._pDeviceInformation._dicBareObjects.Values)
            {
                foreach (CANObjectWrapper pObject in dicChannels.Values)
                {
                    // The value is read before AddObject builds the ObjectData from the wrapper.
                    pObject.GetObjectValue();
                    AddObject(pObject);
                }
            }
        }

        /// <summary>
        /// For each offset of the module, takes its run of sub-indices from the owner node, then
        /// every fixed object of the module type that the device information has.
        /// </summary>
        public void SetModule(ConnectedModule pModule)
        {
            m_pUnit = pModule;

            int iLoop;

            ObjectInfoEDSSubExtend stExtendObject;

            int iSubIdx;

            foreach (KeyValuePair<ushort, Offset> pOffset in pModule._pOffsets)
            {
                iLoop = 0;

                // The entry count and bit count come from the module type's extended object info,
                // looked up by module ID and main index; a missing key throws
                // KeyNotFoundException.
                stExtendObject = m_pDevice._dicSupportedModules[m_pUnit._usModuleID]._dicExtendObjects[pOffset.Key];

                // Zahl der Eintraege einer Variable
                if ((stExtendObject.bCount == 0) && (stExtendObject.bCountBits != 0))
                {
                    // An object with no sub-index count but a bit count still has one sub-index to
                    // read; for example, bCount 0 with bCountBits 4 gives one entry.
                    iLoop = 1;
                }
                else
                {
                    iLoop = stExtendObject.bCount;
                }

                // Items einlesen
                for (iSubIdx = 0; iSubIdx < iLoop; iSubIdx++)
                {
                    // Sub-indices start at the offset's own sub-index; for example, offset
                    // sub-index 3 with a count of 2 reads sub-indices 3 and 4.
                    AddObject(m_pOwnerNode.GetCANObject(pOffset.Key, (byte)(pOffset.Value._iSubIndex + iSubIdx)));
                }
            }

            byte byIterator;
            CANObjectWrapper pObject;

            foreach (ushort item in m_pDevice._dicSupportedModules[pModule._usModuleID]._dicFixedObjects.Keys)
            {
                // Probes sub-indices 0 to 254 and keeps each one for which the device information
                // returns a wrapper.
                for (byIterator = 0; byIterator < byte.MaxValue; byIterator++)
                {
                    pObject = m_pDevice._pDeviceInformation.GetCANObjectWrapper(item, byIterator);
                    if (pObject != null)
                    {
                        AddObject(pObject);
                    }
                }
            }
        }

        public bool HasPoint(IO_TYPE eType)
        {
           return m_pUnit._pStrategy.HasPoint(eType);
        }

        /// <summary>
        /// True only when the unit has an offset for the main index, numeric objects exist for it,
        /// and it holds more sub-indices than the channel number. For example, three stored
        /// sub-indices accept channels 0 to 2.
        /// </summary>
        public bool HasObject(ushort usMain, byte ucChannel)
        {
            SortedDictionary<byte, ObjectData> dicValues;

            if (this.m_pUnit.HasOffset(usMain) && m_dicObjects.TryGetValue(usMain, out dicValues))

            {
                if (dicValues.Count > ucChannel)
                    return true;

            }

            return false;
        }

        /// <summary>
        /// Channels are 1-based: the sub-index is the channel minus 1 plus the unit's offset, so
        /// channel 2 with offset 1 reads sub-index 2. A missing key throws KeyNotFoundException.
        /// </summary>
        public ObjectData GetObject(ushort usMain, byte ucChannel)
        {
            int iSubOffset = this.m_pUnit.GetOffset(usMain);

            return m_dicObjects[usMain][(byte)(ucChannel - 1 + iSubOffset)];

        }

        /// <summary>
        /// Changes only the current value; the node is written later by ReflectChangesToNode if
        /// this value differs from the original one.
        /// </summary>
        public void SetObject(ushort usMain, byte ucChannel, decimal lValue)
        {
            int iSubOffset = this.m_pUnit.GetOffset(usMain);

            m_dicObjects[usMain][(byte)(ucChannel - 1 + iSubOffset)].m_lCurrentValue = lValue;

        }

        /// <summary>
        /// Uses the same channel-to-sub-index rule as GetObject and puts the stored default back as
        /// the current value.
        /// </summary>
        public void ResetObject(ushort usMain, byte ucChannel)
        {
            int iSubOffset = this.m_pUnit.GetOffset(usMain);

            m_dicObjects[usMain][(byte)(ucChannel - 1 + iSubOffset)].m_lCurrentValue = m_dicObjects[usMain][(byte)(ucChannel - 1 + iSubOffset)].m_lDefault;

        }

        /// <summary>
        /// Counts numeric sub-indices only; an unknown main index gives 0.
        /// </summary>
        public int GetNumberOfSubIndices(ushort usMain)
        {
            if (m_dicObjects.ContainsKey(usMain))
            {
                return m_dicObjects[usMain].Count;
            }

            return 0;


        }

        /// <summary>
        /// Invalid wrappers are dropped. Numeric objects also go into m_dicObjects, where
        /// SortedDictionary.Add throws ArgumentException if the same main and sub-index arrive
        /// twice.
        /// </summary>
        private void AddObject(CANObjectWrapper pObject)
        {
            if (pObject._bIsValid)
            {
                IObjectData mObj;

                if (pObject._bIsNumeric)
                {
                    ObjectData objInst = new ObjectData(pObject);
                    mObj = objInst;

                    SortedDictionary<byte, ObjectData> dicChannels;

                    if (!m_dicObjects.TryGetValue(objInst._usMain, out dicChannels))
                    {
                        dicChannels = new SortedDictionary<byte, ObjectData>();
                        m_dicObjects.Add(objInst._usMain, dicChannels);
                    }

                    dicChannels.Add(objInst._ucSub, objInst);

                }
                else
                {
                    mObj = new ObjectDataNonNumeric(pObject);
                }

                m_lstAllObjects.Add(mObj);

            }

        }

        /// <summary>
        /// The owner node's CoBrick interface is held for the whole write loop and disposed when
        /// the using block ends.
        /// </summary>
        public ConfigurationError ReflectChangesToNode()
        {
            Dictionary<ObjectIndexEx, Exception> dicErrorObject = new Dictionary<ObjectIndexEx, Exception>();

            NodeWrapper pNode = m_pOwnerNode;

            using (pNode.GetCoBrickInterface())
            {
                CANObjectWrapper pCANObject;

                foreach (KeyValuePair<ushort, SortedDictionary<byte, ObjectData>> kvpObject in m_dicObjects)
                {
                    foreach (KeyValuePair<byte, ObjectData> kvpSubObject in kvpObject.Value)
                    {
                        pCANObject = pNode.GetCANObject(kvpObject.Key, kvpSubObject.Key);

                        // Read-only objects are neither written nor given an include mode.
                        if (pCANObject._bReadOnly == false)
                        {

                            // Only values changed since loading are written. A COMException,
                            // FormatException or OverflowException is recorded against the
                            // object's index and the loop moves on; any other exception leaves the
                            // method.
                            if (kvpSubObject.Value.m_lCurrentValue != kvpSubObject.Value.m_lOriginalValue)
                            {
                                try
                                {
                                    pCANObject.SetObjectValue(kvpSubObject.Value.m_lCurrentValue.ToString());
                                }

                                catch (COMException ex)
                                {
                                    dicErrorObject.Add(new ObjectIndexEx(kvpObject.Key, (short)kvpSubObject.Key), ex);
                                }
                                catch (FormatException ex)
                                {
                                    dicErrorObject.Add(new ObjectIndexEx(kvpObject.Key, (short)kvpSubObject.Key), ex);
                                }
                                catch (OverflowException ex)
                                {
                                    dicErrorObject.Add(new ObjectIndexEx(kvpObject.Key, (short)kvpSubObject.Key), ex);
                                }

                            }

                            // A value that differs from its default is marked Configured; a value
                            // at its default takes the include mode stored in the ObjectData.
                            if (kvpSubObject.Value.m_lCurrentValue != kvpSubObject.Value.m_lDefault)
                            {
                                pCANObject._eIncludeMode = DCFIncludeMode.Configured;
                            }
                            else
                            {
                                pCANObject._eIncludeMode = kvpSubObject.Value._eIncludeMode;
                            }

                        }

                    }
                }
            }

            ModularDevice.ErrorInformation pErrorinfo = new ModularDevice.ErrorInformation();

            // Remapping runs after all writes, outside the interface scope, and the IO points it
            // returns become the second part of the result.
            List<IOPointByte> lstErrorPoints = m_pDevice.MapAndRemove(pErrorinfo);

            return new ConfigurationError(dicErrorObject, lstErrorPoints);
        }



        /// <summary>
        /// Gives the bits per sub-index for a size mode; any other value throws ArgumentException.
        /// </summary>
        private int GetBitSizeForSizeMode(SizeModes eSizeMode)
        {
            switch (eSizeMode)
            {
                case SizeModes._8bit:
                    return 8;

                case SizeModes._16bit:
                    return 16;


                case SizeModes._32bit:
                    return 32;

                default:
                    throw new ArgumentException();
            }

        }

        /// <summary>
        /// Gives the total bits of a main index, then lets the unit's strategy adjust that total
        /// for the IO type. The total is bCount sub-indices times the mode's size, so 4 sub-indices
        /// in _16bit mode give 64, or bCountBits when bCount is 0.
        /// </summary>
        public int GetInfo(ushort usMainIdx, SizeModes eSizeMode, Profile_401.IO_TYPE eType)
        {
            Module pModuleInfo = m_pDevice._dicSupportedModules[m_pUnit._usModuleID];

            ObjectInfoEDSSubExtend pObjectInfo = pModuleInfo._dicExtendObjects[usMainIdx];

            int iSubNumber = pObjectInfo.bCount;

            int iBitSum = 0;

            int iBitsInSubIndex = GetBitSizeForSizeMode(eSizeMode);

            if (iSubNumber == 0)
            {
                iBitSum = pObjectInfo.bCountBits;

                int iBitOffset = m_pUnit.GetBitOffset(usMainIdx);
            }
            else
            {
                iBitSum = iBitsInSubIndex * iSubNumber;
            }


            iBitSum = m_pUnit._pStrategy.GetNumberOfBits(eType, iBitSum);

            return iBitSum;
        }

        /// <summary>
        /// Maps a point counter to a sub-index and a bit. With _8bit, bit offset 3, offset
        /// sub-index 1 and iCnt 10, the result is bit 13, which is bit 5 of sub-index 2. The
        /// sub-index must exist, or the lookup throws.
        /// </summary>
        public bool GetDigitalSettingBit(ushort usMain, int iCnt, SizeModes eSizeMode)
        {
            int iSubIndexBitSize = GetBitSizeForSizeMode(eSizeMode);

            int iBitOffset = m_pUnit.GetBitOffset(usMain);

            byte ucSub = (byte)(m_pUnit.GetOffset(usMain) + ((iCnt + iBitOffset) / iSubIndexBitSize));

            Int64 lTestValue;

            // Converting a negative decimal to UInt64 throws OverflowException, so negative values
            // are tested as Int64 instead.
            if (m_dicObjects[usMain][ucSub].m_lCurrentValue < 0)
            {
                lTestValue = (Int64)m_dicObjects[usMain][ucSub].m_lCurrentValue;

                return ((lTestValue & (((Int64)(1)) << ((iCnt + iBitOffset) % iSubIndexBitSize))) != 0);
            }
            else
            {
                UInt64 lTestValueUnsigned = (UInt64)m_dicObjects[usMain][ucSub].m_lCurrentValue;

                return ((lTestValueUnsigned & (((UInt64)(1)) << ((iCnt + iBitOffset) % iSubIndexBitSize))) != 0);
            }


        }

        /// <summary>
        /// Finds the same sub-index and bit as GetDigitalSettingBit. It does nothing if that
        /// sub-index is missing and leaves negative values unchanged.
        /// </summary>
        public void SetDigitalSettingBit(ushort usMain, int iCnt, SizeModes eSizeMode, bool bNewVal)
        {
            int iSubIndexBitSize = GetBitSizeForSizeMode(eSizeMode);

            int iBitOffset = m_pUnit.GetBitOffset(usMain);

            byte ucSub = (byte)(m_pUnit.GetOffset(usMain) + ((iCnt + iBitOffset) / iSubIndexBitSize));

            if (m_dicObjects[usMain].ContainsKey(ucSub))
            {
                ObjectData mObj = m_dicObjects[usMain][ucSub];

                if ((m_dicObjects[usMain][ucSub].m_lCurrentValue >= 0))
                {
                    ulong lCurrentValue = (ulong)m_dicObjects[usMain][ucSub].m_lCurrentValue;

                    ulong lOperand;

                    if (bNewVal)
                    {
                        lOperand = (ulong)(1 << ((iCnt + iBitOffset) % iSubIndexBitSize));

                        lCurrentValue |= lOperand;
                    }
                    else
                    {
                        lCurrentValue &= ~((ulong)(1 << ((iCnt + iBitOffset) % iSubIndexBitSize)));
                    }

                    // Keeps the result within the sub-index width; for example, _8bit clears every
                    // bit above bit 7.
                    switch (eSizeMode)
                    {
                        case SizeModes._8bit:
                            lCurrentValue &= 0xFF;
                            break;

                        case SizeModes._16bit:
                            lCurrentValue &= 0xFFFF;
                            break;

                        case SizeModes._32bit:
                            lCurrentValue &= 0xFFFFFFFF;
                            break;

                        default:
                            throw new ArgumentException();
                    }


                    mObj.m_lCurrentValue = (decimal)lCurrentValue;
                }
                m_dicObjects[usMain][ucSub] = mObj;
            }


        }

        #region Error Handling
        /// <summary>
        /// Formats the object errors of a ConfigurationError once, in the constructor, and shows
        /// them when asked.
        /// </summary>
        public class ConfigurationErrorText
        {
            private string m_strObjectErrors;

            private ConfigurationError m_pConfigError;

            private void BuildObjectErrorText()
            {
                StringBuilder strBuilder = new StringBuilder();

                foreach (var stKvp in m_pConfigError._dicErrorIndices)
                {
                    if (strBuilder.Length != 0)
                    {
                        strBuilder.Append(", ");
                    }

                    // Indices are printed in lower-case hex, so main 0x6200 with sub 1 gives
                    // "6200.1 : " followed by the exception message.
                    strBuilder.AppendFormat("{0:x}.{1:x} : {2}", stKvp.Key._usMain, stKvp.Key._ucSub, stKvp.Value.Message);
                    strBuilder.AppendLine();
                }

                strBuilder.AppendLine();

                m_strObjectErrors = strBuilder.ToString();
            }

            public ConfigurationErrorText(ConfigurationError pError)
            {

                m_pConfigError = pError;

                BuildObjectErrorText();
            }

            /// <summary>
            /// Object write errors come first: they are shown and the method returns true. With
            /// none of those but some IO points returned, a warning is shown and the method returns
            /// false, the same as when there are no errors at all.
            /// </summary>
            public bool ShowErrorMessages(IWin32Window pParent)
            {
                if (m_pConfigError._dicErrorIndices.Count != 0)
                {
                    Utility.ShowErrorMessage(pParent, string.Format(Messages.ERMSG_MODULE_OBJECT_VALUE, m_strObjectErrors));

                    return true;
                }
                else if (m_pConfigError._lstErrorPoints.Count != 0)
                {
                    Utility.ShowWarningMessage(pParent, Messages.ERMSG_MODULE_NOPDOSPACE);
                }

                return false;
            }
        }

        /// <summary>
        /// Result of ReflectChangesToNode: failed writes keyed by object index with their
        /// exceptions, and the IO points that MapAndRemove returned.
        /// </summary>
        public class ConfigurationError
        {
            private Dictionary<ObjectIndexEx, Exception> m_dicErrorIndices;

            private List<IOPointByte> m_lstErrorPoints;

            public Dictionary<ObjectIndexEx, Exception> _dicErrorIndices
            {
                get { return m_dicErrorIndices; }
            }

            public List<IOPointByte> _lstErrorPoints
            {
                get { return m_lstErrorPoints; }
            }

            public ConfigurationError(Dictionary<ObjectIndexEx, Exception> lstErrorIndices, List<IOPointByte> lstErrorPoints)
            {
                m_dicErrorIndices = lstErrorIndices;

                m_lstErrorPoints = lstErrorPoints;
            }
        }
        #endregion



    }
    #endregion
}
