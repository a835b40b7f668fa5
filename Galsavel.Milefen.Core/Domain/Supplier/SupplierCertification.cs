/*
 * Domain type; Entity supplies its only member, the Id.
 */
namespace Galsavel.Milefen.Core.Domain.Supplier
{
    public class SupplierCertification<TKey> : Entity<TKey>
    {
    }
}
