/*
 * Adorner for text shapes, built the same way as the sticker adorner. The base gets the text shape
 * and the controller's collage shape, and one rotate button is aligned bottom-right.
 */
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageControls.Adorners;
using Phototastic.Common.Controls;
using PhototasticAndroid.Controls.Shapes.Adorners.AdornerElements;
using PhototasticAndroid.Screens.CollageCreation;

namespace PhototasticAndroid.Controls.Shapes.Adorners
{
  public class TextAdorner : AdornerBase<TextShape>
  {
    private TextShape TextShape => AdornedShape;

    public TextAdorner(TextShape textShape, CollageController collageController) : base(textShape, collageController.CollageShape)
    {
      AllElements.Add(new AdornerRotateButton(textShape.ParentShape, textShape,
        AdornerButtonAligner.BottomRightAligner));
    }

  }
}
