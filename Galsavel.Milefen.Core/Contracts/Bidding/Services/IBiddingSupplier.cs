/*
 * WCF service contract for BiddingSupplier records keyed by Guid. Most operations take the
 * caller's AuditLog first. GetListNewOffersToSupplier and GetListOffersToSupplier take no AuditLog
 * at all, so no user name travels with those two calls.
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
    public interface IBiddingSupplier
    {
        [OperationContract]
        Task<BiddingSupplier<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<BiddingSupplier<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<BiddingSupplier<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<BiddingSupplier<Guid>>> GetListByIdOptionOne(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        /// <summary>
        /// Arguments come in the order id, id3, id2, so a caller passing them by position puts the
        /// second Guid before the string.
        /// </summary>
        [OperationContract]
        Task<GridResult<BiddingSupplier<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<BiddingSupplier<Guid>> Add(AuditLog auditLog, BiddingSupplier<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, BiddingSupplier<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, BiddingSupplier<Guid> contract);

        /// <summary>
        /// Returns a bool for a single BiddingSupplierID. It is the only operation here whose reply
        /// is neither an entity nor a GridResult.
        /// </summary>
        [OperationContract]
        Task<bool> IsRehabilitateOfferToSupplier(AuditLog auditLog, Guid BiddingSupplierID);

        /// <summary>
        /// Has no AuditLog parameter, unlike most operations in this contract. Its remaining
        /// arguments follow the same id, id3, id2 order.
        /// </summary>
        [OperationContract]
        Task<GridResult<BiddingSupplier<Guid>>> GetListNewOffersToSupplier(Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<BiddingSupplier<Guid>>> GetListOffersToSupplier(Guid id, Guid id3, string id2, GridOptions gridOptions);
    }
}
