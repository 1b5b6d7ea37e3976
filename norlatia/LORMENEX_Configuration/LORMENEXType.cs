/*
 * Turns catalog module IDs into expansion module objects and checks whole module lists against the
 * limits of one assembly. A catalog ID is one higher than its LORMENEX_IDs value;
 * CreateLORMENEXType uses that mapping to pick a current draw and then a DigitalEXM, AnalogEXM or
 * AnalogThermoEXM. CheckStructure builds these for a list of IDs and tests module count, input and
 * output channel totals and total current against fixed limits. As a Visitor, a module is visited
 * by the analog channel editors so it can load its RangeItem and UnitItem lists, whose display
 * text comes from the ModuleGUI resource strings. GetSpecialIndexList gives fixed digital channel
 * counts for some digital modules.
 */
namespace norlatia.LORMENEX_Configuration
{
    using norlatia.CatalogManager;
    using System;
    using System.Collections.Generic;

    internal abstract class LORMENEXType : Visitor
    {
        /// <summary>
        /// Upper limit for the summed current draw of all modules; a total equal to it still
        /// passes.
        /// </summary>
        private const int m_iMaxConsumption = 450;
        /// <summary>
        /// Most modules allowed in one list: 7 passes, 8 returns TooManyModules.
        /// </summary>
        private const int m_iMaxUnit = 7;
        /// <summary>
        /// 0x18 is 24 input channels; the 14 below is the matching output limit.
        /// </summary>
        private const int m_iMaxInputChannels = 0x18;
        private const int m_iMaxOutputChannels = 14;
        /// <summary>
        /// Current draw picked per module in CreateLORMENEXType and summed by CheckStructure.
        /// </summary>
        private int m_iCurrentCons;
        protected LORMENEX_IDs m_cModuleID;

        protected LORMENEXType(LORMENEX_IDs cModuleID, int iCurrentCons)
        {
            this.m_cModuleID = cModuleID;
            this.m_iCurrentCons = iCurrentCons;
        }

        /// <summary>
        /// Checks in a fixed order and returns the first limit broken: module count, then input
        /// channels, then output channels, then current. An empty list passes every check and
        /// yields OK.
        /// </summary>
        public static StructureResultLORMENEX CheckStructure(List<ushort> lstLORMENEXModules, Dictionary<ushort, Module> lstSupported)
        {
            if (lstLORMENEXModules.Count > m_iMaxUnit)
            {
                return StructureResultLORMENEX.TooManyModules;
            }
            // Instances are built only to read each module's current draw; an ID outside
            // LORMENEX_IDs yields a null entry.
            List<LORMENEXType> list = new List<LORMENEXType>();
            foreach (ushort usID in lstLORMENEXModules)
            {
                list.Add(CreateLORMENEXType(usID));
            }
            int iTotalCons = 0;
            int iOutputChannels = 0;
            int iInputChannels = 0;
            // Channel counts come from the catalog entry in lstSupported, one channel per 16 units
            // of AIN_Size or AOUT_Size with any remainder dropped; e.g. AIN_Size 0x80 gives 8
            // channels. An ID missing from lstSupported throws KeyNotFoundException.
            foreach (ushort usModuleID in lstLORMENEXModules)
            {
                iInputChannels += lstSupported[usModuleID].AIN_Size / 0x10;
                iOutputChannels += lstSupported[usModuleID].AOUT_Size / 0x10;
            }
            if (iInputChannels > m_iMaxInputChannels)
            {
                return StructureResultLORMENEX.TooManyInput;
            }
            if (iOutputChannels > m_iMaxOutputChannels)
            {
                return StructureResultLORMENEX.TooManyOutput;
            }
            // Example: five ARI8LT draw 5 × 90 = 450 and pass, while six draw 540 and return
            // TooMuchConsumption if the channel checks passed.
            foreach (LORMENEXType type in list)
            {
                iTotalCons += type.m_iCurrentCons;
            }
            if (iTotalCons > m_iMaxConsumption)
            {
                return StructureResultLORMENEX.TooMuchConsumption;
            }
            return StructureResultLORMENEX.OK;
        }

