/*
 * Domain type with no members beyond Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Supplier
{
    public class SupplierCategory<TKey> : Entity<TKey>
    {
    }
}
