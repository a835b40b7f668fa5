/*
 * Declares a WCF service contract for supplier users keyed by Guid: asynchronous lookup, paged
 * listing, and add, update and delete. Writes take an AuditLog first, and reads do not.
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
    public interface ISupplierUsers
    {
        [OperationContract]
        Task<SupplierUsers<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<SupplierUsers<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Add hands back a SupplierUsers, while Update and Delete return only a Task.
        /// </summary>
        [OperationContract]
        Task<SupplierUsers<Guid>> Add(AuditLog auditLog, SupplierUsers<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, SupplierUsers<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, SupplierUsers<Guid> contract);
    }
}
