/*
 * Domain type whose only member is the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Product
{
    public class Product<TKey> : Entity<TKey>
    {
    }
}
