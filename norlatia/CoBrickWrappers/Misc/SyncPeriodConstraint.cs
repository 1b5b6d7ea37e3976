/*
 * Checks SYNC period entries (object 0x1006). A value must lie in range, be a multiple of 1000,
 * and pass the owning node's sync range check, whose code is mapped onto a Constraint.Result.
 */
using norlatia.CoBrickWrappers.CoBrickNode;
using System;

namespace norlatia.CoBrickWrappers.Misc
{
    public class SyncPeriodConstraint : Constraint
    {
        NodeWrapper m_pNode;
        public SyncPeriodConstraint(NodeWrapper pNode)
        {
            this.m_pNode = pNode;
            m_bSigned = false;
            m_cBitSize = 32;
            m_decMinimum = 0;
            // 4294967000 is the largest multiple of 1000 that fits in uint.
            m_decMaximum = 4294967000;
        }

        public override Result IsAcceptable(decimal decNewVal)
        {
            var baseResult = base.IsAcceptable(decNewVal);
            if (baseResult == Constraint.Result.OK)
            {
                // For example, 2500 gives SyncPeriodMulti1000, and the node is never consulted.
                if (decNewVal % (1000) != 0)
                    return Constraint.Result.SyncPeriodMulti1000;

                switch (m_pNode.CheckSlaveSyncRange((uint)decNewVal))
                {
                    case CoBrickNode.SYNCPeriod.RangeCheckCode.OK:
                        return Constraint.Result.OK;
                    case CoBrickNode.SYNCPeriod.RangeCheckCode.TooSmall:
                        return Constraint.Result.SyncPeriodTooSmall;
                    case CoBrickNode.SYNCPeriod.RangeCheckCode.GlobalSyncOff:
                        return Constraint.Result.SyncGlobalOff;
                    default:
                        // Any code other than the three known ones throws ArgumentException.
                        throw new ArgumentException();
                }
            }
            else
                return baseResult;
        }
    }
}
