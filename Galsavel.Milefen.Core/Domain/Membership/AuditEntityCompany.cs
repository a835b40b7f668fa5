/*
 * Domain type holding only Entity's Id, typed by TKey.
 */
namespace Galsavel.Milefen.Core.Domain.Membership
{
    public class AuditEntityCompany<TKey> : Entity<TKey>
    {
    }
}
