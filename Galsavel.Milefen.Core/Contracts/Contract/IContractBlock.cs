/*
 * WCF service contract for ContractBlock records keyed by Guid. Each operation takes the caller's
 * AuditLog first. It offers Get, four list variants, and add, update and delete calls that take
 * the full entity.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Contract;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Contract
{
    [ServiceContract]
    public interface IContractBlock
    {
        [OperationContract]
        Task<ContractBlock<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<ContractBlock<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<ContractBlock<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions);

        /// <summary>
        /// Arguments come in the order id, id3, id2, so a caller passing them by position puts the
        /// second Guid before the string.
        /// </summary>
        [OperationContract]
        Task<GridResult<ContractBlock<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        /// <summary>
        /// Shares its signature with GetListByIdOptionTwo, so only the operation name tells the two
        /// apart.
        /// </summary>
        [OperationContract]
        Task<GridResult<ContractBlock<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<ContractBlock<Guid>> Add(AuditLog auditLog, ContractBlock<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, ContractBlock<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, ContractBlock<Guid> contract);
    }
}
