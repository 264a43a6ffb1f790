/*
 * Android Skia view that draws one TextShape. It measures each text line with the stroke paint,
 * keeps those rectangles in TextRects, and derives line height, text width and text height from
 * them. Measuring writes the shape state's Width and Height, shrinking the font until neither side
 * exceeds 4000. The view's size, scale, translation, rotation and alpha are then copied from that
 * state. OnDraw paints the background brush, then scales the text block to fit either the state
 * size or the area inside the nine-patch margins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Controls;
using Skia;
using SkiaSharp;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Gestures;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Imaging;
using Galdaria.Common.Portable.InAppStore.Assets;
using PCLStorage;
using Color = SkiaSharp.SKColor;
using RectangleF = Galdaria.Common.Portable.Geometry.RectangleF;

namespace PhototasticAndroid.Controls.Shapes
{
  public class TextControl : FixedSizeSkCanvas, ITextControl, IManipulatable, ILoggable
  {
    /// <summary>
    /// Uses the application context, so only a shape is needed. The drawer's callback posts an
    /// invalidate so brush changes repaint. The 1x1 layout is replaced by SetSize after measuring,
    /// and SetWillNotDraw(false) makes Android run the draw pass.
    /// </summary>
    public TextControl(TextShape textShape)
      : base(Android.App.Application.Context)
    {
      _shape = textShape;

      _backgroundDrawer = new SkSerializableBrushWithEffectsDrawer(() => PostInvalidate());
      _backgroundDrawer.SetBrushModel(BackgroundBrush);

      _backgroundDrawer.Stretch = BrushStretch.ZoomedInToFillArea;

      LayoutParameters = new FrameLayout.LayoutParams(1, 1);

      SetWillNotDraw(false);
    }

    private readonly TextShape _shape;

    /// <summary>
    /// A null state or null text becomes an empty string, which splits into one empty line.
    /// </summary>
    private string Text => State?.Text ?? string.Empty;

    /// <summary>
    /// True once a measurement has stored at least one line rectangle. Until then every size getter
    /// below returns 0 and OnDraw draws no text.
    /// </summary>
    private bool IsInit
    {
      get
      {
        var textRects = TextRects;

        if (textRects == null)
        {
          return false;
        }

        var count = textRects.Count();
        return count > 0;
      }
    }

    /// <summary>
    /// Splits on all three line-break forms and keeps empty lines, so "a\n\nb" gives three lines
    /// and three rectangles.
    /// </summary>
    private string[] TextLines => Text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

    /// <summary>
    /// Skia reports Ascent as negative, so Descent - Ascent is the full glyph height. For example,
    /// ascent -30, descent 8 and spacing 4 give ceil(38) + 4 = 42.
    /// </summary>
    private float LineHeight => IsInit ? (float)Math.Ceiling(FontMetrics.Descent - FontMetrics.Ascent) + _shape.LineSpacing : 0;

    /// <summary>
    /// Widest measured line rounded up, plus one LineSpacing on each side. Widths 90.2 and 120.4
    /// with spacing 4 give 121 + 8 = 129.
    /// </summary>
    private float TextWidth => IsInit ? (float)Math.Ceiling(TextRects.Max(r => r.Width)) + 2 * _shape.LineSpacing : 0;

    /// <summary>
    /// One LineHeight per line plus one trailing spacing. Three lines of 42 with spacing 4 give
    /// 130.
    /// </summary>
    private float TextHeight => IsInit ? LineHeight * TextRects.Count + _shape.LineSpacing : 0;

    private List<SKRect> TextRects { get; } = new List<SKRect>();

    private SerializableBrushWithEffect BackgroundBrush => State.BackgroundBrush;

    /// <summary>
    /// Raster image brushes and SVG brushes both count here. That makes SetBackgroundBrush size the
    /// shape from the image instead of re-measuring the text.
    /// </summary>
    private bool HasBackgroundImage
    {
      get
      {
        var brush = State.BackgroundBrush?.Brush;

        if (brush is IImageBrushProvider)
        {
          return true;
        }

        if (brush is SvgBrushProvider)
        {
          return true;
        }

        return false;
      }
    }

    public NinePatchSpec NinePatch => State?.NinePatch;

    private bool HasSize => _shape.Width.IsBiggerZero() && _shape.Height.IsBiggerZero();

    /// <summary>
    /// Left and top nine-patch margins for the current shape size. Zero when there is no nine-patch
    /// or the shape has no positive size yet.
    /// </summary>
    public Vector2 TextNinePatchOffset
    {
      get
      {
        if (!HasSize || NinePatch == null)
        {
          return new Vector2();
        }

        return new Vector2(NinePatch.GetLeftMargin(_shape.Width), NinePatch.GetTopMargin(_shape.Height));
      }
    }

    public Vector2 NinePatchBottomRight
    {
      get
      {
        if (!HasSize || NinePatch == null)
        {
          return new Vector2();
        }

        return new Vector2(
          NinePatch.GetBottomMargin(_shape.Width),
          NinePatch.GetRightMargin(_shape.Height));
      }
    }

    public TextState State => _shape.State;

    public TextOptionsState TextOptions => State.TextOptions;

    private float LineSpacing => _shape.LineSpacing;

    /// <summary>
    /// _textPaint fills the glyphs; _strokeTextPaint draws the outline over them and is the paint
    /// used for measuring and font metrics. The setup methods keep both paints at the same size,
    /// typeface, weight and alignment, so metrics from one hold for the other.
    /// </summary>
    private readonly SKPaint _textPaint = new SKPaint
        {
          Style = SKPaintStyle.Fill,
          IsAntialias = true
        };

    private readonly SKPaint _strokeTextPaint = new SKPaint
    {
      Style = SKPaintStyle.StrokeAndFill,
      Color = Color.FromHsl(0, 0, 0),
      IsAntialias = true,
      StrokeWidth = 0
    };

    private SKFontMetrics FontMetrics => _strokeTextPaint.FontMetrics;

    public IWin2DEffectsControl EffectsControl => null;

    public IShadow Shadow { get; }
    public IShadowControl ShadowControl { get; }

    public object ManipulationContainer => this;

    public object Control => this;

    private readonly SkSerializableBrushWithEffectsDrawer _backgroundDrawer;

    protected override void OnDraw(SKSurface surface, SKImageInfo info)
    {
      base.OnDraw(surface, info);
      if (!IsInit)
      {
        return;
      }
      using (var canvas = surface.Canvas)
      {
        canvas.Clear();
        // A selected shape is highlighted only when it has no background brush or has an image
        // brush; other brushes are drawn as they are.
        var shouldHighlight = _shape.IsSelected &&
                              (_shape.State.BackgroundBrush?.Brush == null ||
                               _shape.State.BackgroundBrush?.Brush is IImageBrushProvider);
        _backgroundDrawer.TemporaryHighlightColor = shouldHighlight ?
          AndroidColorConstants.SelectedShapeBackgroundColor :
          (SKColor?)null;
        // The radius is a twentieth of the shorter side divided by the horizontal scale. For
        // example, 200 by 100 at scale 2 gives 100 / 20 / 2 = 2.5.
        _backgroundDrawer.TemporaryHighlightCornerRadius = Math.Min(_shape.Width, _shape.Height) / 20 / _shape.Scale.X;

        _backgroundDrawer.Draw(canvas, info);

        // Without a nine-patch the text fills the whole state size; with one, it is placed inside
        // the four margins.
        if (NinePatch == null)
        {
          var textRect = new RectangleF(0, 0, State.Width, State.Height);
          RenderText(canvas, textRect);
        }
        else
        {
          var textRect = new RectangleF
          {
            Left = TextNinePatchOffset.X,
            Top = TextNinePatchOffset.Y,
            Right = State.Width - NinePatchBottomRight.Y,
            Bottom = State.Height - NinePatchBottomRight.X
          };

          RenderText(canvas, textRect);
        }
      }
    }

    /// <summary>
    /// Fits the measured text block into targetRect without changing its aspect ratio. The smaller
    /// of the two ratios becomes the scale, and the leftover axis is centred. A 200 by 100 target
    /// with 100 by 100 text gives ratios 2 and 1, scale 1, and a horizontal offset of (200 - 100) /
    /// 2 = 50. When the sizes already match, no transform is applied.
    /// </summary>
    private void RenderText(SKCanvas canvas, RectangleF targetRect)
    {
      if (targetRect.Width != TextWidth || targetRect.Height != TextHeight)
      {
        var horizontalDifference = targetRect.Width / TextWidth;
        var verticalDifference = targetRect.Height / TextHeight;

        var scale = Math.Min(horizontalDifference, verticalDifference);

        var horizontalSpacing = 0f;
        var verticalSpacing = 0f;

        // When the ratios are equal both branches run, and both offsets come out as zero.
        if (scale == horizontalDifference)
        {
          verticalSpacing = (targetRect.Height - TextHeight * scale) / 2;
        }

        if (scale == verticalDifference)
        {
          horizontalSpacing = (targetRect.Width - TextWidth * scale) / 2;
        }

        canvas.Translate(targetRect.X + horizontalSpacing, targetRect.Y + verticalSpacing);

        canvas.Scale(scale, scale);
      }

      RenderText(canvas);
    }

    /// <summary>
    /// Draws in text units before any canvas scale. The first baseline sits LineSpacing below the
    /// top of the ascent and each later one is LineHeight lower. The x position from GetXOffset
    /// matches the paint alignment.
    /// </summary>
    private void RenderText(SKCanvas canvas)
    {
      var y = -FontMetrics.Ascent + LineSpacing;

      var xOffset = GetXOffset();

      for (var i = 0; i < TextLines.Length; i++)
      {
        var text = TextLines[i];
        canvas.DrawText(text, xOffset, y, _textPaint);

        // The outline pass runs only when the stroke is wider than 0.01 and a stroke brush is set.
        // It is drawn after the fill, so it sits on top.
        if (_strokeTextPaint.StrokeWidth > 0.01f && State.TextOptions.StrokeBrush != null)
        {
          canvas.DrawText(text, xOffset, y, _strokeTextPaint);
        }

        y += LineHeight;
      }
    }

    /// <summary>
    /// Bounds are inclusive on all four sides, from 0 to the state width and height.
    /// </summary>
    public bool HitTest(PointF point)
    {
      return point.X >= 0 && point.Y >= 0 && point.X <= State.Width &&
             point.Y <= State.Height;
    }

    public void Dispose()
    {
    }

    public void UpdateFontSize()
    {
      SetPaintFontSize();
    }

    /// <summary>
    /// Size, weight, stroke and typeface are set on the paints before measuring, because
    /// measurement reads the stroke paint. The fill and the transforms that follow then use the
    /// measured size.
    /// </summary>
    public async Task Init()
    {
      SetPaintFontSize();
      SetPaintFontWeight();
      SetPaintStrokeWidth();
      await SetPaintFontFamily();

      MeasureAndSetDimensionsIfNecessary();

      await UpdateFill();
      SetPaintTextAlignment();
      UpdateForegroundBrush();

      UpdatePosition(0);
      UpdateRotation(0);

      UpdatePosition(0);
      UpdateSize(0);
      UpdateOpacity();

      UpdateRotation(0);
      await UpdateFill();
    }

    /// <summary>
    /// Copies the state scale to the view before resizing, so the view keeps unscaled state
    /// dimensions and Android applies the scale.
    /// </summary>
    public void UpdateSize(int animationTimeInMillis)
    {
      ScaleX = State.Scale.X;
      ScaleY = State.Scale.Y;

      UpdateSize();
    }

    /// <summary>
    /// Re-measures only when needed, then places and sizes the view from State. SetSize truncates,
    /// so a width of 129.7 becomes 129 pixels.
    /// </summary>
    private void UpdateSize()
    {
      MeasureAndSetDimensionsIfNecessary();

      UpdatePosition();
      SetSize((int)State.Width, (int)State.Height);
      Redraw();
    }

    /// <summary>
    /// Measures only when nothing has been measured yet or the stored state size is not positive,
    /// so sizes loaded with the shape are kept.
    /// </summary>
    private void MeasureAndSetDimensionsIfNecessary()
    {
      if (TextRects.Count == 0 || !_shape.State.Width.IsBiggerZero() ||
          !_shape.State.Height.IsBiggerZero())
      {
        MeasureAndSetDimensions();
      }
    }

    private void SetPaintStrokeWidth()
    {
      _strokeTextPaint.StrokeWidth = _shape.StrokeWidth;
    }

    private void SetPaintFontSize()
    {
      _textPaint.TextSize = (float)TextOptions.FontSize;
      _strokeTextPaint.TextSize = (float)TextOptions.FontSize;
    }

    /// <summary>
    /// Each pass re-measures every line, the first at the current font size and each later pass at
    /// 90% of the previous size. The loop ends once the larger state side is at most 4000 or after
    /// 10000 passes; a NaN size also ends it, because the comparison is false. The state gets
    /// scaled text plus margins, converted back to state units: width 100 at scale 2 with margins
    /// 10 and 10 gives (200 + 20) / 2 = 110. The reduced font size stays on both paints until
    /// SetPaintFontSize runs again.
    /// </summary>
    private void MeasureAndSetDimensions()
    {
      var counter = 0;
      while (true)
      {
        TextRects.Clear();

        if (counter > 0)
        {
          _strokeTextPaint.TextSize = _strokeTextPaint.TextSize * .9f;
          _textPaint.TextSize = _strokeTextPaint.TextSize;
        }

        foreach (var line in TextLines)
        {
          // An empty line is measured as a space so that it still adds one rectangle, keeping
          // TextRects.Count equal to the number of lines.
          var text = string.IsNullOrEmpty(line) ? " " : line;
          var textBounds = new SKRect();
          _strokeTextPaint.MeasureText(text, ref textBounds);
          TextRects.Add(textBounds);
        }

        var textWidth = TextWidth * _shape.State.Scale.X;
        var textHeight = TextHeight * _shape.State.Scale.Y;

        textWidth += TextNinePatchOffset.X;
        textHeight += TextNinePatchOffset.Y;

        textWidth += NinePatchBottomRight.Y;
        textHeight += NinePatchBottomRight.X;

        _shape.State.Width = textWidth / _shape.State.Scale.X;

        _shape.State.Height = textHeight / _shape.State.Scale.Y;

        counter++;

        if (!(Math.Max(_shape.State.Width, _shape.State.Height) > 4000))
        {
          break;
        }

        if (counter >= 10000)
        {
          break;
        }
      }
    }

    /// <summary>
    /// Returns null for any brush that is not an image brush provider. Otherwise the pixel size
    /// comes from the collage's image size cache, looked up by the brush's file.
    /// </summary>
    private async Task<Size2?> ReadBackgroundImageSize()
    {
      var imageBrushProvider = State.BackgroundBrush.Brush as IImageBrushProvider;
      if (imageBrushProvider != null)
      {
        var imageSizeCache = _shape.Collage.ImageSizeCache;

        var imageFile = await imageBrushProvider.GetImageFile();

        var size = await imageSizeCache.GetSize(imageFile);
        return size;
      }

      return null;
    }

    /// <summary>
    /// The nine-patch and brush are stored first because the sizing below reads them from State.
    /// With an image, a 400 by 200 picture gives ratio 2, and a 300 by 100 shape with SizeFactor
    /// 1000 gives a desired size of min(200, 500) = 200 for AspectUtil. If no image size is found,
    /// the current size stays. A non-image brush re-measures the text instead.
    /// </summary>
    public async Task SetBackgroundBrush(IBrushProvider brush, NinePatchSpec ninePatch = null)
    {
      State.NinePatch = ninePatch;
      State.BackgroundBrush.Brush = brush;

      if (HasBackgroundImage)
      {
        var size = await ReadBackgroundImageSize();

        if (size != null)
        {
          var ratio = (float)size.Value.Width / size.Value.Height;

          var desiredSize = Math.Min((_shape.Width + _shape.Height) / 2, _shape.Collage.SizeFactor / 2);

          var imageSize = AspectUtil.GetWithAtLeastThatSize(ratio, desiredSize);

          _shape.State.Width = imageSize.Width;
          _shape.State.Height = imageSize.Height;

          SetSize((int)(_shape.State.Width), (int)(_shape.State.Height));
        }
      }
      else
      {
        MeasureAndSetDimensions();
      }

      await UpdateFill();
      UpdateSize();
    }

    public void UpdatePosition(int animationTimeInMillis)
    {
      UpdatePosition();
    }

    /// <summary>
    /// This is async void, so callers cannot await it. The await inside still puts the new typeface
    /// on the paints before measuring.
    /// </summary>
    public async void UpdateFontFamily()
    {
      await SetPaintFontFamily();
      MeasureAndSetDimensions();
      UpdateSize();
    }

    /// <summary>
    /// Returns early with the current typeface when no family name is set or the typeface manager
    /// returns none. The old fill typeface is disposed only after both paints hold the new one. If
    /// loading throws, the error is logged and the old typeface stays.
    /// </summary>
    private async Task SetPaintFontFamily()
    {
      if (TextOptions.FontFamilyName == null) return;
      var fontFamillyName = TextOptions.FontFamilyName;
      var typeFaceModel = PhototasticAndroid.Environment.TypefaceManager.Current.GetTypeface(fontFamillyName);
      if(typeFaceModel == null) return;
      var disposeAfterSet = _textPaint.Typeface;
      try
      {
        var skFontFamille = await typeFaceModel.GetSkTypeFace();
        _textPaint.Typeface = skFontFamille;
        _strokeTextPaint.Typeface = skFontFamille;
        disposeAfterSet?.Dispose();
      }
      catch (Exception e)
      {
        Dbg.BreakAndLog(e, "SetPaintFontFamily");
      }
    }

    public void UpdateIsInEditMode()
    {
    }

    public void UpdateLineSpacingRatio()
    {
      MeasureAndSetDimensions();
      UpdateSize();
    }

    public void UpdateStrokeWidthRatio()
    {
      SetPaintStrokeWidth();
      MeasureAndSetDimensions();
      UpdateSize();

      Redraw();
    }

    public void UpdateStrokeBrush()
    {
      // A gradient stroke is sized from the measured view width and the text height truncated to
      // whole pixels.
      TextOptions.StrokeBrush.SetColorOrGradientBrushForSkPaint(_strokeTextPaint, MeasuredWidth, (int)TextHeight);
      Redraw();
    }

    public void UpdateFontWeight()
    {
      SetPaintFontWeight();
      MeasureAndSetDimensions();
      UpdateSize();
    }

    private void SetPaintFontWeight()
    {
      // Weights above 400 turn on synthetic bold: 400 stays regular, while 500 and 700 are drawn
      // bold.
      _strokeTextPaint.FakeBoldText = TextOptions.FontWeight > 400;
      _textPaint.FakeBoldText = _strokeTextPaint.FakeBoldText;
    }

    public void UpdateForegroundBrush()
    {
      State.ForegroundBrush.SetColorOrGradientBrushForSkPaint(_textPaint, MeasuredWidth, (int)TextHeight);
      Redraw();
    }

    public void UpdateLetterSpacing()
    {
    }


    public void UpdateRotation(int animationTimeInMillis)
    {
      Rotation = State.Rotation;
      Redraw();
    }

    public void UpdateTextAlignment()
    {
      SetPaintTextAlignment();
      Redraw();
    }

    /// <summary>
    /// Flags are tested in order and later matches win, so Center or Justify beats Right, and Right
    /// beats Left. Justify is drawn centred. If no flag matches, the previous alignment stays.
    /// </summary>
    private void SetPaintTextAlignment()
    {
      var textAlignment = TextOptions.TextAlignment;
      if (textAlignment.HasFlag(TextAlignment.Left))
      {
        _textPaint.TextAlign = SKTextAlign.Left;
      }
      if (textAlignment.HasFlag(TextAlignment.Right))
      {
        _textPaint.TextAlign = SKTextAlign.Right;
      }
      if (textAlignment.HasFlag(TextAlignment.Center) || textAlignment.HasFlag(TextAlignment.Justify))
      {
        _textPaint.TextAlign = SKTextAlign.Center;
      }
      _strokeTextPaint.TextAlign = _textPaint.TextAlign;
    }

    /// <summary>
    /// Gives the x anchor the paint alignment expects, using the same flag precedence. With width
    /// 129 and spacing 4, centred gives 64.5, right gives 125, and everything else gives 4.
    /// </summary>
    public float GetXOffset()
    {
      var textAlignment = TextOptions.TextAlignment;
      if (textAlignment.HasFlag(TextAlignment.Center) || textAlignment.HasFlag(TextAlignment.Justify))
      {
        return TextWidth / 2;
      }
      if (textAlignment.HasFlag(TextAlignment.Right))
      {
        return TextWidth - LineSpacing;
      }
      return LineSpacing;
    }

    public void UpdateText()
    {
      MeasureAndSetDimensions();
      UpdateSize();
    }

    public void UpdateOpacity()
    {
      Alpha = State.Opacity;
    }

    public async Task UpdateFill()
    {
      // The drawer rebuilds its brush for the view's current pixel width and height.
      _backgroundDrawer.UpdateBrush(Width, Height);
    }

    public void Redraw()
    {
      PostInvalidate();
    }

    /// <summary>
    /// Sets the target alpha at once; null means fully opaque.
    /// </summary>
    public void Fade(float? targetOpacity, TimeSpan fadeTime)
    {
      Alpha = targetOpacity ?? 1;
    }

    /// <summary>
    /// Android translation positions the view's top-left corner, so half the size is subtracted
    /// from the centre: CenterX 300 with Width 200 gives TranslationX 200. The move is skipped
    /// while the size is not positive or a centre coordinate fails IsRealNumber, but a redraw is
    /// still posted.
    /// </summary>
    private void UpdatePosition()
    {
      if (State.Width > 0 && State.CenterX.IsRealNumber() && State.Height > 0 && State.CenterY.IsRealNumber())
      {
        TranslationX = State.CenterX - State.Width / 2;
        TranslationY = State.CenterY - State.Height / 2;
      }

      Redraw();
    }

    public void UpdateIsSelected()
    {
      Redraw();
    }
  }
}
