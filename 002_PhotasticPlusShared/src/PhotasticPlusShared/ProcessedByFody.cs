/*
 * Two internal string constants that record tool version numbers.
 */
namespace Phototastic.Common_Fody
{
    internal class ProcessedByFody
    {
        internal const string FodyVersion = "6.1.1.0";
        internal const string PropertyChanged = "3.2.7.0";
    }
}
