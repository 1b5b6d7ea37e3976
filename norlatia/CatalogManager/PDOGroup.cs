/*
 * Treats several PDOs as one settings unit. The list holds the member PDOWrapper objects, and
 * Load, or assigning _stPdoCommPar, reads the transmission type, event timer and inhibit time from
 * every member, keeping each value only when all members agree. The combined PdoInfo gathers those
 * values plus the members' capability flags, and the public getters read it to decide which
 * settings apply. LoadMinMax folds the members' limits into one PdoConstraint built with the
 * stored DeviceInformation. Because the PdoInfo field is kept out of serialization, the
 * serialization callbacks carry it through a byte array with Utility's marshalling helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;

using norlatia.Misc;
using norlatia.Exceptions;
using norlatia.CoBrickWrappers.CoBrickNode;


using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CatalogManager
{
    [Serializable()]
    public class PDOGroup:List<PDOWrapper>,IPDOSettings,PDOSettingHolder
    {
        /// <summary>
        /// Cycle, event and inhibit hold the value shared by all members. They are null when the
        /// members disagree or before the group has been loaded.
        /// </summary>
        Int32? m_iCycle;
        Int32? m_iEvent;
        Int32? m_iInhibit;
        PdoConstraint m_pPdoConstraint;
        // We use the Deviceinformation of the master node because we
        // do not have an EDS at our disposal.
        DeviceInformation m_pDeviceInformation;

        /// <summary>
        /// Left out of the serialized fields; OnSerializing and OnDeserialized carry it through
        /// m_aryStorage instead.
        /// </summary>
        [NonSerialized]
        PdoInfo m_stPdoInfo = new PdoInfo();
               
        public PdoCommPar _stPdoCommPar
        {
            set
            {
                // Every member gets the same parameters, then LoadValues recomputes the common
                // values and flags so the getters reflect the new setting.
                foreach (PDOWrapper pPDO in this)
                {
                    pPDO._stPdoCommPar = value;
                }
                LoadValues();
            }
        }

        public Int32? _iCycle
        {
            get
            {
                // Transmission types outside 0 to 240, such as 254 or 255, give null, as do groups
                // whose merged flags lack the transmission type object. For example, a common
                // value of 10 with the object present returns 10, while 254 returns null.
                if (m_iCycle != null)
                {
                    if (m_iCycle.Value > 240 || m_iCycle.Value < 0 || 
                    !m_stPdoInfo.bExistsTransmissionType)
                    {
                        return null;
                    }
                }
                return m_iCycle;
            }
        }
        //---------- PDO event type ---------------
        /// <summary>
        /// Get or set the Event timer in ms for transmit pdos
        /// </summary>
        public Int32? _iEvent
        {
            get
            {
                if (m_iCycle != null)
                {
                    // The event timer only applies to types 254 and 255, and only when the merged
                    // flags show an event timer. A cycle of 1, or a disagreeing group with a null
                    // cycle, gives null.
                    if ((m_iCycle.Value == 255) ||
                        (m_iCycle.Value == 254))
                    {
                        if (m_stPdoInfo.bExistsEventTimer)
                        {
                            return m_iEvent;                        
                        }
                    }
                    return null;
                }
                return null;
            }
        }
        //---------- PDO restriction ---------------
        /// <summary>
        /// Get or set the inhibit time for transmit pdos
        /// </summary>
        public Int32? _iInhibit
        {
            get
            {
                if (m_iCycle != null)
                {
                    // Null for receive PDOs, for types other than 254 and 255, and when the merged
                    // flags show no inhibit time. For a transmit group at 255 with the object
                    // present, the common inhibit value is returned, which is itself null if the
                    // members differ.
                    if (m_stPdoInfo.bIsInNotOut ||
                        ((((m_iCycle.Value != 255)
                        && (m_iCycle.Value != 254)))
                        || !m_stPdoInfo.bExistsInhibitTime))
                    {
                        return null;
                    }
                    else
                    {
                        return m_iInhibit;
                    }
                }
                return null;
            }
        }
        public Int32 _iLength
        {
            get
            {
                int iRetVal = 0;
                
                // Sums the mapped lengths of all members; an empty group gives 0.
                foreach(PDOWrapper pPDO in this)
                {
                        iRetVal+=pPDO._iMapLength;
                }
                return iRetVal;
            }
        }
        public PdoInfo _stPDOInfo
        {
            get
            {
                return m_stPdoInfo;
            }
        }

        public PdoConstraint _pPdoConstraint
        {
            get
            {
                return m_pPdoConstraint;
            }
        }
        public string _strMode
        {
			get 
			{
				if (m_iCycle == null)
				{
					return null;
				}
				else
				{
					// Types 0, 254 and 255 each have their own text, and 1 to 240 share one.
					// Anything else, such as 241 to 253, yields an empty string, while a null
					// cycle (members disagree) yields null.
					switch (m_iCycle.Value)
					{
						case 0:
							return Properties.Resources.MOD_STR_PDO_TYPE_0;
						case 254:
							return Properties.Resources.MOD_STR_PDO_TYPE_254;
						case 255:
							return Properties.Resources.MOD_STR_PDO_TYPE_255;
					}
					if (m_iCycle.Value >= 1 && m_iCycle.Value <= 240)
					{
						return Properties.Resources.MOD_STR_PDO_TYPE_1_240;
					}
					return String.Empty;
				}
			}
        }
        private void MergeMemberFlags()
        {
            foreach (PDOWrapper pPDO in this)
            {
                // bIsInNotOut is overwritten on each pass, so the last member decides it. Every
                // other flag is ORed, so it is set if any member has it and is not cleared here,
                // even by later calls.
                m_stPdoInfo.bIsInNotOut = pPDO._stPDOInfo.bIsInNotOut;
                m_stPdoInfo.bExistsEventTimer |= pPDO._stPDOInfo.bExistsEventTimer;
                m_stPdoInfo.bExistsInhibitTime |= pPDO._stPDOInfo.bExistsInhibitTime;
                m_stPdoInfo.bExistsTransmissionType |= pPDO._stPDOInfo.bExistsTransmissionType;
                m_stPdoInfo.bHasStaticActivation |= pPDO._stPDOInfo.bHasStaticActivation;
                m_stPdoInfo.bHasStaticEventTimer |= pPDO._stPDOInfo.bHasStaticEventTimer;
                m_stPdoInfo.bHasStaticInhibitTime |= pPDO._stPDOInfo.bHasStaticInhibitTime;
                m_stPdoInfo.bHasStaticMapping |= pPDO._stPDOInfo.bHasStaticMapping;
                m_stPdoInfo.bHasStaticTransmissionType |= pPDO._stPDOInfo.bHasStaticTransmissionType;
            }
        }

        [OnDeserialized()]
        private void OnDeserialized(StreamingContext context)
        {
            // The current PdoInfo only serves as a type template. ConvertFromBYTEs replaces it
            // with the structure read from m_aryStorage, and leaves it as it is when no bytes were
            // stored.
            ArrayList alTypes = new ArrayList();
            alTypes.Add(m_stPdoInfo);
            Utility.ConvertFromBYTEs(m_aryStorage, alTypes);
            m_stPdoInfo = (PdoInfo)alTypes[0];
        }

        [OnSerializing()]
        private void OnSerializing(StreamingContext context)
        {
            // Runs before the formatter writes the fields, so the byte snapshot of the merged
            // PdoInfo is what gets saved.
            m_aryStorage = Utility.ConvertToBYTEs(new object[] { m_stPdoInfo });
        }
        private byte[] m_aryStorage;

        void LoadMinMax()
        {
            // Reset first so an empty group ends with a null constraint instead of an old one.
            m_pPdoConstraint = null;
            foreach (PDOWrapper pPDO in this)
            {
                // The first member seeds the constraint and each later member's constraint is
                // applied onto it, so the result combines the limits of all members.
                if (m_pPdoConstraint == null)
                {
                    m_pPdoConstraint = new PdoConstraint(pPDO._stPDOInfo, m_pDeviceInformation);
                }
                else
                {
                    m_pPdoConstraint.ApplyConstraint(new PdoConstraint(pPDO._stPDOInfo, m_pDeviceInformation));
                }
            }
        }
        void LoadValues()
        {
            // An empty group keeps whatever values and flags it held before.
            if (Count > 0)
            {
                m_iCycle = GetValue(Query.Cycle);
                m_iEvent = GetValue(Query.Event);
                m_iInhibit = GetValue(Query.Inhibit);
                // When the members disagree the common value is null, so the merged info falls
                // back to the first member's value. For instance, inhibit times 10 and 20 give
                // m_iInhibit null and wInhibitTime 10.
                if (m_iInhibit != null)
                {
                    m_stPdoInfo.wInhibitTime = (ushort)m_iInhibit;
                }
                else
                {
                    m_stPdoInfo.wInhibitTime = this[0]._stPDOInfo.wInhibitTime;
                }
                if (m_iEvent != null)
                {
                    m_stPdoInfo.wEventTimer = (ushort)m_iEvent;
                }
                else
                {
                    m_stPdoInfo.wEventTimer = this[0]._stPDOInfo.wEventTimer;
                }
                if (m_iCycle != null)
                {
                    m_stPdoInfo.wPDOTransmissionType = (ushort)m_iCycle;
                }
                else
                {
                    m_stPdoInfo.wPDOTransmissionType = this[0]._stPDOInfo.wPDOTransmissionType;
                }
                // Flags are merged last, after the three values have been stored.
                MergeMemberFlags();
            }
        }

        enum Query : int { Type, Cycle, Event, Inhibit, Length };
        /// <summary>
        /// Reads the value from every member and returns null when members differ; a query of
        /// Type or Length returns null.
        /// </summary>
        Int32? GetValue(Query eQuery)
        {
            // Example: transmission types 1, 1, 254 give a common value of 1 after two members and
            // return null at the third; an empty group returns null.
            Int32? iCommonValue = null;
            foreach (PDOWrapper pPDO in this)
            {
                int iValue = 0;
                switch (eQuery)
                {
                    case Query.Cycle:
                        iValue = pPDO._stPDOInfo.wPDOTransmissionType;
                        break;
                    case Query.Event:
                        iValue = pPDO._stPDOInfo.wEventTimer;
                        break;
                    case Query.Inhibit:
                        iValue = pPDO._stPDOInfo.wInhibitTime;
                        break;
                    default:
                        return null;
                }
                if (iCommonValue == null)
                {
                    iCommonValue = iValue;
                }
                else if (iCommonValue != iValue)
                {
                    return null;
                }
            }
            return iCommonValue;
        }
        public PDOGroup(DeviceInformation pDeviceInformation)
        {
            // Only stores the device information that LoadMinMax uses. The group starts empty, and
            // its values stay null until members are added and Load runs.
            m_pDeviceInformation = pDeviceInformation;
        }
        /// <summary>
        /// Values are loaded before the constraints, and MergeMemberFlags has to run before the getters'
        /// flag checks mean anything.
        /// </summary>
        public void Load()
        {
            LoadValues();
            LoadMinMax();
        }
    }
}
