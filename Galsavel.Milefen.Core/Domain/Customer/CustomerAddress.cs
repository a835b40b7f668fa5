/*
 * Domain type whose only member is the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Customer
{
    public class CustomerAddress<TKey> : Entity<TKey>
    {
    }
}
