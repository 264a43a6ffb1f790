/*
 * Supplies an instance of the server API client.
 */
namespace Galdaria.Common.Portable.Network
{
    public interface IServerApiFactory
    {
        IServerApi GetApi();
    }
}
