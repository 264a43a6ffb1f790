/*
 * Sends an application registration to the server and returns a Boolean outcome.
 */
using Galdaria.Common.Portable.Interfaces.Models;
using System.Threading.Tasks;

namespace Galdaria.Common.Portable.PushNotification.Interfaces
{
    public interface IRegisterApplicationWithServer
    {
        Task<bool> Register(IApplicationRegistration dto);
    }
}
