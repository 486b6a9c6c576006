namespace ThunderboltVisualScrutinizer.Properties {
    
    
    /// <summary>
    /// User settings; none has a default, so MainForm.InitSettings fills them on first run.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Font ObjectInfoFont {
            get {
                return ((global::System.Drawing.Font)(this["ObjectInfoFont"]));
            }
            set {
                this["ObjectInfoFont"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Font MainViewFont {
            get {
                return ((global::System.Drawing.Font)(this["MainViewFont"]));
            }
            set {
                this["MainViewFont"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string SaveFilePath {
            get {
                return ((string)(this["SaveFilePath"]));
            }
            set {
                this["SaveFilePath"] = value;
            }
        }
    }
}
