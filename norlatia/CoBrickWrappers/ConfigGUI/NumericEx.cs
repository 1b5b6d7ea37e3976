using System;
using System.ComponentModel;
using System.Windows.Forms;
using norlatia.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI {
    /// <summary>
    /// Expands upon the Numeric Up/Down Control by allowing it to validate Minimum and Maximum values the user input &amp; type in.
    /// </summary>
    /// <remarks>
    /// This class is used in instances where the value the user input is out of the bounds of the parameter and
    /// thus needs to display an error message.
    /// </remarks>
    public class NumericEx : NumericUpDown {
        private IContainer components;

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

        public NumericEx() {
        }

        protected override void OnValidating(CancelEventArgs e) {
            // val is taken from the raw text only; reading Value here would commit and clamp the edit text.
            decimal val;

            try {
                val = decimal.Parse(this.Text);
                if (this.Minimum > val || val > this.Maximum) {
                    e.Cancel = true;
                    MessageBox.Show(this, Messages.ERMSG_MSG_BOX_OUT_RANGE,
                        StringTbl.MSG_BOX_CAP_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (FormatException) {
                e.Cancel = true;
                MessageBox.Show(this, Messages.ERMSG_OBJLIST_ERR_FORMAT, StringTbl.MSG_BOX_CAP_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (OverflowException) {
                e.Cancel = true;
                MessageBox.Show(this, Messages.ERMSG_MSG_BOX_OUT_RANGE,
                    StringTbl.MSG_BOX_CAP_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                if (e.Cancel) {
                    // Value is read before the text is written back, so the field reverts to the
                    // last accepted value, not the rejected text.
                    this.Text = this.Value.ToString();
                }
                // Called in finally so Validating handlers still run and see e.Cancel on every
                // path.
                base.OnValidating(e);
            }
        }
    }
}
