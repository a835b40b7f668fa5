/*
 * Domain type; Entity supplies its only member, the Id.
 */
namespace Galsavel.Milefen.Core.Domain.IFF
{
    public class GenerateContractReason<TKey> : Entity<TKey>
    {
    }
}
