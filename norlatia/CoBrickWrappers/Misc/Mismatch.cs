namespace norlatia.CoBrickWrappers.Misc
{
    using norlatia.Misc;
    using norlatia.CoBrickWrappers.CoBrickNode;
    using norlatia.Exceptions;
    using norlatia.IOWindowItems;
}
