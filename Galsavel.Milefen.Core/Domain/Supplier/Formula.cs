namespace Galsavel.Milefen.Core.Domain.Supplier
{
    /// <summary>
    /// The formula of the supplier evaluation
    /// </summary>
    public class Formula
    {
    }
}
