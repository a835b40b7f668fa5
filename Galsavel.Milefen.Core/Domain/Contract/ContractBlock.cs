/*
 * Domain type with no members beyond Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Contract
{
    public class ContractBlock<TKey> : Entity<TKey>
    {
    }
}
