/*
 * Declares a WCF service contract for GenerateContractReason records keyed by Guid. The reads take
 * no AuditLog, while Add, Update and Delete each take one with the entity. Add alone returns the
 * entity; Update and Delete return a bare Task.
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
    public interface IGenerateContractReason
    {
        [OperationContract]
        Task<GenerateContractReason<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<GenerateContractReason<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<GenerateContractReason<Guid>> Add(AuditLog auditLog, GenerateContractReason<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, GenerateContractReason<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, GenerateContractReason<Guid> contract);
    }
}
