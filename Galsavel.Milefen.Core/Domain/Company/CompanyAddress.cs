/*
 * Domain type carrying just the TKey Id inherited from Entity.
 */
namespace Galsavel.Milefen.Core.Domain.Company
{
    public class CompanyAddress<TKey> : Entity<TKey>
    {
    }
}
