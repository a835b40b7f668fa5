/*
 * Domain type whose only member is the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.PurchasePlanning
{
    public class PurchasePlanning<TKey> : Entity<TKey>
    {
    }
}
