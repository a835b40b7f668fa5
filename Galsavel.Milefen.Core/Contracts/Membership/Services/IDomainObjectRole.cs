/*
 * Exposes DomainObjectRole<Guid> records over WCF with AuditLog-first get, list, add, update and
 * delete, plus two filtered list queries that both return a GridResult shaped by GridOptions.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Data;
using Galsavel.Milefen.Core.Domain.Membership;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Membership.Services
{
    [ServiceContract]
    public interface IDomainObjectRole
    {
        [OperationContract]
        Task<DomainObjectRole<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<DomainObjectRole<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<DomainObjectRole<Guid>> Add(AuditLog auditLog, DomainObjectRole<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, DomainObjectRole<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, DomainObjectRole<Guid> contract);

        /// <summary>
        /// GetInformation filters by a Role string together with Modulos and Vistas values, whereas
        /// the next query filters by Guid ids.
        /// </summary>
        [OperationContract]
        Task<GridResult<DomainObjectRole<Guid>>> GetInformation(AuditLog auditLog, string Role, Modulos Entity, Vistas View, GridOptions gridOptions);

        /// <summary>
        /// Takes RoleID and DomainEntityID as Guids; the GridOptions still come last, as in every
        /// list operation here.
        /// </summary>
        [OperationContract]
        Task<GridResult<DomainObjectRole<Guid>>> GetDomainObjectRoleRbyRole_View(AuditLog auditLog, Guid RoleID, Guid DomainEntityID, GridOptions gridOptions);
    }
}
