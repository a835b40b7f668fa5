/*
 * Domain type; Entity supplies its only member, the Id.
 */
namespace Galsavel.Milefen.Core.Domain.Contract
{
    public class ContractCategory<TKey> : Entity<TKey>
    {
    }
}
