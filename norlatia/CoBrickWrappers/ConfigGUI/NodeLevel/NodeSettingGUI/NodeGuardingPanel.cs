/*
 * Edits a node's guard time and life time factor through two numeric controls and writes them back
 * to the owning node wrapper. Initialize must run first: it stores the owner and project, disables
 * the panel when the node has no node guarding, and applies the object limits to the controls.
 * UpdatePanel copies the owner's values into the controls. ConfirmChange copies the controls back
 * to the owner and recalculates project error control, but only while m_Changed is set, which the
 * Validating handlers set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using norlatia.Misc;
using norlatia.CoBrickWrappers.Misc;
using Belrilor.BrickInterop.CanOpen;
using System.Runtime.InteropServices;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
	/// <summary>
	/// Panel for editing the node guarding settings of a node.
	/// </summary>
	public class NodeGuardingPanel : System.Windows.Forms.UserControl, ErrorControlsPanel.ErrorControlPanel
	{
        private NumericEx m_LifeTimeFactor;
        private NumericEx m_GuardTime;
		private System.Windows.Forms.Label lblLifeTime;
		private System.Windows.Forms.Label lblGuardTime;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private DeviceInfoNodeGuarding m_NodeGuardInfo;
		private CoBrickNode.NodeWrapper m_Owner;
		private CoBrickNode.ProjectWrapper m_Project;
		private bool m_Updating = false;
		private bool m_Changed = false;
		public bool _bChanged
		{
			get
			{
				// True when either control differs from its default, for example a changed guard
				// time with the default life time factor.
				return !(m_LifeTimeFactor.Value == Defines.LIFETIME_FACTOR_DEFAULT && m_GuardTime.Value == Defines.GUARDTIME_DEFAULT);
			}
		}
		public void FlipFromHBtoNG()
		{
			m_Changed = true;
			// The owner resets first, then the read-back settings get the defaults and are stored
			// again. COM failures here are swallowed so the panel still refreshes, because
			// ConfirmChange rethrows them.
			m_Owner.SetDefaultNGSetting();
			m_NodeGuardInfo  = m_Owner._stNodeGuardInfo;
			m_NodeGuardInfo.dwGuardTime       = Defines.GUARDTIME_DEFAULT;
			m_NodeGuardInfo.dwLifeTimeFactor  = Defines.LIFETIME_FACTOR_DEFAULT;

			try
			{
				m_Owner._stNodeGuardInfo    = m_NodeGuardInfo;
			}
			catch(COMException)
			{
			}

			UpdatePanel();
			try
			{
				ConfirmChange();
			}
			catch(COMException)
			{
			}
		}
		public NodeGuardingPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Initialize(CoBrickNode.NodeWrapper pOwner)
		{
			m_Project  = pOwner._pParent as CoBrickNode.ProjectWrapper;
			m_Owner    = pOwner;
			if(!m_Owner._bHasNodeGuarding)
			{
				this.Enabled = false;
				return;
			}
			this.Enabled = true;

			// Object limits for subindex 0 are applied only when the object is valid; otherwise
			// the designer ranges stay, guard time 50 to 32767 and factor 2 to 255.
			CANObjectWrapper pCanObj = m_Owner.GetCANObject(Defines.GUARD_TIME, 0x00);
			if(pCanObj._bIsValid)
			{
				pCanObj.SetNumericUpDownMinMax(m_GuardTime);
			}

			pCanObj = m_Owner.GetCANObject(Defines.LIFETIME_FACTOR, 0x00);
			if(pCanObj._bIsValid)
			{
				pCanObj.SetNumericUpDownMinMax(m_LifeTimeFactor);
			}

			// Set so that the first ConfirmChange writes the values even if the user has not
			// edited anything.
			m_Changed = true;
		}

		public bool UpdatePanel()
		{
			if(!m_Owner._bHasNodeGuarding)
				return true;
			m_Updating = true;
			m_NodeGuardInfo = m_Owner._stNodeGuardInfo;
			// A zero is replaced by the control minimum of 50, so assigning Value cannot fail on
			// an unset value.
			if (m_NodeGuardInfo.dwGuardTime == 0)
			{
				m_NodeGuardInfo.dwGuardTime = 50;
			}
			try
			{
				m_GuardTime.Value = (decimal)m_NodeGuardInfo.dwGuardTime;
			}
			catch(ArgumentOutOfRangeException err)
			{
				Utility.ArugumentOutOfRangeError(err, lblGuardTime, this);
				// Cleared so that a following ConfirmChange does not push control values that do
				// not match the owner.
				m_Changed = false;
				return false;
			}
			if (m_NodeGuardInfo.dwLifeTimeFactor == 0)
			{
				m_NodeGuardInfo.dwLifeTimeFactor	= 2;
			}
			try
			{
				m_LifeTimeFactor.Value = (decimal)m_NodeGuardInfo.dwLifeTimeFactor;
			}
			catch(ArgumentOutOfRangeException err)
			{
				Utility.ArugumentOutOfRangeError(err, lblLifeTime, this);
				m_Changed = false;
				return false;
			}
			m_Updating = false;
			return true;
		}
		public void ConfirmChange()
		{
			if(!m_Owner._bHasNodeGuarding)
				return;
			if (m_Changed)
			{
				// The controls hold whole numbers within their ranges, so the conversion fits in a
				// UInt32.
				m_NodeGuardInfo.dwGuardTime      = decimal.ToUInt32(m_GuardTime.Value);
				m_NodeGuardInfo.dwLifeTimeFactor  = decimal.ToUInt32(m_LifeTimeFactor.Value);

				
				try
				{
					m_Owner._stNodeGuardInfo    = m_NodeGuardInfo;

					m_Project.CalculateErrCtrl();
				}
				catch(COMException)
				{
					// The controls are reloaded from the owner before rethrowing. The finally
					// block clears m_Changed on success and on failure.
					UpdatePanel();				
					throw;
				}
				finally
				{
					m_Changed = false;
				}

			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		public DeviceInfoNodeGuarding p_NodeGuardInfo
		{
			get
			{
				return m_NodeGuardInfo;
			}
		}
		private void NodeGuardParamChanged(object sender, System.EventArgs e)
		{
			// Skips the write while UpdatePanel is setting the control values.
			if(!m_Updating)
			{
				ConfirmChange();
			}

		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.GroupBox groupBox1;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NodeGuardingPanel));
			this.lblLifeTime = new System.Windows.Forms.Label();
			this.m_LifeTimeFactor = new norlatia.CoBrickWrappers.ConfigGUI.NumericEx();
			this.lblGuardTime = new System.Windows.Forms.Label();
			this.m_GuardTime = new norlatia.CoBrickWrappers.ConfigGUI.NumericEx();
			groupBox1 = new System.Windows.Forms.GroupBox();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_LifeTimeFactor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_GuardTime)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(this.lblLifeTime);
			groupBox1.Controls.Add(this.m_LifeTimeFactor);
			groupBox1.Controls.Add(this.lblGuardTime);
			groupBox1.Controls.Add(this.m_GuardTime);
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			// 
			// lblLifeTime
			// 
			resources.ApplyResources(this.lblLifeTime, "lblLifeTime");
			this.lblLifeTime.Name = "lblLifeTime";
			// 
			// m_LifeTimeFactor
			// 
			resources.ApplyResources(this.m_LifeTimeFactor, "m_LifeTimeFactor");
			this.m_LifeTimeFactor.Maximum = new System.Decimal(new int[] {
																			 255,
																			 0,
																			 0,
																			 0});
			this.m_LifeTimeFactor.Minimum = new System.Decimal(new int[] {
																			 2,
																			 0,
																			 0,
																			 0});
			this.m_LifeTimeFactor.Name = "m_LifeTimeFactor";
			this.m_LifeTimeFactor.Value = new System.Decimal(new int[] {
																		   2,
																		   0,
																		   0,
																		   0});
			this.m_LifeTimeFactor.Validating += new System.ComponentModel.CancelEventHandler(this.m_LifeTimeFactor_Validating);
			// 
			// lblGuardTime
			// 
			resources.ApplyResources(this.lblGuardTime, "lblGuardTime");
			this.lblGuardTime.Name = "lblGuardTime";
			// 
			// m_GuardTime
			// 
			resources.ApplyResources(this.m_GuardTime, "m_GuardTime");
			this.m_GuardTime.Maximum = new System.Decimal(new int[] {
																		32767,
																		0,
																		0,
																		0});
			this.m_GuardTime.Minimum = new System.Decimal(new int[] {
																		50,
																		0,
																		0,
																		0});
			this.m_GuardTime.Name = "m_GuardTime";
			this.m_GuardTime.Value = new System.Decimal(new int[] {
																	  50,
																	  0,
																	  0,
																	  0});
			this.m_GuardTime.Validating += new System.ComponentModel.CancelEventHandler(this.m_GuardTime_Validating);
			// 
			// NodeGuardingPanel
			// 
			this.Controls.Add(groupBox1);
			this.Name = "NodeGuardingPanel";
			resources.ApplyResources(this, "$this");
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_LifeTimeFactor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_GuardTime)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void m_LifeTimeFactor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only marks the value as edited and never cancels validation.
			m_Changed = true;
		}

		private void m_GuardTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			m_Changed = true;
		}
	}
}
