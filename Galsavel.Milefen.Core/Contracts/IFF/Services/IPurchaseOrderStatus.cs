/*
 * Declares a WCF service contract for purchase order statuses keyed by Guid. The two reads carry
 * no AuditLog, while every write carries one beside the entity. Add returns the entity and Update
 * and Delete return a bare Task.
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
    public interface IPurchaseOrderStatus
    {
        [OperationContract]
        Task<PurchaseOrderStatus<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<PurchaseOrderStatus<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<PurchaseOrderStatus<Guid>> Add(AuditLog auditLog, PurchaseOrderStatus<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, PurchaseOrderStatus<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, PurchaseOrderStatus<Guid> contract);
    }
}
