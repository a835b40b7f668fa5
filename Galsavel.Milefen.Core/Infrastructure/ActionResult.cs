namespace Galsavel.Milefen.Core.Infrastructure
{
    /// <summary>
    /// The answer of a service action
    /// </summary>
    public class ActionResult<T>
    {
    }
}
