/*
 * Data sent when registering the app with a server: user id, app name, culture, channel URI,
 * platform, app version, last registration time and UTC offset.
 */
using Galdaria.Common.Portable.InAppStore.Licences;

namespace Galdaria.Common.Portable.Interfaces.Models
{
    public interface IApplicationRegistration
    {
        ApplicationUserIdDto Id { get; set; }
        string AppName { get; set; }
        string Culture { get; set; }
        string ChannelUri { get; set; }
        string Platform { get; set; }
        string AppVersion { get; set; }
        string TimeLastRegistered { get; set; }
        int UtcOffset { get; set; }
    }
}
