/*
 * Validates values entered for CANopen object entries against a numeric range. GetConstraint picks
 * the checker: a SyncPeriodConstraint for index 0x1006, otherwise a range that matches the data
 * type, a FloatConstraint for the real types, or a NoConstraint for any other type. It then
 * records the data type and node ID that string parsing needs and narrows the range with custom
 * limits. Callers use IsAcceptable with either a string or a decimal. The string overload
 * remembers whether hex was entered, so MinValue and MaxValue can be shown in the same notation.
 */
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.Misc;
using System;

namespace norlatia.CoBrickWrappers.Misc
{
    public class Constraint
    {
        /// <summary>
        /// SyncPeriodConstraint produces the three Sync codes, and the string overload turns OK
        /// into FloatRounded when parsing rounded the input.
        /// </summary>
        public enum Result
        {
            OK,
            FormatError,
            RangeError,
            SyncPeriodMulti1000,
            SyncPeriodTooSmall,
            SyncGlobalOff,
            FloatLimitation,
            FloatRounded,
        }

        /// <summary>
        /// pNode must not be null, because its node ID is read for every constraint. For index
        /// 0x1006 the data type plays no part in choosing the range.
        /// </summary>
        public static Constraint GetConstraint(ushort ucMainIdx, eDATATYPE eDataType,
            decimal? decMaximum, decimal? decMinimum, NodeWrapper pNode)
        {
            Constraint pConstraint = null;

            if (ucMainIdx == 0x1006)
            {
                pConstraint = new SyncPeriodConstraint(pNode);
            }
            else
                switch (eDataType)
                {
                    // Each range is the full span of a CANopen integer of that width, so INTEGER24
                    // runs from -2^23 to 2^23-1. The range check here reads only the minimum and
                    // maximum.
                    case eDATATYPE.DT_BOOLEAN: pConstraint = new Constraint(0, 1, 1, false); break;
                    case eDATATYPE.DT_INTEGER16: pConstraint = new Constraint(short.MinValue, short.MaxValue, 16, true); break;
                    case eDATATYPE.DT_INTEGER24: pConstraint = new Constraint(-8388608, 8388607, 24, true); break;
                    case eDATATYPE.DT_INTEGER32: pConstraint = new Constraint(int.MinValue, int.MaxValue, 32, true); break;
                    case eDATATYPE.DT_INTEGER40: pConstraint = new Constraint(-549755813888, 549755813887, 40, true); break; // -549.755.813.888, 549.755.813.887
                    case eDATATYPE.DT_INTEGER48: pConstraint = new Constraint(-140737488355328, 140737488355327, 48, true); break; // -140.737.488.355.328, 140.737.488.355.327
                    case eDATATYPE.DT_INTEGER56: pConstraint = new Constraint(-36028797018963968, 36028797018963967, 56, true); break;
                    case eDATATYPE.DT_INTEGER64: pConstraint = new Constraint(long.MinValue, long.MaxValue, 64, true); break;
                    case eDATATYPE.DT_INTEGER8: pConstraint = new Constraint(sbyte.MinValue, sbyte.MaxValue, 8, true); break;
                    case eDATATYPE.DT_REAL32: pConstraint = new FloatConstraint(false); break;
                    case eDATATYPE.DT_REAL64: pConstraint = new FloatConstraint(true); break;
                    case eDATATYPE.DT_UNSIGNED16: pConstraint = new Constraint(0, ushort.MaxValue, 16, false); break;
                    case eDATATYPE.DT_UNSIGNED24: pConstraint = new Constraint(0, 16777215, 24, false); break;
                    case eDATATYPE.DT_UNSIGNED32: pConstraint = new Constraint(0, uint.MaxValue, 32, false); break;
                    case eDATATYPE.DT_UNSIGNED40: pConstraint = new Constraint(0, 1099511627775, 40, false); break;
                    case eDATATYPE.DT_UNSIGNED48: pConstraint = new Constraint(0, 281474976710655, 48, false); break;
                    case eDATATYPE.DT_UNSIGNED56: pConstraint = new Constraint(0, 72057594037927935, 56, false); break;
                    case eDATATYPE.DT_UNSIGNED64: pConstraint = new Constraint(0, ulong.MaxValue, 64, false); break;
                    case eDATATYPE.DT_UNSIGNED8: pConstraint = new Constraint(0, 255, 8, false); break;
                    default: pConstraint = new NoConstraint(); break;
                }

            pConstraint.m_eDataType = eDataType;
            pConstraint.m_uiNodeID = pNode._usNodeID;

            pConstraint.ApplyCustomLimits(decMinimum, decMaximum);

            return pConstraint;
        }

        /// <summary>
        /// Passed to CANObjectWrapper.Parse by the string overload. Only GetConstraint sets it, so
        /// a constraint built with the public constructor parses with default values.
        /// </summary>
        private uint m_uiNodeID;

