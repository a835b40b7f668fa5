/*
 * Domain type with no own members; only the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Bidding
{
    public class BiddingCategory<TKey> : Entity<TKey>
    {
    }
}
