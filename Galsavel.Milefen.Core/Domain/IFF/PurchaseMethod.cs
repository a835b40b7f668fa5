/*
 * Domain type whose only member is the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.IFF
{
    public class PurchaseMethod<TKey> : Entity<TKey>
    {
    }
}
