/*
 * Declares a WCF contract with one asynchronous operation that returns a plain list of purchase
 * order products, looked up by a company Guid and a code string.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Domain.PurchaseOrder;

namespace Galsavel.Milefen.Core.Contracts.VIEERPIntegration.Services
{
    [ServiceContract]
    public interface IVIEERPIntegration
    {
        [OperationContract]
        Task<List<PurchaseOrderProduct<Guid>>> GetProductListByPurchaseOrderCode(Guid CompanyID, string purchaseordercode);
    }
}
