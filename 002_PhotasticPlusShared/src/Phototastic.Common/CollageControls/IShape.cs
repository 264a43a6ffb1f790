/*
 * Base shape contract: raises ShapeChanged when it changes and supplies its own control provider.
 */
using System;
using Phototastic.Common.Controls;

namespace Phototastic.Common.CollageControls
{
    public interface IShape : IDisposable
    {
        event EventHandler ShapeChanged;
        IControlProvider GetControlProvider();
    }
}
