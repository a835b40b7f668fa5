/*
 * Exposes DomainObject<Guid> records over WCF with the same AuditLog-first shape for reads and
 * writes: lookup by Guid, GridOptions-driven listing, and add, update and delete of a full record.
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
    public interface IDomainObject
    {
        [OperationContract]
        Task<DomainObject<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<DomainObject<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<DomainObject<Guid>> Add(AuditLog auditLog, DomainObject<Guid> contract);

        /// <summary>
        /// Update and Delete take the whole DomainObject&lt;Guid&gt; rather than only its id.
        /// </summary>
        [OperationContract]
        Task Update(AuditLog auditLog, DomainObject<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, DomainObject<Guid> contract);
    }
}
