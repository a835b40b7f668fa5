/*
 * Declares a WCF service contract for supplier contacts keyed by Guid: asynchronous lookup, paged
 * listing, one id-taking paged listing, and add, update and delete. Reads carry no AuditLog, and
 * each write takes one first.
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
    public interface ISupplierContact
    {
        [OperationContract]
        Task<SupplierContact<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<SupplierContact<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Adds a Guid argument in front of the GridOptions that GetList takes.
        /// </summary>
        [OperationContract]
        Task<GridResult<SupplierContact<Guid>>> GetListPaginadoById(Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<SupplierContact<Guid>> Add(AuditLog auditLog, SupplierContact<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, SupplierContact<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, SupplierContact<Guid> contract);
    }
}
