/*
 * Domain type with no own members; only the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.IFF
{
    public class Certification<TKey> : Entity<TKey>
    {
    }
}
