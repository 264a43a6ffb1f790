using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using PCLStorage;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Image
{
    /// <summary>
    /// The image brush of a tile: the original image first, then the images the tile made from it
    /// (e.g. filtered or rotated copies); one of them is the current one.
    /// </summary>
    [ProtoContract]
    public class SerializableSwitchableImageBrush : IImageBrushProvider
    {
        [ProtoMember(3)]
        public List<IImageBrushProvider> Brushes { get; set; } = new List<IImageBrushProvider>();

        [ProtoMember(4)]
        public int CurrentIndex { get; set; }

        public IImageBrushProvider CurrentBrushProvider => CurrentIndex >= 0 && CurrentIndex < Brushes.Count ? Brushes[CurrentIndex] : null;

        public int DecodePixelWidth
        {
            get => CurrentBrushProvider?.DecodePixelWidth ?? 0;
            set => Brushes.ForEach(b => b.DecodePixelWidth = value);
        }

        public int DecodePixelHeight
        {
            get => CurrentBrushProvider?.DecodePixelHeight ?? 0;
            set => Brushes.ForEach(b => b.DecodePixelHeight = value);
        }

        public SerializableSwitchableImageBrush()
        {
        }

        public SerializableSwitchableImageBrush(IImageBrushProvider brush)
        {
            AddBrush(brush);
        }

        public void AddBrush(IImageBrushProvider brush)
        {
            Brushes.Add(brush);
            CurrentIndex = Brushes.Count - 1;
        }

        public void ReplaceCurrentBrush(IImageBrushProvider brush)
        {
            if (CurrentBrushProvider == null)
            {
                AddBrush(brush);
                return;
            }
            Brushes[CurrentIndex] = brush;
        }

        public Task<IFile> GetImageFile()
        {
            return CurrentBrushProvider.GetImageFile();
        }

        /// <summary>
        /// Deletes the files the tile made; the original image (the first brush) is left alone.
        /// </summary>
        public async Task DeleteTileBrushFiles()
        {
            foreach (var brush in Brushes.Skip(1).ToList())
            {
                var file = await brush.GetImageFile().NoSyncBack();
                await file.DeleteAsync().NoSyncBack();
            }
        }

        public override string ToString()
        {
            return $"SerializableSwitchableImageBrush {CurrentIndex + 1}/{Brushes.Count} {CurrentBrushProvider}";
        }
    }
}
