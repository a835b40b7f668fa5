/*
 * Declares a WCF service contract for supplier addresses keyed by Guid: a single lookup, a paged
 * listing, an id-taking paged listing, and add, update and delete. Every operation is
 * asynchronous, and only the three writing operations take an AuditLog.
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
    public interface ISupplierAddress
    {
        [OperationContract]
        Task<SupplierAddress<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<SupplierAddress<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Returns the same GridResult type as GetList, with a Guid passed before the paging
        /// options.
        /// </summary>
        [OperationContract]
        Task<GridResult<SupplierAddress<Guid>>> GetListPaginadoById(Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<SupplierAddress<Guid>> Add(AuditLog auditLog, SupplierAddress<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, SupplierAddress<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, SupplierAddress<Guid> contract);
    }
}
