/*
 * Domain type with no members beyond Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Customer
{
    public class CustomerContact<TKey> : Entity<TKey>
    {
    }
}
