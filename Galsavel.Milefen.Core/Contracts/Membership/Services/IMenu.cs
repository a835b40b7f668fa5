/*
 * Exposes Menu<Guid> records through a WCF service contract where each of the five Task-based
 * operations, reads as well as writes, receives an AuditLog before its other arguments.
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
    public interface IMenu
    {
        [OperationContract]
        Task<Menu<Guid>> Get(AuditLog auditLog, Guid id);

        /// <summary>
        /// The listing comes back as a GridResult driven by the GridOptions passed in.
        /// </summary>
        [OperationContract]
        Task<GridResult<Menu<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<Menu<Guid>> Add(AuditLog auditLog, Menu<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Menu<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Menu<Guid> contract);
    }
}
