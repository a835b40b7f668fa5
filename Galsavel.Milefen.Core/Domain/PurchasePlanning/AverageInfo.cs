namespace Galsavel.Milefen.Core.Domain.PurchasePlanning
{
    /// <summary>
    /// A series of historical consumption and its average
    /// </summary>
    public class AverageInfo
    {
    }
}
