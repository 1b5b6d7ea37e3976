using System.Collections.Generic;
using System.Windows.Forms;
using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI
{
    public partial class ErrorListControl : UserControl
    {
        private List<IErrorItem> m_lstErrors;

		public ErrorListControl()
        {
			InitializeComponent();
		}

        public void Clear()
        {
            m_Errors.Rows.Clear();
        }

        public void BindingSourceClear()
        {
            this.bndErrors.Clear();
        }

        public void SuspendBinding()
        {
            this.bndErrors.SuspendBinding();
        }
        public void ResetBinding()
        {
            this.bndErrors.ResetBindings(false);
        }

        /// <summary>
        /// The first list becomes the data source; a later, different list replaces its contents,
        /// so that first instance is kept and changed. The same list again does nothing.
        /// </summary>
        public void SetErrorInformation(List<IErrorItem> lstErrors)
        {
			if (m_lstErrors == null) {
				m_lstErrors = lstErrors;
				bndErrors.DataSource = m_lstErrors;
			} else if (m_lstErrors != lstErrors) {
				// BindingSource.Clear empties m_lstErrors itself, since it is the data source.
				bndErrors.Clear();
				m_lstErrors.AddRange(lstErrors);
				bndErrors.ResetBindings(false);
			}
        }

        /// <summary>
        /// Mono finds a column's property by its place among IErrorItem's properties but reads
        /// the property at that place of the item's own class, and formats it with that
        /// property's converter; the cell gets the text of the property named.
        /// </summary>
        private void m_Errors_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            IErrorItem pItem = m_Errors.Rows[e.RowIndex].DataBoundItem as IErrorItem;
            if (pItem != null)
            {
                e.Value = System.Convert.ToString(System.ComponentModel.TypeDescriptor.GetProperties(typeof(IErrorItem))[m_Errors.Columns[e.ColumnIndex].DataPropertyName].GetValue(pItem));
                e.FormattingApplied = true;
            }
        }

	}
}
