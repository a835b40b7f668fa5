/*
 * Declares a WCF service contract for countries keyed by Guid. Get and GetList take no AuditLog,
 * while Add, Update and Delete take one with the entity. Add alone returns the entity.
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
    public interface ICountry
    {
        [OperationContract]
        Task<Country<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<Country<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<Country<Guid>> Add(AuditLog auditLog, Country<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Country<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Country<Guid> contract);
    }
}