        /// <summary>
        /// Maps a range to its display text from the ModuleGUI resources; a value outside the
        /// listed cases throws ArgumentException, which the RangeItem constructor passes on to its
        /// caller.
        /// </summary>
        private static string GetRangeString(Ranges eRange)
        {
            switch (eRange)
            {
                case Ranges.Unused:
                    {
                        return ModuleGUI.RANGE_UNUSED;
                    }
                case Ranges.mA_0_20:
                    {
                        return ModuleGUI.RANGE_0_20mA;
                    }
                case Ranges.mA_4_20:
                    {
                        return ModuleGUI.RANGE_4_20mA;
                    }
                case Ranges.V_0_10:
                    {
                        return ModuleGUI.RANGE_0_10V;
                    }
                case Ranges.V_10:
                    {
                        return ModuleGUI.RANGE__10__V;
                    }
                case Ranges.Thermo_K:
                    {
                        return ModuleGUI.RANGE_THERMO_K;
                    }
                case Ranges.Thermo_J:
                    {
                        return ModuleGUI.RANGE_THERMO_J;
                    }
                case Ranges.Thermo_T:
                    {
                        return ModuleGUI.RANGE_THERMO_T;
                    }
                case Ranges.PT100:
                    {
                        return ModuleGUI.RANGE_PT100;
                    }
                case Ranges.PT1000:
                    {
                        return ModuleGUI.RANGE_PT1000;
                    }
                case Ranges.NI100:
                    {
                        return ModuleGUI.RANGE_NI100;
                    }
                case Ranges.NI1000:
                    {
                        return ModuleGUI.RANGE_NI1000;
                    }
                case Ranges.Reserved:
                    {
                        return ModuleGUI.RANGE_RESERVED;
                    }
                case Ranges.NTC_CTN:
                    {
                        return ModuleGUI.RANGE_NTC_CTN;
                    }
                case Ranges.PTC_CTP:
                    {
                        return ModuleGUI.RANGE_PTC_CTP;
                    }
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Same lookup for units; a value outside the five cases throws ArgumentException through
        /// the UnitItem constructor.
        /// </summary>
        private static string GetUnitString(Units eUnit)
        {
            switch (eUnit)
            {
                case Units.Normal:
                    {
                        return ModuleGUI.UNIT_NORMAL;
                    }
                case Units.Custom:
                    {
                        return ModuleGUI.UNIT_CUSTOM;
                    }
                case Units.Celsius:
                    {
                        return ModuleGUI.UNIT_CELSIUS;
                    }
                case Units.Fahrenheit:
                    {
                        return ModuleGUI.UNIT_FAHRENHEIT;
                    }
                case Units.Resistance:
                    {
                        return ModuleGUI.UNIT_RESISTANCE;
                    }
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Returns fixed digital input and output counts for six digital modules; the other digital
        /// ones (DDI16DT, DDI16DK, DDO16TK, DDO16UK, DRA16RT), every analog module and any unknown
        /// ID get null.
        /// </summary>
        public static ModuleSpecialAttribute GetSpecialIndexList(ushort usModuleID)
        {
            // Module IDs are one-based while LORMENEX_IDs starts at zero, so ID 10 maps to DDI8DT (9).
            LORMENEX_IDs module = (LORMENEX_IDs)(usModuleID - 1);
            switch (module)
            {
                case LORMENEX_IDs.DDI8DT:
                    {
                        return new ModuleSpecialAttribute(8, 0, 0, 0);
                    }
                case LORMENEX_IDs.DDO8TT:
                case LORMENEX_IDs.DDO8UT:
                case LORMENEX_IDs.DRA8RT:
                    {
                        return new ModuleSpecialAttribute(0, 8, 0, 0);
                    }
                // Split module: four inputs and four outputs.
                case LORMENEX_IDs.DMM8DRT:
                    {
                        return new ModuleSpecialAttribute(4, 4, 0, 0);
                    }
                // 0x10 is 16 inputs, alongside 8 outputs.
                case LORMENEX_IDs.DMM24DRF:
                    {
                        return new ModuleSpecialAttribute(0x10, 8, 0, 0);
                    }
            }
            return null;
        }

        /// <summary>
        /// Maps the ID as GetSpecialIndexList does, then makes two passes: the first sets the
        /// current draw, the second picks the class. E.g. module ID 7 maps to ARI8LT (6), draws 90
        /// and becomes an AnalogEXM; ID 1 maps to ALM3LT and becomes an AnalogThermoEXM drawing 50.
        /// An ID with no case, such as 0 (cast from -1), falls through both switches and returns
        /// null.
        /// </summary>
        public static LORMENEXType CreateLORMENEXType(ushort usModuleID)
        {
            LORMENEXType type = null;
            LORMENEX_IDs id = (LORMENEX_IDs)(usModuleID - 1);
            int iCurrentCons = 0;
            // Digital modules draw between 10 and 65 (0x41); every analog module draws 50 except
            // ARI8LT at 90.
            switch (id)
            {
                case LORMENEX_IDs.DDI8DT:
                case LORMENEX_IDs.DMM8DRT:
                    {
                        iCurrentCons = 0x19;
                        break;
                    }
                case LORMENEX_IDs.DDI16DT:
                    {
                        iCurrentCons = 40;
                        break;
                    }
                case LORMENEX_IDs.DDI16DK:
                    {
                        iCurrentCons = 0x23;
                        break;
                    }
                case LORMENEX_IDs.DDO16TK:
                case LORMENEX_IDs.DDO16UK:
                case LORMENEX_IDs.DDO8TT:
                case LORMENEX_IDs.DDO8UT:
                    {
                        iCurrentCons = 10;
                        break;
                    }
                case LORMENEX_IDs.DRA8RT:
                    {
                        iCurrentCons = 30;
                        break;
                    }
                case LORMENEX_IDs.DRA16RT:
                    {
                        iCurrentCons = 0x2d;
                        break;
                    }
                case LORMENEX_IDs.DMM24DRF:
                    {
                        iCurrentCons = 0x41;
                        break;
                    }
                case LORMENEX_IDs.ALM3LT:
                case LORMENEX_IDs.AMI2HT:
                case LORMENEX_IDs.AMI4LT:
                case LORMENEX_IDs.AMM3HT:
                case LORMENEX_IDs.AMM6HT:
                case LORMENEX_IDs.AMO1HT:
                case LORMENEX_IDs.AVO2HT:
                    {
                        iCurrentCons = 50;
                        break;
                    }
                case LORMENEX_IDs.ARI8LT:
                    {
                        iCurrentCons = 90;
                        break;
                    }
            }
            // DigitalEXM accepts any ID, while AnalogEXM and AnalogThermoEXM check the ID
            // themselves and throw ArgumentException on a mismatch, so these groups must agree
            // with their constructors.
            switch (id)
            {
                case LORMENEX_IDs.DDI8DT:
                case LORMENEX_IDs.DDI16DT:
                case LORMENEX_IDs.DDO8TT:
                case LORMENEX_IDs.DDO8UT:
                case LORMENEX_IDs.DDO16TK:
                case LORMENEX_IDs.DDO16UK:
                case LORMENEX_IDs.DMM8DRT:
                case LORMENEX_IDs.DRA8RT:
                case LORMENEX_IDs.DRA16RT:
                case LORMENEX_IDs.DMM24DRF:
                case LORMENEX_IDs.DDI16DK:
                    {
                        type = new DigitalEXM(id, iCurrentCons);
                        break;
                    }
                case LORMENEX_IDs.AMO1HT:
                case LORMENEX_IDs.AMM6HT:
                case LORMENEX_IDs.AMI4LT:
                case LORMENEX_IDs.AMI2HT:
                case LORMENEX_IDs.AMM3HT:
                case LORMENEX_IDs.AVO2HT:
                case LORMENEX_IDs.ARI8LT:
                    {
                        type = new AnalogEXM(id, iCurrentCons);
                        break;
                    }
                case LORMENEX_IDs.ALM3LT:
                    {
                        type = new AnalogThermoEXM(id, iCurrentCons);
                        break;
                    }
            }
            return type;
        }

        /// <summary>
        /// The base versions do nothing, so digital modules leave the analog editors unchanged.
        /// </summary>
        public virtual void Visit(LORMENEXAnalogIN pAcceptor)
        {
        }

        public virtual void Visit(LORMENEXAnalogOUT pAcceptor)
        {
        }

        public abstract bool _bIsDigital { get; }
        /// <summary>
        /// Overridden only by AnalogEXM, which returns true for AMI4LT.
        /// </summary>
        public virtual bool _HasOnlyOnePhysicalRange
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Fixed channel counts of one module, one per IO type; GetSpecialIndexList sets only the
        /// digital counts and leaves the analog ones at zero.
        /// </summary>
        [Serializable]
        public class ModuleSpecialAttribute
        {
            public int m_iDIN;
            public int m_iDOUT;
            public int m_iAIN;
            public int m_iAOUT;

            public ModuleSpecialAttribute(int iDIN, int iDOUT, int iAIN, int iAOUT)
            {
                this.m_iDIN = iDIN;
                this.m_iDOUT = iDOUT;
                this.m_iAIN = iAIN;
                this.m_iAOUT = iAOUT;
            }

            /// <summary>
            /// Reads the count for one Profile_401 IO type; any other type throws
            /// ArgumentException.
            /// </summary>
            public int this[Profile_401.IO_TYPE eType]
            {
                get
                {
                    switch (eType)
                    {
                        case Profile_401.IO_TYPE.DIN:
                            {
                                return this.m_iDIN;
                            }
                        case Profile_401.IO_TYPE.DOUT:
                            {
                                return this.m_iDOUT;
                            }
                        case Profile_401.IO_TYPE.AIN:
                            {
                                return this.m_iAIN;
                            }
                        case Profile_401.IO_TYPE.AOUT:
                            {
                                return this.m_iAOUT;
                            }
                    }
                    throw new ArgumentException();
                }
            }
        }

        /// <summary>
        /// Pairs a numeric value with display text so range and unit entries can be handled alike
        /// in combo boxes.
        /// </summary>
        internal interface ComboItem
        {
            int Value { get; }
            string Name { get; }
        }

        /// <summary>
        /// Each value is the catalog module ID minus one, e.g. DDI16DK (0x12 = 18) has ID 19; the
        /// values cover 0 to 18 with none skipped, analog modules taking 0 to 7.
        /// </summary>
        protected internal enum LORMENEX_IDs
        {
            ALM3LT = 0,
            AMI2HT = 1,
            AMI4LT = 2,
            AMM3HT = 3,
            AMM6HT = 4,
            AMO1HT = 5,
            ARI8LT = 6,
            AVO2HT = 7,
            DDI16DK = 0x12,
            DDI16DT = 8,
            DDI8DT = 9,
            DDO16TK = 10,
            DDO16UK = 11,
            DDO8TT = 12,
            DDO8UT = 13,
            DMM24DRF = 0x11,
            DMM8DRT = 14,
            DRA16RT = 15,
            DRA8RT = 0x10
        }

        /// <summary>
        /// RangeItem.Value returns these numbers, e.g. 2 for mA_4_20, independent of a range's
        /// position in a module's list.
        /// </summary>
        protected internal enum Ranges
        {
            NI100 = 10,
            NI1000 = 11,
            NTC_CTN = 13,
            PT100 = 8,
            PT1000 = 9,
            PTC_CTP = 14,
            Reserved = 12,
            Thermo_J = 6,
            Thermo_K = 5,
            Thermo_T = 7,
            Unused = 0,
            V_0_10 = 3,
            V_10 = 4,
            mA_0_20 = 1,
            mA_4_20 = 2
        }

        /// <summary>
        /// UnitItem.Value returns these numbers, e.g. 2 for Celsius.
        /// </summary>
        protected internal enum Units
        {
            Celsius = 2,
            Custom = 1,
            Fahrenheit = 3,
            Normal = 0,
            Resistance = 4
        }

        public class RangeItem : LORMENEXType.ComboItem
        {
            private string m_strRangeName;
            private LORMENEXType.Ranges m_eRange;

            internal RangeItem(LORMENEXType.Ranges eRange)
            {
                // The text is looked up once here; ToString returns it so a combo box bound to
                // these items shows it.
                this.m_strRangeName = LORMENEXType.GetRangeString(eRange);
                this.m_eRange = eRange;
            }

            public override string ToString()
            {
                return this.m_strRangeName;
            }

            public int Value
            {
                get
                {
                    // The Ranges number, not the item's position in the combo list.
                    return (int)this.m_eRange;
                }
            }

            public string Name
            {
                get
                {
                    return this.m_strRangeName;
                }
            }
        }

        public class UnitItem : LORMENEXType.ComboItem
        {
            private string m_strUnitName;
            private LORMENEXType.Units m_eUnit;

            internal UnitItem(LORMENEXType.Units eUnit)
            {
                this.m_strUnitName = LORMENEXType.GetUnitString(eUnit);
                this.m_eUnit = eUnit;
            }

            public override string ToString()
            {
                return this.m_strUnitName;
            }

            public int Value
            {
                get
                {
                    return (int)this.m_eUnit;
                }
            }

            public string Name
            {
                get
                {
                    return this.m_strUnitName;
                }
            }
        }
    }
}
