/*
 * Four directions an item can be moved: up, down, front or back.
 */
namespace Galdaria.Common.Portable.Extensions
{
    public enum MoveDirection
    {
        Up, Down, Front, Back
    }
}
