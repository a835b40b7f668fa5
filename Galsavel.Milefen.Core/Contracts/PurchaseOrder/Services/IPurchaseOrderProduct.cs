/*
 * Exposes PurchaseOrderProduct<Guid> lines over WCF with AuditLog-first lookup, two list queries,
 * add, update and delete, plus CargueArchivo taking XElement lists, a batch quantity update and a
 * rejection call fed by a string-keyed dictionary.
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
    public interface IPurchaseOrderProduct
    {
        [OperationContract]
        Task<PurchaseOrderProduct<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<PurchaseOrderProduct<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<PurchaseOrderProduct<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<PurchaseOrderProduct<Guid>> Add(AuditLog auditLog, PurchaseOrderProduct<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, PurchaseOrderProduct<Guid> contract);

        /// <summary>
        /// Returns a bare Task with no product data; SupplierID, ContractID and email are its only
        /// inputs besides the AuditLog.
        /// </summary>
        [OperationContract]
        Task GetProductsForPurchaseOrder(AuditLog auditLog, Guid SupplierID, Guid ContractID, string email);

        [OperationContract]
        Task Delete(AuditLog auditLog, PurchaseOrderProduct<Guid> contract);

        [OperationContract]
        Task<GridResult<PurchaseOrderProduct<Guid>>> CargueArchivo(AuditLog auditLog, List<XElement> xmlElements, Guid identifier, GridOptions gridOptions);

        /// <summary>
        /// Takes the whole batch as one List, so all lines travel in a single message.
        /// </summary>
        [OperationContract]
        Task UpdateQuantitySupplierTaked(AuditLog auditLog, List<PurchaseOrderProduct<Guid>> contract);

        /// <summary>
        /// Values in the dictionary are typed object, so each must be of a type the contract's
        /// serializer can handle.
        /// </summary>
        [OperationContract]
        Task RejectPurchaseOrderProducts(AuditLog auditLog, Dictionary<string, object> dic);
    }
}
