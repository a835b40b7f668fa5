/*
 * Declares a WCF service contract for CompanyTypeLicense records keyed by Guid. Get and GetList
 * take no AuditLog, while Add, Update and Delete each take one with the entity. Add returns the
 * entity and the others return a bare Task.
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
    public interface ICompanyTypeLicense
    {
        [OperationContract]
        Task<CompanyTypeLicense<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<CompanyTypeLicense<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<CompanyTypeLicense<Guid>> Add(AuditLog auditLog, CompanyTypeLicense<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, CompanyTypeLicense<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, CompanyTypeLicense<Guid> contract);
    }
}
