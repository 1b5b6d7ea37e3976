/*
 * Holds the value ranges that one device allows for a CANopen PDO's communication settings, and
 * can narrow them by intersection. The constructor picks the PDO's communication parameter record:
 * 0x1400 plus the PDO number for input PDOs, or 0x1800 plus it otherwise. For each of transmission
 * type, event timer and inhibit time that exists and is not static, it copies that object's range
 * into a Constraint and sets the matching flag. ApplyConstraint then intersects these ranges with
 * another PdoConstraint's, and callers test a candidate value with Constraint.IsAcceptable.
 */
using System;
using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    [Serializable]
    public class PdoConstraint
    {
        [Serializable]
        public struct Constraint
        {
            /// <summary>
            /// Both bounds are inclusive. A default Constraint spans 0 to 0, which is what any
            /// unset limit of a PdoConstraint holds.
            /// </summary>
            public int m_iMax;
            public int m_iMin;

            public bool IsAcceptable(long lNewVal)
            {
                // The int bounds are widened to long for the comparison, so any value outside the
                // int range fails.
                if(lNewVal>=m_iMin && lNewVal<=m_iMax)
                    return true;

                return false;
            }

            public Constraint(norlatia.CoBrickWrappers.Misc.Constraint pConst)
            {
                m_iMax=(int)pConst.MaxInDecimal;
                m_iMin=(int)pConst.MinInDecimal;
            }
        }
        private bool m_bIsInNotOut;

        public Constraint m_pTransmission;

        /// <summary>
        /// Each limit flag is set only by the constructor. It stays false when the matching object
        /// is missing or static, and the matching Constraint then keeps its default of 0 to 0.
        /// </summary>
        private  bool m_bHasEventDrivenTransmission;
        private  bool m_bHasTransmissionLimits;
        private  bool m_bHasEventLimits;
        private  bool m_bHasInhibitLimits;

        private  Constraint m_pEvent;
        private  Constraint m_pInhibit;

        private ushort m_usMainIdx;

        public bool _bHasEventDrivenTransmission
        {
            get
            {
                return m_bHasEventDrivenTransmission;
            }
        }

        public bool _bHasTransmissionLimits
        {
            get
            {
                return m_bHasTransmissionLimits;
            }
        }

        public bool _bHasEventLimits
        {
            get
            {
                return m_bHasEventLimits;
            }
        }

        public bool _bHasInhibitLimits
        {
            get
            {
                return m_bHasInhibitLimits;
            }
        }

        public Constraint _pTransmission
        {
            get
            {
                return m_pTransmission;
            }
        }

        public Constraint _pEvent
        {
            get
            {
                return m_pEvent;
            }
        }

        public Constraint _pInhibit
        {
            get
            {
                return m_pInhibit;
            }
        }

        public void ApplyConstraint(PdoConstraint pConst)
        {
            // Only the categories that pConst limits are narrowed, by taking the larger minimum
            // and the smaller maximum; this object's own flags are not changed. Example: own
            // inhibit 0..100 with pConst 10..50 gives 10..50. Disjoint ranges leave the minimum
            // above the maximum, so IsAcceptable then rejects every value.
            if(pConst.m_bHasInhibitLimits)
            {
                m_pInhibit.m_iMax=Math.Min(pConst.m_pInhibit.m_iMax,m_pInhibit.m_iMax);
                m_pInhibit.m_iMin=Math.Max(pConst.m_pInhibit.m_iMin,m_pInhibit.m_iMin);
            }
            if(pConst.m_bHasEventLimits)
            {
                m_pEvent.m_iMax=Math.Min(pConst.m_pEvent.m_iMax,m_pEvent.m_iMax);
                m_pEvent.m_iMin=Math.Max(pConst.m_pEvent.m_iMin,m_pEvent.m_iMin);
            }
            if(pConst.m_bHasTransmissionLimits)
            {
                m_pTransmission.m_iMax=Math.Min(pConst.m_pTransmission.m_iMax,m_pTransmission.m_iMax);
                m_pTransmission.m_iMin=Math.Max(pConst.m_pTransmission.m_iMin,m_pTransmission.m_iMin);
            }
        }

        public PdoConstraint(Belrilor.BrickInterop.CanOpen.PdoInfo pPdoInfo, DeviceInformation pDeviceInformation)
        {
            m_bIsInNotOut=pPdoInfo.bIsInNotOut;
            
            // Example: input PDO number 2 gives 0x1402 and output PDO number 2 gives 0x1802. The
            // ushort cast keeps only the low 16 bits of the sum.
            m_usMainIdx=(ushort)((pPdoInfo.bIsInNotOut ? 0x1400 : 0x1800)+pPdoInfo.wPDOno);

            // Subindex 2 of the record is read for the transmission type, 5 for the event timer
            // and 3 for the inhibit time.
            if(pPdoInfo.bExistsTransmissionType && !pPdoInfo.bHasStaticTransmissionType)
            {
                m_pTransmission=new Constraint(pDeviceInformation.GetCANObjectWrapper(m_usMainIdx,(byte)2).GetConstraint());
                m_bHasTransmissionLimits=true;
            }

            if(pPdoInfo.bExistsEventTimer && !pPdoInfo.bHasStaticEventTimer)
            {
                m_pEvent=new Constraint(pDeviceInformation.GetCANObjectWrapper(m_usMainIdx,(byte)5).GetConstraint());
                m_bHasEventLimits=true;
            }

            if(pPdoInfo.bExistsInhibitTime && !pPdoInfo.bHasStaticInhibitTime)
            {
                m_pInhibit=new Constraint(pDeviceInformation.GetCANObjectWrapper(m_usMainIdx,(byte)3).GetConstraint());
                m_bHasInhibitLimits=true;
            }

            // Event-driven transmission is flagged only by whether object 0x1005 subindex 0 exists
            // on the device, whatever PDO was given.
            Belrilor.BrickInterop.CanOpen.ObjectIndex  oi;
            oi.dwMainIndex=0x1005;
            oi.dwSubIndex=0;

            if(pDeviceInformation.CheckObjectExistense(oi))
            {
                m_bHasEventDrivenTransmission=true;
            }
        }
	}
}
