/*
 * Declares a WCF service contract for product qualities keyed by Guid. Get and GetList take no
 * AuditLog, while each write takes one with the entity. Add returns the entity and the others
 * return a bare Task.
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
    public interface IProductQuality
    {
        [OperationContract]
        Task<ProductQuality<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<ProductQuality<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<ProductQuality<Guid>> Add(AuditLog auditLog, ProductQuality<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, ProductQuality<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, ProductQuality<Guid> contract);
    }
}
