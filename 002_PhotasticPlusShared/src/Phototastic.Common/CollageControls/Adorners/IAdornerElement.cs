/*
 * Disposable contained shape that is told through HandleShapeChanged when its adorned shape
 * changes.
 */
using System;

namespace Phototastic.Common.CollageControls.Adorners
{
    public interface IAdornerElement : IContainedShape, IDisposable
    {
        void HandleShapeChanged();
    }

}
