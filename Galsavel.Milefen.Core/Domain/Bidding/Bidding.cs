/*
 * Domain type carrying just the TKey Id inherited from Entity.
 */
namespace Galsavel.Milefen.Core.Domain.Bidding
{
    public class Bidding<TKey> : Entity<TKey>
    {
    }
}
