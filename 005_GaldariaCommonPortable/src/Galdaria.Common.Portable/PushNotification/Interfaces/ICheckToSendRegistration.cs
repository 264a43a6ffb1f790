/*
 * Checks a registration and sends it when needed; forceUpdate defaults to false, and the Boolean
 * reports the outcome.
 */
using Galdaria.Common.Portable.Interfaces.Models;
using System.Threading.Tasks;

namespace Galdaria.Common.Portable.PushNotification.Interfaces
{
    public interface ICheckToSendRegistration
    {
        Task<bool> CheckAndSend(IApplicationRegistration registrationDto, bool forceUpdate = false);
    }
}
