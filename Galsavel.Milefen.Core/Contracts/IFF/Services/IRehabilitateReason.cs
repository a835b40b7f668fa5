/*
 * Declares a WCF service contract for RehabilitateReason records keyed by Guid. The reads take no
 * AuditLog, while Add, Update and Delete each take one beside the entity. Add alone returns the
 * entity; Update and Delete return a bare Task.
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
    public interface IRehabilitateReason
    {
        [OperationContract]
        Task<RehabilitateReason<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<RehabilitateReason<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<RehabilitateReason<Guid>> Add(AuditLog auditLog, RehabilitateReason<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, RehabilitateReason<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, RehabilitateReason<Guid> contract);
    }
}
