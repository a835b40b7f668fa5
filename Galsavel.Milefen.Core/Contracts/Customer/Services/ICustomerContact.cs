/*
 * WCF service contract for CustomerContact records keyed by Guid. Each operation takes the
 * caller's AuditLog first.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Customer;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Customer.Services
{
    [ServiceContract]
    public interface ICustomerContact
    {
        [OperationContract]
        Task<CustomerContact<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<CustomerContact<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Same parameters as GetList plus a Guid. WCF needs the distinct name because it does not
        /// allow overloaded operation names.
        /// </summary>
        [OperationContract]
        Task<GridResult<CustomerContact<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<CustomerContact<Guid>> Add(AuditLog auditLog, CustomerContact<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, CustomerContact<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, CustomerContact<Guid> contract);
    }
}
