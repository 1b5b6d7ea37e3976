namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Defines the qualification of a parameter object (index:subindex).
    /// </summary>
    /// <remarks>
    /// A set of object attributes qualify the parameter objects of a device
    /// in respect to the configuration domain CDC 
    /// (<a href="../belrilor/term_icdc.htm">Configuration Data Container</a>)
    /// of a device by defining the possible object location in the CDC.
    /// For more details see the 
    /// <a href="../belrilor/term_iccdc.htm#iobattributes">Technical Background</a>.
    /// 
    /// The prologue or epilogue section in a CDC of a device (risp. a network)
    /// must only contain parameter objects that <b>exactly</b> qualify for 
    /// this section - or a part of a module located in this section. 
    /// Objects of a module dealing with hardware configuration must be 
    /// located in the exact prologue or epilogue section of a CDC.
    /// <br/>
    /// Objects of a module that must not be located in the prologue or 
    /// epilogue section are located in the "Default Code" section
    /// of the CDC.
    /// </remarks>
    public enum AttributeKindCDC : int
    {
        /// <summary>
        /// Covers the low 16 bits, so it includes both prologue (1) and epilogue (128) but not
        /// akCDCexact.
        /// </summary>
        akCDCall = 65535,/*(0x0000FFFF)*/
        /// <summary>
        /// Bit 16 lies outside akCDCall; combine it with prologue or epilogue to ask for an exact
        /// section match.
        /// </summary>
        akCDCexact = 65536,/*(0x00010000 )*/
        /// <summary>
        /// Same value as GenerateObjectListKind.gsEpilogue.
        /// </summary>
        akCDCepilogue = 128,/*(0x00000080)*/
        /// <summary>
        /// Same value as GenerateObjectListKind.gsPrologue.
        /// </summary>
        akCDCprologue = 1/*(0x00000001)*/

    }
}
