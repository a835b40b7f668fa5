/*
 * Declares a WCF service contract for document types keyed by Guid. Get and GetList carry no
 * AuditLog, while each write carries one beside the entity. Add returns the entity and the others
 * return a bare Task.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.IFF.Services
{
    [ServiceContract]
    public interface IDocumentType
    {
        [OperationContract]
        Task<DocumentType<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<DocumentType<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<DocumentType<Guid>> Add(AuditLog auditLog, DocumentType<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, DocumentType<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, DocumentType<Guid> contract);
    }
}
