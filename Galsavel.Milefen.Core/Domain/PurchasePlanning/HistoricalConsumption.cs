/*
 * Domain type that adds nothing to Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.PurchasePlanning
{
    public class HistoricalConsumption<TKey> : Entity<TKey>
    {
    }
}
