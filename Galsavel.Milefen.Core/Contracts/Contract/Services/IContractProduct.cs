/*
 * WCF service contract for ContractProduct records keyed by Guid. Each operation takes the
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
    public interface IContractProduct
    {
        [OperationContract]
        Task<ContractProduct<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<ContractProduct<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<ContractProduct<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions);

        /// <summary>
        /// Arguments come in the order id, id3, id2, so the second Guid precedes the string.
        /// </summary>
        [OperationContract]
        Task<GridResult<ContractProduct<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<ContractProduct<Guid>> Add(AuditLog auditLog, ContractProduct<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, ContractProduct<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, ContractProduct<Guid> contract);
    }
}
