/*
 * Marks whether a user brush came from a design or was picked.
 */
namespace Phototastic.Common.CollageModel.CollageState.Collage
{
    public enum UserBrushOrigin
    {
        Design,
        Picked
    }
}
