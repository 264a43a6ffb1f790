/*
 * Minimal shape state: a settable string identifier.
 */
namespace Phototastic.Common.CollageModel.CollageState
{
    public interface IShapeState
    {
        string Id { get; set; }
    }
}
