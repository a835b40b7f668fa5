/*
 * Domain type that adds nothing to Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Customer
{
    public class Customer<TKey> : Entity<TKey>
    {
    }
}
