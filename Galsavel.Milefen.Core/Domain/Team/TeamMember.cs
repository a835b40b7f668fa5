/*
 * Domain type with no members beyond Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Team
{
    public class TeamMember<TKey> : Entity<TKey>
    {
    }
}
