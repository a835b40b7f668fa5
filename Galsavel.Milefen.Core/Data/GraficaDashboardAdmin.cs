namespace Galsavel.Milefen.Core.Data
{
    /// <summary>
    /// The graphic of the administration dashboard asked for
    /// </summary>
    public class GraficaDashboardAdmin
    {
    }
}
