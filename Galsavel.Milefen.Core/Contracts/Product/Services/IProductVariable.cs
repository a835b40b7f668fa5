/*
 * Exposes ProductVariable<Guid> records through a WCF service contract in which every read and
 * write takes an AuditLog before its other arguments.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Product;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Product.Services
{
    [ServiceContract]
    public interface IProductVariable
    {
        /// <summary>
        /// Get takes a Guid and GetList takes GridOptions; Add returns the
        /// ProductVariable&lt;Guid&gt; while Update and Delete return a bare Task.
        /// </summary>
        [OperationContract]
        Task<ProductVariable<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<ProductVariable<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<ProductVariable<Guid>> Add(AuditLog auditLog, ProductVariable<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, ProductVariable<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, ProductVariable<Guid> contract);
    }
}
