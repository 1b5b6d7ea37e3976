namespace norlatia.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=.\\SQLEXPRESS;AttachDbFilename=|DataDirectory|\\Resources\\AccTypes.mdf;Integrated Security=True;User Instance=True")]
        public string AccTypesConnectionString {
            get {
                return ((string)(this["AccTypesConnectionString"]));
            }
            set {
                this["AccTypesConnectionString"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string AddDeviceFolder {
            get {
                return ((string)(this["AddDeviceFolder"]));
            }
            set {
                this["AddDeviceFolder"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MetaInfo")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MetaInfoDirectory {
            get {
                return ((string)(this["MetaInfoDirectory"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TempCatalog")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TempCatalogName {
            get {
                return ((string)(this["TempCatalogName"]));
            }
            set {
                this["TempCatalogName"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ImageList.dat")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ImageListFile {
            get {
                return ((string)(this["ImageListFile"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ExportDeviceFolder {
            get {
                return ((string)(this["ExportDeviceFolder"]));
            }
            set {
                this["ExportDeviceFolder"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ExportCatalogFolder {
            get {
                return ((string)(this["ExportCatalogFolder"]));
            }
            set {
                this["ExportCatalogFolder"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ImportCatalogFolder {
            get {
                return ((string)(this["ImportCatalogFolder"]));
            }
            set {
                this["ImportCatalogFolder"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("EDS files (*.eds)|*.eds|DCF files (*.dcf)|*.dcf|EDS or DCF files(*.eds;*.dcf)|*.e" +
            "ds;*.dcf")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InputFileTypeFilter {
            get {
                return ((string)(this["InputFileTypeFilter"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>ico</string>
  <string>bmp</string>
  <string>png</string>
  <string>jpg</string>
  <string>gif</string>
  <string>jpeg</string>
</ArrayOfString>")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection IconExtention {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["IconExtention"]));
            }
            set {
                this["IconExtention"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool InitiallyFlatView {
            get {
                return ((bool)(this["InitiallyFlatView"]));
            }
            set {
                this["InitiallyFlatView"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("678, 704")]
        public global::System.Drawing.Size CatalogFormSize {
            get {
                return ((global::System.Drawing.Size)(this["CatalogFormSize"]));
            }
            set {
                this["CatalogFormSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Drawing.Point CatalogFormLocation {
            get {
                return ((global::System.Drawing.Point)(this["CatalogFormLocation"]));
            }
            set {
                this["CatalogFormLocation"] = value;
            }
        }
    }
}
