/*
 * Holds two user-scoped settings, an external editor path and a selected layer id, both reached
 * through the shared Default instance. A value the user has not saved falls back to the value in
 * its DefaultSettingValue attribute.
 */
namespace IBookComposer.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single instance so that access from several threads is
        /// serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        internal Settings() {
        }
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\Program Files\\Adobe\\Adobe Photoshop CS2\\Photoshop.exe")]
        public string ExternalEditorPath {
            get {
                return ((string)(this["ExternalEditorPath"]));
            }
            set {
                // Assigning changes the value only in memory; ApplicationSettingsBase writes it to
                // the user's settings when Save is called.
                this["ExternalEditorPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSetting()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValue("11")]
        public int SelectedLayerID {
            get {
                // The stored value is cast to int, so it must hold an integer.
                return ((int)(this["SelectedLayerID"]));
            }
            set {
                this["SelectedLayerID"] = value;
            }
        }
    }
}
