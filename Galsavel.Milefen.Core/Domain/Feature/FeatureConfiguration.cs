/*
 * Domain type carrying just the TKey Id inherited from Entity.
 */
namespace Galsavel.Milefen.Core.Domain.Feature
{
    public class FeatureConfiguration<TKey> : Entity<TKey>
    {
    }
}
