/*
 * WCF service contract for Concurrence records keyed by Guid, with the caller's AuditLog first in
 * each operation. It has no Update operation, so records are only added, read or deleted. The full
 * Domain.Concurrence path keeps the name from resolving to the Contracts.Concurrence namespace.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Concurrence;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Concurrence.Services
{
    [ServiceContract]
    public interface IConcurrence
    {
        [OperationContract]
        Task<Domain.Concurrence.Concurrence<Guid>> Get(AuditLog auditLog, Guid id);

        /// <summary>
        /// Returns a single record for a Guid, just as Get does.
        /// </summary>
        [OperationContract]
        Task<Domain.Concurrence.Concurrence<Guid>> GetByDocument(AuditLog auditLog, Guid id);

        /// <summary>
        /// Looks records up by a string Code and returns a GridResult rather than a single record.
        /// </summary>
        [OperationContract]
        Task<GridResult<Domain.Concurrence.Concurrence<Guid>>> GetByCode(AuditLog auditLog, string Code, GridOptions gridOptions);

        [OperationContract]
        Task<Domain.Concurrence.Concurrence<Guid>> Add(AuditLog auditLog, Domain.Concurrence.Concurrence<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Domain.Concurrence.Concurrence<Guid> contract);
    }
}
