/*
 * Exposes SalesExperience<Guid> records over WCF as five Task-based operations: fetch one by Guid,
 * list through GridOptions into a GridResult, and add, update or delete with an AuditLog passed
 * alongside the record.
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
    public interface ISalesExperience
    {
        /// <summary>
        /// Get and GetList take no AuditLog, unlike the writes below.
        /// </summary>
        [OperationContract]
        Task<SalesExperience<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<SalesExperience<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<SalesExperience<Guid>> Add(AuditLog auditLog, SalesExperience<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, SalesExperience<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, SalesExperience<Guid> contract);
    }
}
