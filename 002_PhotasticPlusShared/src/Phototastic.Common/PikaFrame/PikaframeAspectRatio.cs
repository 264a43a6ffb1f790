/*
 * Three orientation categories, numbered zero to two in declaration order.
 */
namespace Phototastic.Common.PikaFrame {
    public enum AspectType {
        Portrait,
        Landscape,
        Square
    }
}
