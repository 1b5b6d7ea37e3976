namespace ModuleDialog
{
    partial class ModuleView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ModuleView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.DoubleBuffered = true;
            this.Name = "ModuleView";
            this.ResizeRedraw = true;
            this.Size = new System.Drawing.Size(400, 216);
            this.TabStop = true;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
