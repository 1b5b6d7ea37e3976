/*
 * Describes an analog expansion module by the measurement ranges and units its channels may use,
 * picked in the constructor from the module ID. When the analog input or output channel editor
 * visits it, these lists are loaded into that editor's range and unit binding sources as RangeItem
 * and UnitItem entries, whose numeric Value is the enum value. The input editor also gets its
 * sensitivity, temperature and resistance fields hidden. AnalogThermoEXM builds on this class for
 * the one module whose outputs need lists of their own.
 */
namespace norlatia.LORMENEX_Configuration
{
    using norlatia.CatalogManager;
    using norlatia.Properties;
    using System;

    internal class AnalogEXM : LORMENEXType
    {
        /// <summary>
        /// True only for AMI4LT; read through _HasOnlyOnePhysicalRange.
        /// </summary>
        private bool m_bHasOnlyOneRange;
        /// <summary>
        /// Units offered in the unit combo, shown in the order of this array.
        /// </summary>
        protected Units[] m_aryUnits;
        protected Ranges[] m_aryRanges;

        internal AnalogEXM(LORMENEX_IDs cModuleID, int iCurrentCons) : base(cModuleID, iCurrentCons)
        {
            // Every range list starts with Unused and every unit list with Normal and Custom. The
            // AMO1HT, AMI2HT, AMM3HT and AMM6HT modules share mA_4_20 and V_0_10, AVO2HT offers
            // only V_10, and ARI8LT offers PT100 and PT1000 with Celsius and Fahrenheit units.
            switch (cModuleID)
            {
                case LORMENEX_IDs.AMO1HT:
                    {
                        this.m_aryUnits = new Units[] { Units.Normal, Units.Custom };
                        this.m_aryRanges = new Ranges[] { Ranges.Unused, Ranges.mA_4_20, Ranges.V_0_10 };
                        return;
                    }
                case LORMENEX_IDs.AMI2HT:
                    {
                        this.m_aryUnits = new Units[] { Units.Normal, Units.Custom };
                        this.m_aryRanges = new Ranges[] { Ranges.Unused, Ranges.mA_4_20, Ranges.V_0_10 };
                        return;
                    }
                case LORMENEX_IDs.AMM3HT:
                    {
                        this.m_aryUnits = new Units[] { Units.Normal, Units.Custom };
                        this.m_aryRanges = new Ranges[] { Ranges.Unused, Ranges.mA_4_20, Ranges.V_0_10 };
                        break;
                    }
                case LORMENEX_IDs.AMM6HT:
                    {
                        this.m_aryUnits = new Units[] { Units.Normal, Units.Custom };
                        this.m_aryRanges = new Ranges[] { Ranges.Unused, Ranges.mA_4_20, Ranges.V_0_10 };
                        return;
                    }
                case LORMENEX_IDs.AVO2HT:
                    {
                        this.m_aryUnits = new Units[] { Units.Normal, Units.Custom };
                        this.m_aryRanges = new Ranges[] { Ranges.Unused, Ranges.V_10 };
                        return;
                    }
                case LORMENEX_IDs.ARI8LT:
                    {
                        this.m_aryUnits = new Units[] { Units.Normal, Units.Custom, Units.Celsius, Units.Fahrenheit };
                        this.m_aryRanges = new Ranges[] { Ranges.Unused, Ranges.PT100, Ranges.PT1000 };
                        return;
                    }
                // AMI4LT has the widest lists, adding Resistance units and current, voltage, PT
                // and NI ranges, and is the only module flagged as having a single physical range.
                case LORMENEX_IDs.AMI4LT:
                    {
                        this.m_bHasOnlyOneRange = true;
                        this.m_aryUnits = new Units[] { Units.Normal, Units.Custom, Units.Celsius, Units.Fahrenheit, Units.Resistance };
                        this.m_aryRanges = new Ranges[] { Ranges.Unused, Ranges.mA_0_20, Ranges.V_0_10, Ranges.PT100, Ranges.PT1000, Ranges.NI100, Ranges.NI1000 };
                        return;
                    }
                // Leaves both arrays unset; AnalogThermoEXM assigns them once this constructor
                // returns, and CreateLORMENEXType builds ALM3LT only through that class.
                case LORMENEX_IDs.ALM3LT:
                    {
                        return;
                    }
                // Digital IDs and any value outside the cases above throw, so only the analog
                // modules listed can be built here.
                default:
                    {
                        throw new ArgumentException();
                    }
            }
        }

        public override void Visit(LORMENEXAnalogIN pAcceptor)
        {
            // Binding is suspended on both sources while they are cleared and refilled, so bound
            // controls are not updated for each single change; both are resumed at the end.
            pAcceptor.rangeItemBindingSource.SuspendBinding();
            pAcceptor.rangeItemBindingSource.Clear();
            foreach (LORMENEXType.Ranges ranges in this.m_aryRanges)
            {
                pAcceptor.rangeItemBindingSource.Add(new LORMENEXType.RangeItem(ranges));
            }
            pAcceptor.ctrlChannelSelector.unitItemBindingSource.SuspendBinding();
            pAcceptor.ctrlChannelSelector.unitItemBindingSource.Clear();
            foreach (LORMENEXType.Units units in this.m_aryUnits)
            {
                pAcceptor.ctrlChannelSelector.unitItemBindingSource.Add(new LORMENEXType.UnitItem(units));
            }
            // The three numeric fields for sensitivity, temperature and resistance and their
            // labels are hidden for every module handled by this method.
            bool flag = false;
            pAcceptor.nmSensitivity.Visible = flag;
            pAcceptor.nmTemperature.Visible = flag;
            pAcceptor.nmRegistance.Visible = flag;
            pAcceptor.lblRegistance.Visible = flag;
            pAcceptor.lblSensitivity.Visible = flag;
            pAcceptor.lblTemperature.Visible = flag;
            pAcceptor.rangeItemBindingSource.ResumeBinding();
            pAcceptor.ctrlChannelSelector.unitItemBindingSource.ResumeBinding();
        }

        /// <summary>
        /// Same refill as the input side, but binding is not suspended and no control visibility
        /// changes; AnalogThermoEXM replaces this with its output lists.
        /// </summary>
        public override void Visit(LORMENEXAnalogOUT pAcceptor)
        {
            pAcceptor.rangeItemBindingSource.Clear();
            foreach (LORMENEXType.Ranges ranges in this.m_aryRanges)
            {
                pAcceptor.rangeItemBindingSource.Add(new LORMENEXType.RangeItem(ranges));
            }
            pAcceptor.ctrlChannelSelector.unitItemBindingSource.Clear();
            foreach (LORMENEXType.Units units in this.m_aryUnits)
            {
                pAcceptor.ctrlChannelSelector.unitItemBindingSource.Add(new LORMENEXType.UnitItem(units));
            }
        }

        /// <summary>
        /// Always false, so every module of this class and its subclass counts as analog.
        /// </summary>
        public override bool _bIsDigital
        {
            get
            {
                return false;
            }
        }

        public override bool _HasOnlyOnePhysicalRange
        {
            get
            {
                return this.m_bHasOnlyOneRange;
            }
        }

        protected LORMENEXType.Units[] _aryUnits
        {
            get
            {
                return this.m_aryUnits;
            }
        }

        protected LORMENEXType.Ranges[] _aryRanges
        {
            get
            {
                return this.m_aryRanges;
            }
        }
    }
}
