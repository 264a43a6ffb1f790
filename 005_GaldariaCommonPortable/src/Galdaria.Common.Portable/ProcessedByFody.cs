/*
 * Holds an internal constant recording the Fody version string.
 */
namespace Galdaria.Common.Portable_Fody
{
    internal class ProcessedByFody
    {
        internal const string FodyVersion = "6.1.1.0";
    }
}
