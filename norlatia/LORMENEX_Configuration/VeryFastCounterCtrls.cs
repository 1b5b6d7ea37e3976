using System;
using System.Windows.Forms;


namespace norlatia.LORMENEX_Configuration
{
    /// <summary>
    /// Class representing the Very Fast Counter polarity available controls and
    /// provides common interface for setting and enabling/disabling them
    /// </summary>
    public class VeryFastCounterCtrls
    {
        private Label m_lblThresholdH;
		private Label m_lblThresholdL;

        private Label m_lblMoreThan;
        private Label m_lblLessThan;

        private CheckBox m_chkAuxOut1;
        private CheckBox m_chkAuxOut2;

        private Label m_lblAuxIn1;
        private Label m_lblAuxIn2;

        /// <summary>
        /// Constructor taking groups of controls and adding them to the main array
        /// </summary>
        /// <param name="lblThresholdH">Label displaying the HTH text</param>
		/// <param name="lblThresholdL">Label displaying the HTL text</param>
        /// <param name="lblMoreThan">Label displaying text indicating that other device has bigger value</param>
        /// <param name="lblLessThan">Label displaying text indicating that other device has smaller value</param>
        /// <param name="chkAuxOut1">Checkbox of Auxiliary Output 1</param>
        /// <param name="chkAuxOut2">Checkbox of Auxiliary Output 2</param>
        /// <param name="lblAuxIn1">Label displaying text of Auxiliary Input 1</param>
        /// <param name="lblAuxIn2">Label displaying text of Auxiliary Input 2</param>
		public VeryFastCounterCtrls(Label lblThresholdH, Label lblThresholdL,
                                    Label lblMoreThan, Label lblLessThan,
		                                CheckBox chkAuxOut1, CheckBox chkAuxOut2,
                                    Label lblAuxIn1, Label lblAuxIn2)
        {
            m_lblThresholdH = lblThresholdH;
			m_lblThresholdL = lblThresholdL;
			m_lblMoreThan = lblMoreThan;
			m_lblLessThan = lblLessThan;

			m_chkAuxOut1 = chkAuxOut1;
			m_chkAuxOut2 = chkAuxOut2;

			m_lblAuxIn1 = lblAuxIn1;
			m_lblAuxIn2 = lblAuxIn2;
        }

        /// <summary>
        /// Method used for determining whether to gray or display labels and controls
        /// referring to threshold H
        /// </summary>
        /// <param name="bEnabled">Whether labels should be on</param>
        public void ToggleThresholdH(Boolean bEnabled)
        {
            // Only the comparison label is greyed; the threshold label stays as it is.
            this.m_lblMoreThan.Enabled = bEnabled;
        }	
	
        /// <summary>
        /// Method used for determining whether to gray or display labels and controls 
        /// referring to threshold L
        /// </summary>
        /// <param name="bEnabled">Whether labels should be on</param>
        public void ToggleThresholdL(Boolean bEnabled)
        {
            this.m_lblLessThan.Enabled = bEnabled;
        }

        /// <summary>
        /// Sets threshold H in labels
        /// </summary>
        /// <param name="uiValue">Value of threshold H</param>
        public void SetThresholdH(UInt32 uiValue)
        {
            // The threshold label and the comparison label always show the same value.
            m_lblMoreThan.Text = m_lblThresholdH.Text = uiValue.ToString();
        }

        /// <summary>
        /// Sets threshold L in labels
        /// </summary>
        /// <param name="uiValue">Value of threshold L</param>
        public void SetThresholdL(UInt32 uiValue)
        {
            m_lblLessThan.Text = m_lblThresholdL.Text = uiValue.ToString();
        }

        /// <summary>
        /// Changes aux out and aux in texts according to channel (first channel shows Aux Out 2-3 and Aux In 3 and 2,
        /// otherwise Aux Out 4-5 and Aux In 4-5)
        /// </summary>
        /// <param name="bFirstChannel">Whether the first channel is selected</param>
        public void ToggleChannel(Boolean bFirstChannel)
        {
            this.m_chkAuxOut1.Text = ModuleGUI.RVFC_AUX_OUT + (bFirstChannel ? "2" : "4");
            this.m_chkAuxOut2.Text = ModuleGUI.RVFC_AUX_OUT + (bFirstChannel ? "3" : "5");

            this.m_lblAuxIn1.Text = "(" + ModuleGUI.RVFC_AUX_IN + (bFirstChannel ? "3" : "4") + ")";
            this.m_lblAuxIn2.Text = "(" + ModuleGUI.RVFC_AUX_IN + (bFirstChannel ? "2" : "5") + ")";
        }
    }
}
