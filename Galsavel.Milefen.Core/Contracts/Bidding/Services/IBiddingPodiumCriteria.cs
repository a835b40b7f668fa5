/*
 * WCF service contract for BiddingPodiumCriteria records keyed by Guid. Each operation takes the
 * caller's AuditLog first. Add returns the stored entity, while Update and Delete return no data.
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
    public interface IBiddingPodiumCriteria
    {
        [OperationContract]
        Task<BiddingPodiumCriteria<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<BiddingPodiumCriteria<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// The parameter is spelled identifer, and WCF uses that name as the message part name.
        /// </summary>
        [OperationContract]
        Task<GridResult<BiddingPodiumCriteria<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        [OperationContract]
        Task<BiddingPodiumCriteria<Guid>> Add(AuditLog auditLog, BiddingPodiumCriteria<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, BiddingPodiumCriteria<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, BiddingPodiumCriteria<Guid> contract);
    }
}
