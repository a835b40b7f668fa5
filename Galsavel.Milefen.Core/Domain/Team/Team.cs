/*
 * Domain type whose only member is the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Team
{
    public class Team<TKey> : Entity<TKey>
    {
    }
}
