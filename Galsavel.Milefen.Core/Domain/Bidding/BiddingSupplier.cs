/*
 * Domain type with no members beyond Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Bidding
{
    public class BiddingSupplier<TKey> : Entity<TKey>
    {
    }
}
