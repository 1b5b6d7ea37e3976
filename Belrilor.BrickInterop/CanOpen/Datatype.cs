namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// The lexical representation of the data types.
    /// </summary>
    /// <remarks>
    /// The data type (lexical: <i>DataType</i>) defines the memory storage
    /// required for a variable or parameter - the width of
    /// the variable or parameter object in the parameter list.
    /// <br/>
    /// Data types may be pre-defined in CiA standards or devices
    /// may provide user defined data types.
    /// <br/>
    /// The meaning of a defined data type has nothing to do with
    /// hardware.
    /// </remarks>
    public enum Datatype : int
    {
        /// <summary>
        /// The minimum size of memory is defined, but the representation of 
        /// the data bits itself in memory is device specific.
        /// Each byte can contain up to 8 bits of information, bit 0 is the
        /// least significant bit.
        /// </summary>
        dtUNSIGNED64 = 0x1B,
        /// <summary>
        /// The unsigned codes run from 0x16 to 0x1B with 0x17 left out, so the values are not
        /// contiguous.
        /// </summary>
        dtUNSIGNED56 = 0x1A,
        dtUNSIGNED48 = 0x19,
        dtUNSIGNED40 = 0x18,
        /// <summary>
        /// The 24-bit width sits at 0x16, just below the 40-bit code 0x18.
        /// </summary>
        dtUNSIGNED24 = 0x16,


        /// <summary>
        /// The data is en- and decoded the 2's complement method.
        /// </summary>
        dtINTEGER64 = 0x15,
        /// <summary>
        /// The signed extended codes run from 0x10 to 0x15 with 0x11 left out.
        /// </summary>
        dtINTEGER56 = 0x14,
        dtINTEGER48 = 0x13,
        dtINTEGER40 = 0x12,
        dtINTEGER24 = 0x10,

        /// <summary>
        /// The "encoding" defined by the IEC-60559.
        /// </summary>
        dtREAL32 = 0x08,
        /// <summary>
        /// The standard widths use codes 0x01 to 0x08, with 0x06 and 0x07 unsigned and REAL32 at
        /// 0x08.
        /// </summary>
        dtUNSIGNED32 = 0x07,
        dtUNSIGNED16 = 0x06,
        dtUNSIGNED8 = 0x05,
        dtINTEGER32 = 0x04,
        dtINTEGER16 = 0x03,
        dtINTEGER8 = 0x02,

        /// <summary>
        /// True values can be 1 to n.
        /// False values must be zero.
        /// </summary>
        dBOOLEAN = 0x01
    }
}
