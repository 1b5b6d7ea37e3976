/*
 * Configures analog output channels: it registers the object numbers for fallback mode and value,
 * unit, range and limits. It then binds the output panel's controls to them, passing false for the
 * input flag to the base.
 */
using System;

namespace norlatia.LORMENEX_Configuration
{
    class EXM_AnalogOut : EXM_Analog
    {
        protected override ushort m_usMapIndex
        {
            get { return 25617; }
        }

        protected override void InitConfigurationItems()
        {
            // The fallback value is registered under the integer key because NumToConf maps the
            // FallBackValue control to FallBackValue_Integer. The two must match for the box to
            // find its object.
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.FallBack_Mode_Analog, 25667);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.FallBackValue_Integer, 25668);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Unit, 0x2201);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Maximum, 0x2203);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Minimum, 0x2202);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Range, 0x2200);
        }
        public EXM_AnalogOut(LORMENEXAnalogOUT ctrlAnalogOut, CatalogManager.ConfigurationData pObjects)
            : base(pObjects, ctrlAnalogOut.ctrlChannelSelector, false)
        {
            SetComboBox(ctrlAnalogOut.ctrlChannelSelector.cmbUnit, ModularConfigHandler.ConfigureItems.Unit);
            SetComboBox(ctrlAnalogOut.cmbRange, ModularConfigHandler.ConfigureItems.Range);
            SetNumericControl(ctrlAnalogOut.ctrlChannelSelector.nmMaximum, ModularConfigHandler.NumericItems.Maximum);
            SetNumericControl(ctrlAnalogOut.ctrlChannelSelector.nmMinimum, ModularConfigHandler.NumericItems.Minimum);
            SetComboBox(ctrlAnalogOut.cmbFallBackMode, ModularConfigHandler.ConfigureItems.FallBack_Mode_Analog);
            SetNumericControl(ctrlAnalogOut.nmFallBackValue, ModularConfigHandler.NumericItems.FallBackValue);
        }
    }
}
