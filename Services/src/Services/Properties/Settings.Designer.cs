namespace Services.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::Common.Types.RecentItemList<global::Common.Types.RecentProjectItem> RecentProjects {
            get {
                return ((global::Common.Types.RecentItemList<global::Common.Types.RecentProjectItem>)(this["RecentProjects"]));
            }
            set {
                this["RecentProjects"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::Common.Types.RecentItemList<global::Common.Types.RecentConnectionItem> RecentConnections {
            get {
                return ((global::Common.Types.RecentItemList<global::Common.Types.RecentConnectionItem>)(this["RecentConnections"]));
            }
            set {
                this["RecentConnections"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Samples\\SampleDatabaseProject\\SampleDatabaseProject.xmp")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string SampleProjectUri {
            get {
                return ((string)(this["SampleProjectUri"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("SampleDatabaseProject")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string SampleProjectName {
            get {
                return ((string)(this["SampleProjectName"]));
            }
            set {
                this["SampleProjectName"] = value;
            }
        }
    }
}
