/*
 * Domain type carrying just the TKey Id inherited from Entity.
 */
namespace Galsavel.Milefen.Core.Domain.RALLANO
{
    public class ContactType<TKey> : Entity<TKey>
    {
    }
}
