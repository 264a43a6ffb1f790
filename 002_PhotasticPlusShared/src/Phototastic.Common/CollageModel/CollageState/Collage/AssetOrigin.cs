/*
 * Records where an asset came from: predefined, a user-chosen asset or file, or the server.
 */
namespace Phototastic.Common.CollageModel.CollageState.Collage
{
    public enum AssetOrigin
    {
        Predefined,
        UserSetFromAsset,
        UserSetFromFile,
        PhototasticServer
    }
}
