/*
 * Exposes INVIMA<Guid> records over WCF: Get and GetList read without an AuditLog, while Add,
 * Update and Delete take one ahead of the record.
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
    public interface IINVIMA
    {
        [OperationContract]
        Task<INVIMA<Guid>> Get(Guid id);

        /// <summary>
        /// Listing returns a GridResult shaped by the GridOptions argument.
        /// </summary>
        [OperationContract]
        Task<GridResult<INVIMA<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<INVIMA<Guid>> Add(AuditLog auditLog, INVIMA<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, INVIMA<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, INVIMA<Guid> contract);
    }
}
