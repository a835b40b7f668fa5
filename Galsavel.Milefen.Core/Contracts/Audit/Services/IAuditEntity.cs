/*
 * Declares a WCF service contract for AuditEntity records keyed by Guid. Each operation takes an
 * AuditLog carrying the caller's UserName as its first argument and returns a Task, whose result,
 * if any, forms the reply.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Audit;
using Galsavel.Milefen.Core.FileManager;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Audit.Services
{
    [ServiceContract]
    public interface IAuditEntity
    {
        [OperationContract]
        Task<AuditEntity<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<AuditEntity<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<AuditEntity<Guid>> Add(AuditLog auditLog, AuditEntity<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, AuditEntity<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, AuditEntity<Guid> contract);

        /// <summary>
        /// Unlike the other operations here, it takes a FileDescriptor rather than an AuditEntity,
        /// and its reply carries no data.
        /// </summary>
        [OperationContract]
        Task DoAudit(AuditLog auditLog, FileDescriptor MyObject);
    }
}
