/*
 * WCF service contract for ContractCustomer records keyed by Guid. Each operation takes the
 * caller's AuditLog first. It offers Get, four list variants, and add, update and delete calls
 * that take the full entity.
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
    public interface IContractCustomer
    {
        [OperationContract]
        Task<ContractCustomer<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<ContractCustomer<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// OptionOne and OptionTwo have identical parameters, so only the operation names tell them
        /// apart.
        /// </summary>
        [OperationContract]
        Task<GridResult<ContractCustomer<Guid>>> GetListByIdOptionOne(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<ContractCustomer<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions);

        /// <summary>
        /// Arguments come in the order id, id3, id2, so a caller passing them by position puts the
        /// second Guid before the string.
        /// </summary>
        [OperationContract]
        Task<GridResult<ContractCustomer<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<ContractCustomer<Guid>> Add(AuditLog auditLog, ContractCustomer<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, ContractCustomer<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, ContractCustomer<Guid> contract);
    }
}
