/*
 * WCF service contract for BiddinOfferSupplier records keyed by Guid, where each operation takes
 * the caller's AuditLog first. Alongside Get, the list calls and the add, update and delete calls,
 * it offers several other kinds of operation. Some take a BiddingID with a BlobStorageFileHandler.
 * Others take an email and return only a Task, and a few take nothing but the AuditLog. WCF
 * identifies operations by name, so each method name must stay unique within the contract.
 * Renaming a method or a parameter also changes the message shape that clients are built against.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Bidding;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Bidding.Services
{
    [ServiceContract]
    public interface IBiddinOfferSupplier
    {
        [OperationContract]
        Task<BiddinOfferSupplier<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<BiddinOfferSupplier<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<BiddinOfferSupplier<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions);

        /// <summary>
        /// Arguments come in the order id, id3, id2, so a caller passing them by position puts the
        /// second Guid before the string.
        /// </summary>
        [OperationContract]
        Task<GridResult<BiddinOfferSupplier<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<BiddinOfferSupplier<Guid>> Add(AuditLog auditLog, BiddinOfferSupplier<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, BiddinOfferSupplier<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, BiddinOfferSupplier<Guid> contract);

        /// <summary>
        /// Like the other Generate operations, this one returns only a Task, so the reply carries
        /// no data. The email string simply travels to the service along with the Id.
        /// </summary>
        [OperationContract]
        Task GenerateExcelAwardMassive(AuditLog auditLog, Guid Id, string email);

        /// <summary>
        /// This call and DeleteSimulatedOffersExpired take nothing beyond the AuditLog, so the
        /// service alone chooses which records they touch.
        /// </summary>
        [OperationContract]
        Task GetBOStoOffRehabilitate(AuditLog auditLog);

        [OperationContract]
        Task DeleteSimulatedOffersExpired(AuditLog auditLog);

        [OperationContract]
        Task GenerateProductQualityMassive(AuditLog auditLog, Guid Id, string email);

        [OperationContract]
        Task AwardAutomaticProcess(AuditLog auditLog, Guid Id, Guid BiddingProductID);

        [OperationContract]
        Task GenerateRehabilitateMassive(AuditLog auditLog, Guid Id, string email, bool IsSimulated);

        [OperationContract]
        Task GenerateOfferTemplate(AuditLog auditLog, Guid BiddingSupplierID, string email, bool Rehabilitate);

        [OperationContract]
        Task<GridResult<BiddinOfferSupplier<Guid>>> GetProductsToOffer(AuditLog auditLog, Guid BiddingSupplierID, bool IsUpdate, bool Rehabilitate, GridOptions gridOptions);

        /// <summary>
        /// Takes a whole BiddingSupplier entity and a BlobStorageFileHandler rather than a
        /// BiddinOfferSupplier, plus a flag for the rehabilitate case.
        /// </summary>
        [OperationContract]
        Task MakeSupplierOffer(AuditLog auditLog, BlobStorageFileHandler blobStorageFileHandler, BiddingSupplier<Guid> BiddingSupplier, bool IsRehabilitate);

        [OperationContract]
        Task<GridResult<BiddinOfferSupplier<Guid>>> GetProductsOfferByBiddingSupplier(AuditLog auditLog, Guid BiddingSupplierID, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<BiddinOfferSupplier<Guid>>> GetContractsExtraforCreate(AuditLog auditLog, Guid identifer, Guid identifer3, string identifer2, GridOptions gridOptions);

        /// <summary>
        /// Returns a GridResult but takes no GridOptions, unlike the other list operations in this
        /// contract.
        /// </summary>
        [OperationContract]
        Task<GridResult<BiddinOfferSupplier<Guid>>> GetPodiumByBiddingProduct(AuditLog auditLog, Guid BiddingProductID);

        [OperationContract]
        Task UpdateMassiveProductQuality(AuditLog auditLog, BlobStorageFileHandler blobStorageFileHandler, Guid BiddingID);

        [OperationContract]
        Task UpdateMassiveAwardProduct(AuditLog auditLog, BlobStorageFileHandler blobStorageFileHandler, Guid BiddingID);

        [OperationContract]
        Task UpdateMassiveChangeQuantity(AuditLog auditLog, BlobStorageFileHandler blobStorageFileHandler, Guid BiddingID);

        [OperationContract]
        Task RehabilitateMassiveAwardProduct(AuditLog auditLog, BlobStorageFileHandler blobStorageFileHandler, Guid BiddingID, bool IsSimulated);

        /// <summary>
        /// Identifies the record by a string Id, whereas Delete takes the full entity.
        /// </summary>
        [OperationContract]
        Task DeleteOfferSupplier(AuditLog auditLog, string Id);

        [OperationContract]
        Task<GridResult<BiddinOfferSupplier<Guid>>> GetProductsNotOfferByBiddingSupplier(AuditLog auditLog, Guid BiddingSupplierID, Guid SupplierID, bool Rehabilitate, bool Consulta, GridOptions gridOptions);

        /// <summary>
        /// Takes a single BiddinOfferSupplier model and returns no data.
        /// </summary>
        [OperationContract]
        Task MakeOfferFromGrid(AuditLog auditLog, BiddinOfferSupplier<Guid> model);
    }
}
