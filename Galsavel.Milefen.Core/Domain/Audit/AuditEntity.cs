/*
 * Domain type with no members beyond Entity's TKey Id.
 */
namespace Galsavel.Milefen.Core.Domain.Audit
{
    public class AuditEntity<TKey> : Entity<TKey>
    {
    }
}
