/*
 * Ties a combo box to a 16-bit/32-bit size flag: index 0 means 16-bit and any other index means
 * 32-bit. A user change first raises a cancellable "changing" event, which is skipped when the
 * size is unchanged. It then either puts the combo back or stores the new size and raises a
 * "changed" event. Setting the size from code, or choosing the starting index, is done with the
 * combo handler detached, so neither event fires. NumToConf turns a generic numeric item into its
 * 16- or 32-bit configuration item for the current size.
 */
using System;
using System.Windows.Forms;

namespace norlatia.LORMENEX_Configuration
{
    class SizeSelector
    {
        /// <summary>
        /// The explicit accessors store subscribers in private delegate fields so ModeChanged can
        /// invoke them directly.
        /// </summary>
        public event EventHandler _evtSelectedIndexChanged
        {
            add { m_evtSelectedIndexChanged += value; }
            remove { m_evtSelectedIndexChanged -= value; }
               
        }
        public event System.ComponentModel.CancelEventHandler _evtSelectedIndexChanging
        {
            add { m_evtSelectedIndexChanging += value; }
            remove { m_evtSelectedIndexChanging -= value; }
               
        }

        public bool _bIs16bit
        {
            get { return m_bIs16bit; }
            set 
            { 
                // Removing a new delegate for the same method and target unsubscribes the existing
                // one. While it is detached, the SelectedIndex write below raises no events, and
                // the user is never asked to confirm a size change made from code.
                m_cmbSizeMode.SelectedIndexChanged -= new EventHandler(ModeChanged);
                m_bIs16bit = value;

                if (m_bIs16bit == true)
                {
                    m_cmbSizeMode.SelectedIndex = 0;
                }
                else
                {
                    m_cmbSizeMode.SelectedIndex = 1;
                }

                m_cmbSizeMode.SelectedIndexChanged += new EventHandler(ModeChanged);

            }
        }
        private void ModeChanged(object sender, EventArgs e)
        {
            // Only a change away from the current size can be cancelled. Any
            // change is still passed on as changed.
            if (m_evtSelectedIndexChanging != null && m_bIs16bit != (m_cmbSizeMode.SelectedIndex == 0))
            {
                System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
                m_evtSelectedIndexChanging(sender, cea);
                // On cancel the selection is flipped back between 0 and 1 with the handler
                // detached, so restoring it does not re-enter ModeChanged. The stored size and the
                // changed event are left untouched.
                if (cea.Cancel == true)
                {
                    m_cmbSizeMode.SelectedIndexChanged -= new EventHandler(ModeChanged);

                    if (m_cmbSizeMode.SelectedIndex == 0)
                        m_cmbSizeMode.SelectedIndex = 1;
                    else
                        m_cmbSizeMode.SelectedIndex = 0;

                    m_cmbSizeMode.SelectedIndexChanged += new EventHandler(ModeChanged);
                    return;
                }
            }

            // Only reached when nothing cancelled. The flag follows the new index, then
            // subscribers are told, with the selector itself as sender.
            if (m_cmbSizeMode.SelectedIndex == 0)
            {
                m_bIs16bit = true;
            }
            else
            {
                m_bIs16bit = false;
            }
            if (m_evtSelectedIndexChanged != null)
            {
                m_evtSelectedIndexChanged(this, new System.EventArgs());
            }
        }
        /// <summary>
        /// Selects the index that matches the current flag before subscribing, so setting up the
        /// combo fires no event. The constructor therefore has to set m_bIs16bit first.
        /// </summary>
        private void SetSizeModeComboBox(ComboBox cmbCombo)
        {
            m_cmbSizeMode = cmbCombo;

            if (m_bIs16bit == true)
            {
                m_cmbSizeMode.SelectedIndex = 0;
            }
            else
            {
                m_cmbSizeMode.SelectedIndex = 1;
            }

            cmbCombo.SelectedIndexChanged += new EventHandler(ModeChanged);
        }

        public SizeSelector(ComboBox cmbCombo, bool bState)
        {
            m_bIs16bit = bState;
            SetSizeModeComboBox(cmbCombo);
        }
        /// <summary>
        /// For example, Preset gives Preset16 when the flag is true and Preset32 when it is false.
        /// Kinds not listed here give Unknown.
        /// </summary>
        public ModularConfigHandler.ConfigureItems NumToConf(ModularConfigHandler.NumericItems eKind)
        {
            switch (eKind)
            {
                case ModularConfigHandler.NumericItems.Preset:
                    if (m_bIs16bit == false)
                        return ModularConfigHandler.ConfigureItems.Preset32;
                    return ModularConfigHandler.ConfigureItems.Preset16;
                case ModularConfigHandler.NumericItems.Delta:
                    if (m_bIs16bit == false)
                        return ModularConfigHandler.ConfigureItems.Delta32;
                    return ModularConfigHandler.ConfigureItems.Delta16;
                case ModularConfigHandler.NumericItems.ThresholdH:
                    if (m_bIs16bit == false)
                        return ModularConfigHandler.ConfigureItems.ThresholdH32;
                    return ModularConfigHandler.ConfigureItems.ThresholdH16;
                case ModularConfigHandler.NumericItems.ThresholdL:
                    if (m_bIs16bit == false)
                        return ModularConfigHandler.ConfigureItems.ThresholdL32;
                    return ModularConfigHandler.ConfigureItems.ThresholdL16;
                default:
                    return ModularConfigHandler.ConfigureItems.Unknown;

            }
        }
        /// <summary>
        /// Flips the field rather than the property for one call, so no combo change or event
        /// happens. A 16-bit selector asked for Delta returns Delta32. The second flip puts the
        /// flag back.
        /// </summary>
        public ModularConfigHandler.ConfigureItems NumToConfReversed(ModularConfigHandler.NumericItems eKind)
        {
            m_bIs16bit = !m_bIs16bit;
            ModularConfigHandler.ConfigureItems eReturn = NumToConf(eKind);
            m_bIs16bit = !m_bIs16bit;
            return eReturn;
        }
        private bool m_bIs16bit;
        private ComboBox m_cmbSizeMode;

        private EventHandler m_evtSelectedIndexChanged;
        private System.ComponentModel.CancelEventHandler m_evtSelectedIndexChanging;
    }
}
