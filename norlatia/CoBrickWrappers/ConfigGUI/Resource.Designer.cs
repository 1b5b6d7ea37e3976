namespace norlatia.CoBrickWrappers.ConfigGUI
{
    /// <summary>
    /// 進捗表示などの文字列リソース
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resource
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal Resource()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("norlatia.CoBrickWrappers.ConfigGUI.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string NON_EXISTENT
        {
            get
            {
                return ResourceManager.GetString("NON_EXISTENT", resourceCulture);
            }
        }

        internal static string PROG_COL_MAPPEDOBJ
        {
            get
            {
                return ResourceManager.GetString("PROG_COL_MAPPEDOBJ", resourceCulture);
            }
        }

        internal static string PROG_CRE_OBJLST
        {
            get
            {
                return ResourceManager.GetString("PROG_CRE_OBJLST", resourceCulture);
            }
        }

        internal static string PROG_LOAD_OBJDATA
        {
            get
            {
                return ResourceManager.GetString("PROG_LOAD_OBJDATA", resourceCulture);
            }
        }

        internal static string PROG_SCAN_PDO
        {
            get
            {
                return ResourceManager.GetString("PROG_SCAN_PDO", resourceCulture);
            }
        }

        internal static string PROG_UPD_OBJLST
        {
            get
            {
                return ResourceManager.GetString("PROG_UPD_OBJLST", resourceCulture);
            }
        }

        internal static string TERM_DATATYPE_BIT
        {
            get
            {
                return ResourceManager.GetString("TERM_DATATYPE_BIT", resourceCulture);
            }
        }

        internal static string TERM_DATATYPE_BYTE
        {
            get
            {
                return ResourceManager.GetString("TERM_DATATYPE_BYTE", resourceCulture);
            }
        }

        internal static string TERM_DATATYPE_DWORD
        {
            get
            {
                return ResourceManager.GetString("TERM_DATATYPE_DWORD", resourceCulture);
            }
        }

        internal static string TERM_DATATYPE_WORD
        {
            get
            {
                return ResourceManager.GetString("TERM_DATATYPE_WORD", resourceCulture);
            }
        }
    }
}
