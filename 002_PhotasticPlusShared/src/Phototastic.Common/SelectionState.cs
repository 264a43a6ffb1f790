/*
 * What is selected in the editor; the aliases reuse the first two values, so PhotoSelected,
 * ImageSelected and ContainerSelected cannot be told apart at run time.
 */
namespace Phototastic.Common
{
    public enum SelectionState
    {
        TileWithContentSelected,
        EmptyTileSelected,
        TextSelected,
        StickerSelected,
        NothingSelected,

        PhotoSelected = TileWithContentSelected,
        ImageSelected = TileWithContentSelected,
        ContainerSelected = TileWithContentSelected,
        TileSelected = EmptyTileSelected,
        EmptyTileState = EmptyTileSelected
    }
}
