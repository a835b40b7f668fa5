/*
 * Declares a WCF service contract for purchase methods keyed by Guid. The reads take no AuditLog,
 * while each write takes one beside the entity. Add returns the entity and the others return a
 * bare Task.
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
    public interface IPurchaseMethod
    {
        [OperationContract]
        Task<PurchaseMethod<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<PurchaseMethod<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<PurchaseMethod<Guid>> Add(AuditLog auditLog, PurchaseMethod<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, PurchaseMethod<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, PurchaseMethod<Guid> contract);
    }
}
