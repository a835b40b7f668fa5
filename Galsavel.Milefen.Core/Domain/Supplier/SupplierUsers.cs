/*
 * Domain type that adds nothing to Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Supplier
{
    public class SupplierUsers<TKey> : Entity<TKey>
    {
    }
}
