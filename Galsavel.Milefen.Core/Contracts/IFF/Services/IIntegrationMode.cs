/*
 * Declares a WCF service contract for integration modes keyed by Guid. Get and GetList take no
 * AuditLog, while Add, Update and Delete each take one beside the entity. Add alone returns the
 * entity to the caller.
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
    public interface IIntegrationMode
    {
        [OperationContract]
        Task<IntegrationMode<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<IntegrationMode<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<IntegrationMode<Guid>> Add(AuditLog auditLog, IntegrationMode<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, IntegrationMode<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, IntegrationMode<Guid> contract);
    }
}
