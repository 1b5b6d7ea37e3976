/*
 * Declares integer-backed enums that name configuration entries, GUI entries, trigger bit numbers
 * for two trigger layouts, and numeric entries. The file holds only these value definitions and no
 * logic.
 */
using System;
using System.Xml.Serialization;

namespace norlatia.ModularConfigHandler
{
    /// <summary>
    /// Values run from 0 to 44 with no gaps. From Prescale_Integer onward, most settings come as
    /// Integer/Float pairs, and FallBackValue lists its Float variant first.
    /// </summary>
    public enum ConfigureItems
    {
        Preset16 = 0,
        Delta16 = 1,
        Preset32 = 2,
        Delta32 = 3,
        ThresholdH16 = 4,
        ThresholdL16 = 5,
        ThresholdH32 = 6,
        ThresholdL32 = 7,
        Aux = 8,
        Trigger = 9,
        Fallback = 10,
        CounterMode = 11,
        Duty = 12,
        NumPulse = 13,
        Period = 14,
        TimeBasePWM = 15,
        Range = 16,
        Maximum = 17,
        Minimum = 18,
        Unit = 19,
        Unknown = 20,
        Prescale_Integer = 21,
        Prescale_Float = 22,
        Scale_Integer = 23,
        Scale_Float = 24,
        Delta_Integer_Both = 25,
        Delta_Float_Both = 26,
        Delta_Integer_Negative = 27,
        Delta_Float_Negative = 28,
        Delta_Integer_Positive = 29,
        Delta_Float_Positive = 30,
        Offset_Integer_In = 31,
        Offset_Float_In = 32,
        Offset_Integer_Out = 33,
        Offset_Float_Out = 34,
        ThresholdH_Integer = 35,
        ThresholdH_Float = 36,
        ThresholdL_Integer = 37,
        ThresholdL_Float = 38,
        FallBackValue_Float = 39,
        FallBackValue_Integer = 40,
        FallBack_Mode_Analog = 41,
        Resistance = 42,
        Temperature = 43,
        Sensitivity = 44
    }

    /// <summary>
    /// Each member matches by arithmetic the Integer variant in ConfigureItems at 21 + 2 × value,
    /// with the Float variant one higher; for example, ThresholdH 7 gives 35 and 36.
    /// </summary>
    public enum GUIItems
    {
        Prescale = 0,
        Scale = 1,
        Delta_Both = 2,
        Delta_Negative = 3,
        Delta_Positive = 4,
        Offset_In = 5,
        Offset_Out = 6,
        ThresholdH = 7,
        ThresholdL = 8
    }

    /// <summary>
    /// Values are consecutive rather than powers of two, so combining members with | does not give
    /// distinct flags.
    /// </summary>
    public enum GenericTriggerBits
    {
        ThresholdH = 0,
        ThresholdL = 1,
        DeltaBoth = 2,
        DeltaNegative = 3,
        DeltaPositive = 4
    }

    /// <summary>
    /// Declaration order differs from numeric order. The shared names ThresholdH and ThresholdL
    /// take 5 and 4 here but 0 and 1 in GenericTriggerBits, so casting between the two enums by
    /// value pairs different names.
    /// </summary>
    public enum LORMENEXTriggerBits
    {
        Overflow = 1,
        ValueChange = 0,
        Delta = 2,
        Capture = 3,

        ThresholdH = 5,
        ThresholdL = 4
    }

    /// <summary>
    /// Unlike ConfigureItems, these members have no Integer/Float split and include Cycle and Freq.
    /// </summary>
    public enum NumericItems
    {
        Preset = 0,
        Delta = 1,
        ThresholdH = 2,
        ThresholdL = 3,
        Duty = 4,
        Period = 5,
        Cycle = 6,
        Freq = 7,
        Maximum = 8,
        Minimum = 9,
        Prescale = 10,
        Scale = 11,
        Delta_Negative = 12,
        Delta_Positive = 13,
        Offset_In = 14,
        Offset_Out = 15,
        FallBackValue = 16,
        Resistance = 17,
        Temperature = 18,
        Sensitivity = 19,
        NumPulse = 20
    }

}
