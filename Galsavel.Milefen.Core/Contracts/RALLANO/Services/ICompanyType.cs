/*
 * Exposes CompanyType<Guid> records over WCF as five Task-based operations: Get by Guid and
 * GetList by GridOptions with no AuditLog, and Add, Update and Delete each taking one.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.RALLANO;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.RALLANO.Services
{
    [ServiceContract]
    public interface ICompanyType
    {
        [OperationContract]
        Task<CompanyType<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<CompanyType<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Add returns a CompanyType&lt;Guid&gt;; the other writes return a bare Task.
        /// </summary>
        [OperationContract]
        Task<CompanyType<Guid>> Add(AuditLog auditLog, CompanyType<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, CompanyType<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, CompanyType<Guid> contract);
    }
}
