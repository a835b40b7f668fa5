/*
 * Domain type; Entity supplies its only member, the Id.
 */
namespace Galsavel.Milefen.Core.Domain.RALLANO
{
    public class CompanyType<TKey> : Entity<TKey>
    {
    }
}
