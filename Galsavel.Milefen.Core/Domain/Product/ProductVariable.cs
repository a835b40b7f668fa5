/*
 * Domain type; Entity supplies its only member, the Id.
 */
namespace Galsavel.Milefen.Core.Domain.Product
{
    public class ProductVariable<TKey> : Entity<TKey>
    {
    }
}
