/*
 * A user control that shows one label, with the label's and the panel's own properties loaded from
 * the control's embedded resources under the keys "label1" and "$this".
 */
namespace norlatia.CoBrickWrappers.ConfigGUI.Overview
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ErrorPanel : UserControl
    {
        private IContainer components = null;

        public ErrorPanel()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // The null check guards components, which InitializeComponent never assigns.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(ErrorPanel));
            Label label = new Label();
            base.SuspendLayout();
            manager.ApplyResources(label, "label1");
            label.Name = "label1";
            manager.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(label);
            this.Name = "ErrorPanel";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
