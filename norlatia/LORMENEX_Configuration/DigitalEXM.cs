/*
 * A digital expansion module: it reports itself as digital and keeps the base Visit methods, which
 * change nothing in the analog editors.
 */
namespace norlatia.LORMENEX_Configuration
{
    using norlatia.CatalogManager;

    internal class DigitalEXM : LORMENEXType
    {
        internal DigitalEXM(LORMENEX_IDs cModuleID, int iCurrentCons) : base(cModuleID, iCurrentCons)
        {
        }

        public override bool _bIsDigital
        {
            get
            {
                return true;
            }
        }
    }
}
