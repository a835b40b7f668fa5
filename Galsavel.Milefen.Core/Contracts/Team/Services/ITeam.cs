/*
 * Declares a WCF service contract for teams keyed by Guid: asynchronous lookup, paged listing, and
 * add, update and delete. Unlike the supplier contracts, every operation, reads included, takes an
 * AuditLog as its first argument.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Team;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Team.Services
{
    [ServiceContract]
    public interface ITeam
    {
        /// <summary>
        /// The type is written as Domain.Team.Team because a bare Team would resolve to the
        /// enclosing Contracts.Team namespace.
        /// </summary>
        [OperationContract]
        Task<Domain.Team.Team<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<Domain.Team.Team<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<Domain.Team.Team<Guid>> Add(AuditLog auditLog, Domain.Team.Team<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Domain.Team.Team<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Domain.Team.Team<Guid> contract);
    }
}
