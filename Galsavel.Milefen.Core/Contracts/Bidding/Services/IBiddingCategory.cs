/*
 * WCF service contract for BiddingCategory records keyed by Guid. Each operation takes the
 * caller's AuditLog first. The list variants differ only in the Guid they filter by and in their
 * names.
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
    public interface IBiddingCategory
    {
        [OperationContract]
        Task<BiddingCategory<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<BiddingCategory<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<BiddingCategory<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid id, GridOptions gridOptions);

        /// <summary>
        /// The parameter is spelled identifer. WCF builds message part names from parameter names,
        /// so renaming it changes what clients must send.
        /// </summary>
        [OperationContract]
        Task<GridResult<BiddingCategory<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        [OperationContract]
        Task<BiddingCategory<Guid>> Add(AuditLog auditLog, BiddingCategory<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, BiddingCategory<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, BiddingCategory<Guid> contract);
    }
}
