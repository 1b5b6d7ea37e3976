/*
 * Analog output variant of GenericAnalog: it registers scale, offset and fallback items with their
 * fixed numbers, binds the output panel's controls, and passes false to the base to mark the
 * output side.
 */
using norlatia.ModularConfigHandler;

namespace norlatia.GenericIO
{
    class Gen_AnalogOut : GenericAnalog
    {
        override protected void InitConfigurationItems()
        {
            // 固有
            this.m_dicConfigItems.Add(ConfigureItems.Scale_Integer, 0x6447);
            this.m_dicConfigItems.Add(ConfigureItems.Scale_Float, 0x6442);
            this.m_dicConfigItems.Add(ConfigureItems.Offset_Integer_Out, 0x6446);
            this.m_dicConfigItems.Add(ConfigureItems.Offset_Float_Out, 0x6441);
            this.m_dicConfigItems.Add(ConfigureItems.FallBackValue_Float, 0x6445);
            this.m_dicConfigItems.Add(ConfigureItems.FallBackValue_Integer, 0x6444);
            this.m_dicConfigItems.Add(ConfigureItems.FallBack_Mode_Analog, 0x6443);
        }
        #region 生成/消滅
        public Gen_AnalogOut(GenericAnalogOUT ctrlAnalogOUT, CatalogManager.ConfigurationData pObjects)
            : base(pObjects, ctrlAnalogOUT.ctrlChannelSelector, false)
        {
            // FallBack_Mode_Analog has no integer/float pair in GUIComponents, so this combo box
            // is bound to that ConfigureItems value directly. The numeric boxes below go through
            // NumericItems and NumToConf instead.
            this.SetComboBox(ctrlAnalogOUT.cmbFallBackMode, ConfigureItems.FallBack_Mode_Analog);
            this.SetNumericControl(ctrlAnalogOUT.nmFallbackValue, NumericItems.FallBackValue);
            this.SetNumericControl(ctrlAnalogOUT.nmOffset, NumericItems.Offset_Out);
            this.SetNumericControl(ctrlAnalogOUT.nmScale, NumericItems.Scale);
        }
        #endregion
    }
}
