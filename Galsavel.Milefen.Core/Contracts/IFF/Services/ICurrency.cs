/*
 * Declares a WCF service contract for currencies keyed by Guid. Get and GetList take no AuditLog,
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
    public interface ICurrency
    {
        [OperationContract]
        Task<Currency<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<Currency<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<Currency<Guid>> Add(AuditLog auditLog, Currency<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Currency<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Currency<Guid> contract);
    }
}
