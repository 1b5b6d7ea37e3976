/*
 * Analog input variant of GenericAnalog: it registers the input-side configuration items with
 * their fixed numbers and binds the input panel's numeric boxes and check boxes to item kinds. Its
 * mode selector goes to the base as an input (true) channel.
 */
using norlatia.ModularConfigHandler;

namespace norlatia.GenericIO
{
    class Gen_AnalogIn : GenericAnalog
    {
        /// <summary>
        /// Adds the input-only items to m_dicConfigItems, each paired with a fixed number.
        /// Threshold, delta, prescale and offset each get an integer and a float entry, and
        /// GenericAnalog picks one of them per channel through _bIntegerOrFloat.
        /// </summary>
        override protected void InitConfigurationItems()
        {
            // 固有
            this.m_dicConfigItems.Add(ConfigureItems.Trigger, 0x6421);
            this.m_dicConfigItems.Add(ConfigureItems.ThresholdH_Integer, 0x6424);
            this.m_dicConfigItems.Add(ConfigureItems.ThresholdH_Float, 0x6429);
            this.m_dicConfigItems.Add(ConfigureItems.ThresholdL_Integer, 0x6425);
            this.m_dicConfigItems.Add(ConfigureItems.ThresholdL_Float, 0x642A);
            this.m_dicConfigItems.Add(ConfigureItems.Delta_Integer_Both, 0x6426);
            this.m_dicConfigItems.Add(ConfigureItems.Delta_Integer_Negative, 0x6427);
            this.m_dicConfigItems.Add(ConfigureItems.Delta_Integer_Positive, 0x6428);
            this.m_dicConfigItems.Add(ConfigureItems.Delta_Float_Both, 0x642B);
            this.m_dicConfigItems.Add(ConfigureItems.Delta_Float_Negative, 0x642C);
            this.m_dicConfigItems.Add(ConfigureItems.Delta_Float_Positive, 0x642D);
            this.m_dicConfigItems.Add(ConfigureItems.Prescale_Integer, 0x6432);
            this.m_dicConfigItems.Add(ConfigureItems.Prescale_Float, 0x642F);
            this.m_dicConfigItems.Add(ConfigureItems.Offset_Integer_In, 0x6431);
            this.m_dicConfigItems.Add(ConfigureItems.Offset_Float_In, 0x642E);
        }
        #region 生成/消滅
        /// <summary>
        /// The third base argument, true, marks this as the input side. The one selector control
        /// supplies both the size-mode selector kept by GenericAnalog and the channel selector
        /// handed on to its base.
        /// </summary>
        public Gen_AnalogIn(GenericAnalogIN ctrlAnalogIn, CatalogManager.ConfigurationData pObjects)
            : base(pObjects, ctrlAnalogIn.ctrlChannel_Mode_Selector_Generic, true)
        {
            // Numeric boxes are bound by NumericItems kind rather than by a concrete
            // ConfigureItems value, so NumToConf can resolve each one to its integer or float item
            // when it is used.
            this.SetNumericControl(ctrlAnalogIn.nmThreshH, NumericItems.ThresholdH);
            this.SetNumericControl(ctrlAnalogIn.nmThreshL, NumericItems.ThresholdL);
            this.SetNumericControl(ctrlAnalogIn.nmDeltaBoth, NumericItems.Delta);
            this.SetNumericControl(ctrlAnalogIn.nmDeltaNegative, NumericItems.Delta_Negative);
            this.SetNumericControl(ctrlAnalogIn.nmDeltaPositive, NumericItems.Delta_Positive);
            this.SetNumericControl(ctrlAnalogIn.nmPrescale, NumericItems.Prescale);
            this.SetNumericControl(ctrlAnalogIn.nmOffset, NumericItems.Offset_In);
            
            // Each check box stands for a trigger condition. TriggerItemToConf turns its
            // CheckBoxItems kind into the matching integer or float ConfigureItems value.
            this.SetCheckBox(ctrlAnalogIn.chkThresholdH, CheckBoxItems.ThresholdH);
            this.SetCheckBox(ctrlAnalogIn.chkThresholdL, CheckBoxItems.ThresholdL);
            this.SetCheckBox(ctrlAnalogIn.chkDeltaBoth, CheckBoxItems.Delta);
            this.SetCheckBox(ctrlAnalogIn.chkDeltaNegative, CheckBoxItems.DeltaNegative);
            this.SetCheckBox(ctrlAnalogIn.chkDeltaPositive, CheckBoxItems.DeltaPositive);
        }
        #endregion
    }
}
