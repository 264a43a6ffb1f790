namespace Galdaria.Common.Portable.Resources {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически с помощью StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        protected AppResources() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Galdaria.Common.Portable.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string BackgroundsCaps {
            get {
                return ResourceManager.GetString("BackgroundsCaps", resourceCulture);
            }
        }
        
        public static string Basic {
            get {
                return ResourceManager.GetString("Basic", resourceCulture);
            }
        }
        
        public static string Blend {
            get {
                return ResourceManager.GetString("Blend", resourceCulture);
            }
        }
        
        public static string Blur {
            get {
                return ResourceManager.GetString("Blur", resourceCulture);
            }
        }
        
        public static string BlurAmount {
            get {
                return ResourceManager.GetString("BlurAmount", resourceCulture);
            }
        }
        
        public static string Brightness {
            get {
                return ResourceManager.GetString("Brightness", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CancelQuestion {
            get {
                return ResourceManager.GetString("CancelQuestion", resourceCulture);
            }
        }
        
        public static string CheckingForPurchasedPacks {
            get {
                return ResourceManager.GetString("CheckingForPurchasedPacks", resourceCulture);
            }
        }
        
        public static string Clarity {
            get {
                return ResourceManager.GetString("Clarity", resourceCulture);
            }
        }
        
        public static string ClaritySensitivity {
            get {
                return ResourceManager.GetString("ClaritySensitivity", resourceCulture);
            }
        }
        
        public static string CollageFramesCaps {
            get {
                return ResourceManager.GetString("CollageFramesCaps", resourceCulture);
            }
        }
        
        public static string CollagesCaps {
            get {
                return ResourceManager.GetString("CollagesCaps", resourceCulture);
            }
        }
        
        public static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }
        
        public static string ColorsCaps {
            get {
                return ResourceManager.GetString("ColorsCaps", resourceCulture);
            }
        }
        
        public static string ColorSource {
            get {
                return ResourceManager.GetString("ColorSource", resourceCulture);
            }
        }
        
        public static string Contrast {
            get {
                return ResourceManager.GetString("Contrast", resourceCulture);
            }
        }
        
        public static string Curvedness {
            get {
                return ResourceManager.GetString("Curvedness", resourceCulture);
            }
        }
        
        public static string Curves {
            get {
                return ResourceManager.GetString("Curves", resourceCulture);
            }
        }
        
        public static string DesignsCaps {
            get {
                return ResourceManager.GetString("DesignsCaps", resourceCulture);
            }
        }
        
        public static string EffectsCaps {
            get {
                return ResourceManager.GetString("EffectsCaps", resourceCulture);
            }
        }
        
        public static string Exposure {
            get {
                return ResourceManager.GetString("Exposure", resourceCulture);
            }
        }
        
        public static string FontsCaps {
            get {
                return ResourceManager.GetString("FontsCaps", resourceCulture);
            }
        }
        
        public static string Free {
            get {
                return ResourceManager.GetString("Free", resourceCulture);
            }
        }
        
        public static string GradientsCaps {
            get {
                return ResourceManager.GetString("GradientsCaps", resourceCulture);
            }
        }
        
        public static string GrayScale {
            get {
                return ResourceManager.GetString("GrayScale", resourceCulture);
            }
        }
        
        public static string HasNewerVersionAvailable {
            get {
                return ResourceManager.GetString("HasNewerVersionAvailable", resourceCulture);
            }
        }
        
        public static string Highlights {
            get {
                return ResourceManager.GetString("Highlights", resourceCulture);
            }
        }
        
        public static string HighlightsAndShadows {
            get {
                return ResourceManager.GetString("HighlightsAndShadows", resourceCulture);
            }
        }
        
        public static string HighPass {
            get {
                return ResourceManager.GetString("HighPass", resourceCulture);
            }
        }
        
        public static string Hue {
            get {
                return ResourceManager.GetString("Hue", resourceCulture);
            }
        }
        
        public static string Installed {
            get {
                return ResourceManager.GetString("Installed", resourceCulture);
            }
        }
        
        public static string InstallingWithDots {
            get {
                return ResourceManager.GetString("InstallingWithDots", resourceCulture);
            }
        }
        
        public static string Intensity {
            get {
                return ResourceManager.GetString("Intensity", resourceCulture);
            }
        }
        
        public static string IsDeprecatedProduct {
            get {
                return ResourceManager.GetString("IsDeprecatedProduct", resourceCulture);
            }
        }
        
        public static string IsPurchasedButNotInstalled {
            get {
                return ResourceManager.GetString("IsPurchasedButNotInstalled", resourceCulture);
            }
        }
        
        public static string IsSubscribedButNotInstalled {
            get {
                return ResourceManager.GetString("IsSubscribedButNotInstalled", resourceCulture);
            }
        }
        
        public static string LightLeaksCaps {
            get {
                return ResourceManager.GetString("LightLeaksCaps", resourceCulture);
            }
        }
        
        public static string MasksCaps {
            get {
                return ResourceManager.GetString("MasksCaps", resourceCulture);
            }
        }
        
        public static string NeedsInstall {
            get {
                return ResourceManager.GetString("NeedsInstall", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoiseReduction {
            get {
                return ResourceManager.GetString("NoiseReduction", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string Pastel {
            get {
                return ResourceManager.GetString("Pastel", resourceCulture);
            }
        }
        
        public static string Pending {
            get {
                return ResourceManager.GetString("Pending", resourceCulture);
            }
        }
        
        public static string PhotoFramesCaps {
            get {
                return ResourceManager.GetString("PhotoFramesCaps", resourceCulture);
            }
        }
        
        public static string Posterize {
            get {
                return ResourceManager.GetString("Posterize", resourceCulture);
            }
        }
        
        public static string Rotation {
            get {
                return ResourceManager.GetString("Rotation", resourceCulture);
            }
        }
        
        public static string Saturation {
            get {
                return ResourceManager.GetString("Saturation", resourceCulture);
            }
        }
        
        public static string Scale {
            get {
                return ResourceManager.GetString("Scale", resourceCulture);
            }
        }
        
        public static string Sensitivity {
            get {
                return ResourceManager.GetString("Sensitivity", resourceCulture);
            }
        }
        
        public static string Sepia {
            get {
                return ResourceManager.GetString("Sepia", resourceCulture);
            }
        }
        
        public static string Shadows {
            get {
                return ResourceManager.GetString("Shadows", resourceCulture);
            }
        }
        
        public static string Sharpen {
            get {
                return ResourceManager.GetString("Sharpen", resourceCulture);
            }
        }
        
        public static string SharpenAmount {
            get {
                return ResourceManager.GetString("SharpenAmount", resourceCulture);
            }
        }
        
        public static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        
        public static string Smoothness {
            get {
                return ResourceManager.GetString("Smoothness", resourceCulture);
            }
        }
        
        public static string StickersCaps {
            get {
                return ResourceManager.GetString("StickersCaps", resourceCulture);
            }
        }
        
        public static string Straighten {
            get {
                return ResourceManager.GetString("Straighten", resourceCulture);
            }
        }
        
        public static string Temperature {
            get {
                return ResourceManager.GetString("Temperature", resourceCulture);
            }
        }
        
        public static string TemperatureAndTint {
            get {
                return ResourceManager.GetString("TemperatureAndTint", resourceCulture);
            }
        }
        
        public static string TextBackgroundsCaps {
            get {
                return ResourceManager.GetString("TextBackgroundsCaps", resourceCulture);
            }
        }
        
        public static string Tile {
            get {
                return ResourceManager.GetString("Tile", resourceCulture);
            }
        }
        
        public static string Tint {
            get {
                return ResourceManager.GetString("Tint", resourceCulture);
            }
        }
        
        public static string UpdatePacksCaps {
            get {
                return ResourceManager.GetString("UpdatePacksCaps", resourceCulture);
            }
        }
        
        public static string UpdatingXPack {
            get {
                return ResourceManager.GetString("UpdatingXPack", resourceCulture);
            }
        }
        
        public static string Vignette {
            get {
                return ResourceManager.GetString("Vignette", resourceCulture);
            }
        }
        
        public static string WantToCancelUpdateMessage {
            get {
                return ResourceManager.GetString("WantToCancelUpdateMessage", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
