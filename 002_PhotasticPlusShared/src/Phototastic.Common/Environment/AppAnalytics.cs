/*
 * Turns app events into named analytics events. Each event carries string key/value properties and
 * goes through Analytics.AddEvent, either as one key/value pair or as a dictionary. Most event
 * names come from EventType.ToString(), so renaming an enum member renames the event that is sent.
 * LogPageTime and the dictionary overload of LogCollageState catch their own exceptions and pass
 * them to Dbg.BreakAndLog. The subscription methods read PackName, DesignId and SourcePage from
 * CommonAppEnvironment.Current; DesignAssetExtension.SetTemplate sets the first two when a design
 * is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Extensions;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Logging;

namespace Phototastic.Common.Environment
{
    public class AppAnalytics
    {
        /// <summary>
        /// One property key shared by the success/fail helpers, LogRecentCollageLoaded and
        /// LogAdSetup, so all of them report the outcome under the same name.
        /// </summary>
        private const string Success = "Success";

        /// <summary>
        /// Sends a NavigatedFrom event. Any exception from building or sending it is logged through
        /// Dbg.BreakAndLog and not passed to the caller.
        /// </summary>
        public void LogPageTime(string pageName, string sourcePage, int seconds, string navigationMode)
        {
            try
            {
                // A null stack trace falls back to an empty array, and the next line turns that
                // into an empty string.
                var stacktrace = System.Environment.StackTrace?.Split('\n') ?? new string[0];
                // Next's upper bound is exclusive, so the index is always valid: with 5 lines,
                // Next(0, 5) returns 0 to 4.
                var randomStack = stacktrace.Length > 0 ? stacktrace[new Random().Next(0, stacktrace.Length)] : "";
                var values = new Dictionary<string, string>
                {
                    { "PageName", pageName },
                    { "TargetPageName", sourcePage },
                    { "RandomStack", randomStack},
                    { "TimeInSeconds", seconds.ToString()},
                    { "NavigationMode", navigationMode}
                };
                Analytics.AddEvent("NavigatedFrom", values);
            }
            catch (Exception e)
            {
                Dbg.BreakAndLog(e);
            }
        }

        public void LogLifeCycleEvent(string eventName)
        {
            Analytics.AddEvent(EventType.LifeCycle.ToString(), "EventName", eventName);
        }

        /// <summary>
        /// A null exception is reported with the message "??" instead of throwing.
        /// </summary>
        public void LogAssetLoadFail(string assetName, Exception ex)
        {
            var values = new Dictionary<string, string>
            {
                { "AssetName", assetName },
                { "Message", ex?.Message ?? "??" },
            };
            Analytics.AddEvent("AssetLoadFail", values);
        }

        public void LogImageLoad(string stage, string fileType, bool isSuccess)
        {
            Analytics.AddEvent(
                EventType.ImageLoad.ToString(),
                new Dictionary<string, string>
                {
                    { "Stage", stage },
                    { "FileType", fileType },
                    { "IsSuccess", isSuccess.ToString() },
                });
        }

        /// <summary>
        /// A null state sends a WasNull marker instead of reading its fields. Otherwise each
        /// dimension is cast to int, which truncates: a width of 1080.7 is sent as "1080".
        /// </summary>
        public void LogCollageState(string where, CollageState state)
        {
            if (state == null)
            {
                Analytics.AddEvent(
                    EventType.CollageState.ToString(),
                    new Dictionary<string, string>
                    {
                        { "WasNull", "True" },
                        { "Where", where }
                    });
            }
            else
            {
                Analytics.AddEvent(
                    EventType.CollageState.ToString(),
                    new Dictionary<string, string>
                    {
                        {"Name", state.Name},
                        { "Where", where },
                        { "Width", ((int)state.Width).ToString() },
                        { "Height", ((int)state.Height).ToString() },
                        { "SizeFactor", ((int)state.SizeFactor).ToString() },
                        { "StrokeWidth", ((int)state.StrokeWidth).ToString() },
                    });
            }
        }

        /// <summary>
        /// The SizeType name becomes the property key and the value is formatted as width x height,
        /// for example "1920x1080".
        /// </summary>
        public void LogSize(SizeType sizeType, int width, int height)
        {
            Analytics.AddEvent(
                EventType.Size.ToString(),
                sizeType.ToString(),
                $"{width}x{height}");
        }

        /// <summary>
        /// Dereferences ex, so it must not be null. The exception type, message and dimensions are
        /// joined into a single property value.
        /// </summary>
        public void LogBitmapDrawError(Exception ex, int width, int height)
        {
            Analytics.AddEvent(
                EventType.BitmapDrawError.ToString(),
                "Dimensions",
                $"Exception {ex.GetType().Name}: {ex.Message}, {width}x{height}");
        }

        public void LogTooLargeSize(string where)
        {
            Analytics.AddEvent(
                EventType.PixelSize.ToString(),
                new Dictionary<string, string>
                {
                    { "Where", where }
                });
        }

        public void LogFeatureUsed(string feature)
        {
            Analytics.AddEvent(
                EventType.FeatureUsed.ToString(),
                new Dictionary<string, string>
                {
                    { "Feature", feature }
                });
        }

        public void LogSuccessOrFail(EventType type, bool success)
        {
            Analytics.AddEvent(type.ToString(), Success, success.ToString());
        }

        public void LogSuccess(EventType type)
        {
            Analytics.AddEvent(type.ToString(), Success, true.ToString());
        }

        /// <summary>
        /// AdditionalInfo is added only when it is non-null, so an empty string is still sent.
        /// </summary>
        public void LogFail(EventType type, string additionalInfo = null)
        {
            var values = new Dictionary<string, string>
            {
                {Success, false.ToString()}
            };
            if (additionalInfo != null)
            {
                values["AdditionalInfo"] = additionalInfo;
            }
            Analytics.AddEvent(type.ToString(), values);
        }

        public void LogTemplateSelected(string name)
        {
            Analytics.AddEvent("NormalCollageTemplateSelected", "TemplateName", name);
        }

        public void LogEvent(EventType type, string key, string value)
        {
            Analytics.AddEvent(type.ToString(), key, value);
        }

        public void LogEvent(EventType type, Dictionary<string,string> values)
        {
            Analytics.AddEvent(type.ToString(), values);
        }

        /// <summary>
        /// When memberName is omitted, the compiler fills it with the calling member's name.
        /// </summary>
        public void LogHandledException(Exception ex, [CallerMemberName] string memberName = "")
        {
            Analytics.AddHandledExceptionEvent(ex, memberName);
        }

        public void LogRecentCollageLoaded(bool success)
        {
            Analytics.AddEvent(
                "RecentCollageLoaded",
                Success, success.ToString());
        }

        public void LogPurchaseStatus(bool wasPaid, bool wasDownloaded, string sourcePage, string productId,
            string productName)
        {
            var features = new Dictionary<string, string>
            {
                {"SourcePage", sourcePage},
                {"IsPaidProduct", wasPaid.ToString()},
                {"IsDownloaded", wasDownloaded.ToString()},
                {"ProductId", productId},
                {"ProductName", productName}
            };
            Analytics.AddEvent("PurchaseDialogClosed", features);
        }

        public void LogAssetSelected(AssetType assetType, string packName)
        {
            Analytics.AddEvent(
                "AssetSelected",
                new Dictionary<string, string>
                {
                    {"AssetType", assetType.ToString()},
                    {"PackName", packName}
                });
        }

        /// <summary>
        /// Summarises a saved collage. It counts tiles that have images or colours, and stickers
        /// and texts among the overlays. Brushes are reported by type name, and a missing frame
        /// state gives "Null". AspectRatio is Width / Height passed through GetAspect. Any
        /// exception while building the dictionary is logged through Dbg.BreakAndLog, and in that
        /// case no event is sent.
        /// </summary>
        public void LogCollageState(CollageState state, string designSourceAssetContainerName)
        {
            try
            {
                var values = new Dictionary<string, string>
                {
                    { "NumTilesWithPhotos", state.TileStates.Count(t => t.HasImage).ToString() },
                    { "NumTilesWithColors", state.TileStates.Count(t => t.HasColorOrGradient).ToString() },
                    { "NumStickers", state.OverlayStates.Count(o => o is StickerState).ToString() },
                    { "NumTexts", state.OverlayStates.Count(o => o is TextState).ToString() },
                    { "BackgroundOrigin", state.BackgroundBrushOrigin.ToString() },
                    { "BackgroundType", GetBrushTypeName(state.BackgroundBrush) },
                    { "FrameType", GetBrushTypeName(state.CollageFrameState?.FrameBrush) },
                    { "IsNormalCollage", state.IsNormalCollage.ToString() },
                    { "DesignSourceAssetContainerName", designSourceAssetContainerName },
                    { "AspectRatio", (state.Width / state.Height).GetAspect().ToString() },
                    { "Width", state.Width.ToString() },
                    { "Height", state.Height.ToString() }
                };
                Analytics.AddEvent("SavedCollage", values);
            }
            catch (Exception e)
            {
                Dbg.BreakAndLog(e);
            }
        }

        /// <summary>
        /// Sends three reports in order: a PurchaseException event with the message, the stack
        /// trace ("null" when there is none) and the caller; a handled-exception event; and a debug
        /// log.
        /// </summary>
        public void LogPurchaseException(Exception ex, [CallerMemberName] string memberName = "")
        {
            var dictionary = new Dictionary<string, string>
            {
                {"Message", ex.Message},
                {"Stacktrace", ex.StackTrace?.ToString() ?? "null"},
                {"Caller", memberName}
            };
            Analytics.AddEvent("PurchaseException", dictionary);
            // memberName is not passed on here, so the handled-exception event records this
            // method's own name. The original caller appears only in the Caller property above.
            LogHandledException(ex);
            Dbg.BreakAndLog(ex);
        }

        /// <summary>
        /// The caller's what becomes the property key. A null key would make the dictionary
        /// initializer throw.
        /// </summary>
        public void LogDeviceInfo(string what, string value)
        {
            var dictionary = new Dictionary<string, string>
            {
                {what, value}
            };

            Analytics.AddEvent("DeviceInformation", dictionary);
        }

        /// <summary>
        /// Returns the brush's runtime type name, or "Null" when the brush is null.
        /// </summary>
        private static string GetBrushTypeName(Galdaria.Common.Portable.Brushes.Color.SerializableBrushWithEffect brush) =>
            brush?.GetType()?.Name ?? "Null";

        public void LogSubscriptionDialogOpen(bool isSubscriptionActive, PurchaseProductOriginPage sourcePage,
            string country, string productType)
        {
            var dictionary = new Dictionary<string, string>
            {
                {"IsSubscriptionPurchased", isSubscriptionActive.ToString()},
                {"SourcePage", sourcePage.ToString()},
                {"Country", country}
            };
            AddDesignDetails(dictionary, sourcePage);
            // An active subscription is also reported as a SubscriptionStatus event through
            // LogSubscriptionPurchaseStatus.
            if (isSubscriptionActive)
            {
                LogSubscriptionPurchaseStatus(true, country, productType);
            }
        }

        /// <summary>
        /// Both branches send a SubscriptionStatus event. An active subscription adds the purchase
        /// country, the product type and design details for the current SourcePage. An inactive one
        /// adds only the expiry country.
        /// </summary>
        public void LogSubscriptionPurchaseStatus(bool isSubscriptionActive, string country, string productType = "Monthly")
        {
            var dictionary = new Dictionary<string, string>
            {
                {"Active Status", isSubscriptionActive.ToString()}
            };
            if (isSubscriptionActive)
            {
                dictionary.Add("Country Purchased", country);
                dictionary.Add("Product Type", productType);
                var sourcePage = CommonAppEnvironment.Current.SourcePage;
                AddDesignDetails(dictionary, sourcePage);
                LogSubscriptionEvent(dictionary);
            }
            else
            {
                dictionary.Add("Country Expired", country);
                LogSubscriptionEvent(dictionary);
            }
        }

        private void LogSubscriptionEvent(Dictionary<string, string> dictionary)
        {
            Analytics.AddEvent("SubscriptionStatus", dictionary);
        }

        /// <summary>
        /// Adds Design Name and Design Id only for the three design origin pages, and only when a
        /// pack name is set and the design id is non-zero. Every other page leaves the dictionary
        /// unchanged. It returns the same dictionary instance it was given.
        /// </summary>
        private Dictionary<string, string> AddDesignDetails(Dictionary<string, string> dictionary,
            PurchaseProductOriginPage sourcePage)
        {
            switch (sourcePage)
            {
                case PurchaseProductOriginPage.NewDesigns:
                case PurchaseProductOriginPage.TrendingDesigns:
                case PurchaseProductOriginPage.Designs:
                    // DesignId 0 counts as no design selected, so a zero id adds nothing even when
                    // a pack name is set.
                    if (!string.IsNullOrEmpty(CommonAppEnvironment.Current.PackName)
                        && CommonAppEnvironment.Current.DesignId != 0)
                    {
                        dictionary.Add("Design Name", CommonAppEnvironment.Current.PackName);
                        dictionary.Add("Design Id", CommonAppEnvironment.Current.DesignId.ToString());
                    }
                    break;
            }
            return dictionary;
        }

        public void LogSubscriptionDesignDetails(string country, int designId, string designName)
        {
            var dictionary = new Dictionary<string, string>
            {
                {"Design Name", designName},
                {"Design Id", designId.ToString()},
                {"Country", country}
            };
            Analytics.AddEvent("PremiumDesignOpened", dictionary);
        }

        public void LogStartScreenNavigation(string navigatedScreen)
        {
            var dictionary = new Dictionary<string, string>
            {
                {"NavigatedToScreen", navigatedScreen }
            };
            Analytics.AddEvent("StartScreenNavigation", dictionary);
        }

        public void LogGooglePlayServicesAvailability(bool isAvailable, string result)
        {
            var dictionary = new Dictionary<string, string>
            {
                {"IsGooglePlayServiceAvailable", isAvailable.ToString()},
                {"Result", result }
            };
            Analytics.AddEvent("GooglePlayServices", dictionary);
        }

        /// <summary>
        /// A non-empty message is recorded as Error together with the country. If setup also
        /// succeeded, the same message is stored again under Sync Page. For example, success with
        /// message "X" sends Success=True, AdProvider, Error=X, Error Country and Sync Page=X.
        /// </summary>
        public void LogAdSetup(string adProvider, bool success, string message, string country = "")
        {
            var dictionary = new Dictionary<string, string>
            {
                { Success, success.ToString() },
                { "AdProvider", adProvider },
            };

            if (!string.IsNullOrEmpty(message))
            {
                dictionary.Add("Error", message);
                dictionary.Add("Error Country", country);
            }

            if (success && !string.IsNullOrEmpty(message))
            {
                dictionary.Add("Sync Page", message);
            }

            Analytics.AddEvent("AdsInitialization", dictionary);
        }
    }
}
