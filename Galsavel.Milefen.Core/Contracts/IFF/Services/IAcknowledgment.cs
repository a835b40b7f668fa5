/*
 * Declares a WCF service contract for acknowledgments keyed by Guid. The two reads take no
 * AuditLog, while Add, Update and Delete each take one with the entity. Add alone returns the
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
    public interface IAcknowledgment
    {
        [OperationContract]
        Task<Acknowledgment<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<Acknowledgment<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<Acknowledgment<Guid>> Add(AuditLog auditLog, Acknowledgment<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Acknowledgment<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Acknowledgment<Guid> contract);
    }
}
