/*
 * Exposes INVIMASupplierProduct<Guid> records over WCF: Get and GetList need no AuditLog, while
 * Add, Update and Delete each take one before the full record.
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
    public interface IINVIMASupplierProduct
    {
        /// <summary>
        /// Get takes only a Guid; GetList returns a GridResult shaped by GridOptions.
        /// </summary>
        [OperationContract]
        Task<INVIMASupplierProduct<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<INVIMASupplierProduct<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<INVIMASupplierProduct<Guid>> Add(AuditLog auditLog, INVIMASupplierProduct<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, INVIMASupplierProduct<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, INVIMASupplierProduct<Guid> contract);
    }
}
