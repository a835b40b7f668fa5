/*
 * Domain type holding only Entity's Id, typed by TKey.
 */
namespace Galsavel.Milefen.Core.Domain.IFF
{
    public class RiskLevel<TKey> : Entity<TKey>
    {
    }
}
