/*
 * WCF service contract for BiddingProduct records keyed by Guid. Each operation takes the caller's
 * AuditLog first. There is no plain GetList, so lists come only through the filtered variants,
 * GenerateExcel, CargueArchivo or GetProductsNotOfferByBiddingSupplier.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Linq;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Bidding;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Bidding.Services
{
    [ServiceContract]
    public interface IBiddingProduct
    {
        [OperationContract]
        Task<BiddingProduct<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<BiddingProduct<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<BiddingProduct<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<BiddingProduct<Guid>> Add(AuditLog auditLog, BiddingProduct<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, BiddingProduct<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, BiddingProduct<Guid> contract);

        /// <summary>
        /// Takes a sequence of TypeSaleTax entries along with the id and email, and returns a
        /// GridResult rather than a bare Task.
        /// </summary>
        [OperationContract]
        Task<GridResult<BiddingProduct<Guid>>> GenerateExcel(AuditLog auditLog, Guid id, string email, IEnumerable<TypeSaleTax<Guid>> listtax);

        /// <summary>
        /// The XML arrives as a list of XElement values, which WCF can serialize directly. The bool
        /// IsCreate sits between the identifier and the email.
        /// </summary>
        [OperationContract]
        Task<GridResult<BiddingProduct<Guid>>> CargueArchivo(AuditLog auditLog, List<XElement> xmlElements, Guid identifier, bool IsCreate, string email, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<BiddingProduct<Guid>>> GetProductsNotOfferByBiddingSupplier(AuditLog auditLog, Guid BiddingSupplierID, GridOptions gridOptions);

        /// <summary>
        /// The dictionary's values are typed as object. Each runtime type placed in it must be
        /// known to the WCF serializer, or the call fails when the message is serialized.
        /// </summary>
        [OperationContract]
        Task EditQuantityProducts(AuditLog auditLog, Dictionary<string, object> dic);
    }
}
