/*
 * Exposes AuditEntityCompany<Guid> records over WCF, and unlike the IFF contracts every operation
 * here, reads included, takes an AuditLog as its first argument.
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
    public interface IAuditEntityCompany
    {
        /// <summary>
        /// Get and GetList need an AuditLog too, so a caller must build one even for a plain
        /// lookup.
        /// </summary>
        [OperationContract]
        Task<AuditEntityCompany<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<AuditEntityCompany<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<AuditEntityCompany<Guid>> Add(AuditLog auditLog, AuditEntityCompany<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, AuditEntityCompany<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, AuditEntityCompany<Guid> contract);
    }
}
