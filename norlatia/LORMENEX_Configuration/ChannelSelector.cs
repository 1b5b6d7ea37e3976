/*
 * Lists numbered channels in a ListControl and, in the checkbox variant, shows the selected
 * channel's stored check and disable state through one shared CheckBox. Per-channel state lives in
 * arrays that SetChannels reallocates, so it has to run before any per-channel call. Checkbox
 * edits are written back to the selected channel. Unchecking a channel while a variable is
 * assigned asks the user first, and checking one on an LORMENEXGenericSettings module hands the
 * check to the StandardIOWarner.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using norlatia.Misc;

namespace norlatia.LORMENEX_Configuration
{
    #region Abstract class for IO selection
    public abstract class ChannelSelector
    {
        protected ModuleConfiguration m_pModConf;
        protected ListControl m_ctrlChannel;
        /// <summary>
        /// Per channel, true once the user agreed to drop the assigned variable, so the question is
        /// not asked again for that channel.
        /// </summary>
        protected bool[] m_aryVarErased;

        internal int SelectedIndex
        {
            get
            {
                return m_ctrlChannel.SelectedIndex;
            }
            set
            {
                m_ctrlChannel.SelectedIndex = value;
            }
        }

        public bool[] _aryVarErased
        {
            get
            {
                return m_aryVarErased;
            }
        }

        /// <summary>
        /// Handlers are attached straight to the control's SelectedValueChanged, so they run
        /// whenever that event fires.
        /// </summary>
        internal event EventHandler SelectedIndexChanged
        {
            add
            {
                m_ctrlChannel.SelectedValueChanged += value;
            }

            remove
            {
                m_ctrlChannel.SelectedValueChanged -= value;
            }
        }

        /// <summary>
        /// Channel names come from StringTbl.MOD_CHANNEL_SELECTOR with a zero-based number, so 3
        /// channels give 0, 1 and 2; assigning DataSource replaces the control's items.
        /// </summary>
        internal virtual void SetChannels(int iChannels)
        {
            List<string> lstChannels = new List<string>(iChannels);

            for (int iChannel = 0; iChannel < iChannels; iChannel++)
            {
                lstChannels.Add(string.Format(StringTbl.MOD_CHANNEL_SELECTOR, iChannel));
            }

            BindingSource ds = new BindingSource();
            ds.DataSource = lstChannels;
            m_ctrlChannel.DataSource = ds;
        }

        internal ChannelSelector(ListControl ctrlChannel)
        {
            m_ctrlChannel = ctrlChannel;
        }

        /// <summary>
        /// SetChannels is virtual, so an override already runs from this constructor;
        /// ChannelSelectorCheckBox uses the other constructor and calls SetChannels only after
        /// wiring its handlers.
        /// </summary>
        internal ChannelSelector(ListControl ctrlChannel, int iChannels)
        {
            m_ctrlChannel = ctrlChannel;
            SetChannels(iChannels);
        }

        internal abstract void SetDisable(int iChannel, bool bStatic);
        internal abstract void SetItemCheckState(int iChannel, CheckState eState);
        internal abstract CheckState GetItemCheckState(int iChannel);

        public void SetModuleConfiguration(ModuleConfiguration pModConf)
        {
            m_pModConf = pModConf;
        }
    }
    #endregion
    #region CheckBox for IO channel selection
    public class ChannelSelectorCheckBox : ChannelSelector, IStandardIOWarner
    {
        /// <summary>
        /// True while code sets the checkbox, so OnChecked ignores those changes and handles only
        /// user edits.
        /// </summary>
        CheckBox m_ctrlButton;
        bool m_bUpdating = false;
        /// <summary>
        /// Check state and disabled flag per channel; the CheckBox shows only the selected
        /// channel's entries.
        /// </summary>
        CheckState[] m_aryEnabled;
        bool[] m_aryCheckBoxDisabled;
        StandardIOWarner m_pStandardIO;
        
        public void SetStandardIOWarner(StandardIOWarner pStandardIO)
        {
            m_pStandardIO = pStandardIO;
        }

        internal ChannelSelectorCheckBox(ListControl ctrlChannel, CheckBox chkBox)
            : base(ctrlChannel)
        {
            m_ctrlButton = chkBox;
            m_ctrlChannel.SelectedValueChanged += new EventHandler(OnSelectedIndexChanged);
            m_ctrlButton.CheckStateChanged += new EventHandler(OnChecked);
        }

        internal ChannelSelectorCheckBox(ListControl ctrlChannel, CheckBox chkBox, int iChannels)
            : base(ctrlChannel)
        {
            m_ctrlButton = chkBox;
            m_ctrlChannel.SelectedValueChanged += new EventHandler(OnSelectedIndexChanged);
            m_ctrlButton.CheckStateChanged += new EventHandler(OnChecked);
            SetChannels(iChannels);
        }

        /// <summary>
        /// Copies the newly selected channel's stored state into the checkbox without triggering
        /// OnChecked.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            m_bUpdating = true;

            m_ctrlButton.CheckState = m_aryEnabled[m_ctrlChannel.SelectedIndex];
            m_ctrlButton.Enabled = !m_aryCheckBoxDisabled[m_ctrlChannel.SelectedIndex];

            m_bUpdating = false;
        }

        internal override void SetChannels(int iChannels)
        {
            // The arrays are allocated before base.SetChannels, because binding a new data source
            // can raise SelectedValueChanged, whose handler reads them; any earlier per-channel
            // state is discarded.
            m_aryEnabled = new CheckState[iChannels];
            m_aryVarErased = new bool[iChannels];
            m_aryCheckBoxDisabled = new bool[iChannels];
            base.SetChannels(iChannels);
        }

        /// <summary>
        /// The visible checkbox changes only when iChannel is the selected channel; the stored
        /// state changes in every case.
        /// </summary>
        internal override void SetItemCheckState(int iChannel, CheckState eState)
        {
            if (m_ctrlChannel.SelectedIndex == iChannel)
            {
                m_bUpdating = true;
                m_ctrlButton.CheckState = eState;
                m_bUpdating = false;
            }

            m_aryEnabled[iChannel] = eState;
        }

        internal override void SetDisable(int iChannel, bool bStatic)
        {
            m_aryCheckBoxDisabled[iChannel] = bStatic;
            if (m_ctrlChannel.SelectedIndex == iChannel)
            {
                m_ctrlButton.Enabled = !bStatic;
            }
        }

        internal override CheckState GetItemCheckState(int iChannel)
        {
            return m_aryEnabled[iChannel];
        }

        /// <summary>
        /// Unchecking while a variable is assigned and not yet erased asks whether to continue: No
        /// checks the box again, Yes marks the variable erased for that channel.
        /// </summary>
        private void OnChecked(object sender, EventArgs e)
        {
            if (m_bUpdating == false)
            {
                if (m_ctrlButton.Checked == false)
                {
                    bool boAssigned = m_pModConf.IsVarAssignedToChannel();

                    if (boAssigned == true && m_aryVarErased[m_ctrlChannel.SelectedIndex] == false)
                    {
                        if (DialogResult.No == Utility.ShowQueryContinueMessage(m_ctrlButton.Parent, Messages.ERMSG_MSG_REMOVE_TERMINAL_WITH_VAR))
                        {
                            m_bUpdating = true;
                            m_ctrlButton.Checked = true;
                            m_bUpdating = false;
                        }
                        else
                        {
                            m_aryVarErased[m_ctrlChannel.SelectedIndex] = true;
                        }
                    }
                }
                else
                {
                    // The warner is used only for LORMENEXGenericSettings modules, so m_pStandardIO may
                    // be unset for other module types.
                    if (m_pModConf is LORMENEXGenericSettings)
                    {
                        m_pStandardIO.Enabled(this, (Control)sender);
                    }
                }

                // Stores the final state for the selected channel, including a check that was just
                // restored.
                m_aryEnabled[m_ctrlChannel.SelectedIndex] = m_ctrlButton.CheckState;
            }
        }
    }
    #endregion
}
