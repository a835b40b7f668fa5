/*
 * Declares a WCF service contract for manufacturers keyed by Guid. Get and GetList take no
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
    public interface IManufacturer
    {
        [OperationContract]
        Task<Manufacturer<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<Manufacturer<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<Manufacturer<Guid>> Add(AuditLog auditLog, Manufacturer<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Manufacturer<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Manufacturer<Guid> contract);
    }
}
