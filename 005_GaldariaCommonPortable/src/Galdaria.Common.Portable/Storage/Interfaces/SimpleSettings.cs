using Galdaria.Common.Portable.Serialization.Interfaces;

namespace Galdaria.Common.Portable.Storage.Interfaces
{
    /// <summary>
    /// This generic interface makes persisting settings easy.
    /// Implement <see cref="IPersist{T}"/> to have a model save and restore its state.
    /// </summary>
    /// <typeparam name="T">The type of the persisted data.</typeparam>
    public interface IPersist<T>
    {
        /// <summary>
        /// Save current state
        /// </summary>
        /// <param name="model">Instance of whatever data you want to save</param>
        void Save(T model);

        /// <summary>
        /// Restore state
        /// </summary>
        /// <returns>Your data from the last save</returns>
        T Restore();

        /// <summary>
        /// Remove the saved state
        /// </summary>
        void Clear();
    }
}
