/*
 * Domain type holding only Entity's Id, typed by TKey.
 */
namespace Galsavel.Milefen.Core.Domain.Bidding
{
    public class BiddingCustomer<TKey> : Entity<TKey>
    {
    }
}
