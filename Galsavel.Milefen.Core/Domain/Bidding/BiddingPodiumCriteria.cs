/*
 * Domain type that adds nothing to Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Bidding
{
    public class BiddingPodiumCriteria<TKey> : Entity<TKey>
    {
    }
}
