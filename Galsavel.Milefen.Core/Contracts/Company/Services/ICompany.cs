/*
 * WCF service contract for Company records keyed by Guid, with the caller's AuditLog first in each
 * operation. The type is written as Domain.Company.Company<Guid>, because a bare Company would
 * resolve to the enclosing Contracts.Company namespace.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Company;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Company.Services
{
    [ServiceContract]
    public interface ICompany
    {
        [OperationContract]
        Task<Domain.Company.Company<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<Domain.Company.Company<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<Domain.Company.Company<Guid>> Add(AuditLog auditLog, Domain.Company.Company<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Domain.Company.Company<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Domain.Company.Company<Guid> contract);
    }
}
