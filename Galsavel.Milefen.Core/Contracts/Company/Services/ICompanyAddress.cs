/*
 * WCF service contract for CompanyAddress records keyed by Guid. Each operation takes the caller's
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
    public interface ICompanyAddress
    {
        [OperationContract]
        Task<CompanyAddress<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<CompanyAddress<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Same signature as GetList plus a Guid, so it is distinguished by name alone, as WCF
        /// requires.
        /// </summary>
        [OperationContract]
        Task<GridResult<CompanyAddress<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<CompanyAddress<Guid>> Add(AuditLog auditLog, CompanyAddress<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, CompanyAddress<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, CompanyAddress<Guid> contract);
    }
}
