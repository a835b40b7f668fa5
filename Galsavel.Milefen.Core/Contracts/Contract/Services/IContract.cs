/*
 * WCF service contract for Contract records keyed by Guid. The type is written as
 * Domain.Contract.Contract<Guid>, because a bare Contract would resolve to the enclosing
 * Contracts.Contract namespace. Most operations take the caller's AuditLog first, but
 * GetListContractToSupplier does not.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Contract;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Contract.Services
{
    [ServiceContract]
    public interface IContract
    {
        [OperationContract]
        Task<Domain.Contract.Contract<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<Domain.Contract.Contract<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<Domain.Contract.Contract<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<Domain.Contract.Contract<Guid>>> GetListByIdOptionOne(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<Domain.Contract.Contract<Guid>>> GetListPaging(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Unlike the other contracts' Add, this one takes and returns a List of contracts, plus an
        /// Email string.
        /// </summary>
        [OperationContract]
        Task<List<Domain.Contract.Contract<Guid>>> Add(AuditLog auditLog, List<Domain.Contract.Contract<Guid>> contract, string Email);

        /// <summary>
        /// Arguments come in the order identifer, identifer3, identifer2, so the second Guid
        /// precedes the string.
        /// </summary>
        [OperationContract]
        Task<GridResult<Domain.Contract.Contract<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid identifer, Guid identifer3, string identifer2, GridOptions gridOptions);

        [OperationContract]
        Task Update(AuditLog auditLog, Domain.Contract.Contract<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Domain.Contract.Contract<Guid> contract);

        /// <summary>
        /// Takes only GridOptions besides the AuditLog, so any selection beyond them happens in the
        /// service.
        /// </summary>
        [OperationContract]
        Task<GridResult<Domain.Contract.Contract<Guid>>> GetContractsforPurchaseOrderCreate(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Has no AuditLog parameter, so no user name travels with this call.
        /// </summary>
        [OperationContract]
        Task<GridResult<Domain.Contract.Contract<Guid>>> GetListContractToSupplier(Guid identifer, Guid identifer3, string identifer2, GridOptions gridOptions);
    }
}
