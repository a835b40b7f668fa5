/*
 * Declares a WCF service contract for purchase order types keyed by Guid. Get and GetList take no
 * AuditLog, while Add, Update and Delete each take one with the entity. Add alone returns the
 * entity.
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
    public interface IPurchaseOrderType
    {
        [OperationContract]
        Task<PurchaseOrderType<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<PurchaseOrderType<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<PurchaseOrderType<Guid>> Add(AuditLog auditLog, PurchaseOrderType<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, PurchaseOrderType<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, PurchaseOrderType<Guid> contract);
    }
}
