namespace Galsavel.Milefen.Core.Data
{
    /// <summary>
    /// The module of the application that a domain object role refers to
    /// </summary>
    public class Modulos
    {
    }
}
