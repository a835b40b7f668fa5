/*
 * Exposes PurchasePlanningProduct<Guid> records over WCF with AuditLog-first lookup, three list
 * queries, and add, update and delete, every list returning a GridResult shaped by GridOptions.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.PurchasePlanning;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.PurchasePlanning.Services
{
    [ServiceContract]
    public interface IPurchasePlanningProduct
    {
        [OperationContract]
        Task<PurchasePlanningProduct<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<PurchasePlanningProduct<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Filters by a single Guid, identifer, alongside the GridOptions.
        /// </summary>
        [OperationContract]
        Task<GridResult<PurchasePlanningProduct<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        /// <summary>
        /// Takes a QueryDefinition in addition to GridOptions, so the caller passes a query object
        /// rather than a plain id.
        /// </summary>
        [OperationContract]
        Task<GridResult<PurchasePlanningProduct<Guid>>> GetListPagingQuery(AuditLog auditLog, QueryDefinition query, GridOptions gridOptions);

        [OperationContract]
        Task<PurchasePlanningProduct<Guid>> Add(AuditLog auditLog, PurchasePlanningProduct<Guid> pp);

        [OperationContract]
        Task Update(AuditLog auditLog, PurchasePlanningProduct<Guid> pp);

        [OperationContract]
        Task Delete(AuditLog auditLog, PurchasePlanningProduct<Guid> pp);
    }
}
