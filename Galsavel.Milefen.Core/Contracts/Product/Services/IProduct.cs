/*
 * Exposes Product records over WCF: AuditLog-first lookup, four list queries returning GridResult,
 * add and update of a record, and GenerateReport, CreateTemplate and InsertOrUpdateProducts, which
 * take an email string instead of a record. Delete and InsertOrUpdateProducts are declared void
 * while every other member returns a Task.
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
    public interface IProduct
    {
        /// <summary>
        /// The entity is written as Domain.Product.Product because inside this namespace a bare
        /// Product resolves to the enclosing Contracts.Product namespace before the file's using
        /// directives are searched.
        /// </summary>
        [OperationContract]
        Task<Domain.Product.Product<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<Domain.Product.Product<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<Domain.Product.Product<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<Domain.Product.Product<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<Domain.Product.Product<Guid>>> GetListParentOption(AuditLog auditLog, Guid id, string email, GridOptions gridOptions);

        [OperationContract]
        Task<Domain.Product.Product<Guid>> Add(AuditLog auditLog, Domain.Product.Product<Guid> contract);

        [OperationContract]
        Task GenerateReport(AuditLog auditLog, string email);

        /// <summary>
        /// CreateTemplate returns a bare Task, so any template it builds is not handed back through
        /// this call.
        /// </summary>
        [OperationContract]
        Task CreateTemplate(AuditLog auditLog, string email, bool IsUpdate);

        [OperationContract]
        Task Update(AuditLog auditLog, Domain.Product.Product<Guid> contract);

        // Called synchronously by ProductProxy, inside Task.Run
        [OperationContract]
        void Delete(AuditLog auditLog, Domain.Product.Product<Guid> contract);

        // Called synchronously by ProductProxy, inside Task.Run
        [OperationContract]
        void InsertOrUpdateProducts(AuditLog auditLog, string Email, Guid Token, bool IsUpdate);
    }
}
