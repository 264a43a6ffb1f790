/*
 * Decides from counters and timestamps kept in a key-value store when to ask for a review and when
 * to restore purchases. Both checks go through CheckIntervalPassedAndRemember, which stores the
 * current time whenever it says yes.
 */
using System;
using Galdaria.Common.Portable.Storage.Interfaces;

namespace Phototastic.Common.Environment
{
    /// <summary>
    /// Decides when the user is asked to review the app and when the purchased products are restored,
    /// from what it remembers in the app's small values store.
    /// </summary>
    public class UserPromptService : IUserPromptService
    {
        private const int MinAppStartsBeforeReviewPrompt = 3;
        private static readonly TimeSpan ReviewPromptInterval = TimeSpan.FromDays(7);
        private static readonly TimeSpan RestoreProductsInterval = TimeSpan.FromDays(1);

        private const string UserMadeReviewKey = "UserPrompt_UserMadeReview";
        private const string LastReviewPromptKey = "UserPrompt_LastReviewPrompt";
        private const string LastRestoreProductsKey = "UserPrompt_LastRestoreProducts";

        private readonly IKeyValueStore _store;

        public UserPromptService(IKeyValueStore store)
        {
            _store = store;
        }

        /// <summary>
        /// Reads 0 when no start was ever recorded.
        /// </summary>
        public int AppStarts => _store.Restore(GlobalConstants.AppStartsKey, 0);

        public void RegisterAppStart()
        {
            _store.Backup(GlobalConstants.AppStartsKey, AppStarts + 1);
        }

        public void UserMadeReview()
        {
            _store.Backup(UserMadeReviewKey, true);
        }

        public bool CheckShouldShowReviewAppPrompt()
        {
            // With only two recorded starts, or once a review is recorded, this returns false
            // without touching the last-prompt time.
            if (_store.Restore(UserMadeReviewKey, false) || AppStarts < MinAppStartsBeforeReviewPrompt)
                return false;

            return CheckIntervalPassedAndRemember(LastReviewPromptKey, ReviewPromptInterval);
        }

        public bool CheckShouldRestoreProducts()
        {
            return CheckIntervalPassedAndRemember(LastRestoreProductsKey, RestoreProductsInterval);
        }

        private bool CheckIntervalPassedAndRemember(string key, TimeSpan interval)
        {
            // A missing key gives tick 0, the earliest DateTime, so the first check always passes.
            var last = new DateTime(_store.Restore(key, 0L), DateTimeKind.Utc);
            var now = DateTime.UtcNow;
            if (now - last < interval)
                return false;

            // The time is stored only when the check passes: prompted on day 0, a check on day 6
            // returns false, and one on day 7 returns true.
            _store.Backup(key, now.Ticks);
            return true;
        }
    }
}
