/*
 * Validates text entered for a 32- or 64-bit floating-point value on top of the decimal parsing
 * and range check done by the base Constraint, with limits reported as plus or minus (10^28 - 1).
 * Input the base rejects is re-parsed as float or double to separate format errors and overflow
 * from values that are valid floats but fail the decimal check. Accepted input is round-tripped
 * through the target float type, and a changed value is handed back as rounded.
 */
using System;

namespace norlatia.CoBrickWrappers.Misc
{
    public class FloatConstraint : Constraint
    {
        private bool m_b64Bit;
        public FloatConstraint(bool b64Bit)
        {
            m_b64Bit = b64Bit;
            m_bSigned = true;
            // 10^28 - 1 keeps the limit inside decimal's range; the minimum is its negation.
            m_decMaximum = (decimal)System.Math.Pow(10, 28) - 1;
            m_decMinimum = new decimal(-1) * m_decMaximum;
        }

        public override String MinValue
        {
            get
            {
                return m_decMinimum.ToString();
            }
        }

        public override String MaxValue
        {
            get
            {
                return m_decMaximum.ToString();
            }
        }

        public override Result IsAcceptable(string strEnteredValue, out decimal? decParsedValue)
        {
            Constraint.Result result = base.IsAcceptable(strEnteredValue, out decParsedValue);

            // A successful float parse here means the text is a valid floating-point number the
            // base check could not accept, so it is reported as FloatLimitation; parse failures
            // map to FormatError or RangeError.
            if (result == Constraint.Result.FormatError || result == Constraint.Result.RangeError || !decParsedValue.HasValue)
            {
                try
                {
                    if (m_b64Bit)
                    {
                        Double.Parse(strEnteredValue);
                    }
                    else
                    {
                        float.Parse(strEnteredValue);
                    }
                    return Constraint.Result.FloatLimitation;
                }
                catch (FormatException)
                {
                    return Constraint.Result.FormatError;
                }
                catch (OverflowException)
                {
                    return Constraint.Result.RangeError;
                }
            }
            else
            {
                decimal decConvertedValue;
                try
                {
                    // Round-trips the value through double or float; the cast back to decimal
                    // throws OverflowException when the result is outside decimal's range,
                    // reported as RangeError.
                    if (m_b64Bit)
                    {
                        decConvertedValue = (decimal)Decimal.ToDouble(decParsedValue.Value);
                    }
                    else
                    {
                        decConvertedValue = (decimal)Decimal.ToSingle(decParsedValue.Value);
                    }
                }
                catch (OverflowException)
                {
                    return Constraint.Result.RangeError;
                }

                // Counts every digit character, including those after the decimal point, so more
                // than 29 digits in total gives FloatLimitation even though the value converted.
                int intDigitCounter = 0;
                foreach (char c in strEnteredValue)
                {
                    if (Char.IsDigit(c))
                    {
                        intDigitCounter++;
                    }
                }
                if (intDigitCounter > 29)
                {
                    return Constraint.Result.FloatLimitation;
                }

                // When the round trip changes the value, e.g. an input with more significant
                // digits than float keeps, the converted value replaces the output and
                // FloatRounded is returned; a FloatRounded result from the base also takes this
                // path.
                if (decParsedValue != decConvertedValue || result == Constraint.Result.FloatRounded)
                {
                    decParsedValue = decConvertedValue;
                    return Constraint.Result.FloatRounded;
                }
                else
                {
                    // Exact round trip: the base result and parsed value pass through unchanged.
                    return result;
                }
            }
        }
    }
}
