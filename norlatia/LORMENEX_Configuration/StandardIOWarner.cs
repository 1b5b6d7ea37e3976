/*
 * Warns when standard IO and the selectors' channels 0 or 1 are enabled together. The constructor
 * registers itself with every selector and with the IO setting, and the sender passed to Enabled
 * decides which side is checked.
 */
using System.Windows.Forms;
using norlatia.Misc;

namespace norlatia.LORMENEX_Configuration
{
    public class StandardIOWarner
    {
        ChannelSelectorCheckBox[] m_pSelectors;
        IOSetting m_pIO;

        internal StandardIOWarner(ChannelSelectorCheckBox[] pSelectors, IOSetting pIO)
        {
            m_pSelectors = pSelectors;
            foreach (ChannelSelectorCheckBox pSelector in m_pSelectors)
            {
                pSelector.SetStandardIOWarner(this);
            }
            m_pIO = pIO;
            m_pIO.SetStandardIOWarner(this);
        }

        internal void Enabled(IStandardIOWarner sender, Control pCtrl)
        {
            // The sender is compared by reference. From the IO setting, one warning appears at
            // most, at the first selector with channel 0 or 1 checked, so each selector needs at
            // least two channels.
            if ((object)sender == (object)m_pIO)
            {
                foreach (ChannelSelectorCheckBox pSelector in m_pSelectors)
                {
                    if (pSelector.GetItemCheckState(0) == CheckState.Checked || pSelector.GetItemCheckState(1) == CheckState.Checked)
                    {
                        Utility.ShowWarningMessage(pCtrl, Messages.ERMSG_LORMENEX_SP_ST_IO);
                        return;
                    }
                }
            }
            else
            {
                if (m_pIO._bInEnabled || m_pIO._bOutEnabled)
                {
                    Utility.ShowWarningMessage(pCtrl, Messages.ERMSG_LORMENEX_SP_ST_IO);
                }
            }
        }
    }
}
