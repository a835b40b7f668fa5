/*
 * Declares a WCF service contract for supplier product variables keyed by Guid: asynchronous
 * lookup, plain paged listing, and add, update and delete. It has no id-taking listing, and
 * AuditLog appears only on the writes.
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
    public interface ISupplierProductVariable
    {
        [OperationContract]
        Task<SupplierProductVariable<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<SupplierProductVariable<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Add returns the entity, while Update and Delete return a bare Task.
        /// </summary>
        [OperationContract]
        Task<SupplierProductVariable<Guid>> Add(AuditLog auditLog, SupplierProductVariable<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, SupplierProductVariable<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, SupplierProductVariable<Guid> contract);
    }
}
