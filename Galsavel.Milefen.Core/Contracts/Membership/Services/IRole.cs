/*
 * Exposes Role<Guid> records as a WCF service contract of five Task-returning operations, each
 * taking an AuditLog first: Guid lookup, GridOptions listing, and add, update and delete.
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
    public interface IRole
    {
        [OperationContract]
        Task<Role<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<Role<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Add yields the Role&lt;Guid&gt;; the other writes return only a completion Task.
        /// </summary>
        [OperationContract]
        Task<Role<Guid>> Add(AuditLog auditLog, Role<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Role<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Role<Guid> contract);
    }
}
