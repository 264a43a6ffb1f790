/*
 * Contract for a shape inside a collage with position, rotation, scale, opacity, z-order,
 * selection and lock flags, a shadow, and centering and fade actions; the bordered bounds are
 * read-only.
 */
using Phototastic.Common.Controls;
using Phototastic.Common.CollageModel.CollageState;
using Galdaria.Common.Portable.Geometry;
using System;

namespace Phototastic.Common.CollageControls
{
    public interface IContainedShapeWithState : IShapeWithState, IContainedShape, IHasShadow
    {
        /// <summary>
        /// Hides the base ShapeState with the narrower contained-shape state type.
        /// </summary>
        new IContainedShapeState ShapeState { get; }

        bool IsPredefined { get; }
        int ZIndex { get; set; }
        float Opacity { get; set; }
        float Rotation { get; set; }

        float X { get; set; }
        float Y { get; set; }

        float BorderedX { get; }
        float BorderedY { get; }
        float BorderedWidth { get; }
        float BorderedHeight { get; }

        Vector2 Scale { get; set; }

        bool IsSelected { get; set; }
        bool IsLocked { get; set; }
        bool LockResize { get; set; }

        long LastSelectionTimestamp { get; }

        void Center();
        void Fade(float? targetOpacity, TimeSpan fadeTime);
    }
}
