/*
 * Declares a WCF service contract for PodiumCriteriaTemplate records keyed by Guid. The two reads
 * take no AuditLog, while Add, Update and Delete each take one beside the entity. Add alone
 * returns the entity; Update and Delete return a bare Task.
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
    public interface IPodiumCriteriaTemplate
    {
        [OperationContract]
        Task<PodiumCriteriaTemplate<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<PodiumCriteriaTemplate<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<PodiumCriteriaTemplate<Guid>> Add(AuditLog auditLog, PodiumCriteriaTemplate<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, PodiumCriteriaTemplate<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, PodiumCriteriaTemplate<Guid> contract);
    }
}
