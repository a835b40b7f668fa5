/*
 * Domain type holding only Entity's Id, typed by TKey.
 */
namespace Galsavel.Milefen.Core.Domain.Supplier
{
    public class INVIMASupplierProduct<TKey> : Entity<TKey>
    {
    }
}
