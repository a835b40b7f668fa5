/*
 * Domain type whose only member is the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Contract
{
    public class Contract<TKey> : Entity<TKey>
    {
    }
}
