/*
 * Declares a WCF service contract for PodiumCriteria records keyed by Guid. Get and GetList take
 * no AuditLog, while Add, Update and Delete each take one with the entity. Add alone returns the
 * entity.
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
    public interface IPodiumCriteria
    {
        [OperationContract]
        Task<PodiumCriteria<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<PodiumCriteria<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<PodiumCriteria<Guid>> Add(AuditLog auditLog, PodiumCriteria<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, PodiumCriteria<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, PodiumCriteria<Guid> contract);
    }
}
