/*
 * Exposes purchase orders over WCF: AuditLog-first lookup, four list queries, add, update and
 * delete, plus CargueArchivo, ConfirmPurchaseOrder and GeneratePurchaseOrderTemplate, which take
 * product lists, XElement lists or an email. The entity is fully qualified because a bare
 * PurchaseOrder inside this namespace resolves to the enclosing Contracts.PurchaseOrder namespace.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Linq;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.PurchaseOrder;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.PurchaseOrder.Services
{
    [ServiceContract]
    public interface IPurchaseOrder
    {
        [OperationContract]
        Task<Domain.PurchaseOrder.PurchaseOrder<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<Domain.PurchaseOrder.PurchaseOrder<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<Domain.PurchaseOrder.PurchaseOrder<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<Domain.PurchaseOrder.PurchaseOrder<Guid>> Add(AuditLog auditLog, Domain.PurchaseOrder.PurchaseOrder<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Domain.PurchaseOrder.PurchaseOrder<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Domain.PurchaseOrder.PurchaseOrder<Guid> contract);

        [OperationContract]
        Task<GridResult<Domain.PurchaseOrder.PurchaseOrder<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Takes a list of PurchaseOrderProduct&lt;Guid&gt; lines but returns a GridResult of
        /// PurchaseOrder records, shaped by the trailing GridOptions.
        /// </summary>
        [OperationContract]
        Task<GridResult<Domain.PurchaseOrder.PurchaseOrder<Guid>>> CargueArchivo(AuditLog auditLog, List<PurchaseOrderProduct<Guid>> ListOrders, Guid identifier, string email, GridOptions gridOptions);

        /// <summary>
        /// Input arrives as raw XElement items from System.Xml.Linq, together with a ReasonID Guid
        /// and a Reason string; nothing but a Task is returned.
        /// </summary>
        [OperationContract]
        Task ConfirmPurchaseOrder(AuditLog auditLog, List<XElement> xmlElements, Guid identifier, Guid ReasonID, string Reason);

        [OperationContract]
        Task GeneratePurchaseOrderTemplate(AuditLog auditLog, string email);

        /// <summary>
        /// The only operation here without an AuditLog argument.
        /// </summary>
        [OperationContract]
        Task<GridResult<Domain.PurchaseOrder.PurchaseOrder<Guid>>> GetListPurchaseOrderToSupplier(Guid id, Guid id3, string id2, GridOptions gridOptions);
    }
}
