/*
 * Exception types for network configuration errors tied to device descriptions. Each constructor
 * passes a message to EDSRelatedException, then fills m_strPosition with where the error lies and
 * m_usErrorCode with its code. The mapping errors take the position either from a PDO's node name
 * or from a mapping object index, which GetName turns into an RPDO or TPDO label.
 */
using System;

using norlatia.Misc;
using norlatia.CoBrickWrappers.CoBrickNode;

namespace norlatia.Exceptions
{
    /// <summary>
    /// Mapping error of PDO.
    /// </summary>
    public class IllegalMappingParameter : EDSRelatedException
    {
        private const ushort m_conErrorCode = 2010;
        public IllegalMappingParameter(PDOWrapper pPDO, Exception innerException):
            base(String.Format(Messages.ERMSG_NET_PDO_MAPPING_ILL, pPDO._strNodeName), innerException)
        {
            m_strPosition = pPDO._strNodeName;
            m_usErrorCode = m_conErrorCode;
        }
        public static string GetName(UInt16 usMainIdx)
        {
            // The high byte picks the kind: 0x16xx gives the RPDO label and 0x1Axx the TPDO label,
            // each followed by the low byte in decimal. So 0x1A03 gives the TPDO label followed by
            // 3, and 0x160A gives the RPDO label followed by 10.
            if ((usMainIdx >> 8) == 0x16)
            {
                return string.Format("{0}{1}", StringTbl.ERR_DLG_RPDO, usMainIdx & 0xff);
            }
            if ((usMainIdx >> 8) == 0x1A)
            {
                return string.Format("{0}{1}", StringTbl.ERR_DLG_TPDO, usMainIdx & 0xff);
            }
                        
            // Any other index gives an empty name, so the message and position carry no PDO label.
            return string.Empty;
        }
        public IllegalMappingParameter(UInt16 usMainIdx, Exception innerException)
            : base(String.Format(Messages.ERMSG_NET_PDO_MAPPING_ILL, GetName(usMainIdx)), innerException)
        {
            m_strPosition = GetName(usMainIdx);
            m_usErrorCode = m_conErrorCode;
        }
        /// <summary>
        /// Lets a subclass supply its own message text while still deriving the position from the
        /// index.
        /// </summary>
        protected IllegalMappingParameter(UInt16 usMainIdx, string strMessage)
            : base(strMessage)
        {
            m_strPosition = GetName(usMainIdx);
            m_usErrorCode = m_conErrorCode;
        }
    }
    public class ZeroDummyMappingParameter : IllegalMappingParameter
    {
        public ZeroDummyMappingParameter(UInt16 usMainIdx)
            : base(usMainIdx, String.Format(Messages.ZEROOBJ_STATICPDO, GetName(usMainIdx)))
        {
            // Runs after the base constructor has set 2010, so this code replaces it.
            m_usErrorCode = 2009;
        }
    }    
    /// <summary>
    /// We check Sync, Guard and Emergency errors on a certain node
    /// </summary>
    public class IllegalErrorControl : EDSRelatedException
    {
        public IllegalErrorControl()
            : base(Messages.NET_ADD_NOERRCTRL)
        {
            m_strPosition = String.Empty;
            m_usErrorCode = 2011;
        }
    }
    public class IllegalSYNCParameter : EDSRelatedException
    {
        public IllegalSYNCParameter(Exception innerException)
            : base(Messages.ERMSG_NET_SLAVE_SYNC_ILL, innerException)
        {
            m_strPosition = String.Empty;
            m_usErrorCode = 2012;
        }
        public IllegalSYNCParameter()
            : base(Messages.ERMSG_NET_SLAVE_SYNC_ILL)
        {
            m_strPosition = String.Empty;
            m_usErrorCode = 2012;
        }
    }
    /// <summary>
    /// if we detect an illegal range in object 1016 (consumer heartbeat
    /// </summary>
    public class IllegalValueRange : EDSRelatedException
    {
        public IllegalValueRange(ushort usMain, short ucSub)
            : base(string.Format(Messages.NET_ADD_NODE_ILL_OBJ, usMain, ucSub))
        {
            // The same main and sub index appear in both the message and the position text.
            m_strPosition = string.Format(StringTbl.ERR_DLG_OBJECT, usMain, ucSub);
            m_usErrorCode = 2013;
        }
    }
    public class IllegalObject : EDSRelatedException
    {
        public IllegalObject(ushort usMain, short ucSub)
            : base(Messages.ERMSG_ILLEGAL_OBJECT)
        {
            m_strPosition = string.Format(StringTbl.ERR_DLG_OBJECT, usMain, ucSub);
            m_usErrorCode = 2014;
        }
    }
    #region "Error Class: IllegalTransType"
    /// <summary>
    /// If PDO is not a flow direction pdo, then we
    /// we encounter an exception about a non existing object.
    /// </summary>
    public class IllegalTransType : EDSRelatedException
    {
        /// <summary>
        /// The COM exception becomes the inner exception, and the PDO's node name marks the
        /// position.
        /// </summary>
        public IllegalTransType(PDOWrapper pPDO, System.Runtime.InteropServices.COMException comException)
            : base(Messages.ERMSG_ILLEGAL_OBJECT, comException)
        {
            m_strPosition = pPDO._strNodeName;
            m_usErrorCode = 2015;
        }
    }
    #endregion
}
