/*
 * Contract for types that expose a read-only subscription identifier string.
 */
namespace Galdaria.Common.Portable.InAppSubscription
{
    public interface ISubscriptionStoreId
  {
    string SubscriptionId { get; }
  }
}
