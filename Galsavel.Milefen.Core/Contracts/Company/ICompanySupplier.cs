/*
 * WCF service contract for CompanySupplier records keyed by Guid. Each operation takes the
 * caller's AuditLog first. Beyond the entity operations, it offers two list queries.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Company;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Company
{
    [ServiceContract]
    public interface ICompanySupplier
    {
        [OperationContract]
        Task<CompanySupplier<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<CompanySupplier<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<CompanySupplier<Guid>> Add(AuditLog auditLog, CompanySupplier<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, CompanySupplier<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, CompanySupplier<Guid> contract);

        /// <summary>
        /// Arguments come in the order identifer, identifer3, identifer2, so the second Guid
        /// precedes the string.
        /// </summary>
        [OperationContract]
        Task<GridResult<CompanySupplier<Guid>>> GetSupplierActiveByCategory(AuditLog auditLog, Guid identifer, Guid identifer3, string identifer2, GridOptions gridOptions);

        /// <summary>
        /// The bool State comes before GridOptions and the bool DeleteSupplier after it. Swapping
        /// the two bools by position still compiles, because both are bool.
        /// </summary>
        [OperationContract]
        Task<GridResult<CompanySupplier<Guid>>> GetCompanySupplierByState(AuditLog auditLog, bool State, GridOptions gridOptions, bool DeleteSupplier);
    }
}
