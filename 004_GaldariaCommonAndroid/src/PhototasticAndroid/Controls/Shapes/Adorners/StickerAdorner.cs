/*
 * Adorner for sticker shapes. It passes the sticker and the controller's collage shape to
 * AdornerBase, then adds one element: a rotate button aligned to the sticker's bottom-right
 * corner.
 */
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.Adorners;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Controls;
using PhototasticAndroid.Controls.Shapes.Adorners.AdornerElements;
using PhototasticAndroid.Screens.CollageCreation;

namespace PhototasticAndroid.Controls.Shapes.Adorners
{
  public class StickerAdorner : AdornerBase<StickerShape>
  {
    public StickerAdorner(StickerShape stickerShape, CollageController collageController) : base(stickerShape, collageController.CollageShape)
    {
      AllElements.Add(new AdornerRotateButton(stickerShape.ParentShape, stickerShape,
        AdornerButtonAligner.BottomRightAligner));
    }

  }
}
