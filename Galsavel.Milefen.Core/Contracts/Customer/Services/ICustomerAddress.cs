/*
 * WCF service contract for CustomerAddress records keyed by Guid. Each operation takes the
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
    public interface ICustomerAddress
    {
        [OperationContract]
        Task<CustomerAddress<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<CustomerAddress<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<CustomerAddress<Guid>> Add(AuditLog auditLog, CustomerAddress<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, CustomerAddress<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, CustomerAddress<Guid> contract);

        /// <summary>
        /// Takes a Guid along with GridOptions. It is the only list operation here besides GetList.
        /// </summary>
        [OperationContract]
        Task<GridResult<CustomerAddress<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid id, GridOptions gridOptions);
    }
}
