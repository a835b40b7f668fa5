namespace Galsavel.Milefen.Core.Infrastructure
{
    /// <summary>
    /// The page of a grid asked for: Page counts from 1
    /// </summary>
    public class GridOptions
    {
        public int Page { get; set; }

        public int PageSize { get; set; }
    }
}
