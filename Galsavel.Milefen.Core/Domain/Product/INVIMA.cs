/*
 * Domain type holding only Entity's Id, typed by TKey.
 */
namespace Galsavel.Milefen.Core.Domain.Product
{
    public class INVIMA<TKey> : Entity<TKey>
    {
    }
}
