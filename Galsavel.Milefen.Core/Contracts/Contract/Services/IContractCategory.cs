/*
 * WCF service contract for ContractCategory records keyed by Guid. Each operation takes the
 * caller's AuditLog first.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Contract;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Contract.Services
{
    [ServiceContract]
    public interface IContractCategory
    {
        [OperationContract]
        Task<ContractCategory<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<ContractCategory<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// This variant and GetListPaginadoById share a signature and differ only in operation
        /// name.
        /// </summary>
        [OperationContract]
        Task<GridResult<ContractCategory<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<ContractCategory<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<ContractCategory<Guid>> Add(AuditLog auditLog, ContractCategory<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, ContractCategory<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, ContractCategory<Guid> contract);
    }
}
