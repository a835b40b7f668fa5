/*
 * Domain type that adds nothing to Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.IFF
{
    public class Manufacturer<TKey> : Entity<TKey>
    {
    }
}
