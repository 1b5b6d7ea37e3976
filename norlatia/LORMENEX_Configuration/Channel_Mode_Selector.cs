using System.Windows.Forms;

namespace norlatia.LORMENEX_Configuration
{
	/// <summary>
	/// Left-hand part of the LORMENEX analog pages: the channel list with its enable box, the unit
	/// of the selected channel and the scaling limits that go with that unit.
	/// </summary>
	internal partial class Channel_Mode_Selector : UserControl, IChannelSelector
	{
		private ChannelSelector m_pChannelSelector;

		public Channel_Mode_Selector()
		{
			InitializeComponent();
			// The channel list and the enable box keep the enabled state of every channel; the
			// module page fills in the channels when it loads.
			m_pChannelSelector = new ChannelSelectorCheckBox(cmbChannel, chkEnabled);
		}

		public ChannelSelector _pChannelSelector
		{
			get { return m_pChannelSelector; }
		}

		/// <summary>
		/// The unit combo under the name the unit handling uses; it is the same control as cmbUnit,
		/// so the limits follow the unit that is stored for the channel.
		/// </summary>
		internal ComboBox _cmbUnit
		{
			get { return cmbUnit; }
		}

		/// <summary>
		/// Hides the maximum and minimum boxes for a unit with a fixed scale (true) and shows them
		/// for the unit the user scales with these limits (false).
		/// </summary>
		public void ToggleMinMax(bool bFixedScale)
		{
			lblMaximum.Visible = nmMaximum.Visible = !bFixedScale;
			lblMinimum.Visible = nmMinimum.Visible = !bFixedScale;
		}
	}
}
