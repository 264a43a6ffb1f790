/*
 * Carries the one shape that a register event is about.
 */
using System;

namespace Phototastic.Common.CollageControls
{
    public class ShapeRegisterEventArgs : EventArgs {
        public IShape Shape { get; }

        public ShapeRegisterEventArgs(IShape shape) {
            Shape = shape;
        }
    }
}
