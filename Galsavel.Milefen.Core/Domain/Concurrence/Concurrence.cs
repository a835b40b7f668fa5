/*
 * Domain type that adds nothing to Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Concurrence
{
    public class Concurrence<TKey> : Entity<TKey>
    {
    }
}
