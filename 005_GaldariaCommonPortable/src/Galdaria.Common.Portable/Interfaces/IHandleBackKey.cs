/*
 * Lets an object process a back key press and return a Boolean outcome.
 */
namespace Galdaria.Common.Portable.Interfaces
{
    public interface IHandleBackKey
    {
        bool HandleBackKey();
    }
}
