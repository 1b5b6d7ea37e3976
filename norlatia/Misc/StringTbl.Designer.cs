namespace norlatia.Misc {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class StringTbl {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringTbl() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("norlatia.Misc.StringTbl", typeof(StringTbl).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string NORLATIA_DriverName {
            get {
                return ResourceManager.GetString("NORLATIA_DriverName", resourceCulture);
            }
        }

        internal static string NORLATIA_ABOUT {
            get {
                return ResourceManager.GetString("NORLATIA_ABOUT", resourceCulture);
            }
        }
        
        internal static string About_Name {
            get {
                return ResourceManager.GetString("About_Name", resourceCulture);
            }
        }

        internal static string About_Caption {
            get {
                return ResourceManager.GetString("About_Caption", resourceCulture);
            }
        }

        internal static string About_Company {
            get {
                return ResourceManager.GetString("About_Company", resourceCulture);
            }
        }

        internal static string About_Copyright {
            get {
                return ResourceManager.GetString("About_Copyright", resourceCulture);
            }
        }

        internal static string About_Description {
            get {
                return ResourceManager.GetString("About_Description", resourceCulture);
            }
        }

        internal static string About_FileVersion {
            get {
                return ResourceManager.GetString("About_FileVersion", resourceCulture);
            }
        }

        
        internal static string Hex {
            get {
                return ResourceManager.GetString("Hex", resourceCulture);
            }
        }

        internal static string String2 {
            get {
                return ResourceManager.GetString("String2", resourceCulture);
            }
        }
        
        internal static string Term_Empty {
            get {
                return ResourceManager.GetString("Term_Empty", resourceCulture);
            }
        }
        
        internal static string Term_Bit {
            get {
                return ResourceManager.GetString("Term_Bit", resourceCulture);
            }
        }
        
        internal static string Term_Byte {
            get {
                return ResourceManager.GetString("Term_Byte", resourceCulture);
            }
        }
        
        internal static string Term_Word {
            get {
                return ResourceManager.GetString("Term_Word", resourceCulture);
            }
        }
        
        internal static string Term_DWord {
            get {
                return ResourceManager.GetString("Term_DWord", resourceCulture);
            }
        }
        
        internal static string Term_Long {
            get {
                return ResourceManager.GetString("Term_Long", resourceCulture);
            }
        }
        
        internal static string Term_NotExist {
            get {
                return ResourceManager.GetString("Term_NotExist", resourceCulture);
            }
        }
        
        internal static string Term_Unused {
            get {
                return ResourceManager.GetString("Term_Unused", resourceCulture);
            }
        }
        
        internal static string HEADER_Kbps {
            get {
                return ResourceManager.GetString("HEADER_Kbps", resourceCulture);
            }
        }
        
        internal static string HEADER_NodeID {
            get {
                return ResourceManager.GetString("HEADER_NodeID", resourceCulture);
            }
        }
        
        internal static string HEADER_RevNo {
            get {
                return ResourceManager.GetString("HEADER_RevNo", resourceCulture);
            }
        }
        
        internal static string HEADER_Vendor {
            get {
                return ResourceManager.GetString("HEADER_Vendor", resourceCulture);
            }
        }
        
        internal static string CATA_COMPILE {
            get {
                return ResourceManager.GetString("CATA_COMPILE", resourceCulture);
            }
        }
        
        internal static string CATA_RECOVER {
            get {
                return ResourceManager.GetString("CATA_RECOVER", resourceCulture);
            }
        }
        
        internal static string CATA_IMPORTDLG_SEL_COL {
            get {
                return ResourceManager.GetString("CATA_IMPORTDLG_SEL_COL", resourceCulture);
            }
        }
        
        internal static string CATA_TREE_TOP_ITEM {
            get {
                return ResourceManager.GetString("CATA_TREE_TOP_ITEM", resourceCulture);
            }
        }
        
        internal static string NORLATIA_CAPTION_FOR_PRINT {
            get {
                return ResourceManager.GetString("NORLATIA_CAPTION_FOR_PRINT", resourceCulture);
            }
        }
        
        internal static string ERR_SYNC_TIME {
            get {
                return ResourceManager.GetString("ERR_SYNC_TIME", resourceCulture);
            }
        }
        
        internal static string DT_Boolean {
            get {
                return ResourceManager.GetString("DT_Boolean", resourceCulture);
            }
        }
        
        internal static string DT_Integer8 {
            get {
                return ResourceManager.GetString("DT_Integer8", resourceCulture);
            }
        }
        
        internal static string DT_Integer16 {
            get {
                return ResourceManager.GetString("DT_Integer16", resourceCulture);
            }
        }
        
        internal static string DT_Integer24 {
            get {
                return ResourceManager.GetString("DT_Integer24", resourceCulture);
            }
        }
        
        internal static string DT_Integer32 {
            get {
                return ResourceManager.GetString("DT_Integer32", resourceCulture);
            }
        }
        
        internal static string DT_Integer40 {
            get {
                return ResourceManager.GetString("DT_Integer40", resourceCulture);
            }
        }
        
        internal static string DT_Integer48 {
            get {
                return ResourceManager.GetString("DT_Integer48", resourceCulture);
            }
        }
        
        internal static string DT_Integer56 {
            get {
                return ResourceManager.GetString("DT_Integer56", resourceCulture);
            }
        }
        
        internal static string DT_Integer64 {
            get {
                return ResourceManager.GetString("DT_Integer64", resourceCulture);
            }
        }
        
        internal static string DT_Unsigned8 {
            get {
                return ResourceManager.GetString("DT_Unsigned8", resourceCulture);
            }
        }
        
        internal static string DT_Unsigned16 {
            get {
                return ResourceManager.GetString("DT_Unsigned16", resourceCulture);
            }
        }
        
        internal static string DT_Unsigned24 {
            get {
                return ResourceManager.GetString("DT_Unsigned24", resourceCulture);
            }
        }
        
        internal static string DT_Unsigned32 {
            get {
                return ResourceManager.GetString("DT_Unsigned32", resourceCulture);
            }
        }
        
        internal static string DT_Unsigned40 {
            get {
                return ResourceManager.GetString("DT_Unsigned40", resourceCulture);
            }
        }
        
        internal static string DT_Unsigned48 {
            get {
                return ResourceManager.GetString("DT_Unsigned48", resourceCulture);
            }
        }
        
        internal static string DT_Unsigned56 {
            get {
                return ResourceManager.GetString("DT_Unsigned56", resourceCulture);
            }
        }
        
        internal static string DT_Unsigned64 {
            get {
                return ResourceManager.GetString("DT_Unsigned64", resourceCulture);
            }
        }
        
        internal static string DT_Float {
            get {
                return ResourceManager.GetString("DT_Float", resourceCulture);
            }
        }
        
        internal static string DT_Float64 {
            get {
                return ResourceManager.GetString("DT_Float64", resourceCulture);
            }
        }
        
        internal static string DT_VisibleString {
            get {
                return ResourceManager.GetString("DT_VisibleString", resourceCulture);
            }
        }
        
        internal static string DT_OctetString {
            get {
                return ResourceManager.GetString("DT_OctetString", resourceCulture);
            }
        }
        
        internal static string DT_UnicodeString {
            get {
                return ResourceManager.GetString("DT_UnicodeString", resourceCulture);
            }
        }
        
        internal static string DT_TimeOfDay {
            get {
                return ResourceManager.GetString("DT_TimeOfDay", resourceCulture);
            }
        }
        
        internal static string DT_TimeSpan {
            get {
                return ResourceManager.GetString("DT_TimeSpan", resourceCulture);
            }
        }
        
        internal static string DT_BitString {
            get {
                return ResourceManager.GetString("DT_BitString", resourceCulture);
            }
        }
        
        internal static string DT_Domain {
            get {
                return ResourceManager.GetString("DT_Domain", resourceCulture);
            }
        }
        
        internal static string DT_Reserved {
            get {
                return ResourceManager.GetString("DT_Reserved", resourceCulture);
            }
        }
        
        internal static string DT_UNKNOWN {
            get {
                return ResourceManager.GetString("DT_UNKNOWN", resourceCulture);
            }
        }
        
        internal static string Inst_EMCN {
            get {
                return ResourceManager.GetString("Inst_EMCN", resourceCulture);
            }
        }
        
        internal static string Inst_EMCM {
            get {
                return ResourceManager.GetString("Inst_EMCM", resourceCulture);
            }
        }
        
        internal static string Inst_DGMT {
            get {
                return ResourceManager.GetString("Inst_DGMT", resourceCulture);
            }
        }
        
        internal static string Inst_DGSL {
            get {
                return ResourceManager.GetString("Inst_DGSL", resourceCulture);
            }
        }
        
        internal static string SL_DLG_Input {
            get {
                return ResourceManager.GetString("SL_DLG_Input", resourceCulture);
            }
        }
        
        internal static string SL_DLG_Output {
            get {
                return ResourceManager.GetString("SL_DLG_Output", resourceCulture);
            }
        }
        
        internal static string Inst_SDOR {
            get {
                return ResourceManager.GetString("Inst_SDOR", resourceCulture);
            }
        }
        
        internal static string Inst_SDOW {
            get {
                return ResourceManager.GetString("Inst_SDOW", resourceCulture);
            }
        }
        
        internal static string ACC_CONST {
            get {
                return ResourceManager.GetString("ACC_CONST", resourceCulture);
            }
        }
        
        internal static string ACC_READONLY {
            get {
                return ResourceManager.GetString("ACC_READONLY", resourceCulture);
            }
        }
        
        internal static string ACC_WRITEONLY {
            get {
                return ResourceManager.GetString("ACC_WRITEONLY", resourceCulture);
            }
        }
        
        internal static string ACC_READWRITE {
            get {
                return ResourceManager.GetString("ACC_READWRITE", resourceCulture);
            }
        }
        
        internal static string ACC_PDORONLY {
            get {
                return ResourceManager.GetString("ACC_PDORONLY", resourceCulture);
            }
        }
        
        internal static string ACC_PDOWONLY {
            get {
                return ResourceManager.GetString("ACC_PDOWONLY", resourceCulture);
            }
        }
        
        internal static string ACC_UNKNOWN {
            get {
                return ResourceManager.GetString("ACC_UNKNOWN", resourceCulture);
            }
        }
        
        internal static string RangeFormat {
            get {
                return ResourceManager.GetString("RangeFormat", resourceCulture);
            }
        }
        
        internal static string TitleInput {
            get {
                return ResourceManager.GetString("TitleInput", resourceCulture);
            }
        }
        
        internal static string TitleRange {
            get {
                return ResourceManager.GetString("TitleRange", resourceCulture);
            }
        }
        
        internal static string Baudrate_Surfix {
            get {
                return ResourceManager.GetString("Baudrate_Surfix", resourceCulture);
            }
        }
        
        internal static string MSG_BOX_CAP_ERROR {
            get {
                return ResourceManager.GetString("MSG_BOX_CAP_ERROR", resourceCulture);
            }
        }
        
        internal static string MSG_BOX_CAP_INFO {
            get {
                return ResourceManager.GetString("MSG_BOX_CAP_INFO", resourceCulture);
            }
        }
        
        internal static string MSG_BOX_CAP_QUERY {
            get {
                return ResourceManager.GetString("MSG_BOX_CAP_QUERY", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_FileRev {
            get {
                return ResourceManager.GetString("CatalogDetail_FileRev", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_CreBy {
            get {
                return ResourceManager.GetString("CatalogDetail_CreBy", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_CreAt {
            get {
                return ResourceManager.GetString("CatalogDetail_CreAt", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_ModBy {
            get {
                return ResourceManager.GetString("CatalogDetail_ModBy", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_ModAt {
            get {
                return ResourceManager.GetString("CatalogDetail_ModAt", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_OrdCode {
            get {
                return ResourceManager.GetString("CatalogDetail_OrdCode", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_ProdName {
            get {
                return ResourceManager.GetString("CatalogDetail_ProdName", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_EDSDesc {
            get {
                return ResourceManager.GetString("CatalogDetail_EDSDesc", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_EDSVer {
            get {
                return ResourceManager.GetString("CatalogDetail_EDSVer", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_VendCode {
            get {
                return ResourceManager.GetString("CatalogDetail_VendCode", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_VendName {
            get {
                return ResourceManager.GetString("CatalogDetail_VendName", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_RevNum {
            get {
                return ResourceManager.GetString("CatalogDetail_RevNum", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_ProdCode {
            get {
                return ResourceManager.GetString("CatalogDetail_ProdCode", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_Key {
            get {
                return ResourceManager.GetString("CatalogDetail_Key", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_PDO {
            get {
                return ResourceManager.GetString("CatalogDetail_PDO", resourceCulture);
            }
        }
        
        internal static string CatalogDetail_Baudrate {
            get {
                return ResourceManager.GetString("CatalogDetail_Baudrate", resourceCulture);
            }
        }
        
        internal static string Header_Unspecified {
            get {
                return ResourceManager.GetString("Header_Unspecified", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_YES {
            get {
                return ResourceManager.GetString("OVERVIEW_YES", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_NO {
            get {
                return ResourceManager.GetString("OVERVIEW_NO", resourceCulture);
            }
        }
        
        internal static string OBLIST_FORCE_AFTER {
            get {
                return ResourceManager.GetString("OBLIST_FORCE_AFTER", resourceCulture);
            }
        }
        
        internal static string OBLIST_FORCE_BEFORE {
            get {
                return ResourceManager.GetString("OBLIST_FORCE_BEFORE", resourceCulture);
            }
        }
        
        internal static string OBLIST_FORCE_CONFIGURED {
            get {
                return ResourceManager.GetString("OBLIST_FORCE_CONFIGURED", resourceCulture);
            }
        }
        
        internal static string OBLIST_FORCE_DEFAULT {
            get {
                return ResourceManager.GetString("OBLIST_FORCE_DEFAULT", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_TPDO {
            get {
                return ResourceManager.GetString("ERR_DLG_TPDO", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_RPDO {
            get {
                return ResourceManager.GetString("ERR_DLG_RPDO", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_PDO_MAPP {
            get {
                return ResourceManager.GetString("ERR_DLG_PDO_MAPP", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_INFO {
            get {
                return ResourceManager.GetString("ERR_DLG_INFO", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_WARNING {
            get {
                return ResourceManager.GetString("ERR_DLG_WARNING", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_ERROR {
            get {
                return ResourceManager.GetString("ERR_DLG_ERROR", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_FATALERROR {
            get {
                return ResourceManager.GetString("ERR_DLG_FATALERROR", resourceCulture);
            }
        }

        internal static string ERR_DLG_NO_NODEID {
            get {
                return ResourceManager.GetString("ERR_DLG_NO_NODEID", resourceCulture);
            }
        }
        
        internal static string Module_ID {
            get {
                return ResourceManager.GetString("Module_ID", resourceCulture);
            }
        }
        
        internal static string OBJ_BYTE {
            get {
                return ResourceManager.GetString("OBJ_BYTE", resourceCulture);
            }
        }
        
        internal static string OBJ_WORD {
            get {
                return ResourceManager.GetString("OBJ_WORD", resourceCulture);
            }
        }
        
        internal static string OBJ_DWORD {
            get {
                return ResourceManager.GetString("OBJ_DWORD", resourceCulture);
            }
        }
        
        internal static string OBJ {
            get {
                return ResourceManager.GetString("OBJ", resourceCulture);
            }
        }
        
        internal static string OBJLIST_NO {
            get {
                return ResourceManager.GetString("OBJLIST_NO", resourceCulture);
            }
        }
        
        internal static string OBJLIST_YES {
            get {
                return ResourceManager.GetString("OBJLIST_YES", resourceCulture);
            }
        }
        
        internal static string OBJLIST_RO {
            get {
                return ResourceManager.GetString("OBJLIST_RO", resourceCulture);
            }
        }
        
        internal static string OBJLIST_WO {
            get {
                return ResourceManager.GetString("OBJLIST_WO", resourceCulture);
            }
        }
        
        internal static string OBJLIST_RW {
            get {
                return ResourceManager.GetString("OBJLIST_RW", resourceCulture);
            }
        }
        
        internal static string OBJLIST_MAP {
            get {
                return ResourceManager.GetString("OBJLIST_MAP", resourceCulture);
            }
        }
        
        internal static string OBJLIST_NMAP {
            get {
                return ResourceManager.GetString("OBJLIST_NMAP", resourceCulture);
            }
        }
        
        internal static string OBJLIST_NV {
            get {
                return ResourceManager.GetString("OBJLIST_NV", resourceCulture);
            }
        }
        
        internal static string OBJ_BIT {
            get {
                return ResourceManager.GetString("OBJ_BIT", resourceCulture);
            }
        }
        
        internal static string OBJ_ULONG {
            get {
                return ResourceManager.GetString("OBJ_ULONG", resourceCulture);
            }
        }
        
        internal static string OBJLIST_COMM {
            get {
                return ResourceManager.GetString("OBJLIST_COMM", resourceCulture);
            }
        }
        
        internal static string OBJLIST_MANU {
            get {
                return ResourceManager.GetString("OBJLIST_MANU", resourceCulture);
            }
        }
        
        internal static string OBJLIST_PRO {
            get {
                return ResourceManager.GetString("OBJLIST_PRO", resourceCulture);
            }
        }
        
        internal static string OBJLIST_ERR_RO {
            get {
                return ResourceManager.GetString("OBJLIST_ERR_RO", resourceCulture);
            }
        }
        
        internal static string OBJLIST_FIXED {
            get {
                return ResourceManager.GetString("OBJLIST_FIXED", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_OBJECT {
            get {
                return ResourceManager.GetString("ERR_DLG_OBJECT", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_MOD_OBJECT {
            get {
                return ResourceManager.GetString("ERR_DLG_MOD_OBJECT", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_OBJECT_Fixed_Mod {
            get {
                return ResourceManager.GetString("ERR_DLG_OBJECT_Fixed_Mod", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_OBJECT_Fixed_Mod_NoArray {
            get {
                return ResourceManager.GetString("ERR_DLG_OBJECT_Fixed_Mod_NoArray", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_OBJECT_NoArray {
            get {
                return ResourceManager.GetString("ERR_DLG_OBJECT_NoArray", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_PDO_COB_ID {
            get {
                return ResourceManager.GetString("ERR_DLG_PDO_COB_ID", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_CIA_PROFILE {
            get {
                return ResourceManager.GetString("ERR_DLG_CIA_PROFILE", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_OUTPUT {
            get {
                return ResourceManager.GetString("ERR_DLG_OUTPUT", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_INPUT {
            get {
                return ResourceManager.GetString("ERR_DLG_INPUT", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_COB_ID {
            get {
                return ResourceManager.GetString("ERR_DLG_COB_ID", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_CATALOG_KEY {
            get {
                return ResourceManager.GetString("ERR_DLG_CATALOG_KEY", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_PITYPE {
            get {
                return ResourceManager.GetString("ERR_DLG_PITYPE", resourceCulture);
            }
        }
        
        internal static string ERR_DLG_NVTYPE {
            get {
                return ResourceManager.GetString("ERR_DLG_NVTYPE", resourceCulture);
            }
        }
        
        internal static string MODEL_CHANGE_BAUDRATE {
            get {
                return ResourceManager.GetString("MODEL_CHANGE_BAUDRATE", resourceCulture);
            }
        }
        
        internal static string MOD_PDO_INFO_NULL {
            get {
                return ResourceManager.GetString("MOD_PDO_INFO_NULL", resourceCulture);
            }
        }
        
        internal static string MOD_CHANNEL_SELECTOR {
            get {
                return ResourceManager.GetString("MOD_CHANNEL_SELECTOR", resourceCulture);
            }
        }
        
        internal static string MODEL_CHANGE_SYNC {
            get {
                return ResourceManager.GetString("MODEL_CHANGE_SYNC", resourceCulture);
            }
        }
        
        internal static string MT_DLG_SYNC_ENABLE_LT4 {
            get {
                return ResourceManager.GetString("MT_DLG_SYNC_ENABLE_LT4", resourceCulture);
            }
        }
    }
}
