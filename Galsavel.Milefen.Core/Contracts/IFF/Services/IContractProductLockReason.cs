/*
 * Declares a WCF service contract for contract product lock reasons keyed by Guid. The reads take
 * no AuditLog, while Add, Update and Delete each take one beside the entity. Add alone returns the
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
    public interface IContractProductLockReason
    {
        [OperationContract]
        Task<ContractProductLockReason<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<ContractProductLockReason<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<ContractProductLockReason<Guid>> Add(AuditLog auditLog, ContractProductLockReason<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, ContractProductLockReason<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, ContractProductLockReason<Guid> contract);
    }
}
