/*
 * Exposes ProductSupplierProduct<Guid> records over WCF as five Task-based operations that each
 * take an AuditLog first: fetch by Guid, list via GridOptions into a GridResult, and add, update
 * or delete a full record.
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
    public interface IProductSupplierProduct
    {
        [OperationContract]
        Task<ProductSupplierProduct<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<ProductSupplierProduct<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Only Add returns the record; Update and Delete return none.
        /// </summary>
        [OperationContract]
        Task<ProductSupplierProduct<Guid>> Add(AuditLog auditLog, ProductSupplierProduct<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, ProductSupplierProduct<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, ProductSupplierProduct<Guid> contract);
    }
}
