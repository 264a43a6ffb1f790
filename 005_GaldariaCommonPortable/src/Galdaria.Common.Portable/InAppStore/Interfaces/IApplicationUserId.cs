/*
 * A user identifier with a validity check and a conversion into its transfer object.
 */
using Galdaria.Common.Portable.InAppStore.Licences;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IApplicationUserId
    {
        string UserId { get; }
        bool IsUserIdValid();

        ApplicationUserIdDto CreateDto();
    }
}
