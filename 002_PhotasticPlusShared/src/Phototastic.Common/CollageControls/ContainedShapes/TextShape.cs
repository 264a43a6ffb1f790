/*
 * Text overlay whose content and typography live in TextState and its TextOptions. Typography
 * setters write the option, refresh that aspect of the control, raise ShapeChanged and tell the
 * shadow its source changed; the brush setters only refresh the control. Init is handed entirely
 * to the control's own Init. Undo/redo copies every text field and refreshes each control aspect,
 * then lets the base restore geometry and re-run Init.
 */
using System;
using System.Threading.Tasks;
using Galdaria.Common.Portable.InAppStore.Assets;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Controls;
using Galdaria.Common.Portable.Brushes;

namespace Phototastic.Common.CollageControls.ContainedShapes
{
    public class TextShape : ContainedShape<ITextControl>, IShapeWithState<TextState>
    {
        
        /// <summary>
        /// Uses an as cast, so a base state of any other type reads as null here.
        /// </summary>
        public new TextState State => base.State as TextState;
        /// <summary>
        /// The typography setters below read and write through this, so replacing
        /// State.TextOptions, as undo/redo does, redirects all of them.
        /// </summary>
        public TextOptionsState TextState => State.TextOptions;

        public string Text
        {
            get => State.Text;
            set
            {
                State.Text = value;
                Control.UpdateText();
                RaiseShapeChanged();
            }
        }

        /// <summary>
        /// Neither brush setter raises ShapeChanged or notifies the shadow.
        /// </summary>
        public IBrushProvider ForegroundBrush
        {
            get => State.ForegroundBrush;
            set
            {
                State.ForegroundBrush = value;
                Control.UpdateForegroundBrush();
            }
        }

        public bool IsInEditMode
        {
            get => State.IsInEditMode;
            set
            {
                // Setting the current value again returns early, so no control update or
                // ShapeChanged is produced.
                if (State.IsInEditMode == value) return;
                State.IsInEditMode = value;
                Control.UpdateIsInEditMode();
                RaiseShapeChanged();
            }
        }
        
        public string FontFamilyName
        {
            get => TextState.FontFamilyName;
            set
            {
                TextState.FontFamilyName = value;
                Control.UpdateFontFamily();
                RaiseShapeChanged();
                ShadowControl?.SourceShapeChanged();
            }
        }

        public int FontWeight
        {
            get => TextState.FontWeight;
            set
            {
                TextState.FontWeight = value;
                Control.UpdateFontWeight();
                RaiseShapeChanged();
                ShadowControl?.SourceShapeChanged();
            }
        }

        public int LetterSpacing
        {
            get => TextState.LetterSpacing;
            set
            {
                TextState.LetterSpacing = value;
                Control.UpdateLetterSpacing();
                RaiseShapeChanged();
                ShadowControl?.SourceShapeChanged();
            }
        }

        public TextAlignment TextAlignment
        {
            get => TextState.TextAlignment;
            set
            {
                TextState.TextAlignment = value;
                Control.UpdateTextAlignment();
                RaiseShapeChanged();
                ShadowControl?.SourceShapeChanged();
            }
        }

        public float LineSpacingRatio
        {
            get => TextState.LineSpacingRatio;
            set
            {
                TextState.LineSpacingRatio = value;
                Control.UpdateLineSpacingRatio();
                RaiseShapeChanged();
                ShadowControl?.SourceShapeChanged();
            }
        }

        /// <summary>
        /// Absolute line spacing: a LineSpacingRatio of 1.2 with FontSize 40 gives 48.
        /// </summary>
        public float LineSpacing => LineSpacingRatio * (float)TextState.FontSize;

        public float StrokeWidthRatio
        {
            get => TextState.StrokeWidthRatio;
            set
            {
                TextState.StrokeWidthRatio = value;
                Control.UpdateStrokeWidthRatio();
                RaiseShapeChanged();
                ShadowControl?.SourceShapeChanged();
            }
        }

        /// <summary>
        /// The ratio is applied to a tenth of the font size: a ratio of 0.5 with FontSize 40 gives
        /// 0.5 * 40 / 10 = 2.
        /// </summary>
        public float StrokeWidth => StrokeWidthRatio * (float)TextState.FontSize/10;

        public IBrushProvider StrokeBrush
        {
            get => TextState.StrokeBrush;
            set
            {
                TextState.StrokeBrush = value;
                Control.UpdateStrokeBrush();
            }
        }
        
        public TextShape (ICompositeShape parent, TextState state, CollageShape collage, ICollageControlFactory collageControlFactory)
            : base(parent, state, collage, collageControlFactory)
        {
        }

        /// <summary>
        /// Replaces the base sequence instead of extending it: the control initialises itself in
        /// one call, and then the shadow is invalidated.
        /// </summary>
        public override async Task Init()
        {
            await Control.Init();
            Control.ShadowControl?.Invalidate();
            RaiseShapeChanged();
        }

        public async Task SetBackgroundBrush(IBrushProvider brush, NinePatchSpec ninePatch = null)
        {
            await (Control?.SetBackgroundBrush(brush, ninePatch));
            RaiseShapeChanged();
        }

        /// <summary>
        /// Text fields are assigned straight to State, bypassing the setters so no intermediate
        /// events fire. The base call then restores shared values, scale and centre, and through
        /// the virtual Init it runs Control.Init again before the shadow and listeners are
        /// notified.
        /// </summary>
        public async Task ApplyUndoRedoState(TextState state)
        {
            State.ForegroundBrush = state.ForegroundBrush;
            State.BackgroundBrush = state.BackgroundBrush;
            Control.EffectsControl?.SetBrushModel(State.BackgroundBrush);
            State.Text = state.Text;
            State.IsInEditMode = state.IsInEditMode;
            State.TextOptions = state.TextOptions;
            State.NinePatch = state.NinePatch;
            Control.UpdateForegroundBrush();
            Control.UpdateFontFamily();
            Control.UpdateFontWeight();
            Control.UpdateTextAlignment();
            Control.UpdateLetterSpacing();
            Control.UpdateLineSpacingRatio();
            Control.UpdateStrokeWidthRatio();
            Control.UpdateStrokeBrush();
            Control.UpdateText();
            Control.UpdateIsInEditMode();
            await base.ApplyUndoRedoState(state);
            ShadowControl?.SourceShapeChanged();
            RaiseShapeChanged();
        }
    }

}
