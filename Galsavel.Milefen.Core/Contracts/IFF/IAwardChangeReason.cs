/*
 * Declares a WCF service contract for award change reasons keyed by Guid. Get and GetList take no
 * AuditLog. Add, Update and Delete each take one alongside the entity; only Add returns the
 * entity.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.IFF
{
    [ServiceContract]
    public interface IAwardChangeReason
    {
        [OperationContract]
        Task<AwardChangeReason<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<AwardChangeReason<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<AwardChangeReason<Guid>> Add(AuditLog auditLog, AwardChangeReason<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, AwardChangeReason<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, AwardChangeReason<Guid> contract);
    }
}
