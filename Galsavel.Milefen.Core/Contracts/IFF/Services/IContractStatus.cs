/*
 * Declares a WCF service contract for contract statuses keyed by Guid. Get and GetList take no
 * AuditLog, while each write takes one with the entity. Add returns the entity and the others
 * return a bare Task.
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
    public interface IContractStatus
    {
        [OperationContract]
        Task<ContractStatus<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<ContractStatus<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<ContractStatus<Guid>> Add(AuditLog auditLog, ContractStatus<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, ContractStatus<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, ContractStatus<Guid> contract);
    }
}
