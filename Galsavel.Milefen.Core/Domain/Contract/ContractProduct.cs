/*
 * Domain type with no own members; only the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Contract
{
    public class ContractProduct<TKey> : Entity<TKey>
    {
    }
}
