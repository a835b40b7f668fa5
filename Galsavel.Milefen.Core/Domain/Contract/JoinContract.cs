/*
 * Domain type holding only Entity's Id, typed by TKey.
 */
namespace Galsavel.Milefen.Core.Domain.Contract
{
    public class JoinContract<TKey> : Entity<TKey>
    {
    }
}
