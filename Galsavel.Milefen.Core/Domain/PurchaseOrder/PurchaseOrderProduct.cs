/*
 * Domain type with no own members; only the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.PurchaseOrder
{
    public class PurchaseOrderProduct<TKey> : Entity<TKey>
    {
    }
}
