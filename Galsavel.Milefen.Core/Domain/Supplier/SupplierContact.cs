/*
 * Domain type carrying just the TKey Id inherited from Entity.
 */
namespace Galsavel.Milefen.Core.Domain.Supplier
{
    public class SupplierContact<TKey> : Entity<TKey>
    {
    }
}
