/*
 * Exposes DomainEntity<Guid> records as a WCF service contract of five Task-based operations, each
 * taking an AuditLog first: Get by Guid, GetList through GridOptions into a GridResult, then Add,
 * Update and Delete.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Membership;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Membership.Services
{
    [ServiceContract]
    public interface IDomainEntity
    {
        [OperationContract]
        Task<DomainEntity<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<DomainEntity<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Add returns a DomainEntity&lt;Guid&gt;; Update and Delete return no value.
        /// </summary>
        [OperationContract]
        Task<DomainEntity<Guid>> Add(AuditLog auditLog, DomainEntity<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, DomainEntity<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, DomainEntity<Guid> contract);
    }
}
