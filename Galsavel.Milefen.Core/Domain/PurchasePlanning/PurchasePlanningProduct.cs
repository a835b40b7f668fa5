/*
 * Domain type with no members beyond Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.PurchasePlanning
{
    public class PurchasePlanningProduct<TKey> : Entity<TKey>
    {
    }
}
