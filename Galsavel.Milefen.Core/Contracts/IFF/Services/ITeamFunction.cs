/*
 * Publishes TeamFunction<Guid> as a WCF service contract; every member carries OperationContract,
 * so all five are callable by clients, and each returns a Task for asynchronous completion.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.IFF.Services
{
    [ServiceContract]
    public interface ITeamFunction
    {
        [OperationContract]
        Task<TeamFunction<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<TeamFunction<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Add is the only write that returns the TeamFunction&lt;Guid&gt;; Update and Delete
        /// report back only through their Task.
        /// </summary>
        [OperationContract]
        Task<TeamFunction<Guid>> Add(AuditLog auditLog, TeamFunction<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, TeamFunction<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, TeamFunction<Guid> contract);
    }
}
