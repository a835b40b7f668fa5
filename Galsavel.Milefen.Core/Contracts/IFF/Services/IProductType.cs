/*
 * Declares a WCF service contract for product types keyed by Guid. Get and GetList carry no
 * AuditLog, while Add, Update and Delete carry one with the entity. Add alone returns the entity.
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
    public interface IProductType
    {
        [OperationContract]
        Task<ProductType<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<ProductType<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<ProductType<Guid>> Add(AuditLog auditLog, ProductType<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, ProductType<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, ProductType<Guid> contract);
    }
}
