/*
 * Domain type with no own members; only the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Supplier
{
    public class SupplierProduct<TKey> : Entity<TKey>
    {
    }
}
