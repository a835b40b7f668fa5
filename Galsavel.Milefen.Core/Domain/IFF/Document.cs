/*
 * Domain type whose only member is the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.IFF
{
    public class Document<TKey> : Entity<TKey>
    {
    }
}
