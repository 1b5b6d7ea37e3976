/*
 * Modal dialog that edits a receive PDO's event timer and transmission type. On Load it reads the
 * holder's PdoInfo, wires the four radio buttons, applies the static flags and the constraint
 * limits, clamps the stored type and checks the matching button. The radio buttons, the sync-cycle
 * box and its validation handlers all write the shared byte m_TransmissionType and echo it in
 * m_TTResult. On OK, SavePDOInfo builds a new PdoCommPar from that byte, the event timer and
 * fields copied from the loaded info, and assigns it back to the holder.
 */
namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI {
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for RPDODialog.
	/// </summary>
	public class RPDODialog : Form
	{
		Button					m_OK;
		Button					m_Cancel;
		protected NumericEx		m_EventTimer;
		private Label			m_TTResult;
		private RadioButton		m_TT255;
		private RadioButton		m_TT254;
		RadioButton				m_TT1_240;
		RadioButton				m_TT0;
		private Label label6;
		private NumericEx		m_SyncCycle;
		private System.ComponentModel.Container components = null;
		RadioButton[]			arButtons;
		Belrilor.BrickInterop.CanOpen.PdoInfo m_PDOInfo;
		byte					m_TransmissionType;
		/// <summary>
		/// Set only while the sync-cycle limits are narrowed, so that any value change the control
		/// makes to stay in range does not overwrite m_TransmissionType.
		/// </summary>
		bool					m_Updating = false;
		private Label label5;
		private Label label3;
		private norlatia.Misc.HelpButton btnHelp;
		private norlatia.CoBrickWrappers.CoBrickNode.PDOSettingHolder m_PDO;

		// Need this because the designer refuses to serialize on any class which does not have a default constructor.
		protected RPDODialog() {
			InitializeComponent();
		}

		public RPDODialog(norlatia.CoBrickWrappers.CoBrickNode.PDOSettingHolder pPDO) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_PDO = pPDO;

			// Built after InitializeComponent, because the button fields are null before it runs;
			// LoadPDOInfo uses this array to attach handlers and to disable the buttons.
			arButtons = new RadioButton[] {m_TT0, m_TT255, m_TT254, m_TT1_240};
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RPDODialog));
			System.Windows.Forms.GroupBox m_GrpBox;
			System.Windows.Forms.Label label2;
			System.Windows.Forms.Label label1;
			this.m_SyncCycle = new norlatia.CoBrickWrappers.ConfigGUI.NumericEx();
			this.label3 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.m_EventTimer = new norlatia.CoBrickWrappers.ConfigGUI.NumericEx();
			this.m_TTResult = new System.Windows.Forms.Label();
			this.m_TT255 = new System.Windows.Forms.RadioButton();
			this.m_TT254 = new System.Windows.Forms.RadioButton();
			this.m_TT1_240 = new System.Windows.Forms.RadioButton();
			this.m_TT0 = new System.Windows.Forms.RadioButton();
			this.m_OK = new System.Windows.Forms.Button();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.btnHelp = new norlatia.Misc.HelpButton();
			m_GrpBox = new System.Windows.Forms.GroupBox();
			label2 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			m_GrpBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_SyncCycle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_EventTimer)).BeginInit();
			this.SuspendLayout();
			// 
			// m_GrpBox
			// 
			m_GrpBox.Controls.Add(this.m_SyncCycle);
			m_GrpBox.Controls.Add(this.label3);
			m_GrpBox.Controls.Add(this.label6);
			m_GrpBox.Controls.Add(this.label5);
			m_GrpBox.Controls.Add(this.m_EventTimer);
			m_GrpBox.Controls.Add(this.m_TTResult);
			m_GrpBox.Controls.Add(label2);
			m_GrpBox.Controls.Add(this.m_TT255);
			m_GrpBox.Controls.Add(this.m_TT254);
			m_GrpBox.Controls.Add(this.m_TT1_240);
			m_GrpBox.Controls.Add(this.m_TT0);
			m_GrpBox.Controls.Add(label1);
			resources.ApplyResources(m_GrpBox, "m_GrpBox");
			m_GrpBox.Name = "m_GrpBox";
			m_GrpBox.TabStop = false;
			// 
			// m_SyncCycle
			// 
			resources.ApplyResources(this.m_SyncCycle, "m_SyncCycle");
			this.m_SyncCycle.Maximum = new decimal(new int[] {
            240,
            0,
            0,
            0});
			this.m_SyncCycle.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.m_SyncCycle.Name = "m_SyncCycle";
			this.m_SyncCycle.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.m_SyncCycle.ValueChanged += new System.EventHandler(this.m_SyncCycle_ValueChanged);
			this.m_SyncCycle.Validated += new System.EventHandler(this.m_SyncCycle_Validated);
			this.m_SyncCycle.Validating += new System.ComponentModel.CancelEventHandler(this.m_SyncCycle_Validating);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// m_EventTimer
			// 
			resources.ApplyResources(this.m_EventTimer, "m_EventTimer");
			this.m_EventTimer.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
			this.m_EventTimer.Name = "m_EventTimer";
			// 
			// m_TTResult
			// 
			this.m_TTResult.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.m_TTResult, "m_TTResult");
			this.m_TTResult.Name = "m_TTResult";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// m_TT255
			// 
			resources.ApplyResources(this.m_TT255, "m_TT255");
			this.m_TT255.Name = "m_TT255";
			this.m_TT255.EnabledChanged += new System.EventHandler(this.m_TT255_EnabledChanged);
			// 
			// m_TT254
			// 
			resources.ApplyResources(this.m_TT254, "m_TT254");
			this.m_TT254.Name = "m_TT254";
			// 
			// m_TT1_240
			// 
			resources.ApplyResources(this.m_TT1_240, "m_TT1_240");
			this.m_TT1_240.Name = "m_TT1_240";
			// 
			// m_TT0
			// 
			resources.ApplyResources(this.m_TT0, "m_TT0");
			this.m_TT0.Name = "m_TT0";
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// m_OK
			// 
			this.m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.m_OK, "m_OK");
			this.m_OK.Name = "m_OK";
			this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
			// 
			// m_Cancel
			// 
			this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.m_Cancel, "m_Cancel");
			this.m_Cancel.Name = "m_Cancel";
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			// 
			// RPDODialog
			// 
			this.AcceptButton = this.m_OK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.m_Cancel;
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(m_GrpBox);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "RPDODialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.RPDODialog_Load);
			m_GrpBox.ResumeLayout(false);
			m_GrpBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_SyncCycle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_EventTimer)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void m_SyncCycle_ValueChanged(object sender, System.EventArgs e) {
			if (!m_Updating) {
				// The sync-cycle value is the transmission type itself, e.g. 5 gives type 5.
				m_TransmissionType = (byte) m_SyncCycle.Value;
				m_TTResult.Text = m_TransmissionType.ToString();
			}
		}

		private void AnyButtonCheckedChanged(object sender, EventArgs e) {
			RadioButton checkedButton = sender as RadioButton;
			// CheckedChanged fires on the button losing the check as well as on the one gaining
			// it; only the newly checked button changes state.
			if (checkedButton.Checked) {
				if (checkedButton == m_TT0) {
					m_SyncCycle.Enabled = false;
					m_EventTimer.Enabled = false;
					m_TransmissionType = 0;
				}
				if (checkedButton == m_TT1_240) {
					m_SyncCycle.Enabled = true;
					m_EventTimer.Enabled = false;
					m_TransmissionType = (byte) m_SyncCycle.Value;
				}
				if (checkedButton == m_TT254) {
					m_SyncCycle.Enabled = false;
					// The event timer can be edited only if the object has one.
					m_EventTimer.Enabled = m_PDOInfo.bExistsEventTimer;
					m_TransmissionType = 254;
				}
				if (checkedButton == m_TT255) {
					m_SyncCycle.Enabled = false;
					m_EventTimer.Enabled = m_PDOInfo.bExistsEventTimer;
					m_TransmissionType = 255;
				}
				m_TTResult.Text = m_TransmissionType.ToString();
			}
		}

		/// <summary>
		/// Only ever narrows the range: it takes the smaller maximum and the larger minimum, so a
		/// constraint maximum of 300 leaves the sync cycle's designer maximum of 240 in place.
		/// </summary>
		private void SetNumericUpDownMinMax(norlatia.CoBrickWrappers.CoBrickNode.PdoConstraint.Constraint pConst, NumericUpDown pGUI) {
			// cast to decimal so that we don't lose our sign.
			pGUI.Maximum = Math.Min((decimal) pConst.m_iMax, pGUI.Maximum);
			pGUI.Minimum = Math.Max((decimal) pConst.m_iMin, pGUI.Minimum);
		}

		public virtual void LoadPDOInfo() {
			EventHandler eh = new EventHandler(AnyButtonCheckedChanged);
						
			this.m_PDOInfo = m_PDO._stPDOInfo;
			if (m_PDOInfo.bExistsEventTimer) {
				// NumericUpDown.Value throws exception if value assigned is out of
				// range.
				try {
					m_EventTimer.Value = (int) m_PDOInfo.wEventTimer;
				}
				catch (ArgumentOutOfRangeException ex) {
					norlatia.Misc.Utility.ArugumentOutOfRangeError(ex, label5, this);
				}


				if (m_PDO._pPdoConstraint._bHasEventLimits) {
					SetNumericUpDownMinMax(m_PDO._pPdoConstraint._pEvent, m_EventTimer);
				}
				m_EventTimer.ReadOnly = m_PDOInfo.bHasStaticEventTimer;
			}
			if (m_PDOInfo.bExistsTransmissionType) {	

				ushort transmissionTypeValue = m_PDOInfo.wPDOTransmissionType;
				
				// Handlers go on before any Checked assignment below, so checking a button later
				// runs AnyButtonCheckedChanged and sets the enables and m_TransmissionType.
				foreach(RadioButton rb in arButtons)
					rb.CheckedChanged += eh;

				// A static type leaves every button and the sync cycle disabled and unchecked and
				// skips the constraint handling.
				if (m_PDOInfo.bHasStaticTransmissionType) {
					foreach(RadioButton rb in arButtons)
						rb.Enabled = false; 
					m_SyncCycle.Enabled = false;
					m_TransmissionType = (byte) transmissionTypeValue;
					m_TTResult.Text = m_TransmissionType.ToString();
					return;
				} else {	

					// Check that the constraints have been met. If they have not been met
					// we clamp the value into the allowed range.

					norlatia.CoBrickWrappers.CoBrickNode.PdoConstraint.Constraint c = m_PDO._pPdoConstraint._pTransmission;
					// Clamps into the constraint range, e.g. min 1, max 240 and stored 255 gives
					// 240.
					transmissionTypeValue = (ushort) Math.Min(c.m_iMax, transmissionTypeValue);
					if (transmissionTypeValue < c.m_iMin) transmissionTypeValue = (ushort) c.m_iMin;
					
					for (int i = 0; i <= 255; ++i) {
						if (i == 0)
							m_TT0.Enabled = c.IsAcceptable(i);
						else if (1 <= i && i <= 240) {
							if (c.IsAcceptable(i)) {
								// After the first acceptable value in 1 to 240, the scan skips 241
								// to 253 and goes on with 254.
								i = 253; // the loop will increment by one so this is correct.
								m_TT1_240.Enabled = true;
							}
						} else if (i == 254) {
							m_TT254.Enabled = c.IsAcceptable(i);
						} else if (i == 255) {
							m_TT255.Enabled = c.IsAcceptable(i);
						}
					}

					// Without event-driven transmission, types 0 and 1 to 240 stay disabled
					// whatever the scan found.
					if (!m_PDO._pPdoConstraint._bHasEventDrivenTransmission) {
						m_TT0.Enabled = false;
						m_TT1_240.Enabled = false;
					}

					// lastly make sure we have something valid for error 7
					if (transmissionTypeValue == 252 || transmissionTypeValue == 253) {
						norlatia.Misc.Utility.ShowErrorMessage(this, norlatia.Misc.Messages.ERMSG_TPDO_Setting_TransTypeErr);
						for (int i = 0; i <= 255; ++i) {
							if (c.IsAcceptable(i) && (i <= 240 || i >= 254)) {
								transmissionTypeValue = (byte) i;
								break;
							}
						}
					}

					if (transmissionTypeValue == 0) {
						// Checking fires AnyButtonCheckedChanged, which sets the type to 0 and
						// disables both numeric boxes.
						m_TT0.Enabled = m_TT0.Checked = true;
					} else if (1 <= transmissionTypeValue && transmissionTypeValue <= 240) {
						// The type is set before the sync value so that ValueChanged and the later
						// check handler agree on it.
						m_TransmissionType = (byte) transmissionTypeValue;
						m_TTResult.Text = m_TransmissionType.ToString();
						// NumericUpDown.Value throws exception if value assigned is out of
						// range.
						try {
							m_SyncCycle.Value = (int) m_TransmissionType;
						}
						catch (ArgumentOutOfRangeException ex) {
							norlatia.Misc.Utility.ArugumentOutOfRangeError(ex, label3, this);
						}
						m_TT1_240.Enabled = m_TT1_240.Checked = true;
					} else if (transmissionTypeValue == 254) {
						m_TT254.Enabled = m_TT254.Checked = true;
					} else if (transmissionTypeValue == 255) {
						m_TT255.Enabled = m_TT255.Checked = true;
					} else {
						throw new norlatia.Exceptions.LogicError(m_PDOInfo);
					}

					if (m_PDO._pPdoConstraint._bHasTransmissionLimits) {
						m_Updating = true;
						SetNumericUpDownMinMax(c, m_SyncCycle);
						m_Updating = false;
					}

				}
			}
		}

		public void SavePDOInfo() {
			Belrilor.BrickInterop.CanOpen.PdoCommPar stPDOCommPar = new Belrilor.BrickInterop.CanOpen.PdoCommPar();

			// Cast to ushort.
			stPDOCommPar.wEventTimer = (ushort) m_EventTimer.Value;
			stPDOCommPar.wPDOTransmissionType = m_TransmissionType;
			stPDOCommPar.wPDOno = m_PDOInfo.wPDOno;
			stPDOCommPar.bIsInNotOut = m_PDOInfo.bIsInNotOut;
			stPDOCommPar.bIsEnabled = m_PDOInfo.bIsEnabled;

			m_PDO._stPdoCommPar = stPDOCommPar;
		}
		private void RPDODialog_Load(object sender, System.EventArgs e) {		
			// The help button gets its form before the data is loaded.
			btnHelp.SetForm(this);
			LoadPDOInfo();
		}

		private void m_OK_Click(object sender, System.EventArgs e) {
			try {
				SavePDOInfo();
			}
			catch (System.Runtime.InteropServices.COMException) {
				// Resetting DialogResult to None keeps the dialog open rather than closing it with
				// OK.
				DialogResult = DialogResult.None;
			}
		}

		private void m_SyncCycle_Validating(object sender, CancelEventArgs e) {
			decimal cur = m_SyncCycle.Value;
			// Outside 1 to 240 the focus stays in the box and Validated does not run.
			if (!(1 <= cur && cur <= 240)) {
				e.Cancel = true;
				m_SyncCycle.Select();
			}
		}

		private void m_SyncCycle_Validated(object sender, System.EventArgs e) {			
			m_TransmissionType = (byte) m_SyncCycle.Value;
			m_TTResult.Text = m_TransmissionType.ToString();
		}

		private void m_TT255_EnabledChanged(object sender, System.EventArgs e) {
			// label6 is enabled and disabled together with the 255 button.
			label6.Enabled = m_TT255.Enabled;
		}

	} // End Class
} // End Namespace
