/*
 * Declares a WCF service contract for team members keyed by Guid: asynchronous lookup, paged
 * listing, an id-taking paged listing, and add, update and delete. Every operation takes an
 * AuditLog first.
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
    public interface ITeamMember
    {
        [OperationContract]
        Task<TeamMember<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<TeamMember<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// The Guid comes after the AuditLog and before the paging options.
        /// </summary>
        [OperationContract]
        Task<GridResult<TeamMember<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        [OperationContract]
        Task<TeamMember<Guid>> Add(AuditLog auditLog, TeamMember<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, TeamMember<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, TeamMember<Guid> contract);
    }
}
