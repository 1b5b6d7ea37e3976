/*
 * Handles ALM3LT, the one analog module whose output channels use other lists than its inputs. Its
 * constructor lets the base run, then fills the inherited arrays with thermocouple, PT100 and
 * temperature-unit choices, which the inherited input Visit shows. Current and voltage ranges are
 * kept in separate arrays that its own output Visit loads instead.
 */
namespace norlatia.LORMENEX_Configuration
{
    using norlatia.CatalogManager;
    using norlatia.Properties;
    using System;

    internal class AnalogThermoEXM : AnalogEXM
    {
        private LORMENEXType.Units[] m_aryUnitsOut;
        private LORMENEXType.Ranges[] m_aryRangesOut;

        internal AnalogThermoEXM(LORMENEXType.LORMENEX_IDs cModuleID, int iCurrentCons) : base(cModuleID, iCurrentCons)
        {
            // The base constructor has already run and accepted the ID, so any other analog ID is
            // rejected only here.
            if (cModuleID != LORMENEXType.LORMENEX_IDs.ALM3LT)
            {
                throw new ArgumentException();
            }
            base.m_aryUnits = new LORMENEXType.Units[] { LORMENEXType.Units.Normal, LORMENEXType.Units.Custom, LORMENEXType.Units.Celsius, LORMENEXType.Units.Fahrenheit };
            base.m_aryRanges = new LORMENEXType.Ranges[] { LORMENEXType.Ranges.Unused, LORMENEXType.Ranges.Thermo_K, LORMENEXType.Ranges.Thermo_J, LORMENEXType.Ranges.Thermo_T, LORMENEXType.Ranges.PT100 };
            // Output side: mA_4_20 and V_0_10 with Normal and Custom units, the same lists the HT
            // modules use.
            this.m_aryUnitsOut = new LORMENEXType.Units[] { LORMENEXType.Units.Normal, LORMENEXType.Units.Custom };
            this.m_aryRangesOut = new LORMENEXType.Ranges[] { LORMENEXType.Ranges.Unused, LORMENEXType.Ranges.mA_4_20, LORMENEXType.Ranges.V_0_10 };
        }

        /// <summary>
        /// Overrides the base output Visit so the output editor gets the output lists rather than
        /// the thermo input lists.
        /// </summary>
        public override void Visit(LORMENEXAnalogOUT pAcceptor)
        {
            pAcceptor.rangeItemBindingSource.Clear();
            foreach (LORMENEXType.Ranges ranges in this.m_aryRangesOut)
            {
                pAcceptor.rangeItemBindingSource.Add(new LORMENEXType.RangeItem(ranges));
            }
            pAcceptor.ctrlChannelSelector.unitItemBindingSource.Clear();
            foreach (LORMENEXType.Units units in this.m_aryUnitsOut)
            {
                pAcceptor.ctrlChannelSelector.unitItemBindingSource.Add(new LORMENEXType.UnitItem(units));
            }
        }

        private LORMENEXType.Units[] _aryUnitsOut
        {
            get
            {
                return this.m_aryUnitsOut;
            }
        }

        private LORMENEXType.Ranges[] _aryRangesOut
        {
            get
            {
                return this.m_aryRangesOut;
            }
        }
    }
}
