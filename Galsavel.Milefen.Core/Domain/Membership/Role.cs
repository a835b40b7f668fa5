/*
 * Domain type with no own members; only the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Membership
{
    public class Role<TKey> : Entity<TKey>
    {
    }
}
