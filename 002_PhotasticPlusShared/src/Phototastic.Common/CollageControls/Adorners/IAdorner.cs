/*
 * Non-generic adorner view: the decorated shape plus a visibility toggle; disposable.
 */
using System;

namespace Phototastic.Common.CollageControls.Adorners
{
    public interface IAdorner : IDisposable
    {
        IShape AdornedShape { get; }

        void ShowAdorner(bool showState);
    }
}
