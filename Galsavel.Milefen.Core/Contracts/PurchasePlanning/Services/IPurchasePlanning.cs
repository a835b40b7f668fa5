/*
 * Exposes purchase plannings over WCF through five AuditLog-first operations on
 * Domain.PurchasePlanning.PurchasePlanning<Guid>: lookup by Guid, GridOptions listing, add, update
 * and delete.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.PurchasePlanning.Services
{
    [ServiceContract]
    public interface IPurchasePlanning
    {
        /// <summary>
        /// The type is fully qualified, and its namespace not imported, because a bare
        /// PurchasePlanning here resolves to the enclosing Contracts.PurchasePlanning namespace.
        /// </summary>
        [OperationContract]
        Task<Domain.PurchasePlanning.PurchasePlanning<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<Domain.PurchasePlanning.PurchasePlanning<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<Domain.PurchasePlanning.PurchasePlanning<Guid>> Add(AuditLog auditLog, Domain.PurchasePlanning.PurchasePlanning<Guid> pp);

        [OperationContract]
        Task Update(AuditLog auditLog, Domain.PurchasePlanning.PurchasePlanning<Guid> pp);

        [OperationContract]
        Task Delete(AuditLog auditLog, Domain.PurchasePlanning.PurchasePlanning<Guid> pp);
    }
}
