/*
 * Domain type; Entity supplies its only member, the Id.
 */
namespace Galsavel.Milefen.Core.Domain.Bidding
{
    public class BiddingWorkData<TKey> : Entity<TKey>
    {
    }
}
