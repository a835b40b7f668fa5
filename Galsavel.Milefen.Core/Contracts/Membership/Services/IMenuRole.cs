/*
 * Exposes MenuRole<Guid> records over WCF with AuditLog-first get, list, add, update and delete,
 * plus GetMenuRoleRbyRole, which takes a RoleID and a Draw flag.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Membership;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Membership.Services
{
    [ServiceContract]
    public interface IMenuRole
    {
        [OperationContract]
        Task<MenuRole<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<MenuRole<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<MenuRole<Guid>> Add(AuditLog auditLog, MenuRole<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, MenuRole<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, MenuRole<Guid> contract);

        /// <summary>
        /// Although it accepts GridOptions, it returns a plain IEnumerable instead of a GridResult,
        /// which is why System.Collections.Generic is imported.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<MenuRole<Guid>>> GetMenuRoleRbyRole(AuditLog auditLog, Guid RoleID, bool Draw, GridOptions gridOptions);
    }
}
