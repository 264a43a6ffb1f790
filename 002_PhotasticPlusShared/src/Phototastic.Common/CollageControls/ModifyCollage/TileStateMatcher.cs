/*
 * Decides how new tile states map onto old ones and collects the results in four public
 * collections. A resize pairs tiles by position and stops there. Otherwise both sides are sorted
 * by aspect ratio, old tiles with images first, so that similar shapes pair up. The pairs get
 * z-indexes below the existing ones, leftover new tiles are added, leftover old tiles are deleted,
 * and old images that no new tile takes over become OverlayBrushes. Results accumulate across
 * calls, so each instance serves a single MatchStates call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Galdaria.Common.Portable.Brushes.Image;

namespace Phototastic.Common.CollageControls.ModifyCollage
{
    public class TileStateMatcher
    {
        private List<TileState> _newPhotos;
        private List<TileState> _oldPhotos;
        private List<TileState> _oldPredefinedPhotos;

        public Dictionary<TileState, TileState> MatchedNewToOldStates { get; } = new Dictionary<TileState, TileState>();
        public List<TileState> NewStatesToAdd { get; } = new List<TileState>();
        public List<TileState> OldStatesToDelete { get; } = new List<TileState>();
        public List<SerializableSwitchableImageBrush> OverlayBrushes { get; } = new List<SerializableSwitchableImageBrush>();

        public void MatchStates(CollageState oldState, CollageState newState, bool isResize)
        {
            _newPhotos = newState.TileStates.ToList();
            _oldPhotos = oldState.TileStates.ToList();
            _oldPredefinedPhotos = _oldPhotos.Where(p => p.IsPredefined).ToList();
            // The pair count comes from the predefined old tiles, while pairing outside a resize
            // uses the whole sorted old list.
            var commonLength = Math.Min(_newPhotos.Count, _oldPredefinedPhotos.Count);

            if (isResize)
            {
                for (int i = 0; i < commonLength; i++)
                {
                    MatchedNewToOldStates[_newPhotos[i]] = _oldPredefinedPhotos[i];
                }
                return;
            }

            _newPhotos = _newPhotos.OrderBy(p => p.AspectRatio).ToList();
            _oldPhotos = _oldPhotos.OrderByDescending(p => p.HasImage).ThenBy(p => p.AspectRatio).ToList();
            _oldPredefinedPhotos = _oldPhotos;

            // Example: old z-indexes starting at 10 and three new tiles give the paired old tiles
            // 7, 8 and 9, all below the old minimum. With no old tiles, counting starts at 0.
            int curZIndex = _oldPhotos?.Count > 0 ? _oldPhotos.Min(p => p.ZIndex) - _newPhotos.Count : 0;

            for (int i = 0; i < commonLength; i++)
            {
                var oldPhoto = _oldPredefinedPhotos[i];
                var newPhoto = _newPhotos[i];

                MatchedNewToOldStates[newPhoto] = oldPhoto;
                oldPhoto.ZIndex = curZIndex;
                curZIndex++;
            }

            NewStatesToAdd.AddRange(_newPhotos.Except(MatchedNewToOldStates.Keys));
            if (!newState.IsDesignCollage)
            {
                foreach (TileState newStatesToAdd in NewStatesToAdd)
                {
                    newStatesToAdd.Shadow = oldState.ReferenceShadowState;
                    newStatesToAdd.Border = oldState.ReferenceBorderState;
                    newStatesToAdd.Outline = oldState.ReferenceOutlineState;
                    newStatesToAdd.IsPredefined = true;
                }
            }
            // This pool holds the images of old tiles, in the sorted order above.
            List<SerializableSwitchableImageBrush> takenBrushes = _oldPhotos.Where(t => t.HasImage).Select(t => t.SwitchableImageBrush).ToList();
            foreach (var newPhoto in _newPhotos)
            {
                MatchedNewToOldStates.TryGetValue(newPhoto, out TileState matched);
                // A paired tile keeps its partner's image. An unpaired tile, or one whose partner
                // has no brush, takes the first image still left in the pool.
                newPhoto.TileBrush = matched?.SwitchableImageBrush ?? takenBrushes.FirstOrDefault();
                takenBrushes.Remove(newPhoto.SwitchableImageBrush);
            }

            // Example: five old tiles with images and three new tiles pair three of them, so the
            // other two images stay in the pool and become free photos.
            takenBrushes.RemoveAll(p => p == null);
            takenBrushes = takenBrushes.Take(GlobalConstants.MaxFreePhotos).ToList();
            OverlayBrushes.AddRange(takenBrushes);

            // Old tiles left without a partner are marked for deletion.
            OldStatesToDelete.AddRange(_oldPhotos.Except(MatchedNewToOldStates.Values));
        }
    }
}
