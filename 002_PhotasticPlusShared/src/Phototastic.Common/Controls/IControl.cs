namespace Phototastic.Common.Controls
{
    /// <summary>
    /// A platform control of a shape: it hands out its view (<see cref="IControlProvider.Control"/>) and is disposed with the shape.
    /// </summary>
    public interface IControl : IControlProvider
    {
    }
}
