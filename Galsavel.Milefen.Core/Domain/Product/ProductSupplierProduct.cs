/*
 * Domain type with no members beyond Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Product
{
    public class ProductSupplierProduct<TKey> : Entity<TKey>
    {
    }
}
