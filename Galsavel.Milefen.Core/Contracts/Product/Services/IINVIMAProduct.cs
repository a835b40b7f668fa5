/*
 * Exposes INVIMAProduct<Guid> records over WCF, and unlike IINVIMA every operation, including Get
 * and GetList, takes an AuditLog first.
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
    public interface IINVIMAProduct
    {
        [OperationContract]
        Task<INVIMAProduct<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<INVIMAProduct<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Add returns the INVIMAProduct&lt;Guid&gt;; Update and Delete return only a Task, so
        /// completion or a fault is all the caller gets back.
        /// </summary>
        [OperationContract]
        Task<INVIMAProduct<Guid>> Add(AuditLog auditLog, INVIMAProduct<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, INVIMAProduct<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, INVIMAProduct<Guid> contract);
    }
}
