/*
 * Exposes ContactType<Guid> records through a WCF service contract; every member carries
 * OperationContract, so all five are reachable by clients and each completes through a Task.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.RALLANO;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.RALLANO.Services
{
    [ServiceContract]
    public interface IContactType
    {
        /// <summary>
        /// Reads need only a Guid or GridOptions, while the writes below also require an AuditLog.
        /// </summary>
        [OperationContract]
        Task<ContactType<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<ContactType<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<ContactType<Guid>> Add(AuditLog auditLog, ContactType<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, ContactType<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, ContactType<Guid> contract);
    }
}
