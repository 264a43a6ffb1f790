namespace Galdaria.Common.Portable.Environment
{
    public interface IUserIdProvider
    {
        // Property to return an identifier for the user.
        string UserId { get; }

        /// <summary>
        /// Lets callers check UserId before relying on it.
        /// </summary>
        bool IsUserIdValid();
    }
}
