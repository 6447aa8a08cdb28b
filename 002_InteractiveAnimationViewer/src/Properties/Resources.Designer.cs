namespace InteractiveAnimationViewer.Properties {
    /// <summary>
    ///   Trieda pre lokalizáciu a pod.
    /// </summary>
    // Táto trieda bola vygenerovaná automaticky pomocou triedy StronglyTypedResourceBuilder
    // prostredníctvom nástroja, ako je ResGen alebo Visual Studio.
    // Ak chcete pridať alebo odstrániť člena, upravte svoj súbor .ResX a potom
    // spustite program ResGen znova alebo znova zostavte svoj Visual Studio projekt.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Vráti resource manager používaný touto triedou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("InteractiveAnimationViewer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Prepíše vlastnosť CurrentUICulture aktuálneho vlákna pre všetky
        ///   vyhľadávania prostriedkov pomocou tejto silne typizovanej triedy prostriedkov.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap _180_CW {
            get {
                object obj = ResourceManager.GetObject("_180_CW", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap anotherGame {
            get {
                object obj = ResourceManager.GetObject("anotherGame", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap close {
            get {
                object obj = ResourceManager.GetObject("close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dokument {
            get {
                object obj = ResourceManager.GetObject("dokument", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap endOfWork {
            get {
                object obj = ResourceManager.GetObject("endOfWork", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap FlipVertical {
            get {
                object obj = ResourceManager.GetObject("FlipVertical", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fullscreen {
            get {
                object obj = ResourceManager.GetObject("fullscreen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap help {
            get {
                object obj = ResourceManager.GetObject("help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap images {
            get {
                object obj = ResourceManager.GetObject("images", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap maximize {
            get {
                object obj = ResourceManager.GetObject("maximize", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap minimize {
            get {
                object obj = ResourceManager.GetObject("minimize", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap nadpis {
            get {
                object obj = ResourceManager.GetObject("nadpis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap normal {
            get {
                object obj = ResourceManager.GetObject("normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap normalscreen {
            get {
                object obj = ResourceManager.GetObject("normalscreen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap playAgain {
            get {
                object obj = ResourceManager.GetObject("playAgain", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap postava {
            get {
                object obj = ResourceManager.GetObject("postava", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ruzekLevy {
            get {
                object obj = ResourceManager.GetObject("ruzekLevy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ruzekPravy {
            get {
                object obj = ResourceManager.GetObject("ruzekPravy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap slovnik {
            get {
                object obj = ResourceManager.GetObject("slovnik", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap window_close {
            get {
                object obj = ResourceManager.GetObject("window_close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap zoom_in {
            get {
                object obj = ResourceManager.GetObject("zoom_in", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhľadá lokalizovaný prostriedok typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap zoom_out {
            get {
                object obj = ResourceManager.GetObject("zoom_out", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
