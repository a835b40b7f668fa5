/*
 * Declares a WCF service contract for purchase order reasons keyed by Guid. Get and GetList take
 * no AuditLog, while Add, Update and Delete each take one with the entity. Add alone returns the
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
    public interface IPurchaseOrderReason
    {
        [OperationContract]
        Task<PurchaseOrderReason<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<PurchaseOrderReason<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<PurchaseOrderReason<Guid>> Add(AuditLog auditLog, PurchaseOrderReason<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, PurchaseOrderReason<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, PurchaseOrderReason<Guid> contract);
    }
}
