/*
 * Domain type carrying just the TKey Id inherited from Entity.
 */
namespace Galsavel.Milefen.Core.Domain.Membership
{
    public class MenuRole<TKey> : Entity<TKey>
    {
    }
}
