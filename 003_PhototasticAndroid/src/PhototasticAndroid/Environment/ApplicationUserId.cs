/*
 * Reads the installation's id from the key-value store; when it is missing or blank, makes a new
 * GUID and writes it back, so later starts read the same id.
 */
using System;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.InAppStore.Licences;
using Galdaria.Common.Portable.Storage.Interfaces;

namespace PhototasticAndroid.Environment
{
    /// <summary>The id the licence and coupon server knows this installation by: made once, then kept in the settings.</summary>
    public class ApplicationUserId : IApplicationUserId
    {
        private const string UserIdKey = "ApplicationUserId";

        public string UserId { get; }

        public ApplicationUserId(IKeyValueStore store)
        {
            // A key never stored yields null, which IsUserIdValid rejects.
            UserId = store.Restore<string>(UserIdKey, null);
            if (!IsUserIdValid())
            {
                // A new id is made only when none is usable, and it overwrites a blank one in the
                // store.
                UserId = Guid.NewGuid().ToString();
                store.Backup(UserIdKey, UserId);
            }
        }

        public bool IsUserIdValid()
        {
            return !string.IsNullOrWhiteSpace(UserId);
        }

        public ApplicationUserIdDto CreateDto()
        {
            return new ApplicationUserIdDto { UserId = UserId };
        }
    }
}
