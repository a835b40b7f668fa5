/*
 * Domain type with no members beyond Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.IFF
{
    public class DocumentType<TKey> : Entity<TKey>
    {
    }
}
