/*
 * Domain type; Entity supplies its only member, the Id.
 */
namespace Galsavel.Milefen.Core.Domain.Membership
{
    public class Menu<TKey> : Entity<TKey>
    {
    }
}
