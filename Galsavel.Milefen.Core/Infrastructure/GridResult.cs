using System.Collections.Generic;

namespace Galsavel.Milefen.Core.Infrastructure
{
    /// <summary>
    /// The rows of one page of a grid, and the count of rows before paging
    /// </summary>
    public class GridResult<T>
    {
        public List<T> Data { get; set; }

        public int Total { get; set; }
    }
}
