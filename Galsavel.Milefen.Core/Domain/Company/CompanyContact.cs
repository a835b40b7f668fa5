/*
 * Domain type with no own members; only the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Company
{
    public class CompanyContact<TKey> : Entity<TKey>
    {
    }
}
