/*
 * Item numbers for digital configuration, a three-way enabled state, and sub-index size modes.
 */
namespace norlatia.GenericIO
{
    internal enum DigitalConfItems
    {
        PolarityIn = 0,
        FilterConstant = 1,
        IntrAny = 2,
        IntrLowHigh = 3,
        IntrHighLow = 4,
        PolarityOut = 5,
        ErrorMode = 6,
        ErrorValue = 7,
        FilterMask = 8,
        Read = 9,
        Write = 10
    }

    public enum DigitalEnabled
    {
        Yes = 0,
        No = 1,
        Partly = 2
    }

    /// <summary>
    /// Numbers run opposite to size; ConfigurationData maps _8bit, _16bit and _32bit to 8, 16 and
    /// 32 bits.
    /// </summary>
    public enum SizeModes
    {
        _32bit = 0,
        _16bit = 1,
        _8bit = 2
    }
}
