/*
 * Domain type carrying just the TKey Id inherited from Entity.
 */
namespace Galsavel.Milefen.Core.Domain.PurchaseOrder
{
    public class PurchaseOrder<TKey> : Entity<TKey>
    {
    }
}
