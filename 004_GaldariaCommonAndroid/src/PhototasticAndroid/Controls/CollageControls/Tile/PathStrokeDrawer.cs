/*
 * Strokes a path onto a canvas through one reused stroke-style paint, taking color and width on
 * each call and an optional path effect set through SetCornerRadius.
 */
using System;
using SkiaSharp;
using Galdaria.Common.Platform.DebugLog;

namespace PhototasticAndroid.Controls.CollageControls.Tile
{
	public class PathStrokeDrawer : ILoggable, IDisposable
	{
		readonly SKPaint _strokePaint;
		SKPathEffect _roundness;

		public PathStrokeDrawer()
		{
			_strokePaint = new SKPaint { Style = SKPaintStyle.Stroke };
		}

	    public void SetCornerRadius(SKPathEffect roundness)
	    {
	        _roundness = roundness;
            // Any effect already on the paint is disposed before the new one replaces it, so only
            // the most recent effect stays attached.
            _strokePaint.PathEffect?.Dispose();
	        _strokePaint.PathEffect = _roundness;
	    }

        public void PaintStroke(SKCanvas canvas, SKPath path, float strokeWidth, SKColor strokeColor)
		{
			_strokePaint.Color = strokeColor;
			_strokePaint.StrokeWidth = strokeWidth;
			canvas.DrawPath(path, _strokePaint);
		}

		public void Dispose()
		{
			_strokePaint?.Dispose();
		    _roundness?.Dispose();
		}
	}
}
