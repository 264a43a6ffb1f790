namespace Phototastic.Common
{
    public enum SelectionState
    {
        TileWithContentSelected,
        EmptyTileSelected,
        TextSelected,
        StickerSelected,
        NothingSelected
    }
}
