/*
 * Turns an asset type into its user-facing label in the current language. Each known enum member
 * maps to its own string resource, read through the application context with no format arguments.
 * Members without a case fall back to their enum identifier, so a newly added type shows its raw
 * name until a resource is wired in.
 */
using System;
using Android.App;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace PhototasticAndroid.Extensions
{
    public static class AssetsTypeExtensions
    {
        public static string ToDisplayString(this AssetType type)
        {
            // Each case pairs one member with a resource of matching name. Adding an AssetType
            // member means adding both a case and a string resource here.
            switch (type)
            {
                case AssetType.Shape:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypeShape); ;
                case AssetType.Design:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypeDesign); ;
                case AssetType.Filters:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypeFilters); ;
                case AssetType.Labels:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypeLabels); ;
                case AssetType.LabelsPacks:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypeLabelsPacks); ;
                case AssetType.Stickers:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypeStickers); ;
                case AssetType.Frames:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypeFrames); ;
                case AssetType.Backgrounds:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypeBackgrounds); ;
                case AssetType.Colors:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypeColors); ;
                case AssetType.Gradients:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypeGradients); ;
                case AssetType.Patterns:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypePatterns); ;
                case AssetType.PhotoLabels:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypePhotoLabels); ;
                case AssetType.Textures:
                    return Application.Context.Resources.GetLocalizedString(Resource.String.AssetTypeTextures); ;
                default:
                    // For example, a member not listed above returns its identifier as produced by
                    // Enum.ToString, untranslated.
                    return type.ToString();
            }
        }
    }
}
