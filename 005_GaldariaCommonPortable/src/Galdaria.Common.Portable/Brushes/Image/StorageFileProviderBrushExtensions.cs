using System;
using System.Threading.Tasks;
using Galdaria.Common.Portable.StorageFiles;

namespace Galdaria.Common.Portable.Brushes.Image
{
    public static class StorageFileProviderBrushExtensions
    {
        /// <summary>
        /// The brush that paints the file: an SVG brush for .svg files, an image brush otherwise.
        /// </summary>
        public static Task<IBrushProvider> GetBrushProvider(this FromFolderKeyStorageFileProvider fileProvider)
        {
            IBrushProvider brush = fileProvider.RelativePath.EndsWith(".svg", StringComparison.OrdinalIgnoreCase)
                ? new SvgBrushProvider(new SvgDocumentFromFileProvider(fileProvider))
                : (IBrushProvider)new SerializableImageBrushFromFolderKey(fileProvider);
            return Task.FromResult(brush);
        }
    }
}
