/*
 * Domain type that adds a string Name to Entity's Id.
 */
namespace Galsavel.Milefen.Core.Domain.Company
{
    public class Company<TKey> : Entity<TKey>
    {
        public string Name { get; set; }
    }
}