        private eDATATYPE m_eDataType;

        /// <summary>
        /// Leaves the range at 0 to 0 for subclasses that set their own fields.
        /// </summary>
        protected Constraint()
        {
        }

        public Constraint(decimal pMin, decimal pMax, sbyte pBitSize, bool bSigned)
        {
            m_bSigned = bSigned;
            m_cBitSize = pBitSize;
            m_decMinimum = pMin;
            m_decMaximum = pMax;
        }

        /// <summary>
        /// Set by every string check, even a failed one. MinValue and MaxValue use hex only while
        /// it is set.
        /// </summary>
        protected bool m_bHexEntered;
        /// <summary>
        /// Holds the last value that passed the decimal range check; a failed check leaves the
        /// previous value in place.
        /// </summary>
        protected decimal m_decNewValue;
        protected decimal m_decMinimum;
        protected decimal m_decMaximum;
        protected bool m_bSigned;
        protected sbyte m_cBitSize;

        public decimal _decNewVal
        {
            get { return m_decNewValue; }
        }

        /// <summary>
        ///     pMin, maximum should be very very strict to projects settings
        ///     cannot be smaler than default min
        ///     or larger than default max
        /// </summary>
        public void ApplyCustomLimits(decimal? pMin, decimal? pMax)
        {
            // Each custom limit is first clamped to the type range captured here, and then it may
            // only tighten its bound. For example, for 0 to 255, a custom minimum of 10 and
            // maximum of 100 give 10 to 100. A custom minimum of 300 is clamped to 255, so the
            // minimum becomes 255.
            var decMax = m_decMaximum;
            var decMin = m_decMinimum;
            if (pMin != null)
            {
                pMin = Math.Min(pMin.Value, decMax);
                m_decMinimum = Math.Max(m_decMinimum, pMin.Value);
            }

            if (pMax != null)
            {
                pMax = Math.Max(pMax.Value, decMin);
                m_decMaximum = Math.Min(m_decMaximum, pMax.Value);
            }
        }

        public virtual string MinValue
        {
            get
            {
                // Hex is used only for a non-negative minimum, and Convert.ToInt64 rounds any
                // fractional value.
                if (m_bHexEntered && m_decMinimum >= 0)
                    return @"0x" + Convert.ToInt64(m_decMinimum).ToString(@"x");
                else
                    return m_decMinimum.ToString();
            }
        }

        public virtual string MaxValue
        {
            get
            {
                // The hex choice tests the minimum here too, so a negative minimum keeps both
                // bounds decimal. Maximums above long.MaxValue, as for UNSIGNED64, are converted
                // through UInt64.
                if (m_bHexEntered && m_decMinimum >= 0)
                    return @"0x" + (m_decMaximum > long.MaxValue ? Convert.ToUInt64(m_decMaximum).ToString(@"x") : Convert.ToInt64(m_decMaximum).ToString(@"x"));
                else
                    return m_decMaximum.ToString();
            }
        }

        /// <summary>
        /// Raw bound in constraint units; SYNCPeriod divides it by 1000 to derive fallback periods.
        /// </summary>
        public decimal MaxInDecimal
        {
            get { return m_decMaximum; }
        }

        public decimal MinInDecimal
        {
            get { return m_decMinimum; }
        }

        public virtual Result IsAcceptable(string strEnteredValue, out decimal? decParsedValue)
        {
            bool bHexEntered;
            bool bFloatRounded;
            // Parsing depends on the node ID and data type set by GetConstraint, and a null result
            // means the text could not be read as that type.
            var decNewVal = CANObjectWrapper.Parse(strEnteredValue, (int)m_uiNodeID, m_eDataType, out bHexEntered, out bFloatRounded);
            m_bHexEntered = bHexEntered;
            decParsedValue = decNewVal;
            if (decNewVal == null)
                return Result.FormatError;

            // Both branches call the same virtual overload, so a subclass's decimal rules, such as
            // those for the sync period, also apply to entered text.
            var res = m_bSigned ? IsAcceptable(decNewVal.Value) : IsAcceptable(decNewVal.Value);
            if (res == Result.OK)
            {
                // A value inside the range that parsing had to round is reported as FloatRounded
                // rather than OK.
                if (bFloatRounded)
                    return Result.FloatRounded;

                return Result.OK;
            }
            return res;
        }

        /// <summary>
        ///     checks if value &gt;= type min value and &lt;= type max value
        /// </summary>
        /// <returns>OK or error</returns>
        public virtual Result IsAcceptable(decimal decNewVal)
        {
            // Both bounds are inclusive, and the value is stored only when it passes.
            if (decNewVal >= m_decMinimum && decNewVal <= m_decMaximum)
            {
                m_decNewValue = decNewVal;
                return Result.OK;
            }
            else
                return Result.RangeError;
        }
    }
}
