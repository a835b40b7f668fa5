/*
 * Domain type carrying just the TKey Id inherited from Entity.
 */
namespace Galsavel.Milefen.Core.Domain.Contract
{
    public class ContractCustomer<TKey> : Entity<TKey>
    {
    }
}
