/*
 * Domain type whose only member is the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Membership
{
    public class DomainObject<TKey> : Entity<TKey>
    {
    }
}
