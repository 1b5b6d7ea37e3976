using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI
{
    partial class ErrorListControl
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorListControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_Errors = new System.Windows.Forms.DataGridView();
            this.strSeverityTextDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.usNodeIDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.strPositionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.usErrorCodeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.strMessageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bndErrors = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_Errors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bndErrors)).BeginInit();
            this.SuspendLayout();
            // 
            // m_Errors
            // 
            this.m_Errors.AllowUserToAddRows = false;
            this.m_Errors.AllowUserToDeleteRows = false;
            this.m_Errors.AllowUserToResizeRows = false;
            this.m_Errors.AutoGenerateColumns = false;
            this.m_Errors.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.m_Errors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_Errors.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_Errors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_Errors.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.strSeverityTextDataGridViewTextBoxColumn,
            this.usNodeIDDataGridViewTextBoxColumn,
            this.strPositionDataGridViewTextBoxColumn,
            this.usErrorCodeDataGridViewTextBoxColumn,
            this.strMessageDataGridViewTextBoxColumn});
            this.m_Errors.DataSource = this.bndErrors;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_Errors.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.m_Errors, "m_Errors");
            this.m_Errors.Name = "m_Errors";
            this.m_Errors.ReadOnly = true;
            this.m_Errors.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.m_Errors_CellFormatting);
            this.m_Errors.RowHeadersVisible = false;
            this.m_Errors.TabStop = false;
            // 
            // strSeverityTextDataGridViewTextBoxColumn
            // 
            this.strSeverityTextDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.strSeverityTextDataGridViewTextBoxColumn.DataPropertyName = "_strSeverityText";
            resources.ApplyResources(this.strSeverityTextDataGridViewTextBoxColumn, "strSeverityTextDataGridViewTextBoxColumn");
            this.strSeverityTextDataGridViewTextBoxColumn.Name = "strSeverityTextDataGridViewTextBoxColumn";
            this.strSeverityTextDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // usNodeIDDataGridViewTextBoxColumn
            // 
            this.usNodeIDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.usNodeIDDataGridViewTextBoxColumn.DataPropertyName = "_usNodeID";
            resources.ApplyResources(this.usNodeIDDataGridViewTextBoxColumn, "usNodeIDDataGridViewTextBoxColumn");
            this.usNodeIDDataGridViewTextBoxColumn.Name = "usNodeIDDataGridViewTextBoxColumn";
            this.usNodeIDDataGridViewTextBoxColumn.ReadOnly = true;
            this.usNodeIDDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // strPositionDataGridViewTextBoxColumn
            // 
            this.strPositionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.strPositionDataGridViewTextBoxColumn.DataPropertyName = "_strPosition";
            resources.ApplyResources(this.strPositionDataGridViewTextBoxColumn, "strPositionDataGridViewTextBoxColumn");
            this.strPositionDataGridViewTextBoxColumn.Name = "strPositionDataGridViewTextBoxColumn";
            this.strPositionDataGridViewTextBoxColumn.ReadOnly = true;
            this.strPositionDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // usErrorCodeDataGridViewTextBoxColumn
            // 
            this.usErrorCodeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.usErrorCodeDataGridViewTextBoxColumn.DataPropertyName = "_usErrorCode";
            resources.ApplyResources(this.usErrorCodeDataGridViewTextBoxColumn, "usErrorCodeDataGridViewTextBoxColumn");
            this.usErrorCodeDataGridViewTextBoxColumn.Name = "usErrorCodeDataGridViewTextBoxColumn";
            this.usErrorCodeDataGridViewTextBoxColumn.ReadOnly = true;
            this.usErrorCodeDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // strMessageDataGridViewTextBoxColumn
            // 
            this.strMessageDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.strMessageDataGridViewTextBoxColumn.DataPropertyName = "_strMessage";
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.strMessageDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.strMessageDataGridViewTextBoxColumn, "strMessageDataGridViewTextBoxColumn");
            this.strMessageDataGridViewTextBoxColumn.Name = "strMessageDataGridViewTextBoxColumn";
            this.strMessageDataGridViewTextBoxColumn.ReadOnly = true;
            this.strMessageDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // bndErrors
            // 
            this.bndErrors.DataSource = typeof(norlatia.CoBrickWrappers.Misc.IErrorItem);
            // 
            // ErrorListControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_Errors);
            this.Name = "ErrorListControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_Errors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bndErrors)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView m_Errors;
        private System.Windows.Forms.BindingSource bndErrors;
        private System.Windows.Forms.DataGridViewTextBoxColumn strSeverityTextDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn usNodeIDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn strPositionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn usErrorCodeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn strMessageDataGridViewTextBoxColumn;
    }
}
