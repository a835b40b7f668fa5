/*
 * Domain type whose only member is the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Bidding
{
    public class BiddingProduct<TKey> : Entity<TKey>
    {
    }
}
