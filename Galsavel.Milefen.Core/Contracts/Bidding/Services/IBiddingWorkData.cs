/*
 * WCF service contract for BiddingWorkData records keyed by Guid. Each operation takes the
 * caller's AuditLog first. It pairs the usual entity operations with three IndividualProduct
 * operations that take a BiddingProduct.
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
    public interface IBiddingWorkData
    {
        [OperationContract]
        Task<BiddingWorkData<Guid>> Get(AuditLog auditLog, Guid id);

        /// <summary>
        /// Arguments come in the order id, id3, id2, and this is the only list operation in the
        /// contract.
        /// </summary>
        [OperationContract]
        Task<GridResult<BiddingWorkData<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<BiddingWorkData<Guid>> Add(AuditLog auditLog, BiddingWorkData<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, BiddingWorkData<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, BiddingWorkData<Guid> contract);

        /// <summary>
        /// Takes a BiddingProduct rather than a BiddingWorkData, as do the Delete and Update
        /// IndividualProduct operations that follow.
        /// </summary>
        [OperationContract]
        Task InsertBiddingWorkDataIndividualProduct(AuditLog auditLog, BiddingProduct<Guid> contract);

        [OperationContract]
        Task DeleteBiddingWorkDataIndividualProduct(AuditLog auditLog, BiddingProduct<Guid> contract);

        [OperationContract]
        Task UpdateBiddingWorkDataIndividualProduct(AuditLog auditLog, BiddingProduct<Guid> contract);
    }
}
