namespace Phototastic.Common.Resources {
    /// <summary>
    ///   The strings of Phototastic.Common (AppResources.resx), looked up in the current UI culture.
    ///   It derives from the portable library's AppResources, so its callers also reach the library's strings (Size, Ok, Cancel...).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources : global::Galdaria.Common.Portable.Resources.AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static new global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Phototastic.Common.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static new global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string CouponCodeNotWorkingErrorMessage {
            get {
                return ResourceManager.GetString("CouponCodeNotWorkingErrorMessage", resourceCulture);
            }
        }
        
        public static string Cover {
            get {
                return ResourceManager.GetString("Cover", resourceCulture);
            }
        }
        
        public static string EnterTextPlaceholder {
            get {
                return ResourceManager.GetString("EnterTextPlaceholder", resourceCulture);
            }
        }
        
        public static string Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }
        
        public static string Horizontal {
            get {
                return ResourceManager.GetString("Horizontal", resourceCulture);
            }
        }
        
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        public static string InfoCaps {
            get {
                return ResourceManager.GetString("InfoCaps", resourceCulture);
            }
        }
        
        public static string NoInternetPleaseTryAgain {
            get {
                return ResourceManager.GetString("NoInternetPleaseTryAgain", resourceCulture);
            }
        }
        
        public static string Opacity {
            get {
                return ResourceManager.GetString("Opacity", resourceCulture);
            }
        }
        
        public static string ProblemWithPurchase {
            get {
                return ResourceManager.GetString("ProblemWithPurchase", resourceCulture);
            }
        }
        
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }
        
        public static string ReallyWithQuestion {
            get {
                return ResourceManager.GetString("ReallyWithQuestion", resourceCulture);
            }
        }
        
        public static string ResizingCollageErrorMessage {
            get {
                return ResourceManager.GetString("ResizingCollageErrorMessage", resourceCulture);
            }
        }
        
        public static string SorryProblemLoadingDesign {
            get {
                return ResourceManager.GetString("SorryProblemLoadingDesign", resourceCulture);
            }
        }
        
        public static string Square {
            get {
                return ResourceManager.GetString("Square", resourceCulture);
            }
        }
        
        public static string Story {
            get {
                return ResourceManager.GetString("Story", resourceCulture);
            }
        }
        
        public static string Timeline {
            get {
                return ResourceManager.GetString("Timeline", resourceCulture);
            }
        }
        
        public static string Tweet {
            get {
                return ResourceManager.GetString("Tweet", resourceCulture);
            }
        }
        
        public static string UnsavedChangesMessage {
            get {
                return ResourceManager.GetString("UnsavedChangesMessage", resourceCulture);
            }
        }
        
        public static string Vertical {
            get {
                return ResourceManager.GetString("Vertical", resourceCulture);
            }
        }
    }
}
