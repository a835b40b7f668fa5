/*
 * Domain type that adds nothing to Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Membership
{
    public class DomainEntity<TKey> : Entity<TKey>
    {
    }
}
