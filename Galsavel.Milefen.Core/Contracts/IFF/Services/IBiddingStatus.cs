/*
 * Declares a WCF service contract for bidding statuses keyed by Guid. Unlike most contracts in
 * this namespace, every operation here takes an AuditLog first, including Get and GetList. Add
 * returns the entity, and Update and Delete return a bare Task.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.IFF.Services
{
    [ServiceContract]
    public interface IBiddingStatus
    {
        [OperationContract]
        Task<BiddingStatus<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<BiddingStatus<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<BiddingStatus<Guid>> Add(AuditLog auditLog, BiddingStatus<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, BiddingStatus<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, BiddingStatus<Guid> contract);
    }
}
