namespace Galsavel.Milefen.Core.Data
{
    /// <summary>
    /// The view of a module that a domain object role refers to
    /// </summary>
    public class Vistas
    {
    }
}
