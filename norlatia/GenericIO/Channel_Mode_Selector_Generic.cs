using System;
using System.Collections.Generic;
using System.Windows.Forms;
using norlatia.LORMENEX_Configuration;

namespace norlatia.GenericIO
{
    /// <summary>
    /// Left-hand part of the generic analog pages: the channel list with its enable box and the
    /// size mode (data width) of the selected channel.
    /// </summary>
    internal partial class Channel_Mode_Selector_Generic : UserControl, IChannelSelector
    {
        private ChannelSelector m_pChannelSelector;
        /// <summary>
        /// The modes offered for the selected channel, in the order of the mode combo's items.
        /// </summary>
        private List<UniversalAnalog.SizeMode> m_lstModes = new List<UniversalAnalog.SizeMode>();
        private UniversalAnalog.SizeMode m_eSelectedSizeMode;
        /// <summary>
        /// Set while SetAvailableModes refills the combo, so only the user's choice raises
        /// SizeModeChanged.
        /// </summary>
        private bool m_bFilling = false;

        public event EventHandler SizeModeChanged;

        public Channel_Mode_Selector_Generic()
        {
            InitializeComponent();
            m_pChannelSelector = new ChannelSelectorCheckBox(cmbChannel, chkEnabled);
        }

        public ChannelSelector _pChannelSelector
        {
            get { return m_pChannelSelector; }
        }

        public UniversalAnalog.SizeMode SelectedSizeMode
        {
            get { return m_eSelectedSizeMode; }
        }

        /// <summary>
        /// Offers the modes of the selected channel and shows its current one.
        /// </summary>
        public void SetAvailableModes(List<UniversalAnalog.SizeMode> lstModes, UniversalAnalog.SizeMode eCurrent)
        {
            m_bFilling = true;
            try
            {
                m_lstModes = new List<UniversalAnalog.SizeMode>(lstModes);
                m_eSelectedSizeMode = eCurrent;
                cmbMode.Items.Clear();
                foreach (UniversalAnalog.SizeMode eMode in m_lstModes)
                {
                    cmbMode.Items.Add(GetModeName(eMode));
                }
                cmbMode.SelectedIndex = m_lstModes.IndexOf(eCurrent);
            }
            finally
            {
                m_bFilling = false;
            }
        }

        private static string GetModeName(UniversalAnalog.SizeMode eMode)
        {
            switch (eMode)
            {
                case UniversalAnalog.SizeMode._16Bit:
                    return Resource.MODE_BIT_16;
                default:
                    return eMode.ToString();
            }
        }

        private void cmbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bFilling || cmbMode.SelectedIndex < 0)
                return;

            m_eSelectedSizeMode = m_lstModes[cmbMode.SelectedIndex];
            if (SizeModeChanged != null)
                SizeModeChanged(this, EventArgs.Empty);
        }
    }
}
