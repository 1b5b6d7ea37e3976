/*
 * Holds the editable value of one CANopen object, taken from a CANObjectWrapper, together with its
 * index, sub-index, flags, constraint and DCF include and force modes. ObjectDataCommon keeps the
 * shared fields and the rule that ties the include mode to whether the value differs from its
 * default. ObjectDataNonNumeric makes that test by comparing strings, and ObjectData by comparing
 * decimals. SetObjectValue and SetDefault change the value and then reapply the include-mode rule,
 * so the mode follows each edit.
 */
using Belrilor.BrickInterop.CanOpen;
using System;
using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CatalogManager
{
    public abstract class ObjectDataCommon
    {
        #region properties
        public ushort _usMain
        {
            get
            {
                return m_usMain;
            }
        }

        public byte _ucSub
        {
            get
            {
                return m_ucSub;
            }
        }

        public bool _bIsEdittable
        {
            get
            {
                return m_bEdittable;
            }
        }

        public bool _bIsValid
        {
            get
            {
                return m_bIsValid;
            }
        }
        
        /// <summary>
        /// Worked out from the EDS access type on every read rather than stored.
        /// </summary>
        public bool _bReadOnly
        {
            get
            {
                return CANObjectWrapper.IsReadOnly(m_EDSObject._stOBJEDS.dwAccessType);
            }
        }

        /// <summary>
        /// The getter reapplies the rule of UpdateIncludeMode and stores the result. A configured
        /// value forces Configured, and an unconfigured value turns Configured back into Default,
        /// while any other mode set earlier is kept. For example, setting Default on an object
        /// whose value differs from its default still reads back as Configured.
        /// </summary>
        public DCFIncludeMode _eIncludeMode
        {
            get
            {
                if (_bIsConfigured)
                    m_eIncludeMode = DCFIncludeMode.Configured;
                else
                {
                    if (m_eIncludeMode == DCFIncludeMode.Configured)
                        m_eIncludeMode = DCFIncludeMode.Default;
                }
                return m_eIncludeMode;
            }
            set
            {
                m_eIncludeMode = value;
            }
        }

        public DCFForceMode _eForceMode
        {
            get
            {
                return m_eForceMode;
            }
            set
            {
                m_eForceMode = value;
            }
        }

        public string _strParameterName
        {
            get
            {
                return m_EDSObject._stOBJEDS.bstrParameterName;
            }
        }

        public abstract bool _bIsConfigured { get; }
        #endregion

        #region operations
        public EDSObjectWrapper _pEDSObject
        {
            get
            {
                return m_EDSObject._pEDSObject;
            }
        }
        public Constraint GetConstraint()
        {
            return m_pConstraint;
        }
        #endregion

        #region protected/internal members
        protected CANObjectWrapper m_EDSObject;

        protected ushort m_usMain;
        protected byte m_ucSub;

        protected bool m_bEdittable;
        protected bool m_bIsValid;

        protected Constraint m_pConstraint;

        protected DCFIncludeMode m_eIncludeMode;
        protected DCFForceMode m_eForceMode;
        #endregion
        #region utilities
        /// <summary>
        /// Keeps the include mode in step with _bIsConfigured; each value setter calls it after
        /// changing the value.
        /// </summary>
        protected void UpdateIncludeMode()
        {
            if (_bIsConfigured)
                m_eIncludeMode = DCFIncludeMode.Configured;
            else
            {
                if (m_eIncludeMode == DCFIncludeMode.Configured)
                    m_eIncludeMode = DCFIncludeMode.Default;
            }
        }
        #endregion
    }

    [Serializable]
    public class ObjectDataNonNumeric : ObjectDataCommon, IObjectData
    {
        internal string m_strCurrentValue;
        public string _strObjValue
        {
            get
            {
                return m_strCurrentValue;
            }
        }

        public override bool _bIsConfigured
        {
            get
            {
                // Configured means the text differs from the EDS default text under an ordinal,
                // case-sensitive comparison, so "0x10" and "0X10" count as different.
                return !m_strCurrentValue.Equals(m_EDSObject._stOBJEDS.bstrDefaultValue);
            }
        }
        public ObjectDataNonNumeric(CANObjectWrapper pEDSObject)
        {
            m_EDSObject = pEDSObject;
            m_usMain = pEDSObject._stOBJEDS.dwMainIndex;
            m_ucSub = pEDSObject._stOBJEDS.dwSubIndex;
            m_strCurrentValue = pEDSObject._strObjValue;
            m_eIncludeMode = pEDSObject._eIncludeMode;
            m_pConstraint = pEDSObject.GetConstraint();
            m_bEdittable = m_EDSObject._bIsEdittable;
            m_bIsValid = pEDSObject._bIsValid;
        }

        public void SetObjectValue(string strNewValue)
        {
            m_strCurrentValue = strNewValue;
            this.UpdateIncludeMode();
        }

        public string SetDefault() // Restore default configured value internally. If this is another index, user should not call this function.
        {
            m_strCurrentValue = m_EDSObject._stOBJEDS.bstrDefaultValue;
            this.UpdateIncludeMode();
            return m_strCurrentValue;
        }
    }

    [Serializable]
    public class ObjectData : ObjectDataCommon, IObjectData
    {
        #region properties

        /// <summary>
        /// Decimal holds both negative values and the full ulong range; m_lOriginalValue keeps the
        /// value read at construction.
        /// </summary>
        internal decimal m_lOriginalValue;
        internal decimal m_lDefault;     
        internal decimal m_lCurrentValue; 
        #endregion

        #region operations
        public decimal m_lMin
        {
            get
            {
                return m_pConstraint.MinInDecimal;
            }
        }

        public decimal m_lMax
        {
            get
            {
                return m_pConstraint.MaxInDecimal;
            }
        }

        /// <summary>
        /// Negative values always show as decimal. From index 0x6060 up, only 0x6061, 0x6062 and
        /// 0x67FF show as hex. Indices 0x6000 to 0x605F show as hex for every sub-index except 0.
        /// Lower indices show as hex when the EDS default text starts with lowercase "0x". For
        /// example, 255 at 0x6061 gives "0xFF", while 3 at 0x6010 sub-index 0 gives "3".
        /// </summary>
        public string _strObjValue
        {
            get
            {
                #region Object that must display as string will have 0x in front of it.

                bool bDisplayInHex = false;
                if (m_lCurrentValue >= 0)
                {
                    if (0x6060 <= this.m_usMain)
                    {
                        switch (this.m_usMain)
                        {
                            case 0x6061:
                            case 0x6062:
                            case 0x67FF:
                                bDisplayInHex = true;
                                break;
                            default:
                                bDisplayInHex = false;
                                break;
                        }
                    }
                    else if (this.m_usMain >= 0x6000 && this.m_usMain < 0x6060)
                    {
                        bDisplayInHex = this.m_ucSub != 0x00;
                    }
                    else
                    {
                        bDisplayInHex = this.m_EDSObject._stOBJEDS.bstrDefaultValue.StartsWith("0x") && m_lCurrentValue >= 0;
                    }
                }
                else
                {
                    bDisplayInHex = false; // in Negative format
                }
                #endregion
                if (bDisplayInHex)
                {
                    // The cast to ulong drops any fraction, and ToString("X") gives uppercase
                    // digits without padding.
                    return "0x" + ((ulong)m_lCurrentValue).ToString("X");
                }

                return m_lCurrentValue.ToString();
            }
        }

        public override bool _bIsConfigured
        {
            get
            {

                // m_lDefault is 0 when the EDS gives no default, and then any nonzero value counts
                // as configured.
                return m_lCurrentValue != m_lDefault;
            }
        }
        public ObjectData(CANObjectWrapper pEDSObject)
        {
            m_EDSObject = pEDSObject;
            m_usMain = pEDSObject._stOBJEDS.dwMainIndex;
            m_ucSub = pEDSObject._stOBJEDS.dwSubIndex;
            m_eIncludeMode = pEDSObject._eIncludeMode;
            // Original and current values start equal, both taken from the wrapper's current
            // value.
            this.m_lOriginalValue = m_lCurrentValue = pEDSObject._ulObjValui;
            m_lDefault = pEDSObject._ulDefaultObjValueDecimal.HasValue ? pEDSObject._ulDefaultObjValueDecimal.Value : 0;
            m_pConstraint = pEDSObject.GetConstraint();
            m_bEdittable = m_EDSObject._bIsEdittable;
            m_bIsValid = pEDSObject._bIsValid;
        }

        public void SetObjectValue(string strNewValue)
        {
            // When Parse returns no value, the current value becomes 0 and the include mode is
            // updated from that 0.
            decimal? pValue = m_EDSObject.Parse(strNewValue);
            m_lCurrentValue = pValue.HasValue ? pValue.Value : 0;
            this.UpdateIncludeMode();
        }
        public string SetDefault() // Restore default configured value internally. If this is another index, user should not call this function.
        {
            m_lCurrentValue = m_lDefault;
            this.UpdateIncludeMode();
            return m_lCurrentValue.ToString();
        }
    }
    #endregion
}
