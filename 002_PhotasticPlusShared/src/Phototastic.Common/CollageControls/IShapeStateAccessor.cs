/*
 * Exposes a typed state and asynchronously applies a given undo or redo state.
 */
using System.Threading.Tasks;

namespace Phototastic.Common.CollageControls
{
    public interface IShapeWithState<T>
    {
        T State { get; }

        Task ApplyUndoRedoState(T state);
    }
}
