/*
 * Domain type whose only member is the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Supplier
{
    public class SupplierAddress<TKey> : Entity<TKey>
    {
    }
}
