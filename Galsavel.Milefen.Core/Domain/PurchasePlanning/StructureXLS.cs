namespace Galsavel.Milefen.Core.Domain.PurchasePlanning
{
    /// <summary>
    /// A row of a historical consumption Excel upload
    /// </summary>
    public class StructureXLS
    {
    }
}
