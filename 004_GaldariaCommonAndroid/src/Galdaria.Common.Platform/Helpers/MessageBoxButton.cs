/*
 * Button combinations a message box can offer: OK, OK/Cancel, or Yes/No.
 */
using JetBrains.Annotations;

namespace Galdaria.Common.Platform.Helpers
{
    public enum MessageBoxButton
    {
        Ok, OkCancel, YesNo
    }
}
