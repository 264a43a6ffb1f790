/*
 * Adorner for collage tiles that adds a bottom-right rotate button. It reports no current elements
 * while the tile is predefined, so such tiles show no rotate control.
 */
using System.Collections.Generic;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.Adorners;
using Phototastic.Common.CollageControls.ContainedShapes;
using PhototasticAndroid.Controls.Shapes.Adorners.AdornerElements;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;

namespace PhototasticAndroid.Controls.Shapes.Adorners
{
  public class TileAdorner : AdornerBase<TileShape>
  {
    protected override IEnumerable<IAdornerElement> CurrentElements
    {
      // A new empty list is returned on each call and AllElements is left as it is, so the button
      // shows again once IsPredefined becomes false.
      get { return AdornedShape.IsPredefined ? new List<IAdornerElement>() : AllElements; }
    }

    public TileAdorner(TileShape tile, CollageShape collage) : base(tile, collage)
    {
      AllElements.Add(new AdornerRotateButton(tile.ParentShape, tile, AdornerButtonAligner.BottomRightAligner));
    }
  }
}
