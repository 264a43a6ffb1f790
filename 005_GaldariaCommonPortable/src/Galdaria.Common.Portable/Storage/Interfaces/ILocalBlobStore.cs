using System.IO;
using System.Threading.Tasks;

namespace Galdaria.Common.Portable.Storage.Interfaces
{
    /// <summary>
    /// This store saves large objects locally.  If you 
    /// want to impose a size limit, you should check for it yourself.  It's assumed you'll use
    /// something else to store smaller objects. 
    /// </summary>
    public interface ILocalBlobStore
    {
        /// <summary>
        /// Stores the blob locally and returns a cache key to the caller.
        /// Caller should save the key.
        /// </summary>
        /// <param name="s">A stream of the object to be cached</param>
        /// <returns>The cache key that can be used to retrieve the object</returns>
        Task<string> Store(Stream s);

        /// <summary>
        /// Retrieves the stream, given the key.  You should close the stream once you are
        /// done.
        /// </summary>
        /// <param name="cacheKey">Cache key for the object</param>
        /// <returns>The cached stream to be used by the caller</returns>
        Task<Stream> Restore(string cacheKey);

        /// <summary>
        /// Removes the object from the cache. 
        /// </summary>
        /// <param name="cacheKey">The cache key</param>
        /// <returns>True if the object was removed</returns>
        Task<bool> Purge(string cacheKey);

        /// <summary>
        /// Removes all entries from the store
        /// </summary>
        /// <returns>True if successful</returns>
        Task<bool> PurgeAll();
    }
}
