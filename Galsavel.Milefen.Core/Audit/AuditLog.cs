namespace Galsavel.Milefen.Core.Audit
{
    /// <summary>
    /// Who makes the call to a Milefen service
    /// </summary>
    public class AuditLog
    {
        public string UserName { get; set; }
    }
}
