/*
 * Couples a high and a low threshold NumericUpDown through their Validating events so the high
 * value does not end below the low one. When the typed high text is below the low value, an error
 * is shown and the high text is set to the low value. The low box is checked the same way against
 * the high value. The check is skipped when the other control is disabled.
 */
using System;
using System.Windows.Forms;
using norlatia.Misc;

namespace norlatia.LORMENEX_Configuration
{
	/// <summary>
	/// Explicit link between maximum and minimum threshold
	/// </summary>
	class ThresholdControls
	{
		private NumericUpDown m_nmThresholdH;
		private NumericUpDown m_nmThresholdL;

		internal ThresholdControls( NumericUpDown nmThresholdH, NumericUpDown nmThresholdL )
		{
			m_nmThresholdH = nmThresholdH;
			m_nmThresholdL = nmThresholdL;

			m_nmThresholdH.Validating += new System.ComponentModel.CancelEventHandler( ThresholdHChanging );
			m_nmThresholdL.Validating += new System.ComponentModel.CancelEventHandler( ThresholdLChanging );
		}

		private void ThresholdHChanged( object sender, EventArgs e )
		{
			m_nmThresholdL.Maximum = m_nmThresholdH.Value;
		}

		private void ThresholdLChanged( object sender, EventArgs e )
		{
			m_nmThresholdH.Minimum = m_nmThresholdL.Value;
		}

		private void ThresholdHChanging( object sender, EventArgs e )
		{
			try
			{
				// Text that does not parse lands in the catch and is replaced by the other
				// control's value without a message.
				decimal ulHValue = decimal.Parse( m_nmThresholdH.Text );
				if( m_nmThresholdL.Value > ulHValue && m_nmThresholdL.Enabled )
				{
					Utility.ShowErrorMessage( (Control)sender, Messages.ERMSG_MOD_MAX_HIGHER_MIN );
					m_nmThresholdH.Text = m_nmThresholdL.Value.ToString();
				}
			}
			catch( Exception )
			{
				m_nmThresholdH.Text = m_nmThresholdL.Value.ToString();
			}
		}

		private void ThresholdLChanging( object sender, EventArgs e )
		{
			try
			{
				decimal ulLValue = decimal.Parse( m_nmThresholdL.Text );
				if( m_nmThresholdH.Value < ulLValue && m_nmThresholdH.Enabled )
				{
					Utility.ShowErrorMessage( (Control)sender, Messages.ERMSG_MOD_MIN_LOWER_MAX );
					m_nmThresholdL.Text = m_nmThresholdH.Value.ToString();
				}
			}
			catch( Exception )
			{
				m_nmThresholdL.Text = m_nmThresholdH.Value.ToString();
			}
		}
	}
}
