/*
 * Domain type holding only Entity's Id, typed by TKey.
 */
namespace Galsavel.Milefen.Core.Domain.Company
{
    public class CompanySupplier<TKey> : Entity<TKey>
    {
    }
}
