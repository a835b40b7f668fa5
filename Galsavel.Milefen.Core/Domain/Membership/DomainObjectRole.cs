/*
 * Domain type with no members beyond Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Membership
{
    public class DomainObjectRole<TKey> : Entity<TKey>
    {
    }
}
