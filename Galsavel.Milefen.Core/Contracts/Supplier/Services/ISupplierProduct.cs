/*
 * Declares a WCF service contract for supplier products keyed by Guid: asynchronous lookup, paged
 * listing, one id-taking paged listing, and add, update and delete. AuditLog appears only on the
 * writes.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Supplier;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Supplier.Services
{
    [ServiceContract]
    public interface ISupplierProduct
    {
        [OperationContract]
        Task<SupplierProduct<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<SupplierProduct<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// The Guid argument here is named SupplierProductID, while Get names its argument id.
        /// </summary>
        [OperationContract]
        Task<GridResult<SupplierProduct<Guid>>> GetListByIdOptionOne(Guid SupplierProductID, GridOptions gridOptions);

        [OperationContract]
        Task<SupplierProduct<Guid>> Add(AuditLog auditLog, SupplierProduct<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, SupplierProduct<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, SupplierProduct<Guid> contract);
    }
}
