/*
 * Declares a WCF service contract for categories keyed by Guid. Get and GetList take no AuditLog,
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
    public interface ICategory
    {
        [OperationContract]
        Task<Category<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<Category<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<Category<Guid>> Add(AuditLog auditLog, Category<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Category<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Category<Guid> contract);
    }
}
