namespace Galsavel.Milefen.Core.Domain
{
    /// <summary>
    /// Base class of every Milefen domain type
    /// </summary>
    public class Entity<TKey>
    {
        public TKey Id { get; set; }
    }
}
