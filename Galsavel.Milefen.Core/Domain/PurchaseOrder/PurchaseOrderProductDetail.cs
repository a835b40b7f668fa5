/*
 * Domain type holding only Entity's Id, typed by TKey.
 */
namespace Galsavel.Milefen.Core.Domain.PurchaseOrder
{
    public class PurchaseOrderProductDetail<TKey> : Entity<TKey>
    {
    }
}
