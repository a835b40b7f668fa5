/*
 * Domain type with no own members; only the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.RALLANO
{
    public class CorporateSector<TKey> : Entity<TKey>
    {
    }
}
