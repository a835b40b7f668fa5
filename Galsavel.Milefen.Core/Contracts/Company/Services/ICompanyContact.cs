/*
 * WCF service contract for CompanyContact records keyed by Guid. Each operation takes the caller's
 * AuditLog first.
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
    public interface ICompanyContact
    {
        [OperationContract]
        Task<CompanyContact<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<CompanyContact<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Same signature as GetList plus a Guid, so it is distinguished by name alone, as WCF
        /// requires.
        /// </summary>
        [OperationContract]
        Task<GridResult<CompanyContact<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<CompanyContact<Guid>> Add(AuditLog auditLog, CompanyContact<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, CompanyContact<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, CompanyContact<Guid> contract);
    }
}
