/*
 * Declares a WCF service contract for supplier certifications keyed by Guid: asynchronous lookup,
 * paged listing, two id-taking paged listings, and add, update and delete. Only the writes take an
 * AuditLog, passed ahead of the entity.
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
    public interface ISupplierCertification
    {
        [OperationContract]
        Task<SupplierCertification<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<SupplierCertification<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Has the same parameter shape as GetListPaginadoById below: a Guid, then the paging
        /// options.
        /// </summary>
        [OperationContract]
        Task<GridResult<SupplierCertification<Guid>>> GetListByIdOptionOne(Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<SupplierCertification<Guid>>> GetListPaginadoById(Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<SupplierCertification<Guid>> Add(AuditLog auditLog, SupplierCertification<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, SupplierCertification<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, SupplierCertification<Guid> contract);
    }
}
