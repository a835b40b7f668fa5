/*
 * Domain type; Entity supplies its only member, the Id.
 */
namespace Galsavel.Milefen.Core.Domain.Dashboard
{
    public class Dashboard<TKey> : Entity<TKey>
    {
    }
}
