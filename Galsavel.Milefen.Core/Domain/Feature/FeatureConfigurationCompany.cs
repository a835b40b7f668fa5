/*
 * Domain type with no own members; only the inherited Id.
 */
namespace Galsavel.Milefen.Core.Domain.Feature
{
    public class FeatureConfigurationCompany<TKey> : Entity<TKey>
    {
    }
}
