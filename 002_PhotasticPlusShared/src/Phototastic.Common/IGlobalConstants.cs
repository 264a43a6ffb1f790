/*
 * Relative asset paths for the no-content and no-color cases.
 */
namespace Phototastic.Common
{
    public interface IGlobalConstants
    {
        string NoContentAssetRelativePath { get; }
        string NoColorAssetRelativePath { get; }
    }
}
