/*
 * Domain type that adds nothing to Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Product
{
    public class INVIMAProduct<TKey> : Entity<TKey>
    {
    }
}
