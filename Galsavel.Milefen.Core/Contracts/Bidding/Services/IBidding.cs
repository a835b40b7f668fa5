/*
 * WCF service contract for Bidding records keyed by Guid, with the caller's AuditLog first in
 * every operation. The entity type is written in full as Domain.Bidding.Bidding<Guid>. A bare
 * Bidding would resolve to the enclosing Contracts.Bidding namespace before it reached the
 * imported type.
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
    public interface IBidding
    {
        [OperationContract]
        Task<Domain.Bidding.Bidding<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<Domain.Bidding.Bidding<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<Domain.Bidding.Bidding<Guid>>> GetListByIdOptionOne(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<Domain.Bidding.Bidding<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions);

        /// <summary>
        /// Arguments come in the order id, id3, id2, so a caller passing them by position puts the
        /// second Guid before the string.
        /// </summary>
        [OperationContract]
        Task<GridResult<Domain.Bidding.Bidding<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<Domain.Bidding.Bidding<Guid>> Add(AuditLog auditLog, Domain.Bidding.Bidding<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Domain.Bidding.Bidding<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Domain.Bidding.Bidding<Guid> contract);

        /// <summary>
        /// Returns only a Task, so the reply carries no data. The email string goes to the service
        /// along with the Id.
        /// </summary>
        [OperationContract]
        Task ExportBidding(AuditLog auditLog, Guid Id, string email);

        /// <summary>
        /// Takes nothing beyond the AuditLog, so the service alone chooses which biddings it acts
        /// on.
        /// </summary>
        [OperationContract]
        Task GetBiddingtoOffRehabilitate(AuditLog auditLog);
    }
}
