/*
 * WCF service contract for BiddingCustomer records keyed by Guid. Each operation takes the
 * caller's AuditLog first. It offers Get, several GridOptions-driven list variants, and add,
 * update and delete calls that take the full entity.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Bidding;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Bidding.Services
{
    [ServiceContract]
    public interface IBiddingCustomer
    {
        [OperationContract]
        Task<BiddingCustomer<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<BiddingCustomer<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<BiddingCustomer<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        /// <summary>
        /// OptionOne and OptionTwo share the same signature and are told apart only by their
        /// operation names.
        /// </summary>
        [OperationContract]
        Task<GridResult<BiddingCustomer<Guid>>> GetListByIdOptionOne(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        /// <summary>
        /// Arguments come in the order id, id3, id2, so a caller passing them by position puts the
        /// second Guid before the string.
        /// </summary>
        [OperationContract]
        Task<GridResult<BiddingCustomer<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<BiddingCustomer<Guid>> Add(AuditLog auditLog, BiddingCustomer<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, BiddingCustomer<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, BiddingCustomer<Guid> contract);
    }
}
