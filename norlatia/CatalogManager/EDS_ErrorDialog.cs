using System.Collections.Generic;
using System.Windows.Forms;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Misc;

namespace norlatia.CatalogManager
{
    /// <summary>
    /// Lists the errors and warnings found while importing one EDS file into the catalog.
    /// </summary>
    public partial class EDS_ErrorDialog : Form
    {
        public EDS_ErrorDialog(ErrorInfoCoBricks pErrorInfo)
        {
            InitializeComponent();

            // Errors mean the device was not imported; warnings alone come with an imported one.
            // The object errors of the description count too, not only those of the engine.
            if (pErrorInfo.GetErrors().Count != 0)
            {
                Text = StringTbl.ERR_DLG_ERROR;
                m_lblMessage.Text = string.Format(Messages.ERMSG_CATA_DEV_IMPORT_ERROR, pErrorInfo._strCatalogKey);
            }
            else
            {
                Text = StringTbl.ERR_DLG_WARNING;
                m_lblMessage.Text = string.Format(Messages.ERMSG_CATA_DEV_IMPORT_WARNING, pErrorInfo._strCatalogKey);
            }

            ctrlErrorList.SetErrorInformation(new List<IErrorItem>(pErrorInfo));
        }
    }
}
