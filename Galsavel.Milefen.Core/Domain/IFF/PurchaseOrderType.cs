/*
 * Domain type carrying just the TKey Id inherited from Entity.
 */
namespace Galsavel.Milefen.Core.Domain.IFF
{
    public class PurchaseOrderType<TKey> : Entity<TKey>
    {
    }
}
