/*
 * Exposes RiskLevel<Guid> records over WCF through get-by-id, a GridOptions-driven list, and add,
 * update and delete operations, where only the three writes carry an AuditLog.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.IFF.Services
{
    [ServiceContract]
    public interface IRiskLevel
    {
        [OperationContract]
        Task<RiskLevel<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<RiskLevel<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Add hands back a RiskLevel&lt;Guid&gt;, while Update and Delete return a bare Task that
        /// only signals completion or a fault.
        /// </summary>
        [OperationContract]
        Task<RiskLevel<Guid>> Add(AuditLog auditLog, RiskLevel<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, RiskLevel<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, RiskLevel<Guid> contract);
    }
}
