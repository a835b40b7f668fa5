/*
 * Declares a WCF service contract for certifications keyed by Guid. The reads, Get and GetList,
 * carry no AuditLog, while each write carries one beside the entity. Add returns the entity and
 * the rest return a bare Task.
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
    public interface ICertification
    {
        [OperationContract]
        Task<Certification<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<Certification<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<Certification<Guid>> Add(AuditLog auditLog, Certification<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Certification<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Certification<Guid> contract);
    }
}
