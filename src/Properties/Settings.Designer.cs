namespace FenroTia.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9" +
        ".0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int NumLines {
            get {
                return ((int)(this["NumLines"]));
            }
            set {
                this["NumLines"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("shift+ctrl+l+o")]
        public string ctrStrOpenWindow {
            get {
                return ((string)(this["ctrStrOpenWindow"]));
            }
            set {
                this["ctrStrOpenWindow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("shift+ctrl+l+c")]
        public string ctrStrCloseWindow {
            get {
                return ((string)(this["ctrStrCloseWindow"]));
            }
            set {
                this["ctrStrCloseWindow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("shift+ctrl+l+e")]
        public string ctrStrToggleEdit {
            get {
                return ((string)(this["ctrStrToggleEdit"]));
            }
            set {
                this["ctrStrToggleEdit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("shift+ctrl+Num_8")]
        public string ctrStrScrollUp {
            get {
                return ((string)(this["ctrStrScrollUp"]));
            }
            set {
                this["ctrStrScrollUp"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("shift+ctrl+Num_2")]
        public string ctrStrScrollDown {
            get {
                return ((string)(this["ctrStrScrollDown"]));
            }
            set {
                this["ctrStrScrollDown"] = value;
            }
        }
    }
}
