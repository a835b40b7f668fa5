namespace Galsavel.Milefen.Core.Infrastructure
{
    /// <summary>
    /// The filters of a paged query
    /// </summary>
    public class QueryDefinition
    {
    }
}
