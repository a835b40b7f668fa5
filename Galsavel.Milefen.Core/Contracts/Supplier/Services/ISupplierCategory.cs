/*
 * Declares a WCF service contract for supplier categories keyed by Guid: asynchronous lookup,
 * paged listing, two id-taking paged listings, and add, update and delete. Reads carry no
 * AuditLog, while each write takes one as its first argument.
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
    public interface ISupplierCategory
    {
        [OperationContract]
        Task<SupplierCategory<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<SupplierCategory<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Both id-taking listings take a Guid and then GridOptions, and both return a GridResult
        /// of SupplierCategory.
        /// </summary>
        [OperationContract]
        Task<GridResult<SupplierCategory<Guid>>> GetListByIdOptionTwo(Guid identifer, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<SupplierCategory<Guid>>> GetListPaginadoById(Guid Id, GridOptions gridOptions);

        [OperationContract]
        Task<SupplierCategory<Guid>> Add(AuditLog auditLog, SupplierCategory<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, SupplierCategory<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, SupplierCategory<Guid> contract);
    }
}
