/*
 * Exposes PurchaseOrderProductDetail<Guid> records over WCF: AuditLog-first lookup, four
 * GridOptions-driven list queries keyed by a Guid or by mixed Guid and string values, add, update
 * and delete, plus a batch send of detail lines and an email-keyed Excel call.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.PurchaseOrder;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.PurchaseOrder.Services
{
    [ServiceContract]
    public interface IPurchaseOrderProductDetail
    {
        [OperationContract]
        Task<PurchaseOrderProductDetail<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<PurchaseOrderProductDetail<Guid>>> GetListByIdOptionOne(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<PurchaseOrderProductDetail<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        /// <summary>
        /// Same parameter shape as GetListByIdOptionOne and GetListByIdOptionTwo, so only the
        /// operation name selects which query a caller gets.
        /// </summary>
        [OperationContract]
        Task<GridResult<PurchaseOrderProductDetail<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<PurchaseOrderProductDetail<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<PurchaseOrderProductDetail<Guid>> Add(AuditLog auditLog, PurchaseOrderProductDetail<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, PurchaseOrderProductDetail<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, PurchaseOrderProductDetail<Guid> contract);

        /// <summary>
        /// Accepts a List of detail lines, an email, an Excel flag and a UserID, and returns a
        /// GridResult rather than a bare Task.
        /// </summary>
        [OperationContract]
        Task<GridResult<PurchaseOrderProductDetail<Guid>>> SendProductsfromSupplier(AuditLog auditLog, string email, List<PurchaseOrderProductDetail<Guid>> products, bool Excel, Guid UserID);

        /// <summary>
        /// Returns only a Task, so any Excel it produces is not handed back through this call.
        /// </summary>
        [OperationContract]
        Task GenerateExcelSendMassive(AuditLog auditLog, Guid Identifier, string email);
    }
}
