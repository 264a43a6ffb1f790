/*
 * How an image is sized in its area: left unchanged, fitted uniformly, or filled.
 */
namespace Phototastic.Common.CollageModel.CollageState
{
    public enum ImageStretch
    {
        DontStretch,
        UniformToFit,
        Fill
    }
}
